/*
 * Pause saves the node's linear and angular velocity, stops physics simulation and pauses tweens;
 * Resume restores them in the same order. pause.state makes repeat calls do nothing, so a second
 * Pause cannot overwrite the saved velocities.
 */
using UnityEngine;
using DG.Tweening;

namespace Telretor
{
  public static class Node_Pause
  {
    public static void Pause(this Node node) {
      if(!node.pause.state) {
        node.pause.state           = true;
        node.pause.velocity        = Node_Physics.GetVelocity(node);
        node.pause.angularVelocity = Node_Physics.GetAngularVelocity(node);
        Node_Physics.SetSimulate(node, false);
        node.PauseTweens();
      }
    }

    public static void Resume(this Node node) {
      if(node.pause.state) {
        node.pause.state = false;
        Node_Physics.SetVelocity(node, node.pause.velocity);
        Node_Physics.SetAngularVelocity(node, node.pause.angularVelocity);
        Node_Physics.SetSimulate(node, true);
        node.ResumeTweens();
      }
    }
  }
}
