/*
 * Keeps a pause label in step with the jukebox: sets it from IsMusicPlaying on enable, then flips
 * it on each pause toggle while enabled.
 */
using UnityEngine;

public class ToggleTextOnPause : MonoBehaviour
{
    [SerializeField]
    private TextToggler textToggler;

    private void OnEnable()
    {
        Jukebox.OnTogglePause += textToggler.ToggleText;
        textToggler.SetText(Jukebox.IsMusicPlaying);
    }

    private void OnDisable()
    {
        Jukebox.OnTogglePause -= textToggler.ToggleText;
    }
}
