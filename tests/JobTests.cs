/*
 * Drives the whole program through SceneTest's scripted commands and checks what the scene shows
 * after each step, one test per user-facing job. Start launches the program, Run feeds text
 * commands such as "wait 3.1", "press Submit", "point", "click", "hold" and "scheme", and Find,
 * Get, Hints, Selected, ImageShown and Playing read the scene back. Most tests begin at the main
 * menu through ToMainMenu. The others time their way through the intro, where 6.2 seconds of
 * waiting lands on the legal screen. Waits are chosen to fall just before or just after a
 * configured delay.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using BinaryCharm.UI.TextColorButtons;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

/// <summary>
/// One test for each job of the program, run from the start as the player runs it.
/// </summary>
public class JobTests : SceneTest
{
    /// <summary>
    /// Main-menu hint objects in strip order; Hints() is compared whole, so an extra, missing or
    /// reordered hint fails.
    /// </summary>
    private static readonly string[] MainHints = { "ChangeTrackButtonsHint", "TrackListHint", "TogglePauseMusicHint", "QuitHint" };
    /// <summary>
    /// Track-list hints, which also come back after the export dialog or a Cancel closes whatever
    /// sat above the track list.
    /// </summary>
    private static readonly string[] TrackListHints = { "ChangeTrackButtonsHint", "TogglePauseMusicHint", "ExportHint", "BackHint" };

    [Fact]
    public void IntroPanelsShowInTurnOnTheConfiguredColourThenTheLegalScreen()
    {
        Start();
        Assert.NotNull(Find("OpeningLogo"));
        // Before any wait, the loading screen already has the configured intro colour, compared as
        // the RRGGBBAA text that Color.ToString gives.
        Assert.Equal("1A1A2EFF", Get<Image>("LoadingScreen").color.ToString());

        // At 3.1 s the logo is gone, and the intro text and the splash-screen clip are up.
        Run("wait 3.1");
        Assert.Null(Find("OpeningLogo"));
        Assert.NotNull(Find("IntroText"));
        Assert.Equal("SplashScreenVideo", Get<VideoPlayer>("SplashVideo").clip.name);

        // At 6.1 s in total, the loading screen has closed and the legal screen shows; other tests
        // wait 6.2 s to be safely past this point.
        Run("wait 3");
        Assert.Null(Find("LoadingScreen"));
        Assert.NotNull(Find("LegalScreen"));
    }

    [Fact]
    public void AcceptedLegalScreenIsSkippedOnTheNextRun()
    {
        Start();
        Run("wait 6.2");
        // While the legal screen is up, the strip shows only the legal hints.
        Assert.Equal(new[] { "LegalButtonsHint", "AcceptHint" }, Hints());

        Run("press AcceptLegal");
        Assert.NotNull(Find("SplashScreen"));

        // Starting again must find the acceptance stored by the first run, so after the same 6.2 s
        // the splash comes up in place of the legal screen.
        Start();
        Run("wait 6.2");
        Assert.Null(Find("LegalScreen"));
        Assert.NotNull(Find("SplashScreen"));
    }

    [Fact]
    public void SplashShowsTheVideoAndAnyButtonOpensTheMainMenu()
    {
        Start();
        Run("wait 6.2", "press AcceptLegal");
        // By default the splash plays the video and the image panel stays absent.
        Assert.NotNull(Find("SplashVideo"));
        Assert.Null(Find("SplashImage"));

        Run("press AnyButton");
        Assert.Null(Find("SplashScreen"));
        Assert.NotNull(Find("MainMenu"));
    }

    [Fact]
    public void MainMenuListsEntriesInOrderAndShowsTheSelectedEntrysBackground()
    {
        ToMainMenu();
        var entries = Find("MenuEntries").transform;
        // Child order is the on-screen order: the spacer clone sits between the three fixed
        // entries and the two art categories.
        Assert.Equal(new[] { "menu_button_Foreword", "menu_button_Slideshow", "menu_button_Video Tour", "MenuSpacer(Clone)", "menu_button_Concept Art", "menu_button_Sketches" },
            Enumerable.Range(0, entries.childCount).Select(i => entries.GetChild(i).name));
        Assert.All(entries.GetComponentsInChildren<Button>(), button => Assert.True(button.interactable));
        // Foreword is selected on arrival, and its background shows.
        Assert.Equal("menu_button_Foreword", Selected);
        var background = Get<Image>("MenuBackground");
        Assert.Equal("foreword", background.sprite.name);

        // Navigate 0 -1 moves the selection down one entry, and the background follows the
        // selection.
        Run("press Navigate 0 -1");
        Assert.Equal("slideshow", background.sprite.name);

        // Pointing at a category entry selects it and shows that category's background; Submit
        // then opens the category's first image.
        Run("point menu_button_Sketches");
        Assert.Equal("category_sketches", background.sprite.name);

        Run("press Submit");
        Assert.Equal("sketch_panorama", ImageShown);
    }

    [Fact]
    public void ForewordScrollsByItselfAfterFiveSecondsAndByHeldNavigate()
    {
        ToMainMenu();
        Run("press Submit");
        // Inside the foreword, Back takes the last hint slot in place of Quit.
        Assert.Equal(new[] { "ChangeTrackButtonsHint", "TrackListHint", "TogglePauseMusicHint", "BackHint" }, Hints());
        Assert.NotNull(Find("Scrollbar"));
        var scroll = Get<ScrollRect>("ForewordScroll");

        // At 4.6 s the view is still at the top (y = 1); one more second passes the five-second
        // delay, and scrolling has begun.
        Run("wait 4.6");
        Assert.Equal(1f, scroll.normalizedPosition.y);
        Run("wait 1");
        Assert.True(scroll.normalizedPosition.y < 0.99f);

        // Holding Navigate upward scrolls back to the top.
        Run("hold Navigate 0 1 1");
        Assert.Equal(1f, scroll.normalizedPosition.y);

        Run("press Cancel");
        Assert.NotNull(Find("MainMenu"));
    }

    [Fact]
    public void ArtViewerWrapsHidesItsUiAndHoldsVideosForTheirFirstFrames()
    {
        ToMainMenu();
        Run("point menu_button_Concept Art", "press Submit");
        // Concept Art opens on concept_tall, and its fitter ratio of 0.9 / 1.6 = 0.5625 is checked
        // to three decimals.
        Assert.Equal("concept_tall", ImageShown);
        Assert.Equal(0.9f / 1.6f, Get<AspectRatioFitter>("MediaImage").aspectRatio, 3);
        Assert.NotNull(Find("NextButton"));

        // After 3.2 s without input the arrows and hints hide, and a pointer press brings both
        // back.
        Run("wait 3.2");
        Assert.Null(Find("NextButton"));
        Assert.Empty(Hints());
        Run("press Point 5 5");
        Assert.NotNull(Find("NextButton"));
        Assert.NotEmpty(Hints());

        // The second slide is a looping video; a NextSlide pressed at once keeps it on screen, and
        // only after 0.5 s does the next press move on.
        Run("press NextSlide");
        var video = Get<VideoPlayer>("MediaVideo");
        Assert.Equal("concept_turnaround", video.clip.name);
        Assert.True(video.isLooping);
        Run("press NextSlide");
        Assert.NotNull(Find("MediaVideo"));

        Run("wait 0.5", "press NextSlide");
        Assert.Equal("concept_wide", ImageShown);
        // The category has three slides, so clicking NextButton on concept_wide wraps to the first
        // slide, and PreviousSlide wraps back.
        Run("click NextButton");
        Assert.Equal("concept_tall", ImageShown);
        Run("press PreviousSlide");
        Assert.Equal("concept_wide", ImageShown);
    }

    [Fact]
    public void SlideshowShowsEveryCategoryImageButNoVideoOnTheConfiguredDelay()
    {
        ToMainMenu();
        // One step down selects Slideshow.
        Run("press Navigate 0 -1", "press Submit");
        string first = ImageShown;
        // 3.8 s is under the configured 4 s delay, so the first image still shows.
        Run("wait 3.8");
        Assert.Equal(first, ImageShown);

        var seen = new System.Collections.Generic.HashSet<string>();
        // Each pass waits 0.3 s and then 3.8 s, 4.1 s in all, so the samples at 4.1, 8.2, 12.3 and
        // 16.4 s each fall just after another 4 s step; no sample may land on a video.
        for (int i = 0; i < 4; i++)
        {
            Run("wait 0.3");
            Assert.Null(Find("MediaVideo"));
            seen.Add(ImageShown);
            Run("wait 3.8");
        }

        // Sorted, the set must be exactly the four category images, so every image of both
        // categories showed up and the video slides were passed over.
        Assert.Equal(new[] { "concept_tall", "concept_wide", "sketch_panorama", "sketch_square" }, seen.OrderBy(name => name));
    }

    [Fact]
    public void VideoTourMovesOnWhenTheClipHasPlayed()
    {
        ToMainMenu();
        // Two steps down select Video Tour, whose clips do not loop.
        Run("press Navigate 0 -1", "press Navigate 0 -1", "press Submit");
        var video = Get<VideoPlayer>("MediaVideo");
        string first = video.clip.name;
        Assert.False(video.isLooping);

        // Waits until 0.3 s before the clip ends; the invariant culture keeps a point as the
        // decimal separator, so the command reads the same in any locale.
        Run(string.Format(CultureInfo.InvariantCulture, "wait {0}", video.clip.length - 0.3));
        Assert.Equal(first, video.clip.name);
        // Another 0.5 s passes the end of the clip by 0.2 s, and the tour has moved on to another
        // tour_ clip.
        Run("wait 0.5");
        Assert.NotEqual(first, video.clip.name);
        Assert.StartsWith("tour_", video.clip.name);
    }

    [Fact]
    public void JukeboxPlaysInOrderWrapsPausesAndShowsTheTrackPopupAfterTheIntro()
    {
        Start();
        // Music starts with the intro: track 1 plays at 0.2 s, and at 3.7 s, past its 0:03 length,
        // track 2 is on, with no popup shown during the intro.
        Run("wait 0.2");
        Assert.Equal("01 - Opening Theme", Playing);
        Run("wait 3.5");
        Assert.Equal("02 - Gallery Walk", Playing);
        Assert.Null(Find("TrackPopup"));

        // At 6.2 s track 3 plays, since track 2 is 0:02 long; NextTrack on the last track wraps to
        // track 1 and PreviousTrack on track 1 wraps to track 3, each checked after 0.1 s.
        Run("wait 2.5", "press AcceptLegal", "press AnyButton");
        Assert.Equal("03 - Closing Credits", Playing);
        Run("press NextTrack", "wait 0.1");
        Assert.Equal("01 - Opening Theme", Playing);
        Run("press PreviousTrack", "wait 0.1");
        Assert.Equal("03 - Closing Credits", Playing);
        // The popup names the track by its one-based number and title, and it has closed within 3
        // s.
        Assert.Equal("Track 3 - Closing Credits", Get<TMP_Text>("TrackText").text);
        Run("wait 3");
        Assert.Null(Find("TrackPopup"));

        // Child 1 of the hint holds its label, which reads Resume or Pause to match whether the
        // jukebox is playing.
        var pauseLabel = Find("TogglePauseMusicHint").transform.GetChild(1).GetComponent<TMP_Text>();
        Run("press PauseMusic");
        Assert.False(Get<AudioSource>("Jukebox").isPlaying);
        Assert.Equal("Resume music", pauseLabel.text);
        Run("press PauseMusic");
        Assert.True(Get<AudioSource>("Jukebox").isPlaying);
        Assert.Equal("Pause music", pauseLabel.text);
    }

    [Fact]
    public void TrackListShowsEveryTrackFocusesThePlayingOneAndPlaysTheChosenOne()
    {
        Start();
        // Called before the main menu is reached, DisplayTrackList opens nothing.
        Object.FindObjectOfType<MenuNavigationController>().DisplayTrackList();
        Assert.Null(Find("TrackList"));

        Run("wait 6.2", "press AcceptLegal", "press AnyButton", "press DisplayTrackList");
        var items = Find("TrackListContent").GetComponentsInChildren<TextMeshProUGUI>().Select(text => text.text);
        // Each row gives number, title and length, placed at 7% and 90% of the width with
        // TextMeshPro pos tags.
        Assert.Equal(new[] { "1<pos=7%>Opening Theme<pos=90%>0:03", "2<pos=7%>Gallery Walk<pos=90%>0:02", "3<pos=7%>Closing Credits<pos=90%>0:04" }, items);
        // Rows are named by their zero-based index, and the list opens on the playing track.
        Assert.Equal(Get<Jukebox>("Jukebox").CurrentTrack.ToString(), Selected);

        // Clicking row 0 plays track 1; Navigate up from the first row wraps to row 2, and Submit
        // plays it.
        Run("click 0", "wait 0.1");
        Assert.Equal("01 - Opening Theme", Playing);
        Run("press Navigate 0 1");
        Assert.Equal("2", Selected);
        Run("press Submit", "wait 0.1");
        Assert.Equal("03 - Closing Credits", Playing);
        // The selection follows the jukebox: NextTrack on track 3 wraps to track 1 and selects row
        // 0.
        Run("press NextTrack");
        Assert.Equal("0", Selected);
    }

    [Fact]
    public void ExportCopiesEveryTrackIntoTheConfiguredFolderOfTheChosenOne()
    {
        ToMainMenu();
        Run("press DisplayTrackList", "press DisplayExportConfirmDialog");
        Assert.NotNull(Find("ExportDialog"));
        // The export dialog hides every hint and shows the total soundtrack size.
        Assert.Empty(Hints());
        Assert.Equal("10 KB", Get<TMP_Text>("SoundtrackSize").text);

        // The folder is given as the typed answer when Confirm is pressed; the files land in its
        // Soundtrack subfolder under their track file names, then the dialog closes and the
        // track-list hints return.
        string folder = Path.Combine(TempFolder, "export");
        Output(folder + "\n", "press Confirm");
        Assert.Equal(new[] { "01 - Opening Theme.mp3", "02 - Gallery Walk.mp3", "03 - Closing Credits.mp3" },
            Directory.GetFiles(Path.Combine(folder, "Soundtrack")).Select(Path.GetFileName).OrderBy(name => name));
        Assert.Null(Find("ExportDialog"));
        Assert.Equal(TrackListHints, Hints());
    }

    [Fact]
    public void QuitDialogOpensOnCancelClosesOnCancelAndConfirmQuits()
    {
        ToMainMenu();
        // Cancel on the main menu opens the quit dialog and clears the selection; a second Cancel
        // closes it and restores Foreword.
        Run("press Cancel");
        Assert.NotNull(Find("QuitDialog"));
        Assert.Null(Selected);

        Run("press Cancel");
        Assert.Null(Find("QuitDialog"));
        Assert.Equal("menu_button_Foreword", Selected);

        // Reopens the dialog and confirms; Scene.Run returns false for the command that quits.
        Run("press Cancel");
        Assert.False(Scene.Run("press Confirm"));
    }

    [Fact]
    public void ButtonStripShowsEachScreensHintsRestoresThemAndHidesUnderDialogs()
    {
        ToMainMenu();
        // Each screen replaces the hints, the export dialog hides them, and each Cancel restores
        // the previous screen's set.
        Assert.Equal(MainHints, Hints());
        Run("press DisplayTrackList");
        Assert.Equal(TrackListHints, Hints());
        Run("press DisplayExportConfirmDialog");
        Assert.Empty(Hints());
        Run("press Cancel");
        Assert.Equal(TrackListHints, Hints());
        Run("press Cancel");
        Assert.Equal(MainHints, Hints());
    }

    [Fact]
    public void ControlSchemeSwapsCursorRaycasterAndHintsAndInputReachesTheTopScreen()
    {
        ToMainMenu();
        // With a gamepad, the cursor, the canvas raycaster and the mouse bar go away, the Quit
        // hint shows the B glyph, and pointing no longer moves the selection.
        Run("scheme Gamepad");
        Assert.False(Cursor.visible);
        Assert.False(Get<GraphicRaycaster>("Canvas").enabled);
        Assert.Null(Find("MouseBar"));
        Assert.Equal("B", Find("QuitHint").transform.GetChild(0).GetComponent<TMP_Text>().text);
        Run("point menu_button_Sketches");
        Assert.Equal("menu_button_Foreword", Selected);

        Run("scheme KeyboardMouse");
        Assert.True(Cursor.visible);
        Assert.True(Get<GraphicRaycaster>("Canvas").enabled);
        Assert.NotNull(Find("MouseBar"));

        // Cancel reaches only the top screen: it closes the track list without also opening the
        // quit dialog behind it.
        Run("press DisplayTrackList", "press Cancel");
        Assert.Null(Find("TrackList"));
        Assert.Null(Find("QuitDialog"));

        // Clicking the Back hint acts as Back and returns from the foreword to the menu.
        Run("press Submit", "click BackHint");
        Assert.Null(Find("Foreword"));
        Assert.NotNull(Find("MainMenu"));
    }

    [Fact]
    public void DebugBumpLocaleRelabelsSwitchesFontsAlignsArabicAndStoresTheIndex()
    {
        ToMainMenu();
        var label = Get<TMP_Text>("menu_button_Foreword");
        // Each bump moves to the next locale and swaps both the label's text and its font:
        // Japanese, then Chinese, then Arabic.
        foreach (var (text, font) in new[] { ("まえがき", "Japanese"), ("前言", "Chinese"), ("تمهيد", "Arabic") })
        {
            Run("press DebugBumpLocale");
            Assert.Equal(text, label.text);
            Assert.Equal(font, label.font.name);
        }

        // Arabic text aligns top right; the fourth bump wraps to locale 0, whose text is top-left
        // and starts with Welcome, and the index 0 is written to the prefs file as a string.
        Run("press Submit");
        Assert.Equal(TextAlignmentOptions.TopRight, Get<TMP_Text>("ForewordText").alignment);
        Run("press DebugBumpLocale");
        Assert.Equal(TextAlignmentOptions.TopLeft, Get<TMP_Text>("ForewordText").alignment);
        Assert.StartsWith("Welcome", Get<TMP_Text>("ForewordText").text);
        Assert.Contains("\"Locale\":\"0\"", File.ReadAllText(PrefsFile));
    }

    [Fact]
    public void ThemingComponentsApplyTheConfigColoursFontsAndSprites()
    {
        Start();
        // The logo sprite, the legal outline sprite and the accept button's normal, highlighted,
        // pressed and selected colours all come from the config, in that order.
        Assert.Equal("OpeningLogoImage", Get<Image>("OpeningLogo").sprite.name);
        Run("wait 6.2");
        Assert.Equal("LegalScreenOutline", Get<Image>("LegalOutline").sprite.name);
        var accept = Get<Button>("AcceptButton").colors;
        Assert.Equal("2E3A59FF 4A5F8FFF 1B2336FF F2B705FF", $"{accept.normalColor} {accept.highlightedColor} {accept.pressedColor} {accept.selectedColor}");

        // On the main menu the selected entry takes the selected colours and sprite, and the popup
        // from NextTrack takes the accent colour and the Latin font.
        Run("press AcceptLegal", "press AnyButton", "press NextTrack");
        var entry = Get<TMP_TextColorButton>("menu_button_Foreword");
        Assert.Equal("F2B705FF", entry.colors.selectedColor.ToString());
        Assert.Equal("FFFFFFFF C0C0C0FF 1A1A2EFF", $"{entry.textColors.textHighlightedColor} {entry.textColors.textPressedColor} {entry.textColors.textSelectedColor}");
        Assert.Equal("1A1A2EFF", Get<TMP_Text>("menu_button_Foreword").color.ToString());
        Assert.Equal("CategorySelectedButton", Find("menu_button_Foreword").transform.GetChild(1).GetComponent<Image>().sprite.name);
        Assert.Equal("ButtonOutline", Find("QuitHint").transform.GetChild(2).GetComponent<Image>().sprite.name);
        Assert.Equal("F2B705FF", Get<TMP_Text>("TrackText").color.ToString());
        Assert.Equal("Latin", Get<TMP_Text>("TrackText").font.name);
        Assert.NotNull(Find("TogglePauseMusicHint"));

        Run("press DisplayTrackList");
        // The track-list background takes the popup sprite and the colour 000000CC.
        Assert.Equal("PopupBackground 000000CC", $"{Find("Background").GetComponent<Image>().sprite.name} {Find("Background").GetComponent<Image>().color}");
        Run("press Cancel", "press Submit");
        Assert.Equal("ForewordScreenBackground", Get<Image>("ForewordBackground").sprite.name);
    }
}
