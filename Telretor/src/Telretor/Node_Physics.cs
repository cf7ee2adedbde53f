/*
 * Extension methods that read and write a node's Rigidbody through GetComponents().rigidBody,
 * testing it before each access. The single-axis setters read the current velocity, replace one
 * component and write the whole vector back. ResetVelocity zeroes linear and angular velocity in
 * two separate writes.
 */
using UnityEngine;

namespace Telretor
{
  /// <summary>
  /// Rigidbody helpers. On a node without a Rigidbody they read zero and write nothing.
  /// </summary>
  public static class Node_Physics
  {
    public static Vector3 GetVelocity(this Node node) {
      if(node.GetComponents().rigidBody) return node.GetComponents().rigidBody.velocity;
      return Vector3.zero;
    }

    public static Vector3 GetAngularVelocity(this Node node) {
      if(node.GetComponents().rigidBody) return node.GetComponents().rigidBody.angularVelocity;
      return Vector3.zero;
    }

    public static void SetVelocity(this Node node, Vector3 velocity) {
      if(node.GetComponents().rigidBody) node.GetComponents().rigidBody.velocity = velocity;
    }

    /// <summary>
    /// Doubles are narrowed to float for Unity's Vector3.
    /// </summary>
    public static void SetVelocity(this Node node, double x, double y, double z) {
      SetVelocity(node, new Vector3((float) x, (float) y, (float) z));
    }

    /// <summary>
    /// With velocity (2, 5, 1), SetVelocityY(node, 0) writes (2, 0, 1).
    /// </summary>
    public static void SetVelocityY(this Node node, double y) {
      Vector3 velocity = GetVelocity(node);
      SetVelocity(node, velocity.x, y, velocity.z);
    }

    public static void SetVelocityZ(this Node node, double z) {
      Vector3 velocity = GetVelocity(node);
      SetVelocity(node, velocity.x, velocity.y, z);
    }

    public static void SetAngularVelocity(this Node node, Vector3 velocity) {
      if(node.GetComponents().rigidBody) node.GetComponents().rigidBody.angularVelocity = velocity;
    }

    public static void ResetVelocity(this Node node) {
      SetVelocity(node, Vector3.zero);
      SetAngularVelocity(node, Vector3.zero);
    }

    /// <summary>
    /// Switches whether Unity gravity acts on the body; the current velocity is left as it is.
    /// </summary>
    public static void SetGravity(this Node node, bool state) {
      if(node.GetComponents().rigidBody) node.GetComponents().rigidBody.useGravity = state;
    }

    /// <summary>
    /// A body that is not simulated is kinematic: it keeps still until simulation is switched on.
    /// </summary>
    public static void SetSimulate(this Node node, bool state) {
      if(node.GetComponents().rigidBody) node.GetComponents().rigidBody.isKinematic = !state;
    }
  }
}
