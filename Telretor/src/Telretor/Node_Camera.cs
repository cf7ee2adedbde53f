/*
 * Extension methods that set the field of view and render target of the node's Camera, found
 * through GetComponents().
 */
using UnityEngine;

namespace Telretor
{
  public static class Node_Camera
  {
    public static void SetField(this Node node, double value) {
      node.GetComponents().camera.fieldOfView = (float) value;
    }

    public static void SetRenderTexture(this Node node, RenderTexture texture) {
      node.GetComponents().camera.targetTexture = texture;
    }
  }
}
