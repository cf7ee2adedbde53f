// Stand-in for TextMesh Pro: the text components TextMeshPro (world) and TextMeshProUGUI (UI).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text = "";
        public float fontSize = 36f;
    }

    public class TextMeshPro : TMP_Text { }

    public class TextMeshProUGUI : TMP_Text { }
}
