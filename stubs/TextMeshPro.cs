// Stand-in for the TextMeshPro package (TMP_Text, TextMeshProUGUI, TMP_FontAsset,
// TextAlignmentOptions): only the members that src/ and player/ call. There is no renderer; the
// screen dump shows the text, its colour, font and alignment.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft,
        Top,
        TopRight
    }

    public class TMP_FontAsset : Object
    {
    }

    public class TMP_Text : Graphic
    {
        public string text { get; set; }
        public TMP_FontAsset font { get; set; }
        public TextAlignmentOptions alignment { get; set; }

        internal override string Describe()
        {
            string shown = (text ?? "").Replace("\n", " / ");
            shown = shown.Length > 70 ? shown.Substring(0, 70) + "…" : shown;
            return $"\"{shown}\" {color}{(font != null ? " " + font.name : "")}{(alignment != TextAlignmentOptions.TopLeft ? " " + alignment : "")}";
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
