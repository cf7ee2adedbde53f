// Stands in for MF's GradientBackground asset: a camera background drawn from a gradient.
using UnityEngine;

namespace MF
{
    public enum GradientType
    {
        Vertical,
        RadialAspectFitHeight
    }

    public class GradientBackground : MonoBehaviour
    {
        public Gradient Gradient { get; set; } = new Gradient();
        public GradientType GradientType { get; set; }

        // Nothing is drawn here.
        public void SetDirty() { }
    }
}
