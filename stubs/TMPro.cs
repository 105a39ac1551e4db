// Stand-in for TextMesh Pro (TMPro): a text label with its colour and font.
using UnityEngine;

namespace TMPro
{
    public class TMP_FontAsset : Object { }

    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
        public TMP_FontAsset font;
    }
}
