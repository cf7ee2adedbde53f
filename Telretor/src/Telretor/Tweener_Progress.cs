/*
 * Tweens the fill amount of a node's image, used as a progress display.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Telretor
{
    public static class Tweener_Progress
    {
        // http://dotween.demigiant.com/documentation.php
        public static Tween Progress(this Node node, double time, double value)
        {
            // Expects an image on the node; fill amount runs from 0 (empty) to 1 (full).
            node.GetSequence().Append(node.SetTween(node.GetComponents().imageRenderer.DOFillAmount((float)value, (float)time)));
            return node.GetTween();
        }
    }
}
