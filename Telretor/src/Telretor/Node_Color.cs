/*
 * Extension methods that read and write colour and alpha on whichever renderer, text or camera
 * components a node has, as reported by GetComponents(). Getters take the first component found in
 * a fixed order. SetColor writes every component present, while SetFade writes only the first
 * match, keeping each colour's RGB and replacing alpha. The per-component overloads do the actual
 * reads and writes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Telretor
{
  public static class Node_Color
  {
    /// <summary>
    /// Checks the camera, then Image, SpriteRenderer and MeshRenderer; the first one present wins,
    /// so a camera node reports its background colour. With none of them it returns opaque black,
    /// since the three-argument Color sets alpha to 1.
    /// </summary>
    public static Color GetColor(this Node node) {
      if(node.GetComponents().camera)        return node.GetComponents().camera.backgroundColor;
      if(node.GetComponents().imageRenderer) return node.GetComponents().imageRenderer.color;
      if(node.GetComponents().spriteRenderer)return node.GetComponents().spriteRenderer.color;
      if(node.GetComponents().meshRenderer)  return node.GetComponents().meshRenderer.material.color;
      return new Color(0.0f, 0.0f, 0.0f);
    }

    /// <summary>
    /// Alpha defaults to 1, so SetColor(node, 1, 0, 0) makes the node fully opaque red.
    /// </summary>
    public static void SetColor(this Node node, double r, double g, double b, double a = 1.0) {
      SetColor(node, new Color((float) r, (float) g, (float) b, (float) a));
    }

    /// <summary>
    /// Unlike the getters, there is no early return: every component present receives the colour,
    /// including a camera's background.
    /// </summary>
    public static void SetColor(this Node node, Color color) {
      if(node.GetComponents().spriteRenderer) SetColor(node, node.GetComponents().spriteRenderer, color);
      if(node.GetComponents().imageRenderer) SetColor(node, node.GetComponents().imageRenderer, color);
      if(node.GetComponents().meshRenderer) SetColor(node, node.GetComponents().meshRenderer, color);
      if(node.GetComponents().text) SetColor(node, node.GetComponents().text, color);
      if(node.GetComponents().textMesh) SetColor(node, node.GetComponents().textMesh, color);
      if(node.GetComponents().camera) SetColor(node, node.GetComponents().camera, color);
    }

    public static void SetColor(this Node node, Camera component, Color color) {
      component.backgroundColor = color;
    }

    public static void SetColor(this Node node, SpriteRenderer component, Color color) {
      component.color = color;
    }

    public static void SetColor(this Node node, Image component, Color color) {
      component.color = color;
    }

    /// <summary>
    /// Renderer.material gives this renderer its own material instance, so other objects sharing
    /// the material are not changed.
    /// </summary>
    public static void SetColor(this Node node, MeshRenderer component, Color color) {
      component.material.color = color;
    }

    public static void SetColor(this Node node, Text component, Color color) {
      component.color = color;
    }

    public static void SetColor(this Node node, TextMesh component, Color color) {
      component.color = color;
    }

    /// <summary>
    /// The order is SpriteRenderer, Image, MeshRenderer, canvasRenderer, Text, TextMesh, and it
    /// returns 0 when none is present. The canvasRenderer value goes to the CanvasGroup overload,
    /// which reads its alpha.
    /// </summary>
    public static float GetFade(this Node node) {
      if(node.GetComponents().spriteRenderer) return GetFade(node, node.GetComponents().spriteRenderer);
      if(node.GetComponents().imageRenderer) return GetFade(node, node.GetComponents().imageRenderer);
      if(node.GetComponents().meshRenderer) return GetFade(node, node.GetComponents().meshRenderer);
      if(node.GetComponents().canvasRenderer) return GetFade(node, node.GetComponents().canvasRenderer);
      if(node.GetComponents().text) return GetFade(node, node.GetComponents().text);
      if(node.GetComponents().textMesh) return GetFade(node, node.GetComponents().textMesh);
      return 0.0f;
    }

    public static float GetFade(this Node node, SpriteRenderer component) {
      return component.color.a;
    }

    public static float GetFade(this Node node, Image component) {
      return component.color.a;
    }

    public static float GetFade(this Node node, TextMesh component) {
      return component.color.a;
    }

    public static float GetFade(this Node node, Text component) {
      return component.color.a;
    }

    public static float GetFade(this Node node, MeshRenderer component) {
      return component.material.color.a;
    }

    public static float GetFade(this Node node, CanvasGroup component) {
      return component.alpha;
    }

    /// <summary>
    /// Checks canvasRenderer first, then SpriteRenderer, Image, MeshRenderer, Text and TextMesh,
    /// and returns after the first match, so only one component fades. A camera's background alpha
    /// is not touched. The value is cast to float with no clamping.
    /// </summary>
    public static void SetFade(this Node node, double fade) {
      if(node.GetComponents().canvasRenderer) {
        SetFade(node, node.GetComponents().canvasRenderer, fade);
        return;
      }
      if(node.GetComponents().spriteRenderer) {
        SetFade(node, node.GetComponents().spriteRenderer, fade);
        return;
      }
      if(node.GetComponents().imageRenderer) {
        SetFade(node, node.GetComponents().imageRenderer, fade);
        return;
      }
      if(node.GetComponents().meshRenderer) {
        SetFade(node, node.GetComponents().meshRenderer, fade);
        return;
      }
      if(node.GetComponents().text) {
        SetFade(node, node.GetComponents().text, fade);
        return;
      }
      if(node.GetComponents().textMesh) {
        SetFade(node, node.GetComponents().textMesh, fade);
        return;
      }
    }

    /// <summary>
    /// Keeps RGB and replaces alpha: colour (1, 0.5, 0, 1) with fade 0.25 becomes (1, 0.5, 0,
    /// 0.25).
    /// </summary>
    public static void SetFade(this Node node, SpriteRenderer component, double fade) {
      component.color = new Color(component.color.r, component.color.g, component.color.b, (float) fade);
    }

    public static void SetFade(this Node node, Image component, double fade) {
      component.color = new Color(component.color.r, component.color.g, component.color.b, (float) fade);
    }

    public static void SetFade(this Node node, TextMesh component, double fade) {
      component.color = new Color(component.color.r, component.color.g, component.color.b, (float) fade);
    }

    public static void SetFade(this Node node, Text component, double fade) {
      component.color = new Color(component.color.r, component.color.g, component.color.b, (float) fade);
    }

    /// <summary>
    /// Reads and writes through Renderer.material, so only this renderer's own material instance is
    /// faded.
    /// </summary>
    public static void SetFade(this Node node, MeshRenderer component, double fade) {
      component.material.color = new Color(component.material.color.r, component.material.color.g, component.material.color.b, (float) fade);
    }

    public static void SetFade(this Node node, CanvasGroup component, double fade) {
      component.alpha = (float) fade;
    }
  }
}
