/*
 * Extension methods for a node's hierarchy, layer and displayed image. Parenting goes through
 * Transform. Material, sprite and texture are written to whichever SpriteRenderer, Image or
 * MeshRenderer GetComponents() reports. The path overloads load the asset with Resources.Load
 * first.
 */
using UnityEngine;

namespace Telretor
{
  public static class Node_Misc
  {
    public static Node GetParent(this Node node) {
      // Returns null both when there is no parent and when the parent object has no Node
      // component.
      return node.transform.parent == null ? null : node.transform.parent.GetComponent<Node>();
    }

    /// <summary>
    /// worldPositionStays defaults to false, unlike Transform.SetParent, so local position,
    /// rotation and scale are kept and the world placement follows the new parent. A null parent
    /// moves the node to the scene root.
    /// </summary>
    public static void SetParent(this Node node, Node parent, bool worldPositionStays = false) {
      node.transform.SetParent(parent == null ? null : parent.transform, worldPositionStays);
    }

    /// <summary>
    /// The same, for callers that name the flag decorations.
    /// </summary>
    public static void SetParent(Node node, Node parent, bool? decorations) {
      // A null flag counts as false.
      SetParent(node, parent, decorations == true);
    }

    public static void SetLayer(this Node node, int layer) {
      node.gameObject.layer = layer;
    }

    public static void SetMaterial(this Node node, Material material) {
      if(node.GetComponents().spriteRenderer) node.GetComponents().spriteRenderer.material = material;
      if(node.GetComponents().imageRenderer) node.GetComponents().imageRenderer.material = material;
    }

    public static void SetSprite(this Node node, Sprite sprite) {
      if(node.GetComponents().spriteRenderer) node.GetComponents().spriteRenderer.sprite = sprite;
      if(node.GetComponents().imageRenderer) node.GetComponents().imageRenderer.sprite = sprite;
      // SetNativeSize resizes the Image's RectTransform to the sprite's pixel size, so a UI node
      // takes on the new sprite's dimensions.
      if(node.GetComponents().imageRenderer) node.GetComponents().imageRenderer.SetNativeSize();
    }

    public static void SetSprite(this Node node, string path) {
      // Resources.Load returns null when nothing is found at the path, and that null sprite is
      // still assigned, clearing the renderer.
      Sprite sprite = Resources.Load(path, typeof(Sprite)) as Sprite;
      if(node.GetComponents().spriteRenderer) node.GetComponents().spriteRenderer.sprite = sprite;
      if(node.GetComponents().imageRenderer) node.GetComponents().imageRenderer.sprite = sprite;
      if(node.GetComponents().imageRenderer) node.GetComponents().imageRenderer.SetNativeSize();
    }

    public static void ChangeSprite(this Node node, Sprite sprite) {
      if(node.GetComponents().spriteRenderer) node.GetComponents().spriteRenderer.sprite = sprite;
      if(node.GetComponents().imageRenderer) node.GetComponents().imageRenderer.sprite = sprite;
      if(node.GetComponents().imageRenderer) node.GetComponents().imageRenderer.SetNativeSize();
    }

    public static void SetTexture(this Node node, Texture texture) {
      if(node.GetComponents().meshRenderer) node.GetComponents().meshRenderer.material.mainTexture = texture;
    }

    public static void SetTexture(this Node node, string path) {
      Texture texture = Resources.Load(path, typeof(Texture)) as Texture;
      if(node.GetComponents().meshRenderer) node.GetComponents().meshRenderer.material.mainTexture = texture;
    }
  }
}
