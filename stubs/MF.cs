// Stands in for MF's GradientBackground asset: a camera background drawn from a gradient.
using UnityEngine;

namespace MF
{
    public enum GradientType
    {
        Vertical,
        Horizontal,
        RadialAspectFitWidth,
        RadialAspectFitHeight
    }

    public class GradientBackground : MonoBehaviour
    {
        public Gradient Gradient { get; set; } = new Gradient();
        public GradientType GradientType { get; set; }

        // The colours last drawn: the gradient's start and end (bottom and top, or centre and edge).
        public Color[] colors = new Color[0];

        public void SetDirty()
        {
            colors = new Color[] { Gradient.Evaluate(0), Gradient.Evaluate(1) };
        }
    }
}
