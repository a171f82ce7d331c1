using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Manages the loading screen navigation, including intro panels and video loading.
/// </summary>
public class LoadingScreenNavigation : BaseNavigator
{
    #region Private Fields

    /// <summary>
    /// Timeout duration for each panel in seconds.
    /// </summary>
    private static readonly float PANEL_TIMEOUT = 3f;

    /// <summary>
    /// Path to the loading icon video resource.
    /// </summary>
    private static readonly string LOADING_ICON_VIDEO_RESOURCE_PATH =
        "IntroScreens/LoadingIconVideo";
    #endregion Private Fields

    #region Serialized Fields
    /// <summary>
    /// Array of all GameObjects representing the intro panels.
    /// </summary>
    [SerializeField]
    private GameObject[] introPanels;

    /// <summary>
    /// GameObject representing the loading panel.
    /// </summary>
    [SerializeField]
    private GameObject loadingPanel;

    /// <summary>
    /// Image component for the loading screen background.
    /// </summary>
    [SerializeField]
    private Image loadingScreenBackground;

    /// <summary>
    /// List of startup loader GameObjects.
    /// </summary>
    [SerializeField]
    List<GameObject> startupLoaders;

    /// <summary>
    /// Video player component for displaying videos on the loading screen.
    /// </summary>
    [SerializeField]
    private VideoPlayer videoPlayer;
    #endregion Serialized Fields

    #region Other Private Variables
    /// <summary>
    /// Index of the the panel that must be displayed.
    /// </summary>
    private int currentPanel;

    /// <summary>
    /// Time when the loading phase started, in seconds
    /// </summary>
    private float startTimeout;

    /// <summary>
    /// Holds all the resource to load while the loading screen is displayed.
    /// </summary>
    private Dictionary<string, Action<UnityEngine.Object>> resourcesToLoad =
        new Dictionary<string, Action<UnityEngine.Object>>();

    #endregion Other Private Variables
    #region Public Methods

    /// <summary>
    /// Opens the loading screen navigation.
    /// </summary>
    public override void Open()
    {
        this.gameObject.SetActive(true);

        foreach (GameObject panel in introPanels)
        {
            panel.SetActive(false);
        }

        // initialize the navigation variables
        startTimeout = Time.time;
        // The first panel must exist; an empty introPanels array makes the next line throw.
        currentPanel = 0;

        // start the first panel
        introPanels[0].SetActive(true);

        // load the background color from the configuration
        GeneralConfigService configService = ServiceLocator.Get<GeneralConfigService>();

        loadingScreenBackground.color =
            configService.GetColor(GeneralConfigKeys.INTRO_SCREENS_BACKGROUND_COLOR);

        // load the video for the loading panel
        VideoClip loadingVideo =
            Resources.Load<VideoClip>
                    (Path.Combine(LOADING_ICON_VIDEO_RESOURCE_PATH));

        videoPlayer.clip = loadingVideo;

        LoadAllStartupResourcesAsync();
    }

    /// <summary>
    /// Closes the loading screen navigation.
    /// </summary>
    public override void Close()
    {
        this.gameObject.SetActive(false);
    }
    #endregion Public Methods

    #region Private Methods

    /// <summary>
    /// Asynchronously loads all startup resources.
    /// </summary>
    private void LoadAllStartupResourcesAsync()
    {
        foreach (GameObject go in startupLoaders)
        {
            IStartupLoader loader = go.GetComponent<IStartupLoader>();

            if (loader.TryGetResourceToLoadInfo(out string resourceToLoad, out Action<UnityEngine.Object> action))
            {
                ResourceRequest resourceRequest = Resources.LoadAsync(resourceToLoad);

                resourceRequest.completed += OnResourceLoaded;

                // the loaded asset is looked up by its name, the last segment of the resource path
                string fileName = Path.GetFileName(resourceToLoad);

                // Add throws on a duplicate file name, so two loaders must never share a last path
                // segment, even in different folders.
                resourcesToLoad.Add(fileName, action);
            }
        }
    }

    /// <summary>
    /// Callback for when a resource has finished loading.
    /// </summary>
    /// <param name="operation">The asynchronous operation.</param>
    private void OnResourceLoaded(AsyncOperation operation)
    {
        ResourceRequest request = operation as ResourceRequest;

        // The asset name must equal the file name used as the key; if they differ the lookup
        // throws.
        resourcesToLoad[request.asset.name].Invoke(request.asset);

        resourcesToLoad.Remove(request.asset.name);

        // once all resources have been loaded, display the legal document screen.
        if (resourcesToLoad.Count == 0)
        {
            // Leaves only if the intros are over and the loading panel is showing; otherwise
            // Update leaves when the last panel ends.
            if (loadingPanel.activeInHierarchy)
            {
                loadingPanel.SetActive(false);

                NavigationController.SelectLegalScreen();
            }
        }
    }

    /// <summary>
    /// Updates the loading screen navigation.
    /// </summary>
    private void Update()
    {
        // Each panel stays up for PANEL_TIMEOUT seconds; with 3 panels at 3 s each, the last one
        // ends about 9 s after Open.
        if (Time.time > (startTimeout + PANEL_TIMEOUT) && currentPanel < introPanels.Length)
        {
            // hide current panel
            introPanels[currentPanel].SetActive(false);

            // go to the next panel
            currentPanel++;

            // if there are no more panels, wait for loading or go to the legal screen
            if (currentPanel == introPanels.Length)
            {
                // Loads still pending: the loading panel is shown, and OnResourceLoaded leaves
                // once the count reaches zero.
                if (resourcesToLoad.Count > 0)
                {
                    loadingPanel.SetActive(true);
                }
                else
                {
                    this.NavigationController.SelectLegalScreen();
                }
            }
            else
            {
                introPanels[currentPanel].SetActive(true);
                startTimeout = Time.time;
            }
        }
    }
    #endregion Private Methods
}
