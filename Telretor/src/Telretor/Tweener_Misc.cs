/*
 * Settings and callbacks applied to a node's whole current sequence instead of to single tweens.
 * Every method here returns null, so none can feed a tween into another call.
 */
using DG.Tweening;
using UnityEngine;

namespace Telretor
{
    public static class Tweener_Misc
    {
        // http://dotween.demigiant.com/documentation.php
        public static Tween Finish(this Node node, TweenCallback callback)
        {
            // The callback sits at the sequence's current end, so it runs after every step
            // appended before it.
            node.GetSequence().AppendCallback(callback);
            return null;
        }
        // http://dotween.demigiant.com/documentation.php
        public static Tween Complete(this Node node, TweenCallback callback)
        {
            // OnStepComplete fires each time one loop cycle of the sequence ends, and a later call
            // replaces the earlier callback.
            node.GetSequence().OnStepComplete(callback);
            return null;
        }
        public static Tween Loops(this Node node)
        {
            // A loop count of -1 makes DOTween repeat the sequence without end.
            node.GetSequence().SetLoops(-1, LoopType.Restart);
            return null;
        }
        public static Tween Loops(this Node node, int count = -1, LoopType type = LoopType.Restart)
        {
            node.GetSequence().SetLoops(count, type);
            return null;
        }
        public static Tween Loops(this Node node, LoopType type = LoopType.Restart)
        {
            node.GetSequence().SetLoops(-1, type);
            return null;
        }
        public static Tween Name(this Node node, string name)
        {
            // StopTween and GetTween match on this id, and StopTweens spares sequences named
            // "button.animation".
            node.GetSequence().SetId(name);
            // used as a parameter to destroy all animation 
            return null;
        }
    }
}
