/*
 * Debug input receiver with two actions: one cycles through the available locales and saves the
 * chosen index to player prefs, and the other resets the stored legal-seen flag to 0.
 */
using UnityEngine;
using UnityEngine.Localization.Settings;

public class DebugInputHandler : MonoBehaviour
{
    private int intlocale = 0;

    private void BumpLocale()
    {
        intlocale++;
        // Wraps past the last locale back to the first, e.g. with 3 locales the index goes 0, 1,
        // 2, 0.
        if (intlocale > LocalizationSettings.AvailableLocales.Locales.Count - 1) intlocale = 0;
        LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[intlocale];
        // Rebuilds canvas layout at once so text reflects the new locale immediately.
        Canvas.ForceUpdateCanvases();
        ServiceLocator.Get<PlayerPrefsService>().Set<int>(PlayerPrefsService.LOCALE_KEY, intlocale);
    }

    private void ClearSeenLegal()
    {
        ServiceLocator.Get<PlayerPrefsService>().Set<int>(PlayerPrefsService.LEGAL_KEY, 0);
    }

    //Triggered from the SendMessage in the Input Manager
    private void OnDebugBumpLocale()
    {
        BumpLocale();
    }

    //Triggered from the SendMessage in the Input Manager
    private void OnDebugClearLegal()
    {
        ClearSeenLegal();
    }
}
