/*
 * Movement animations for a node, appended to its current sequence. Move goes to an absolute
 * position, while MoveBy adds an offset to wherever the node is.
 */
using DG.Tweening;
using UnityEngine;

namespace Telretor
{
    public static class Tweener_Move
    {
        // http://dotween.demigiant.com/documentation.php
        public static Tween Move(this Node node, double time, double x, double y, double z = 0)
        {
            // UI objects with a RectTransform move by anchored position; other objects move by
            // local position relative to their parent.
            if (node.GetComponents().rectTransform == null)
                node.GetSequence().Append(node.SetTween(node.transform.DOLocalMove(new Vector3((float)x, (float)y, (float)z), (float)time)));
            else
                node.GetSequence().Append(node.SetTween(node.GetComponents().rectTransform.DOAnchorPos3D(new Vector3((float)x, (float)y, (float)z), (float)time)));
            return node.GetTween();
        }
        // http://dotween.demigiant.com/documentation.php
        public static Tween MoveBy(this Node node, double time, double x, double y, double z)
        {
            // Blendable moves add their offset to the current position, so they can overlap with
            // other blendable moves on the same transform and the offsets sum.
            node.GetSequence().Append(node.SetTween(node.transform.DOBlendableLocalMoveBy(new Vector3((float)x, (float)y, (float)z), (float)time)));
            return node.GetTween();
        }
        public static Tween MoveBy(this Node node, double time, double x, double y = 0)
        {
            // Two-dimensional overload that keeps the z offset at 0.
            node.GetSequence().Append(node.SetTween(node.transform.DOBlendableLocalMoveBy(new Vector3((float)x, (float)y, 0), (float)time)));
            return node.GetTween();
        }
    }
}
