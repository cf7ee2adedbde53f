/*
 * Extension methods that read and write a node's local rotation as Euler angles in degrees. The
 * single-axis setters rebuild the vector from the current angles and replace one component.
 */
using UnityEngine;

namespace Telretor
{
  public static class Node_Rotation
  {
    public static Vector3 GetRotation(this Node node) {
      // Unity returns these angles normalised to 0..360, so a rotation set to -90 reads back as
      // 270.
      return node.transform.localEulerAngles;
    }

    public static float GetRotationX(this Node node) {
      return node.transform.localEulerAngles.x;
    }

    public static float GetRotationY(this Node node) {
      return node.transform.localEulerAngles.y;
    }

    public static float GetRotationZ(this Node node) {
      return node.transform.localEulerAngles.z;
    }

// -------------------------------------------------

    public static void SetRotation(this Node node, Vector3 rotation) {
      node.transform.localEulerAngles = rotation;
    }

    public static void SetRotation(this Node node, double x, double y, double z) {
      node.transform.localEulerAngles = new Vector3((float) x, (float) y, (float) z);
    }

    /// <summary>
    /// Sets z and zeroes x and y; SetRotationZ keeps the other two axes instead.
    /// </summary>
    public static void SetRotation(this Node node, double rotation) {
      node.transform.localEulerAngles = new Vector3(0.0f, 0.0f, (float) rotation);
    }

    /// <summary>
    /// The other two angles are read back from Unity, which may return an equivalent but different
    /// triple from the one last set.
    /// </summary>
    public static void SetRotationX(this Node node, double rotation) {
      node.transform.localEulerAngles = new Vector3((float) rotation, node.transform.localEulerAngles.y, node.transform.localEulerAngles.z);
    }

    public static void SetRotationY(this Node node, double rotation) {
      node.transform.localEulerAngles = new Vector3(node.transform.localEulerAngles.x, (float) rotation, node.transform.localEulerAngles.z);
    }

    public static void SetRotationZ(this Node node, double rotation) {
      node.transform.localEulerAngles = new Vector3(node.transform.localEulerAngles.x, node.transform.localEulerAngles.y, (float) rotation);
    }
  }
}
