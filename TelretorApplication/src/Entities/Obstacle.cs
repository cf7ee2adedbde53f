/*
 * Obstacle element that is moved to Y -1000 on creation and on destruction, and detached from its
 * parent when destroyed.
 */
using UnityEngine;

namespace Telretor.Application.Entities
{
  public class Obstacle : Element 
  {
    protected override void OnCreate()
    {
      base.OnCreate();
      SetPositionY(-1000);
    }

    protected override void OnDestroy()
    {
      base.OnDestroy();
      SetPositionY(-1000);
      SetParent(null);
    }
  }
}
