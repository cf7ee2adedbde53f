/*
 * Adds a wait of a fixed or random length to the node's current sequence.
 */
using DG.Tweening;
using UnityEngine;

namespace Telretor
{
    public static class Tweener_Delay
    {
        public static Tween Delay(this Node node, double time)
        {
            // The interval returns the sequence itself and does not go through SetTween, so
            // GetTween still holds the previous tween.
            return node.GetSequence().AppendInterval((float)time);
        }
        public static Tween Delay(this Node node, double min, double max)
        {
            // The length is drawn once here when the step is built, not again on each loop.
            return node.Delay(Math.Random(min, max));
        }
    }
}
