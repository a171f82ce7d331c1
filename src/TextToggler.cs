/*
 * Switches a LocalizeStringEvent between two localized strings and refreshes it. isOn starts true,
 * but the shown text only changes after the first SetText or ToggleText call.
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;

public class TextToggler : MonoBehaviour
{
    private bool isOn = true;
    [SerializeField]
    private LocalizeStringEvent localizeStringEvent;

    [SerializeField]
    private LocalizedString onString;
    [SerializeField]
    private LocalizedString offString;

    public LocalizedString OnString => onString;
    public LocalizedString OffString => offString;

    public void SetText(bool on)
    {
        isOn = on;
        localizeStringEvent.StringReference = isOn ? onString : offString;
        localizeStringEvent.RefreshString();
    }

    public void ToggleText()
    {
        SetText(!isOn);
    }
}
