/*
 * Sets a material's _Color shader property from RGB; alpha is always 1, because the Color overload
 * passes on only r, g and b.
 */
using UnityEngine;

namespace Telretor
{
  public static class Material_Color
  {
    public static void SetColor(this Material material, double r, double g, double b) {
      material.SetColor("_Color", new Color((float) r, (float) g, (float) b));
    }

    public static void SetColor(this Material material, Color color) {
      SetColor(material, color.r, color.g, color.b);
    }
  }
}
