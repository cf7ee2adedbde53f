/*
 * Tweens the size of a node's RectTransform within its current sequence.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Telretor
{
    public static class Tweener_Size
    {
        // http://dotween.demigiant.com/documentation.php
        public static Tween Size(this Node node, double time, double x, double y)
        {
            // Changes sizeDelta, which equals width and height only when the anchors meet at one
            // point.
            node.GetSequence().Append(node.SetTween(node.GetComponent<RectTransform>().DOSizeDelta(new Vector2((float)x, (float)y), (float)time)));
            return node.GetTween();
        }
    }
}
