/*
 * Appends a tween of a camera's field of view to the node's current sequence.
 */
using DG.Tweening;
using UnityEngine;

namespace Telretor
{
    public static class Tweener_Camera
    {
        // http://dotween.demigiant.com/documentation.php
        public static Tween Field(this Node node, double time, double value)
        {
            // Expects a Camera on the node's object; time and value are narrowed to float for
            // DOTween.
            node.GetSequence().Append(node.SetTween(node.GetComponent<Camera>().DOFieldOfView((float)value, (float)time)));
            return node.GetTween();
        }
    }
}
