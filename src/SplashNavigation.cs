/*
 * Splash screen that shows either a video or a sprite, chosen by the SPLASH_SCREEN_USE_VIDEO
 * config flag. As a startup loader it reports the video resource path and a callback that assigns
 * the loaded clip to the player. Open loads the sprite from Resources only when video is off, and
 * toggles the two display objects. Any button press moves on to the main menu.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class SplashNavigation : BaseNavigator, IStartupLoader
{
    [SerializeField] private VideoPlayer videoPlayer;
    [SerializeField] private Image splashScreenImage;

    private static readonly string SPLASH_SCREEN_VIDEO_PATH = "IntroScreens/SplashScreenVideo";
    private static readonly string SPLASH_SCREEN_SPRITE_PATH = "IntroScreens/SplashScreenImage";

    /// <summary>
    /// Both out values are always set; the returned flag tells the caller whether to load the
    /// resource at all.
    /// </summary>
    public bool TryGetResourceToLoadInfo(out string resourcePath, out Action<UnityEngine.Object> onresourcesLoaded)
    {
        resourcePath = SPLASH_SCREEN_VIDEO_PATH;
        onresourcesLoaded = OnSplashScreenVideoLoaded;
        
        return ServiceLocator.Get<GeneralConfigService>().GetBool(GeneralConfigKeys.SPLASH_SCREEN_USE_VIDEO);
    }

    public override void Open()
    {
        gameObject.SetActive(true);
        // The same flag also decides whether the callback above is used, so the video player is
        // only shown when a clip was requested.
        bool useVideo = ServiceLocator.Get<GeneralConfigService>().GetBool(GeneralConfigKeys.SPLASH_SCREEN_USE_VIDEO);
        if (!useVideo)
        {
            splashScreenImage.sprite = Resources.Load<Sprite>(SPLASH_SCREEN_SPRITE_PATH);
        }
        videoPlayer.gameObject.SetActive(useVideo);
        splashScreenImage.gameObject.SetActive(!useVideo);
    }

    public override void Close()
    {
        gameObject.SetActive(false);
    }

    private void OnSplashScreenVideoLoaded(UnityEngine.Object loadedObject)
    {
        videoPlayer.clip = loadedObject as VideoClip;
    }

    private void OnAnyButton()
    {
        NavigationController.SelectMainMenu();
    }
}
