/*
 * Extension methods that read and write a node's position, using RectTransform.anchoredPosition
 * for UI nodes and transform.localPosition otherwise. Every setter ends in SetPosition(Vector3),
 * and the single-axis and two-value setters read the current values of the other axes first.
 */
using UnityEngine;

namespace Telretor
{
  public static class Node_Position
  {
    public static Vector3 GetPosition(this Node node) {
      if(node.GetComponents().rectTransform == null) return node.transform.localPosition;
      return node.GetComponents().rectTransform.anchoredPosition;
    }

    public static float GetPositionX(this Node node) {
      if(node.GetComponents().rectTransform == null) return node.transform.localPosition.x;
      return node.GetComponents().rectTransform.anchoredPosition.x;
    }

    public static float GetPositionY(this Node node) {
      if(node.GetComponents().rectTransform == null) return node.transform.localPosition.y;
      return node.GetComponents().rectTransform.anchoredPosition.y;
    }

    /// <summary>
    /// Always read from localPosition, even for UI nodes, because anchoredPosition has no z.
    /// </summary>
    public static float GetPositionZ(this Node node) {
      return node.transform.localPosition.z;
    }

    public static void SetPosition(this Node node, Vector3 position) {
      if(node.GetComponents().rectTransform == null)
        node.transform.localPosition = position;
      else {
        // Vector3 converts implicitly to Vector2, so z is not written here: (10, 20, 5) sets
        // anchoredPosition to (10, 20), and SetPositionZ has no effect on a UI node.
        node.GetComponents().rectTransform.anchoredPosition = position;
      }
    }

    public static void SetPosition(this Node node, double x, double y, double z) {
      SetPosition(node, new Vector3((float) x, (float) y, (float) z));
    }

    public static void SetPosition(this Node node, double x, double y) {
      SetPosition(node, new Vector2((float) x, (float) y));
    }

    public static void SetPosition(this Node node, Vector2 position) {
      // Keeps the current z, so SetPosition(node, 3, 4) on a node at z 7 gives (3, 4, 7).
      SetPosition(node, new Vector3(position.x, position.y, GetPositionZ(node)));
    }

    public static void SetPositionX(this Node node, double x) {
      SetPosition(node, new Vector2((float) x, GetPositionY(node)));
    }

    public static void SetPositionY(this Node node, double y) {
      SetPosition(node, new Vector2(GetPositionX(node), (float) y));
    }

    public static void SetPositionZ(this Node node, double z) {
      SetPosition(node, new Vector3(GetPositionX(node), GetPositionY(node), (float) z));
    }
  }
}
