/*
 * Extension methods for a node's local scale and its sprite flip flags. Setters end in
 * SetScale(Vector3), with the single-axis setters reading the other two axes first; flips go
 * straight to the SpriteRenderer.
 */
using UnityEngine;

namespace Telretor
{
  public static class Node_Scale
  {
    /// <summary>
    /// Reads x alone and treats scale as uniform: a scale of (2, 3, 1) returns 2. Node_Size's
    /// scaled width and height use this value.
    /// </summary>
    public static float GetScale(this Node node) {
      return node.transform.localScale.x;
    }

    public static float GetScaleX(this Node node) {
      return node.transform.localScale.x;
    }

    public static float GetScaleY(this Node node) {
      return node.transform.localScale.y;
    }

    public static float GetScaleZ(this Node node) {
      return node.transform.localScale.z;
    }

    public static void SetScale(this Node node, double scale) {
      SetScale(node, new Vector3((float) scale, (float) scale, (float) scale));
    }

    public static void SetScale(this Node node, double x, double y, double z) {
      SetScale(node, new Vector3((float) x, (float) y, (float) z));
    }

    public static void SetScale(this Node node, Vector3 scale) {
      node.transform.localScale = scale;
    }

// -------------------------------------------------

    public static void SetScaleX(this Node node, double scale) {
      // Keeps y and z: a scale of (1, 2, 3) after SetScaleX(5) becomes (5, 2, 3).
      SetScale(node, new Vector3((float) scale, GetScaleY(node), GetScaleZ(node)));
    }

    public static void SetScaleY(this Node node, double scale) {
      SetScale(node, new Vector3(GetScaleX(node), (float) scale, GetScaleZ(node)));
    }

    public static void SetScaleZ(this Node node, double scale) {
      SetScale(node, new Vector3(GetScaleX(node), GetScaleY(node), (float) scale));
    }

// -------------------------------------------------

    public static bool GetFlipX(this Node node) {
      // Requires a SpriteRenderer on the node. Flipping mirrors only the drawn sprite; localScale
      // and child objects are unaffected.
      return node.GetComponents().spriteRenderer.flipX;
    }

    public static bool GetFlipY(this Node node) {
      return node.GetComponents().spriteRenderer.flipY;
    }

// -------------------------------------------------

    public static void SetFlipX(this Node node, bool state) {
      node.GetComponents().spriteRenderer.flipX = state;
    }

    public static void SetFlipY(this Node node, bool state) {
      node.GetComponents().spriteRenderer.flipY = state;
    }
  }
}
