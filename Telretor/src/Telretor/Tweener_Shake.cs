/*
 * Appends a position shake to a node's current sequence.
 */
using DG.Tweening;
using UnityEngine;

namespace Telretor
{
    public static class Tweener_Shake
    {
        // http://dotween.demigiant.com/documentation.php
        public static Tween Shake(this Node node, double time, double strength, double vibrate, double randomness, bool fade)
        {
            // vibrate is truncated to an int, so 10.7 gives 10 vibrations; snapping is off, and
            // fade makes the shake die out toward its end.
            node.GetSequence().Append(node.SetTween(node.GetComponent<Transform>().DOShakePosition((float)time, (float)strength, (int)vibrate, (float)randomness, false, fade)));
            return node.GetTween();
        }
    }
}
