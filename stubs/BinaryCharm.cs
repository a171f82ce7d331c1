// Stand-in for the BinaryCharm "Text Color Buttons" asset-store plug-in: a Button that also has
// colours for its text by state. Only the members that src/ and player/ call.
using UnityEngine;

namespace BinaryCharm.UI.TextColorButtons
{
    public struct TextColorBlock
    {
        public Color textNormalColor { get; set; }
        public Color textHighlightedColor { get; set; }
        public Color textPressedColor { get; set; }
        public Color textSelectedColor { get; set; }
    }

    public class TMP_TextColorButton : UnityEngine.UI.Button
    {
        public TextColorBlock textColors { get; set; }

        /// <summary>
        /// Colours the button's text by its state: selected or normal.
        /// </summary>
        private void Update()
        {
            foreach (var text in GetComponentsInChildren<TMPro.TMP_Text>())
            {
                text.color = IsSelected ? textColors.textSelectedColor : textColors.textNormalColor;
            }
        }
    }
}
