using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

/// <summary>
/// Button visuals configuration serializable class.
/// </summary>
[System.Serializable]
public class ButtonVisualsData
{
    #region Serialized fields

    /// <summary>
    /// Sprite for the the normal (non-selected, unfocused) state of the button.
    /// </summary>
    [SerializeField]
    private Sprite buttonSprite;

    #endregion Serialized fields

    /// <summary>
    /// ButtonSprite property.
    /// </summary>
    public Sprite ButtonSprite { get => buttonSprite; }
}

/// <summary>
/// Handles the initialization of main menu buttons
/// </summary>
public class MainMenuButtonsInitializer : BaseNavigator
{
    #region Properties and Constants
    public static readonly string BACKGROUND_IMAGES_ASSET_BUNDLE_NAME = "backgroundimages";

    // Prefix for button names
    private static readonly string BUTTON_NAME_PREFIX = "menu_button_";

    /// <summary>
    /// The folder is under Application.dataPath, whose location differs between the editor and
    /// builds.
    /// </summary>
    private static string BACKGROUNDS_PATH
    {
        get => Path.Combine(Application.dataPath, "00_TemplateResources/MainMenuBackgrounds");
    }

    #endregion Properties and Constants

    #region Serialized fields

    /// <summary>
    /// Button visuals configuration.
    /// </summary>
    [SerializeField]
    private ButtonVisualsData buttonVisualsData;

    /// <summary>
    /// Prefab for the MainMenuButton.
    /// </summary>
    [SerializeField]
    private MainMenuButton mainMenuButton;

    /// <summary>
    /// Call to spacing in main buttons.
    /// </summary>
    [SerializeField]
    private GameObject primaryButtonsSpacing;

    /// <summary>
    /// Parent transform for the instantiated buttons.
    /// </summary>
    [SerializeField]
    private Transform menuButtonsContent;

    /// <summary>
    /// Main menu navigation handler responsible for the background replacement when an element is selected.
    /// </summary>
    [SerializeField]
    private MainMenuNavigation mainMenuNavigation;

    #endregion Serialized fields
    #region Other private variables
    /// <summary>
    /// Background sprite.
    /// </summary>
    private Sprite singleBackgroundSprite;

    /// <summary>
    /// List of main menu buttons.
    /// </summary>
    List<MainMenuButton> allButtons = new List<MainMenuButton>();

    // indicates whether each button type should have its own background
    private bool oneBackgroundPerCategory = true;
    #endregion Other private variables
    #region Methods
    public override void Open() { }
    public override void Close() { }

    /// <summary>
    /// Assumes InitializeButtons created at least one button; with none, indexing allButtons
    /// throws.
    /// </summary>
    private void Start()
    {
        InitializeButtons();

        // send the focus to the top button of the list
        mainMenuNavigation.SetTopButton(allButtons[0].gameObject);
    }

    /// <summary>
    /// Initializes the main menu buttons based on the available categories and localization.
    /// </summary>
    private void InitializeButtons()
    {
        GeneralConfigService configService = ServiceLocator.Get<GeneralConfigService>();

        // In single-background mode the first asset of the bundle is loaded once and shared by all
        // buttons.
        oneBackgroundPerCategory = configService.GetBool(GeneralConfigKeys.ONE_BACKGROUND_PER_CATEGORY);

        if (!oneBackgroundPerCategory)
        {
            AssetBundleService assetBundleService = ServiceLocator.Get<AssetBundleService>();

            // First throws if the bundle holds no assets.
            string spriteName = assetBundleService.LoadAssetBundle(BACKGROUND_IMAGES_ASSET_BUNDLE_NAME).GetAllAssetNames().First();

            singleBackgroundSprite = assetBundleService.LoadAsset<Sprite>(BACKGROUND_IMAGES_ASSET_BUNDLE_NAME, spriteName);
        }

        LocalizationInfoService localizationInfoService = ServiceLocator.Get<LocalizationInfoService>();

        if (configService.GetBool(GeneralConfigKeys.HAS_FOREWORD))
        {
            InstantiateButton(NavigationController.SelectForewordMenu, localizationInfoService.ForewordLocalized);
        }

        if (configService.GetBool(GeneralConfigKeys.HAS_SLIDESHOW))
        {
            InstantiateButton(NavigationController.SelectSlideshowMenu, localizationInfoService.SlideshowLocalized);
        }

        if (configService.GetBool(GeneralConfigKeys.HAS_VIDEO_TOUR))
        {
            InstantiateButton(NavigationController.SelectVideosMenu, localizationInfoService.VideoTourLocalized);
        }

        // The spacer goes between the fixed entries and the categories, and only if a fixed entry
        // exists.
        if (allButtons.Any()) // at least one button following a categories buttons have been instantiated
        {
            Instantiate(primaryButtonsSpacing, menuButtonsContent);
        }

        CategoriesAssetsProviderService categoriesAssetsProviderService = ServiceLocator.Get<CategoriesAssetsProviderService>();

        for (int i = 0; i < categoriesAssetsProviderService.CategoriesCount; i++)
        {
            // The loop index is copied so that each callback captures its own category and not the
            // final value of i.
            int categoryIndex = i;
            UnityAction callback = () => NavigationController.SelectArtMenu(categoryIndex);

            // name of the localization key for this category
            string key = categoriesAssetsProviderService.GetCategoryLocalizationKeyByIndex(i);

            LocalizedString text = new LocalizedString(
                tableReference: "Localized Text",
                tableEntryReference: key
            );

            InstantiateButton(callback, text);
        }

        // Shows the first button's background before anything is selected; First throws when no
        // buttons exist.
        mainMenuNavigation.SetNewBackground(allButtons.First().Background);
    }

    /// <summary>
    /// Instantiates a menu button with the specified callback, localized text, and background.
    /// </summary>
    /// <param name="callback">The UnityAction callback for the button.</param>
    /// <param name="text">The localized string for the button.</param>
    private void InstantiateButton(UnityAction callback, LocalizedString text)
    {
        // name of the localization key for this category
        var entry = LocalizationSettings.StringDatabase.GetTableEntry(text.TableReference, text.TableEntryReference);
        // The key of the table entry doubles as the sprite name in the bundle; when the entry is
        // missing the name is empty and no sprite is loaded.
        string backgroundSpriteName = (entry.Entry != null)? entry.Entry.SharedEntry.Key : string.Empty;

        Sprite backgroundSprite = null;

        if (oneBackgroundPerCategory)
        {
            AssetBundleService assetBundleService = ServiceLocator.Get<AssetBundleService>();

            if (!string.IsNullOrEmpty(backgroundSpriteName))
            {
                backgroundSprite = assetBundleService.LoadAsset<Sprite>(BACKGROUND_IMAGES_ASSET_BUNDLE_NAME, backgroundSpriteName);
            }
        }
        else
        {
            backgroundSprite = singleBackgroundSprite;
        }

        MainMenuButton menuButton = Instantiate(mainMenuButton, menuButtonsContent);

        menuButton.Initialize(mainMenuNavigation, callback, text, buttonVisualsData, backgroundSprite);
        // Uses the localized text at this moment, so the object name does not follow a later
        // language change.
        menuButton.name = BUTTON_NAME_PREFIX + text.GetLocalizedString();

        // Buttons start non-interactable; something else must enable them.
        menuButton.GetComponent<BinaryCharm.UI.TextColorButtons.TMP_TextColorButton>().interactable = false;

        allButtons.Add(menuButton);
    }

    #endregion Methods
}
