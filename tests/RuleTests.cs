/*
 * Checks the rules under the job tests: config switches, state guards in the menu, the media
 * viewer, the button strip and the jukebox, export failures, and the services and helpers the
 * scene rests on. Scene tests start with Start or ToMainMenu, which can override config keys given
 * as name/value pairs. They then mix scripted Run commands with direct calls on components taken
 * from the scene. The last tests call static helpers directly, some before or without any start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void LegalLinksOpenTheirAddressesAndClearingTheFlagShowsTheScreenAgain()
    {
        Start();
        // Output returns the console text, where Application.OpenURL prints each address; the
        // empty first argument supplies no typed input.
        string output = Output("", "wait 6.2", "press ViewTOS", "click PrivacyButton");
        Assert.Contains("OpenURL: https://example.com/terms", output);
        Assert.Contains("OpenURL: https://example.com/privacy", output);

        // DebugClearLegal wipes the stored acceptance, so the next start shows the legal screen
        // again.
        Run("click AcceptButton", "press AnyButton", "press DebugClearLegal");
        Start();
        Run("wait 6.2");
        Assert.NotNull(Find("LegalScreen"));
    }

    [Fact]
    public void ConfigChoosesSplashImageScrollbarMenuEntriesSharedBackgroundAndPause()
    {
        // Each pair overrides one config key for this start only.
        Start(("SPLASH_SCREEN_USE_VIDEO", "false"), ("FOREWORD_SCROLLBAR_VISIBLE", "false"), ("HAS_FOREWORD", "false"),
            ("HAS_SLIDESHOW", "false"), ("HAS_VIDEO_TOUR", "false"), ("ONE_BACKGROUND_PER_CATEGORY", "false"), ("HAS_PAUSE_MUSIC_BUTTON", "false"));
        Run("wait 6.2", "press AcceptLegal");
        Assert.Equal("SplashScreenImage", Get<Image>("SplashImage").sprite.name);
        Assert.Null(Find("SplashVideo"));
        // Find reports the splash video absent, yet Get still reaches its player, and no clip was
        // ever set on it.
        Assert.Null(Get<UnityEngine.Video.VideoPlayer>("SplashVideo").clip);

        Run("press AnyButton");
        var entries = Find("MenuEntries").transform;
        // With the three fixed entries turned off, only the categories remain and no spacer is
        // added; with one shared background, every entry uses the first category's background.
        Assert.Equal(new[] { "menu_button_Concept Art", "menu_button_Sketches" }, Enumerable.Range(0, entries.childCount).Select(i => entries.GetChild(i).name));
        Assert.All(entries.GetComponentsInChildren<MainMenuButton>(), button => Assert.Equal("category_concepts", button.Background.name));
        // Without the pause button there is no hint, and PauseMusic leaves the music playing.
        Assert.Null(Find("TogglePauseMusicHint"));
        Run("press PauseMusic");
        Assert.True(Get<AudioSource>("Jukebox").isPlaying);

        // A direct push asking for the pause option still shows only Back, so the config removes
        // the option whatever the caller asks for.
        ServiceLocator.Get<ButtonStripService>().PushState(ButtonStripLeftOptions.TogglePauseMusic, ButtonStripRightOption.Back);
        Assert.Equal(new[] { "BackHint" }, Hints());
        Run("press Cancel", "press Submit", "wait 1");
        Assert.Null(Find("Scrollbar"));
    }

    [Fact]
    public void MenuStateIgnoresReselectionButReopensArtForAnotherCategory()
    {
        ToMainMenu();
        var controller = UnityEngine.Object.FindObjectOfType<MenuNavigationController>();
        // The track list is allowed from the main menu.
        Assert.True(controller.CanDisplayTrackList());
        // Category 0 is Concept Art; after 0.2 s, NextSlide lands on its video, so no image shows.
        controller.SelectArtMenu(0);
        Run("wait 0.2", "press NextSlide");
        Assert.Null(ImageShown);

        // Selecting the same category again is ignored: a reopen would have shown concept_tall,
        // but ImageShown stays null.
        controller.SelectArtMenu(0);
        Assert.Null(ImageShown);
        // A different index reopens the viewer on that category's first image.
        controller.SelectArtMenu(1);
        Assert.Equal(1, controller.CurrentArtCategoryIndex);
        Assert.Equal("sketch_panorama", ImageShown);
    }

    [Fact]
    public void MediaViewerSkipsSlidesNotYetLoadedAndWrapsBackward()
    {
        ToMainMenu();
        UnityEngine.Object.FindObjectOfType<MenuNavigationController>().SelectArtMenu(1);
        var viewer = Get<MediaViewer>("MediaViewer");
        // Right after opening, the other slides have not loaded, so NextSlide followed by
        // PreviousSlide stays on sketch_panorama.
        viewer.NextSlide();
        viewer.PreviousSlide();
        Assert.Equal("sketch_panorama", ImageShown);

        // After 0.2 s the slides have loaded, and PreviousSlide on the first slide wraps to the
        // last one, the timelapse video.
        Run("wait 0.2");
        viewer.PreviousSlide();
        Assert.Equal("sketch_timelapse", Get<UnityEngine.Video.VideoPlayer>("MediaVideo").clip.name);
    }

    [Fact]
    public void SideArrowsStayHiddenWithAGamepadAndHoverKeepsTheUi()
    {
        ToMainMenu();
        // With a gamepad, three steps down pass Slideshow and Video Tour, skip the spacer and
        // reach Concept Art, whose image opens without side arrows.
        Run("scheme Gamepad", "press Navigate 0 -1", "press Navigate 0 -1", "press Navigate 0 -1", "press Submit");
        Assert.NotNull(ImageShown);
        Assert.Null(Find("NextButton"));

        // Back on keyboard and mouse, the UI hides by 3.2 s and ShowMediaViewerUI brings it back;
        // hovering PrevButton then keeps it up through 3.5 s, longer than the hide delay.
        Run("scheme KeyboardMouse", "wait 3.2", "press ShowMediaViewerUI", "point PrevButton", "wait 3.5");
        Assert.NotNull(Find("PrevButton"));
        Assert.NotEmpty(Hints());
    }

    [Fact]
    public void ButtonStripPopsToThePreviousStateAndKeepsItWhileHidden()
    {
        ToMainMenu();
        var strip = ServiceLocator.Get<ButtonStripService>();
        // Hints appear in a fixed order rather than the order the flags are written in:
        // ChangeSlide, then Export, then the right-hand Accept.
        strip.PushState(ButtonStripLeftOptions.Export | ButtonStripLeftOptions.ChangeSlide, ButtonStripRightOption.Accept);
        Assert.Equal(new[] { "ChangeSlideHint", "ExportHint", "AcceptHint" }, Hints());

        // Hiding empties the strip but keeps the pushed state, which comes back whole when the
        // strip is shown again.
        strip.IsVisible = false;
        Assert.False(strip.IsVisible);
        Assert.Empty(Hints());
        strip.IsVisible = true;
        Assert.Equal(new[] { "ChangeSlideHint", "ExportHint", "AcceptHint" }, Hints());

        // One pop returns to the main-menu state; two further pops empty the strip without
        // failing.
        strip.PopState();
        Assert.Equal(new[] { "ChangeTrackButtonsHint", "TrackListHint", "TogglePauseMusicHint", "QuitHint" }, Hints());
        strip.PopState();
        strip.PopState();
        Assert.Empty(Hints());
    }

    [Fact]
    public void JukeboxIgnoresTrackChangesBeforeTheFirstClipAndWhileExporting()
    {
        Start();
        var jukebox = Get<Jukebox>("Jukebox");
        // At 0.05 s no clip has played yet, so NextTrack is dropped and track 0 is still playing
        // at 0.25 s.
        Run("wait 0.05");
        jukebox.NextTrack();
        Run("wait 0.2");
        Assert.Equal(0, jukebox.CurrentTrack);
        Assert.Equal("01 - Opening Theme", Playing);

        Run("wait 6", "press AcceptLegal", "press AnyButton", "press DisplayTrackList", "press DisplayExportConfirmDialog");
        // While the export dialog is open, the track buttons change nothing.
        int track = jukebox.CurrentTrack;
        Run("press NextTrack", "press PreviousTrack");
        Assert.Equal(track, jukebox.CurrentTrack);
    }

    [Fact]
    public void ExportWithAnEmptyAnswerCopiesNothingAndAMissingTrackStopsTheCopy()
    {
        // The export folder becomes OST in place of the default Soundtrack.
        ToMainMenu(("SOUNDTRACK_EXPORT_FOLDER", "\"OST\""));
        Run("press DisplayTrackList", "press DisplayExportConfirmDialog");
        // An empty answer exports nothing: the dialog closes and the temp folder still holds only
        // the Assets tree.
        Output("\n", "press Confirm");
        Assert.Null(Find("ExportDialog"));
        Assert.Equal(new[] { "Assets" }, Directory.GetDirectories(TempFolder).Select(Path.GetFileName));

        // With the second source file removed, the copy fails there: the exception is logged,
        // track 1 already sits in OST, nothing after it is copied, and the dialog still closes.
        File.Delete(Path.Combine(TempFolder, "Assets", "StreamingAssets", "Generated", "Soundtrack", "02 - Gallery Walk.mp3"));
        string target = Path.Combine(TempFolder, "export");
        string output = Output(target + "\n", "press DisplayExportConfirmDialog", "press Confirm");
        Assert.Contains("Exception when saving soundtrack", output);
        Assert.Equal(new[] { "01 - Opening Theme.mp3" }, Directory.GetFiles(Path.Combine(target, "OST")).Select(Path.GetFileName));
        Assert.Null(Find("ExportDialog"));
    }

    [Fact]
    public void ServicesAnswerFromTheShippedData()
    {
        Start();
        var config = ServiceLocator.Get<GeneralConfigService>();
        // Config colours parse from the shipped data, an unknown key gives magenta rather than
        // throwing, and the autoplay delay reads 4.
        Assert.Equal("1A1A2EFF", config.GetColor(GeneralConfigKeys.INTRO_SCREENS_BACKGROUND_COLOR).ToString());
        Assert.Equal(Color.magenta, config.GetColor("NO_SUCH_COLOR"));
        Assert.Equal(4f, config.GetFloat(GeneralConfigKeys.AUTOPLAY_IMAGE_DELAY_IN_SECONDS));

        var categories = ServiceLocator.Get<CategoriesAssetsProviderService>();
        Assert.Equal(2, categories.CategoriesCount);
        // Two categories, each with a bundle name and a localization key, in index order.
        Assert.Equal("concepts Category_Concepts sketches Category_Sketches", string.Join(" ", Enumerable.Range(0, 2)
            .SelectMany(i => new[] { categories.GetAssetBundleNameByIndex(i), categories.GetCategoryLocalizationKeyByIndex(i) })));

        var bundles = ServiceLocator.Get<AssetBundleService>();
        Assert.NotNull(bundles.LoadAssetBundle(AssetBundleService.VIDEO_TOUR_ASSETS_BUNDLE));
        // Loading the same bundle twice returns the same object, so bundles are cached.
        Assert.Same(bundles.LoadAssetBundle(AssetBundleService.VIDEO_TOUR_ASSETS_BUNDLE), bundles.LoadAssetBundle(AssetBundleService.VIDEO_TOUR_ASSETS_BUNDLE));
        Assert.Equal("Japanese", ServiceLocator.Get<FontService>().GetFont(FontType.Japanese).name);
        // For the locale key, the default 5 passed in comes back.
        Assert.Equal(5, ServiceLocator.Get<PlayerPrefsService>().Get(PlayerPrefsService.LOCALE_KEY, 5));
    }

    [Fact]
    public void BundledAssetLoaderAlternatesBetweenTheEndsOfTheList()
    {
        Start();
        var order = new List<int>();
        var loader = new BundledAssetLoader(Get<Jukebox>("Jukebox"));
        // Five assets are requested from both ends inward: front 0, back 4, front 1, back 3, then
        // the middle 2. Each asset finishes in its first step, so the whole order is recorded when
        // StartLoading returns.
        loader.StartLoading(Enumerable.Range(0, 5).Select(i => (IBundledAsset)new RecordingAsset(order)).ToList());
        Assert.Equal(new[] { 0, 4, 1, 3, 2 }, order);
        Assert.True(loader.IsAssetLoaded(2));

        // Unload drops the loaded assets, so an index gives null afterward.
        loader.Unload();
        Assert.Null(loader.GetAssetAtIndex(2));
    }

    [Fact]
    public void CsvWriterCreatesTheFolderAndTheReaderReadsTheRecordsBack()
    {
        // The folder named new does not exist yet, so GetWriter has to create it.
        string file = Path.Combine(TempFolder, "new", "tracks.csv");
        var tracks = new[] { new AudioTrack { Filename = "01 - A.mp3", Length = "1:00" }, new AudioTrack { Filename = "B.mp3", Length = "2:30" } };
        using (var writer = ArgoCsv.GetWriter(file))
        {
            writer.WriteRecords(tracks);
        }

        using (var reader = ArgoCsv.GetReader(file))
        {
            var read = reader.GetRecords<AudioTrack>().ToList();
            // Title drops the leading number and the extension, so "01 - A.mp3" reads back as A
            // and "B.mp3" as B.
            Assert.Equal(new[] { "A 1:00", "B 2:30" }, read.Select(t => $"{t.Title} {t.Length}"));
        }

        // Title is derived and never written, so the file has no Title column.
        Assert.DoesNotContain("Title", File.ReadAllText(file));
    }

    [Fact]
    public void ColorParsingAcceptsEightHexDigitsOnlyAndRoundTripsThroughJson()
    {
        // TryParse wants exactly eight hex digits, RRGGBBAA with no hash; 80 hex is 128, so green
        // and alpha are 128/255.
        Assert.True(ParsingHelper.TryParse("FF800080", out Color color));
        Assert.Equal(new Color(1, 128 / 255f, 0, 128 / 255f), color);
        // Six digits, ten digits and non-hex digits all fail and leave the colour magenta.
        foreach (var bad in new[] { "FF8000", "FF80008000", "GG800080" })
        {
            Assert.False(ParsingHelper.TryParse(bad, out color));
            Assert.Equal(Color.magenta, color);
        }

        // The wrapper writes its colour as an RRGGBBAA string and reads the same value back.
        string json = JsonConvert.SerializeObject(new SerializeableColorWrapper(new Color(1, 0, 0, 1)));
        Assert.Equal("{\"color\":\"FF0000FF\"}", json);
        Assert.Equal(new Color(1, 0, 0, 1), JsonConvert.DeserializeObject<SerializeableColorWrapper>(json).color);
    }

    [Fact]
    public void FileHelpersTitlesAndRectsFollowTheirRules()
    {
        string file = Path.Combine(TempFolder, "a", "b", "c.json");
        // WriteToFile creates both missing folders.
        FileHelpers.WriteToFile(file, "[]");
        Assert.Equal("[]", File.ReadAllText(file));
        // The extension keeps its case and loses only the dot.
        Assert.Equal("MP4", FileHelpers.GetFileExtensionWithoutFullStop("clips/intro.MP4"));
        // Start comes first, because the Resources path is built under the project's Assets
        // folder.
        Start();
        Assert.Equal(Path.Combine(Root, "Assets", "Resources", "Generated", "AudioTracks.json"), FileHelpers.GetFilePathFromResourcesPath("Generated/AudioTracks", "json"));

        Assert.Equal("Main Theme", new AudioTrack { Filename = "01 - Main Theme.mp3" }.Title);
        // Only the first " - " splits off the number, so later dashes stay in the title; a name
        // without a number keeps everything but its extension.
        Assert.Equal("A - B", new AudioTrack { Filename = "01 - A - B.mp3" }.Title);
        Assert.Equal("Intro", new AudioTrack { Filename = "Intro.mp3" }.Title);

        var transform = new GameObject("space").transform;
        transform.localPosition = new Vector3(10, 20, 0);
        transform.localScale = new Vector3(2, -2, 1);
        // Transform scales each corner and then offsets it: x runs from 0*2+10 = 10 to 1*2+10 =
        // 12, and y from 0*-2+20 = 20 to 1*-2+20 = 18, so the negative scale leaves yMin above
        // yMax; InverseTransform undoes both steps.
        var world = new Rect(0, 0, 1, 1).Transform(transform);
        Assert.Equal((10f, 20f, 12f, 18f), (world.xMin, world.yMin, world.xMax, world.yMax));
        var local = world.InverseTransform(transform);
        Assert.Equal((0f, 0f, 1f, 1f), (local.xMin, local.yMin, local.xMax, local.yMax));
    }

    /// <summary>
    /// Records the order in which the loader asks for assets, and finishes each at once.
    /// </summary>
    private class RecordingAsset : IBundledAsset
    {
        /// <summary>
        /// The list is shared with the test, which reads it after loading.
        /// </summary>
        private readonly List<int> order;
        private UnityEngine.Object loaded;

        public RecordingAsset(List<int> order)
        {
            this.order = order;
        }

        public Type AssetType => typeof(Sprite);
        public UnityEngine.Object LoadedAsset => loaded;

        public void LoadAsset()
        {
            order.Add(0);
            loaded = new Sprite();
        }

        public IEnumerator LoadAssetAsync(int assetListIndex, Action<int> callback = null)
        {
            // Records the index, sets the asset and reports it done before the first yield, so the
            // loader never waits a frame.
            order.Add(assetListIndex);
            loaded = new Sprite();
            callback?.Invoke(assetListIndex);
            yield break;
        }

        public void Unload()
        {
            loaded = null;
        }
    }
}
