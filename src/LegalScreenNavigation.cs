using TMPro;
using UnityEngine;

/// <summary>
/// Manages the navigation of the legal screen.
/// </summary>
public class LegalScreenNavigation : BaseNavigator
{
    #region Public Fields
    public GameObject tosText;
    public GameObject privacyText;
    #endregion Public Fields

    #region Private Fields
    /// <summary>
    /// 1 means the terms were accepted in an earlier run, as stored in player prefs.
    /// </summary>
    int seenLegal = 0;
    #endregion Private Fields

    #region Public Methods
    /// <summary>
    /// Jumps to the splash screen and closes the legal screen navigation.
    /// </summary>
    public void JumpToSplash()
    {
        // The flag is stored before leaving, so later launches skip this screen.
        ServiceLocator.Get<PlayerPrefsService>().Set(PlayerPrefsService.LEGAL_KEY, 1);
        // When Open skips straight here, nothing was pushed, so this pop removes whatever state is
        // already on top.
        ServiceLocator.Get<ButtonStripService>().PopState();
        this.gameObject.SetActive(false);
        NavigationController.SelectSplashScreen();
    }

    /// <summary>
    /// Opens the URL for the Terms of Service.
    /// </summary>
    public void ViewTOS()
    {

        // The displayed text is itself used as the URL, so it must hold the address exactly.
        Application.OpenURL(tosText.GetComponent<TextMeshProUGUI>().text);
    }

    /// <summary>
    /// Opens the URL for the Privacy Policy.
    /// </summary>
    public void ViewPrivacyPolicy()
    {
        Application.OpenURL(privacyText.GetComponent<TextMeshProUGUI>().text);
    }
    #endregion Public Methods

    #region Unity Methods

    /// <summary>
    /// Opens the legal screen navigation.
    /// </summary>
    public override void Open()
    {
        seenLegal = ServiceLocator.Get<PlayerPrefsService>().Get<int>(PlayerPrefsService.LEGAL_KEY, 0);

        if (seenLegal == 1)
        {
            JumpToSplash();
            return;
        }

        this.gameObject.SetActive(true);

        ServiceLocator.Get<ButtonStripService>().PushState(ButtonStripLeftOptions.LegalButtons, ButtonStripRightOption.Accept);
    }

    /// <summary>
    /// Closes the legal screen navigation.
    /// </summary>
    public override void Close() { }


    /// <summary>
    /// Called when the script instance is being loaded.
    /// </summary>
    private void Awake() { }

    /// <summary>
    /// Called before the first frame update.
    /// </summary>
    private void Start() { }

    #endregion Unity Methods

    #region Unity Event Handling

    /// <summary>
    /// Called when accepting the legal information.
    /// </summary>
    void OnAcceptLegal()
    {
        JumpToSplash();
    }

    /// <summary>
    /// Called when viewing the Privacy Policy.
    /// </summary>
    void OnViewPrivacyPolicy()
    {
        ViewPrivacyPolicy();
    }

    /// <summary>
    /// Called when viewing the Terms of Service.
    /// </summary>
    void OnViewTOS()
    {
        ViewTOS();
    }
    #endregion Unity Event Handling

}
