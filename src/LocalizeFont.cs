/*
 * Keeps a TextMeshPro label's font, and optionally its alignment, matched to the selected locale.
 * The current locale is applied on enable and again after localization finishes initializing, and
 * locale changes are followed while the component is enabled. Japanese, Simplified Chinese and
 * Arabic each get their own font type from FontService, and any other locale code gets the Latin
 * one.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

public class LocalizeFont : MonoBehaviour
{
    [SerializeField] FontType chineseFont;
    [SerializeField] FontType japaneseFont;
    [SerializeField] FontType latinFont;
    [SerializeField] FontType arabicFont;
    [SerializeField] TextMeshProUGUI text;
    [Tooltip("If enabled, text alignment will toggle between RTL and LTR based on the language. Keep disabled for centered text or fixed alignment.")]
    [SerializeField] bool languageBasedAlignment = false;

    protected virtual void OnEnable()
    {
        // Subscribed here and removed in OnDisable, so a disabled object is not updated.
        LocalizationSettings.SelectedLocaleChanged += ChangeHandler;
        ChangeHandler(LocalizationSettings.SelectedLocale);
    }

    private void OnDisable()
    {
        LocalizationSettings.SelectedLocaleChanged -= ChangeHandler;
    }

    private IEnumerator Start()
    {
        // Applies the locale again once initialization completes, since the locale read in
        // OnEnable may not be the final one yet.
        yield return LocalizationSettings.InitializationOperation;
        ChangeHandler(LocalizationSettings.SelectedLocale);
    }

    private void SwitchAlignment(Locale value)
    {
        if (!languageBasedAlignment)
            return;

        // Arabic anchors text at the top right, and every other locale uses the top left.
        if (value.Identifier.Code.Equals("ar"))
        {
            text.alignment = TextAlignmentOptions.TopRight;
            return;
        }

        text.alignment = TextAlignmentOptions.TopLeft;
    }

    protected virtual void ChangeHandler(Locale value)
    {
        SwitchAlignment(value);
        FontService fontService = ServiceLocator.Get<FontService>();
        // Matches exact codes only, e.g. "zh-Hant" or "ja-JP" falls through to the Latin font.
        if (value.Identifier.Code.Equals("ja"))
        {
            text.font = fontService.GetFont(japaneseFont);
        }
        else if (value.Identifier.Code.Equals("zh-Hans"))
        {
            text.font = fontService.GetFont(chineseFont);
        }
        else if (value.Identifier.Code.Equals("ar"))
        {
            text.font = fontService.GetFont(arabicFont);
        }
        else
        {
            text.font = fontService.GetFont(latinFont);
        }
    }
}
