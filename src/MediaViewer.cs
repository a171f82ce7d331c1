/*
 * Full-screen viewer for a list of sprites and video clips taken from asset bundles, in one of
 * three modes set with SetMode before Open. Open asks MediaViewerModeInfo for the asset list,
 * autoplay and video looping for the current mode and art category, then starts the loader and
 * shows index 0. Slides change from buttons or from the autoplay timer, wrap at both ends, and
 * only move to indices the loader has finished. Update also hides the button strip and side arrows
 * once uiBlankTime seconds pass without ShowUI, and shows them again while an arrow is hovered.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class MediaViewer : MenuNavigation
{
    public enum Mode
    {
        CategoryViewer,
        VideoTour,
        SlideShow
    }

    [SerializeField, Tooltip("How long to wait before hiding the UI.")]
    private float uiBlankTime = 3;
    /// <summary>
    /// This is compared against videoPlayer.frame in ChangeSlide.
    /// </summary>
    [SerializeField, Tooltip("How many frames before you can skip on from a video. It looks bad and flickery if you can skip too quickly.")] 
    private int videoSkipDelayFrames = 10;

    [SerializeField]
    private Image image;
    [SerializeField]
    private AspectRatioFitter aspectRatioFitter;
    [SerializeField]
    private VideoPlayer videoPlayer;

    [SerializeField]
    private GameObject PrevButton;
    [SerializeField]
    private GameObject NextButton;

    private Mode viewerMode = Mode.CategoryViewer;
    private readonly BundledAssetLoader assetLoader;

    private int currentMediaIndex = 0;
    /// <summary>
    /// This holds the Time.time of the last ShowUI call, not a deadline, and Update adds
    /// uiBlankTime to it.
    /// </summary>
    private float buttonTimeout;

    private bool autoplay;
    private float autoPlayImageDelay;
    /// <summary>
    /// This is an absolute Time.time value, set in UpdateSlide only when autoplay is on.
    /// </summary>
    private float nextAutoSlideChange;
    private Type currentlyPlayingType;

    /// <summary>
    /// The loader receives this component so its asynchronous loads run as coroutines on the
    /// viewer.
    /// </summary>
    private MediaViewer()
    {
        assetLoader = new BundledAssetLoader(this);
    }

    public void PreviousSlide()
    {
        ChangeSlide(forward: false);
    }

    public void NextSlide()
    {
        ChangeSlide(forward: true);
    }

    public void SetMode(Mode newMode)
    {
        viewerMode = newMode;
    }

    public override void Open()
    {
        gameObject.SetActive(true);

        ServiceLocator.Get<ButtonStripService>().PushState(ButtonStripLeftOptions.ChangeTrackButtons | ButtonStripLeftOptions.TrackList | ButtonStripLeftOptions.ChangeSlide | ButtonStripLeftOptions.TogglePauseMusic,
            ButtonStripRightOption.Back);
        // StartLoading loads index 0 synchronously, and UpdateSlide below relies on that index
        // already being available.
        assetLoader.StartLoading(MediaViewerModeInfo.GetAssetListToLoad(viewerMode, NavigationController.CurrentArtCategoryIndex));
        autoplay = MediaViewerModeInfo.ShouldAutoPlay(viewerMode);
        // The index is reset before UpdateSlide, so every opening starts on the first asset.
        currentMediaIndex = 0;
        videoPlayer.isLooping = MediaViewerModeInfo.ShouldLoopVideos(viewerMode);

        UpdateSlide();
        ShowUI();
        TryShowSideArrows();
    }

    public override void Close()
    {
        ServiceLocator.Get<ButtonStripService>().PopState();
        // ShowUI turns the strip back on in case BlankUI hid it while the viewer was open.
        ShowUI();
        assetLoader.Unload();
        gameObject.SetActive(false);
    }

    private void Awake()
    {
        // The autoplay delay for images is read once from config, not per slide.
        autoPlayImageDelay = ServiceLocator.Get<GeneralConfigService>().GetFloat(GeneralConfigKeys.AUTOPLAY_IMAGE_DELAY_IN_SECONDS);
    }

    private void ShowUI()
    {
        // The blank timer restarts on every call, even when the UI is already visible.
        buttonTimeout = Time.time;
        var buttonStripService = ServiceLocator.Get<ButtonStripService>();
        if (!buttonStripService.IsVisible)
        {
            TryShowSideArrows();
            buttonStripService.IsVisible = true;
        }
    }

    private void BlankUI()
    {
        var buttonStripService = ServiceLocator.Get<ButtonStripService>();
        if (buttonStripService.IsVisible)
        {
            PrevButton.SetActive(false);
            NextButton.SetActive(false);
            buttonStripService.IsVisible = false;
        }
    }

    private void TryShowSideArrows()
    {
        var inputService = ServiceLocator.Get<InputManagerService>();
        // The arrows only appear with the keyboard-and-mouse scheme and when there is more than
        // one asset to move between.
        bool showArrows = inputService.CurrentControlScheme == InputManager.ControlScheme.KeyboardMouse &&
                          assetLoader.Count > 1;

        PrevButton.SetActive(showArrows);
        NextButton.SetActive(showArrows);
    }

    private void ChangeSlide(bool forward)
    {
        // For a video, changes are ignored until the player reaches videoSkipDelayFrames; with the
        // default 10, a request at frame 4 does nothing. Autoplay's NextSlide calls are ignored
        // the same way.
        if (currentlyPlayingType == typeof(VideoClip))
        {
            if (videoPlayer.frame < videoSkipDelayFrames)
            {
                return;
            }
        }
        var forwardInt = forward ? 1 : -1;
        int nextMediaIndex = currentMediaIndex + forwardInt;
        // Wrapping: with 5 assets, forward from 4 gives 5, which becomes 0, and back from 0 gives
        // -1, which becomes 4.
        if (nextMediaIndex == assetLoader.Count)
        {
            nextMediaIndex = 0;
        }
        else if (nextMediaIndex == -1)
        {
            nextMediaIndex = assetLoader.Count - 1;
        }

        // If the target has not loaded yet, nothing changes. Under autoplay, nextAutoSlideChange
        // stays in the past, so Update retries every frame until the asset is ready.
        if (assetLoader.IsAssetLoaded(nextMediaIndex))
        {
            currentMediaIndex = nextMediaIndex;
            UpdateSlide();
        }
    }

    private void UpdateSlide()
    {
        var nextMedia = assetLoader.GetAssetAtIndex(currentMediaIndex);

        // The runtime type is compared exactly against Sprite and VideoClip.
        currentlyPlayingType = nextMedia.GetType();
        if (currentlyPlayingType == typeof(Sprite))
        {
            image.gameObject.SetActive(true);
            videoPlayer.gameObject.SetActive(false);

            image.sprite = nextMedia as Sprite;
            // The fitter takes width over height from the sprite bounds; bounds of 16 by 9 give
            // about 1.78.
            aspectRatioFitter.aspectRatio = image.sprite.bounds.size.x / image.sprite.bounds.size.y;

            if (autoplay)
            {
                nextAutoSlideChange = Time.time + autoPlayImageDelay;
            }
        }
        else if (currentlyPlayingType == typeof(VideoClip))
        {
            image.gameObject.SetActive(false);
            videoPlayer.gameObject.SetActive(true);

            var videoClip = nextMedia as VideoClip;
            videoPlayer.clip = videoClip;
            videoPlayer.Play();

            if (autoplay)
            {
                // The next change is scheduled after the clip's full length in seconds.
                nextAutoSlideChange = Time.time + (float) videoClip.length;
            }
        }
        else
        {
            Debug.LogError("Next asset has invalid type.");
        }
    }

    protected void Update()
    {
        // While the track list is open, autoplay, UI blanking and hover checks all pause.
        if (NavigationController.IsTrackListActive())
        {
            return;
        }

        if (autoplay)
        {
            if (Time.time > nextAutoSlideChange)
            {
                NextSlide();
            }
        }

        if (Time.time > buttonTimeout + uiBlankTime)
        {
            BlankUI();
        }

        // Both arrow objects need a HoverHandler component for this lookup.
        if (NextButton.GetComponent<HoverHandler>().hovered || PrevButton.GetComponent<HoverHandler>().hovered)
        {
            ShowUI();
        }
    }

    #region Button Events

    private void OnPreviousSlide()
    {
        ChangeSlide(false);
    }

    private void OnNextSlide()
    {
        ChangeSlide(true);
    }

    private void OnShowMediaViewerUI()
    {
        ShowUI();
    }

    /// <summary>
    /// Pointer movement and the show-UI action only restart the blank timer and reveal the UI; the
    /// slide handlers above go through the same frame guard as the public methods.
    /// </summary>
    private void OnPoint()
    {
        ShowUI();
    }

    #endregion
}
