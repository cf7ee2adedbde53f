/*
 * Scale animations appended to a node's current sequence, either to an absolute scale or by an
 * amount added to the current one.
 */
using DG.Tweening;
using UnityEngine;

namespace Telretor
{
    public static class Tweener_Scale
    {
        // http://dotween.demigiant.com/documentation.php
        public static Tween Scale(this Node node, double time, double x, double y, double z)
        {
            // Sets the local scale target, so scale 1 returns the node to its normal size.
            node.GetSequence().Append(node.SetTween(node.GetComponent<Transform>().DOScale(new Vector3((float)x, (float)y, (float)z), (float)time)));
            return node.GetTween();
        }
        public static Tween Scale(this Node node, double time, double scale)
        {
            return node.Scale(time, scale, scale, scale);
        }

        // http://dotween.demigiant.com/documentation.php
        public static Tween ScaleBy(this Node node, double time, double x, double y, double z)
        {
            // The amount is added, not multiplied: a scale of (1, 1, 1) with ScaleBy(0.5, 0.5)
            // ends at (1.5, 1.5, 1.5).
            node.GetSequence().Append(node.SetTween(node.transform.DOBlendableScaleBy(new Vector3((float)x, (float)y, (float)z), (float)time)));
            return node.GetTween();
        }
        public static Tween ScaleBy(this Node node, double time, double scale)
        {
            return node.ScaleBy(time, scale, scale, scale);
        }
    }
}
