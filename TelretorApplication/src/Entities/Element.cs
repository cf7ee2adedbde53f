/*
 * Base for scene elements. During GAME, each element destroys itself once it lies more than 10
 * units behind the character on Z. Its visibility callbacks do nothing, and UpdateColor is a hook
 * for subclasses.
 */
using UnityEngine;

namespace Telretor.Application.Entities
{
  public class Element : Entity
  {
    override protected void OnCreate()
    {
      base.OnCreate();
    }

    override protected void OnDestroy()
    {
      base.OnDestroy();
    }

    override protected void OnBecameInvisible()
    {

    }

    override protected void OnBecameVisible()
    {

    }

    virtual protected void UpdateColor() {

    }

    override protected void Update()
    {
      base.Update();
      switch (controller.state)
      {
        case Controller.State.GAME:
            {
                // Example: with the character at Z 50, an element at Z 39.9 is destroyed, while
                // one at Z 40 stays.
                if (transform.position.z < controller.character.transform.position.z - 10)
                    Destroy();


                break;
            }
      }
    }
  }
}
