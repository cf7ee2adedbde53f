/*
 * Switches the node's TrailRenderer on and off, and each call does nothing when the node has none.
 * EnableTrail clears by default, so old points are dropped and the trail restarts from where the
 * node is.
 */
using UnityEngine;

namespace Telretor
{
  public static class Node_Trail
  {
    public static void EnableTrail(this Node node, bool clear = true) {
      if(node.GetComponents().trailRenderer) {
        node.GetComponents().trailRenderer.enabled = true;
        if(clear) ClearTrail(node);
      }
    }

    public static void DisableTrail(this Node node) {
      if(node.GetComponents().trailRenderer) {
        node.GetComponents().trailRenderer.enabled = false;
      }
    }

    public static void ClearTrail(this Node node) {
      if(node.GetComponents().trailRenderer) {
        node.GetComponents().trailRenderer.Clear();
      }
    }
  }
}
