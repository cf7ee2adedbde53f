using System.Globalization;
using UnityEngine;

public static class String_Color {

    /// <summary>
    /// "#RRGGBB" or "#RRGGBBAA" to a colour; alpha is 1 when it is left out.
    /// </summary>
    public static Color ToColor(this string hex)
    {
            hex = hex.TrimStart('#');
            float[] values = { 1, 1, 1, 1 };
            for (var index = 0; index < 4 && index * 2 + 2 <= hex.Length; index++)
            {
                values[index] = int.Parse(hex.Substring(index * 2, 2), NumberStyles.HexNumber) / 255f;
            }
            return new Color(values[0], values[1], values[2], values[3]);
    }
}
