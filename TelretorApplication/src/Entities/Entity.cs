/*
 * Node with a Controller reference, which subclasses use to reach game state, counters and
 * elements.
 */
using UnityEngine;

namespace Telretor.Application.Entities
{
  public class Entity : Node
  {
    [Header("Entity references")]
    public Controller controller;
  }
}
