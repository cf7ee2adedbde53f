/*
 * Environment decoration. On creation it moves under the environment's parent and zeroes its child
 * element's X and Z. Every frame it recolors that element with the control's color.
 */
using UnityEngine;

namespace Telretor.Application.Entities
{
  public class Decoration : Element 
  {
    [Header("Decoration references")]
    public Node element;

    // OnCreate
    override protected void OnCreate()
    {
      base.OnCreate();
      SetParent(controller.environment.parent);
      element.Create();
      element.SetPositionX(0);
      element.SetPositionZ(0);
    }

    // OnDestroy
    override protected void OnDestroy()
    {
      base.OnDestroy();
    }

    protected override void UpdateColor() {
      element.SetColor(controller.control.GetColor());
    }

    // Update
    override protected void Update()
    {
      base.Update();
      // Runs after base Update, which during GAME may already have destroyed a decoration left
      // behind the character.
      UpdateColor();
    }
  }
}
