/*
 * Color and alpha animations for a node, each appended to its current sequence. The component-free
 * overloads of Fade and Color check the node's components in a fixed order and hand the first one
 * found to the overload for its type. That overload builds the DOTween tween, records it with
 * SetTween and returns it through GetTween. When the node has none of the listed components
 * nothing is appended and null comes back.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


namespace Telretor
{
    public static class Tweener_Color
    {
        // alpha is 0 - 1 // http://dotween.demigiant.com/documentation.php
        public static Tween Fade(this Node node, double time, double fade = 1)
        {
            // The first component found wins, so a node with both a sprite renderer and a generic
            // renderer fades through the sprite renderer; fade is the target alpha, not an amount
            // to subtract.
            if (null != node.GetComponents().canvasRenderer) return node.Fade(node.GetComponents().canvasRenderer, time, fade);
            if (null != node.GetComponents().spriteRenderer) return node.Fade(node.GetComponents().spriteRenderer, time, fade);
            if (null != node.GetComponents().imageRenderer) return node.Fade(node.GetComponents().imageRenderer, time, fade);
            if (null != node.GetComponents().text) return node.Fade(node.GetComponents().text, time, fade);
            if (null != node.GetComponents().renderer) return node.Fade(node.GetComponents().renderer, time, fade);
            return null;
        }
        // alpha is 0 - 1 // http://dotween.demigiant.com/documentation.php
        public static Tween Fade(this Node node, SpriteRenderer component, double time, double fade)
        {
            // Append places this fade after whatever the sequence already holds, so it starts only
            // once earlier steps finish.
            node.GetSequence().Append(node.SetTween(component.DOFade((float)fade, (float)time)));
            return node.GetTween();
        }
        // alpha is 0 - 1 // http://dotween.demigiant.com/documentation.php
        public static Tween Fade(this Node node, Image component, double time, double fade)
        {
            node.GetSequence().Append(node.SetTween(component.DOFade((float)fade, (float)time)));
            return node.GetTween();
        } // alpha is 0 - 1 // http://dotween.demigiant.com/documentation.php
        public static Tween Fade(this Node node, Text component, double time, double fade)
        {
            node.GetSequence().Append(node.SetTween(component.DOFade((float)fade, (float)time)));
            return node.GetTween();
        } // alpha is 0 - 1 // http://dotween.demigiant.com/documentation.php
        public static Tween Fade(this Node node, CanvasGroup component, double time, double fade)
        {
            node.GetSequence().Append(node.SetTween(component.DOFade((float)fade, (float)time)));
            return node.GetTween();
        }
        // alpha is 0 - 1 // http://dotween.demigiant.com/documentation.php
        public static Tween Fade(this Node node, Renderer component, double time, double fade)
        {
            // A generic Renderer is faded through the alpha of its material color.
            node.GetSequence().Append(node.SetTween(component.material.DOFade((float)fade, (float)time)));
            return node.GetTween();
        }

        // input is 0 - 1 // http://dotween.demigiant.com/documentation.php
        public static Tween Color(this Node node, double time, double r, double g, double b = 1, double a = 1)
        {
            // Blue and alpha default to 1, so Color(0.5, 1, 0) tweens toward (1, 0, 1, 1).
            return node.Color(time, new Color((float)r, (float)g, (float)b, (float)a));
        }
        // input is 0 - 1 // http://dotween.demigiant.com/documentation.php
        public static Tween Color(this Node node, double time, Color color)
        {
            // Order of checks is camera, sprite renderer, mesh renderer, material, image, then
            // text; the first one present decides which overload runs.
            if (null != node.GetComponents().camera) return node.Color(node.GetComponents().camera, time, color);
            if (null != node.GetComponents().spriteRenderer) return node.Color(node.GetComponents().spriteRenderer, time, color);
            if (null != node.GetComponents().meshRenderer) return node.Color(node.GetComponents().meshRenderer, time, color);
            if (null != node.GetComponents().material) return node.Color(node.GetComponents().material, time, color);
            if (null != node.GetComponents().imageRenderer) return node.Color(node.GetComponents().imageRenderer, time, color);
            if (null != node.GetComponents().text) return node.Color(node.GetComponents().text, time, color);
            return null;
        }

        // input is 0 - 1 // http://dotween.demigiant.com/documentation.php
        public static Tween Color(this Node node, Camera component, double time, Color color)
        {
            // DOColor on a Camera tweens its background color.
            node.GetSequence().Append(node.SetTween(component.DOColor(color, (float)time)));
            return node.GetTween();
        }
        // input is 0 - 1 // http://dotween.demigiant.com/documentation.php
        public static Tween Color(this Node node, SpriteRenderer component, double time, Color color)
        {
            node.GetSequence().Append(node.SetTween(component.DOColor(color, (float)time)));
            return node.GetTween();
        } // input is 0 - 1 // http://dotween.demigiant.com/documentation.php
        public static Tween Color(this Node node, Material component, double time, Color color)
        {
            node.GetSequence().Append(node.SetTween(component.DOColor(color, (float)time)));
            return node.GetTween();
        } // input is 0 - 1 // http://dotween.demigiant.com/documentation.php
        public static Tween Color(this Node node, Image component, double time, Color color)
        {
            node.GetSequence().Append(node.SetTween(component.DOColor(color, (float)time)));
            return node.GetTween();
        } // input is 0 - 1 // http://dotween.demigiant.com/documentation.php
        public static Tween Color(this Node node, Text component, double time, Color color)
        {
            node.GetSequence().Append(node.SetTween(component.DOColor(color, (float)time)));
            return node.GetTween();
        }
        // input is 0 - 1 // http://dotween.demigiant.com/documentation.php
        public static Tween Color(this Node node, MeshRenderer component, double time, Color color)
        {
            // A mesh renderer is colored through its material, like the generic renderer in Fade.
            node.GetSequence().Append(node.SetTween(component.material.DOColor(color, (float)time)));
            return node.GetTween();
        }
    }
}
