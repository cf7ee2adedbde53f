namespace Telretor
{
  public static class Math
  {
    private static System.Random random = new System.Random();

    /// <summary>
    /// Both bounds are inclusive, so Random(0, list.Count - 1) picks any index.
    /// </summary>
    public static int Random(int min, int max) {
      return random.Next(min, max + 1);
    }

    public static float Random(float min, float max) {
      return min + (float) random.NextDouble() * (max - min);
    }

    public static double Random(double min, double max) {
      return min + random.NextDouble() * (max - min);
    }

    /// <summary>
    /// Clamps value into min..max.
    /// </summary>
    public static int Range(int value, int min, int max) {
      return value < min ? min : value > max ? max : value;
    }

    public static float Range(float value, float min, float max) {
      return value < min ? min : value > max ? max : value;
    }

    /// <summary>
    /// True in percent cases out of a hundred.
    /// </summary>
    public static bool Probably(int percent) {
      return random.Next(100) < percent;
    }

    public static float Abs(float value) {
      return System.Math.Abs(value);
    }

    public static float Min(float a, float b) {
      return System.Math.Min(a, b);
    }

    public static float Max(float a, float b) {
      return System.Math.Max(a, b);
    }

    public static int Min(int a, int b) {
      return System.Math.Min(a, b);
    }

    public static int Max(int a, int b) {
      return System.Math.Max(a, b);
    }
  }
}
