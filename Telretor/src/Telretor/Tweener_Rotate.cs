/*
 * Rotation animations appended to a node's current sequence. Rotate turns to absolute euler
 * angles, while RotateBy adds angles on the local axes and can overlap with other blendable
 * rotations.
 */
using DG.Tweening;
using UnityEngine;

namespace Telretor
{
    public static class Tweener_Rotate
    {
        // http://dotween.demigiant.com/documentation.php
        public static Tween Rotate(this Node node, double time, double x, double y, double z)
        {
            // Fast mode takes the shortest path to the target angles, so it never spins more than
            // one full turn.
            node.GetSequence().Append(node.SetTween(node.transform.DORotate(new Vector3((float)x, (float)y, (float)z), (float)time, RotateMode.Fast)));
            return node.GetTween();
        }
        public static Tween Rotate(this Node node, double time, double rotation)
        {
            // Keeps the current x and y euler angles and sets only z; a node at (0, 0, 30) given
            // 90 turns to (0, 0, 90).
            return Rotate(node, time, node.transform.eulerAngles.x, node.transform.eulerAngles.y, rotation);
        }

        // http://dotween.demigiant.com/documentation.php
        public static Tween RotateBy(this Node node, double time, double x, double y, double z = 0)
        {
            // LocalAxisAdd adds the angles around the node's own axes rather than setting a
            // target.
            node.GetSequence().Append(node.SetTween(node.GetComponent<Transform>().DOBlendableLocalRotateBy(new Vector3((float)x, (float)y, (float)z), (float)time, RotateMode.LocalAxisAdd)));
            return node.GetTween();
        }
        public static Tween RotateBy(this Node node, double time, double rotation)
        {
            return node.RotateBy(time, 0, 0, rotation);
        }
    }
}
