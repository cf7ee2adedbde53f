/*
 * Extension methods that measure and resize a node through its SpriteRenderer, RectTransform or
 * MeshRenderer. Width and height prefer the sprite, fall back to the rect, and return 0 when the
 * node has neither. The setters write to each of the two that is present.
 */
using UnityEngine;

namespace Telretor
{
  public static class Node_Size
  {
    public static Vector3 GetSize(this Node node) {
      // Renderer bounds are a world-space box, so the result includes scale and rotation; a
      // MeshRenderer is required.
      return node.GetComponents().meshRenderer.bounds.size;
    }

    public static float GetWidth(this Node node) {
      // Reads the sprite asset's own bounds, not SpriteRenderer.size, so the value does not change
      // after SetWidth.
      if(node.GetComponents().spriteRenderer) return node.GetComponents().spriteRenderer.sprite.bounds.size.x;
      if(node.GetComponents().rectTransform) return node.GetComponents().rectTransform.rect.width;
      return 0.0f;
    }

    public static float GetHeight(this Node node) {
      if(node.GetComponents().spriteRenderer) return node.GetComponents().spriteRenderer.sprite.bounds.size.y;
      if(node.GetComponents().rectTransform) return node.GetComponents().rectTransform.rect.height;
      return 0.0f;
    }

    public static float GetWidthScaled(this Node node) {
      // Both scaled values multiply by the x scale: width 2 with scale (3, 1, 1) gives 6, and
      // height is multiplied by 3 as well.
      return GetWidth(node) * Node_Scale.GetScale(node);
    }

    public static float GetHeightScaled(this Node node) {
      return GetHeight(node) * Node_Scale.GetScale(node);
    }

    public static void SetSize(this Node node, double width, double height) {
      SetWidth(node, width);
      SetHeight(node, height);
    }

    public static void SetWidth(this Node node, double width) {
      // SpriteRenderer.size only affects drawing in Sliced or Tiled draw mode.
      if(node.GetComponents().spriteRenderer) node.GetComponents().spriteRenderer.size = new Vector2((float) width, node.GetComponents().spriteRenderer.size.y);
      // sizeDelta equals the rect size only when the anchors meet at one point. The other axis
      // keeps its own delta, so stretched anchors are left as they are.
      if(node.GetComponents().rectTransform) node.GetComponents().rectTransform.sizeDelta = new Vector2((float) width, node.GetComponents().rectTransform.sizeDelta.y);
    }

    public static void SetHeight(this Node node, double height) {
      if(node.GetComponents().spriteRenderer) node.GetComponents().spriteRenderer.size = new Vector2(node.GetComponents().spriteRenderer.size.x, (float) height);
      if(node.GetComponents().rectTransform) node.GetComponents().rectTransform.sizeDelta = new Vector2(node.GetComponents().rectTransform.sizeDelta.x, (float) height);
    }
  }
}
