/*
 * Gives Node instance methods that forward to the static Tweener_* and Node_* helpers, so
 * subclasses can call them without a class prefix. The tween wrappers return the helper's Tween
 * for use in a sequence, and the setters and getters return what the helper returns. Some wrappers
 * act on this node, while others take the node to act on as their first argument.
 */
using DG.Tweening;
using UnityEngine;

namespace Telretor
{
  /// <summary>
  /// The Node_* and Tweener_* helpers as members, so Node subclasses can call them unqualified.
  /// </summary>
  public partial class Node
  {
    /// <summary>
    /// The first overload of each pair acts on this node; the second, like most tween wrappers
    /// below, acts on the node passed in.
    /// </summary>
    public Tween Delay(double time) { return Tweener_Delay.Delay(this, time); }
    public Tween Delay(Node node, double time) { return Tweener_Delay.Delay(node, time); }
    public Tween Finish(TweenCallback callback) { return Tweener_Misc.Finish(this, callback); }
    public Tween Finish(Node node, TweenCallback callback) { return Tweener_Misc.Finish(node, callback); }
    /// <summary>
    /// Takes no loop type; the overload below passes one on.
    /// </summary>
    public Tween Loops() { return Tweener_Misc.Loops(this); }
    public Tween Loops(Node node, LoopType type) { return Tweener_Misc.Loops(node, type); }
    public Tween Name(Node node, string name) { return Tweener_Misc.Name(node, name); }
    public Tween Fade(Node node, double time, double fade) { return Tweener_Color.Fade(node, time, fade); }
    public Tween Scale(Node node, double time, double scale) { return Tweener_Scale.Scale(node, time, scale); }
    /// <summary>
    /// Move's z defaults to 0, and MoveBy passes 0 for any omitted y or z.
    /// </summary>
    public Tween Move(Node node, double time, double x, double y, double z = 0) { return Tweener_Move.Move(node, time, x, y, z); }
    public Tween MoveBy(Node node, double time, double x, double y = 0, double z = 0) { return Tweener_Move.MoveBy(node, time, x, y, z); }
    public Tween Rotate(Node node, double time, double angle, double speed, double acceleration) { return Tweener_Rotate.Rotate(node, time, angle, speed, acceleration); }
    public Tween RotateBy(Node node, double time, double angle) { return Tweener_Rotate.RotateBy(node, time, angle); }
    public Tween RotateBy(Node node, double time, double angle, double speed, double acceleration) { return Tweener_Rotate.RotateBy(node, time, angle, speed, acceleration); }
    /// <summary>
    /// Always shakes this node and always passes true as the helper's last argument, which callers
    /// cannot change.
    /// </summary>
    public Tween Shake(double duration, double strength, double vibrato, double random) { return Tweener_Shake.Shake(this, duration, strength, vibrato, random, true); }
    public Tween Field(Node node, double time, double value) { return Tweener_Camera.Field(node, time, value); }

    public void SetColor(Color color) { Node_Color.SetColor(this, color); }
    /// <summary>
    /// Alpha is 1.0 unless given.
    /// </summary>
    public void SetColor(double r, double g, double b, double a = 1.0) { Node_Color.SetColor(this, r, g, b, a); }
    public void SetScale(double scale) { Node_Scale.SetScale(this, scale); }
    public void SetScaleX(double scale) { Node_Scale.SetScaleX(this, scale); }
    public void SetScaleZ(double scale) { Node_Scale.SetScaleZ(this, scale); }
    public void SetParent(Node parent) { Node_Misc.SetParent(this, parent); }
    public void SetParent(Node node, Node parent) { Node_Misc.SetParent(node, parent); }
    public void SetPosition(double x, double y, double z) { Node_Position.SetPosition(this, x, y, z); }
    public void SetPositionX(double x) { Node_Position.SetPositionX(this, x); }
    public void SetPositionY(double y) { Node_Position.SetPositionY(this, y); }
    public Vector3 GetPosition() { return Node_Position.GetPosition(this); }
    public float GetPositionX() { return Node_Position.GetPositionX(this); }
    public float GetPositionY() { return Node_Position.GetPositionY(this); }
    public float GetPositionZ() { return Node_Position.GetPositionZ(this); }

    /// <summary>
    /// The physics wrappers go to Node_Physics, which reads zero and writes nothing on a node
    /// without a Rigidbody.
    /// </summary>
    public void ResetVelocity() { Node_Physics.ResetVelocity(this); }
    public void SetGravity(bool state) { Node_Physics.SetGravity(this, state); }
    public void SetVelocity(double x, double y, double z) { Node_Physics.SetVelocity(this, x, y, z); }
    /// <summary>
    /// Keeps the current x and z velocity and replaces y; on a node without a Rigidbody the write
    /// is skipped.
    /// </summary>
    public void SetVelocityY(double y) { Node_Physics.SetVelocityY(this, y); }
    public void SetVelocityZ(double z) { Node_Physics.SetVelocityZ(this, z); }
  }
}
