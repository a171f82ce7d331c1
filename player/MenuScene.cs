/*
 * Builds a Unity UI scene entirely in code and then drives it from text commands. Build creates
 * every screen and popup as GameObjects, attaches their components and fills their serialized
 * fields through Set, which uses reflection; Load places Build between Host.Reset and Host.Wake.
 * Run splits a command into words and turns it into simulated presses on PlayerInput's action map,
 * direct EventSystem navigation, submit and pointer events, and a count of fixed-length frames
 * advanced through Host.Frame. The fields playerInput, raycaster and inputManager are filled
 * during Build and read by the commands, so the commands rely on a scene built by Load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using BinaryCharm.UI.TextColorButtons;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// The program's one scene, built in code as Unity would load it (every serialized field set, the
/// menu entry, spacer and track item as prefabs), and the commands that run its frames.
/// </summary>
public class MenuScene
{
    /// <summary>
    /// Game time of one frame, in seconds.
    /// </summary>
    public const float FRAME_TIME = 0.05f;

    /// <summary>
    /// Localization table that every Label reads its entry from, as do both strings of the
    /// pause-music toggler.
    /// </summary>
    private const string TABLE = "Localized Text";

    /// <summary>
    /// One row per left option: the localization key of its label, then the key text shown on the
    /// mouse bar and on the gamepad bar. Bar builds one hint object per row, named after the
    /// option. For example "TrackListHint" shows "L" on the mouse bar and "View" on the gamepad
    /// bar. Rows are added in this order.
    /// </summary>
    private static readonly (ButtonStripLeftOptions option, string key, string keyboard, string gamepad)[] LEFT_HINTS =
    {
        (ButtonStripLeftOptions.LegalButtons, "Hint_Legal", "T / P", "X / Y"),
        (ButtonStripLeftOptions.ChangeTrackButtons, "Hint_ChangeTrack", "Q / E", "LB / RB"),
        (ButtonStripLeftOptions.TrackList, "Hint_TrackList", "L", "View"),
        (ButtonStripLeftOptions.TogglePauseMusic, "Hint_PauseMusic", "M", "Y"),
        (ButtonStripLeftOptions.ChangeSlide, "Hint_ChangeSlide", "A / D", "LT / RT"),
        (ButtonStripLeftOptions.Export, "Hint_Export", "X", "X")
    };

    /// <summary>
    /// Back and Quit share the same key texts. On the mouse bar both become buttons that call
    /// InputManager.GoBack, while Accept stays a plain hint.
    /// </summary>
    private static readonly (ButtonStripRightOption option, string key, string keyboard, string gamepad)[] RIGHT_HINTS =
    {
        (ButtonStripRightOption.Accept, "Accept", "Enter", "A"),
        (ButtonStripRightOption.Back, "Hint_Back", "Esc", "B"),
        (ButtonStripRightOption.Quit, "Hint_Quit", "Esc", "B")
    };

    /// <summary>
    /// Set by Build. Press and Pointer press and release actions on its current action map.
    /// </summary>
    private PlayerInput playerInput;
    /// <summary>
    /// Pointer checks this before sending any pointer event. The same component is handed to
    /// InputManager as graphicRaycaster. While it is disabled, point and click commands only report
    /// that the pointer reaches nothing.
    /// </summary>
    private GraphicRaycaster raycaster;
    /// <summary>
    /// Target of the scheme command. Its GoBack is what the mouse bar's Back and Quit hints call.
    /// </summary>
    private InputManager inputManager;

    /// <summary>
    /// Starts afresh on this Assets folder and PlayerPrefs file, builds the scene and wakes it.
    /// </summary>
    public static MenuScene Load(string assetsFolder, string playerPrefsFile)
    {
        // Host.Wake follows Build, so every field that Set fills is already in place when the
        // scene is woken.
        Host.Reset(assetsFolder, playerPrefsFile);
        var scene = new MenuScene();
        scene.Build();
        Host.Wake();
        return scene;
    }

    /// <summary>
    /// The nearest folder above this program that holds Assets/Resources.
    /// </summary>
    public static string FindProjectRoot()
    {
        // Walks from the program's folder up through each parent. DirectoryInfo.Parent is null
        // past the file system root, which ends the loop. The first folder holding
        // Assets/Resources wins, so a build under root/player/bin/Debug resolves to root if no
        // nearer folder qualifies.
        for (var folder = new DirectoryInfo(AppContext.BaseDirectory); folder != null; folder = folder.Parent)
        {
            if (Directory.Exists(Path.Combine(folder.FullName, "Assets", "Resources")))
            {
                return folder.FullName;
            }
        }

        // Reached only when no folder, up to and including the root, holds Assets/Resources.
        throw new DirectoryNotFoundException($"No Assets/Resources folder above {AppContext.BaseDirectory}");
    }

    /// <summary>
    /// Runs one command and the frames it needs; false once the program has quit.
    /// </summary>
    public bool Run(string command)
    {
        // A null separator array splits on any whitespace, and RemoveEmptyEntries drops the empty
        // pieces. So "press   Submit" gives two words and a blank line gives none.
        string[] words = command.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            // A line with no words maps to the empty case. It runs no frames but still reports
            // whether the program has quit.
            switch (words.Length == 0 ? "" : words[0])
            {
                case "":
                    break;
                case "wait":
                    // Durations become whole frames. For "wait 0.12", 0.12 / 0.05 = 2.4, which
                    // rounds up to 3 frames.
                    Frames(Seconds(words[1]));
                    break;
                case "press":
                    // "press Submit" presses with a zero value for one frame, and "press Navigate
                    // 0 1" passes (0, 1). Either way Press adds one release frame.
                    Press(words[1], Value(words, 2), 1);
                    break;
                case "hold":
                    // The duration is always the fifth word, so a hold needs both value numbers
                    // even for a button. "hold Submit 0 0 0.3" works, while "hold Submit 0.3"
                    // fails on words[4] and only prints the error.
                    Press(words[1], Value(words, 2), Seconds(words[4]));
                    break;
                case "point":
                case "click":
                    // The rest of the line is joined back with single spaces, so object names
                    // containing spaces can be given. For example "click Accept Button" looks for
                    // "Accept Button".
                    Pointer(string.Join(" ", words, 1, words.Length - 1), words[0] == "click");
                    break;
                case "scheme":
                    // An unknown scheme name makes Enum.Parse throw ArgumentException, which is
                    // caught below. One frame runs after a successful attempt.
                    inputManager.TrySetControlScheme(Enum.Parse<InputManager.ControlScheme>(words[1]));
                    Frames(1);
                    break;
                case "screen":
                    // Prints the scene without advancing any frame.
                    Console.Write(Host.Dump());
                    break;
                default:
                    Console.WriteLine($"unknown command: {command}");
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            // Only malformed commands are caught: FormatException from float.Parse,
            // IndexOutOfRangeException from missing words, and ArgumentException from Enum.Parse.
            // Any other exception leaves Run and reaches the caller.
            Console.WriteLine($"cannot run '{command}': {e.Message}");
        }

        // False ends Program's read loop.
        return !Host.QuitRequested;
    }

    private static int Seconds(string seconds)
    {
        // Parsing uses the invariant culture, so "0.5" reads the same in every locale. The ceiling
        // turns any positive duration into at least one frame. Zero or a negative duration gives a
        // count of zero or less, so Frames does not loop.
        return (int)Math.Ceiling(float.Parse(seconds, CultureInfo.InvariantCulture) / FRAME_TIME);
    }

    private static Vector2 Value(string[] words, int index)
    {
        // Both coordinates are needed. With only one number after the action, as in "press
        // Navigate 1", the value silently falls back to zero.
        return words.Length > index + 1
            ? new Vector2(float.Parse(words[index], CultureInfo.InvariantCulture), float.Parse(words[index + 1], CultureInfo.InvariantCulture))
            : Vector2.zero;
    }

    private static void Frames(int count)
    {
        // Quit is checked before each frame, so a long wait ends at the first frame after a quit
        // request.
        for (int i = 0; i < count && !Host.QuitRequested; i++)
        {
            Host.Frame(FRAME_TIME);
        }
    }

    /// <summary>
    /// Presses the action for some frames, then releases it; the UI input module moves the
    /// selection on Navigate and clicks the selected button on Submit.
    /// </summary>
    private void Press(string action, Vector2 value, int frames)
    {
        playerInput.currentActionMap.Press(action, value);
        // The EventSystem call happens once per command, at press time. Holding Navigate for many
        // frames therefore still moves the selection only one step.
        if (action == "Navigate")
        {
            EventSystem.current.Navigate(value);
        }
        else if (action == "Submit")
        {
            EventSystem.current.Submit();
        }

        // A command takes frames + 1 frames in all: the held frames, then one more after the
        // release so the release is seen. A plain press takes 2 frames, which is 0.1 seconds.
        Frames(frames);
        playerInput.currentActionMap.Release(action);
        Frames(1);
    }

    /// <summary>
    /// Moves the pointer onto the named active object, and clicks it if asked; with the
    /// raycaster off the pointer reaches nothing.
    /// </summary>
    private void Pointer(string name, bool click)
    {
        // When no active object has the name, nothing is pressed and no frame runs.
        GameObject target = Host.Find(name);
        if (target == null)
        {
            Console.WriteLine($"no active object named '{name}'");
            return;
        }

        // The pointer is placed at the target's transform position and held for one frame even
        // when the raycaster is off. Once a target is found, point and click always take two
        // frames.
        playerInput.currentActionMap.Press("Point", target.transform.position);
        if (!raycaster.enabled)
        {
            Console.WriteLine("the pointer reaches nothing: the raycaster is off");
        }
        else if (click)
        {
            EventSystem.current.PointerClick(target);
        }
        else
        {
            EventSystem.current.PointerEnter(target);
        }

        Frames(1);
        playerInput.currentActionMap.Release("Point");
        Frames(1);
    }

    private void Build()
    {
        // ServiceInitializer is added to this object only at the end of Build, once the strip
        // manager and input manager it is given exist.
        var services = Make("Services");
        Make("EventSystem").AddComponent<EventSystem>();
        var canvas = Make("Canvas");
        canvas.AddComponent<Canvas>();
        // Kept in the field for Pointer, and also handed to InputManager below.
        raycaster = canvas.AddComponent<GraphicRaycaster>();
        var inputObject = Make("InputManager");
        var jukeboxObject = Make("Jukebox");
        var controllerObject = Make("MenuNavigationController");

        // Screens and popups start inactive.
        var loading = Make("LoadingScreen", canvas.transform, false);
        var loadingBackground = loading.AddComponent<Image>();
        // The logo and the intro text become LoadingScreenNavigation's introPanels, in that order.
        var logoPanel = SpriteImage(loading.transform, "OpeningLogo", UISprite.OpeningLogoImage).gameObject;
        var textPanel = Label(loading.transform, "IntroText", "IntroText").gameObject;
        // The loading panel also starts inactive, inside the inactive loading screen.
        var loadingPanel = Make("LoadingPanel", loading.transform, false);
        var loadingIcon = Make("LoadingIcon", loadingPanel.transform).AddComponent<VideoPlayer>();
        Label(loadingPanel.transform, "LoadingText", "Loading");
        // Field names must match the component's declared fields exactly. A name that matches none
        // makes Set throw MissingFieldException, which stops Load.
        var loadingNavigation = Add<LoadingScreenNavigation>(loading, "introPanels", new[] { logoPanel, textPanel },
            "loadingPanel", loadingPanel, "loadingScreenBackground", loadingBackground, "videoPlayer", loadingIcon);

        var legal = Make("LegalScreen", canvas.transform, false);
        var legalNavigation = legal.AddComponent<LegalScreenNavigation>();
        SpriteImage(legal.transform, "LegalOutline", UISprite.LegalScreenOutline);
        Label(legal.transform, "LegalText", "LegalText", true);
        // The terms and privacy texts are both the objects the navigation holds and the buttons
        // that open them.
        legalNavigation.tosText = Label(legal.transform, "TermsButton", "TermsUrl").gameObject;
        legalNavigation.privacyText = Label(legal.transform, "PrivacyButton", "PrivacyUrl").gameObject;
        legalNavigation.tosText.AddComponent<Button>().onClick.AddListener(legalNavigation.ViewTOS);
        legalNavigation.privacyText.AddComponent<Button>().onClick.AddListener(legalNavigation.ViewPrivacyPolicy);
        var accept = LabelledButton(legal.transform, "AcceptButton", "Accept", legalNavigation.JumpToSplash);
        Add<ButtonColorReplace>(accept.gameObject, "button", accept, "buttonNormalColorKey", "BUTTON_NORMAL_COLOR",
            "buttonHighlightedColorKey", "BUTTON_HIGHLIGHTED_COLOR", "buttonPressedColorKey", "BUTTON_PRESSED_COLOR",
            "buttonSelectedColorKey", "BUTTON_SELECTED_COLOR");

        var splash = Make("SplashScreen", canvas.transform, false);
        var splashVideo = Make("SplashVideo", splash.transform).AddComponent<VideoPlayer>();
        var splashImage = Make("SplashImage", splash.transform).AddComponent<Image>();
        Label(splash.transform, "PressAnyButton", "PressAnyButton");
        var splashNavigation = Add<SplashNavigation>(splash, "videoPlayer", splashVideo, "splashScreenImage", splashImage);
        // Set afterwards because the splash screen is built after the loading screen's navigation.
        Set(loadingNavigation, "startupLoaders", new List<GameObject> { splash });

        var main = Make("MainMenu", canvas.transform, false);
        var menuBackground = Make("MenuBackground", main.transform).AddComponent<Image>();
        var menuEntries = Make("MenuEntries", main.transform);
        var buttonsInitializer = main.AddComponent<MainMenuButtonsInitializer>();
        var mainNavigation = main.AddComponent<MainMenuNavigation>();
        var visuals = new ButtonVisualsData();
        Set(visuals, "buttonSprite", Resources.Load<Sprite>("UI/ButtonOutline"));
        // The menu entry and the spacer are prefabs registered with Host, not children of the
        // canvas. The container for the entries is passed separately as menuButtonsContent.
        Set(buttonsInitializer, "buttonVisualsData", visuals, "mainMenuButton", MenuEntryPrefab(), "primaryButtonsSpacing", Prefab("MenuSpacer"),
            "menuButtonsContent", menuEntries.transform, "mainMenuNavigation", mainNavigation);

        var foreword = Make("Foreword", canvas.transform, false);
        var forewordNavigation = foreword.AddComponent<ForewordNavigation>();
        SpriteImage(foreword.transform, "ForewordBackground", UISprite.ForewordScreenBackground);
        var scroll = Make("ForewordScroll", foreword.transform);
        var viewport = Make("Viewport", scroll.transform).GetComponent<RectTransform>();
        // The viewport is 1600 by 400. The content starts at the same width and at zero height.
        viewport.sizeDelta = new Vector2(1600, 400);
        var content = Make("Content", viewport).GetComponent<RectTransform>();
        content.sizeDelta = new Vector2(1600, 0);
        content.gameObject.AddComponent<ForceReformat>();
        var forewordText = Label(content, "ForewordText", "ForewordText", true);
        var scrollbar = Make("Scrollbar", scroll.transform).AddComponent<Image>().gameObject;
        var timedScroll = Add<TimedScrollController>(foreword, "scrollRect", scroll.AddComponent<ScrollRect>(), "scrollbar", scrollbar,
            "viewport", viewport, "content", content);
        // The timed scroll is told each time the foreword's localized text updates. The new string
        // itself is ignored.
        forewordText.GetComponent<LocalizeStringEvent>().OnUpdateString.AddListener(text => timedScroll.OnLocalizationUpdated());

        var viewer = Make("MediaViewer", canvas.transform, false);
        var mediaImage = Make("MediaImage", viewer.transform).AddComponent<Image>();
        var mediaVideo = Make("MediaVideo", viewer.transform).AddComponent<VideoPlayer>();
        // The arrows get no label and no click yet. Their listeners need the MediaViewer, which in
        // turn needs these buttons as fields, so the listeners are added after it.
        var previous = LabelledButton(viewer.transform, "PrevButton", null, null);
        var next = LabelledButton(viewer.transform, "NextButton", null, null);
        previous.gameObject.AddComponent<HoverHandler>();
        next.gameObject.AddComponent<HoverHandler>();
        var mediaViewer = Add<MediaViewer>(viewer, "image", mediaImage, "aspectRatioFitter", mediaImage.gameObject.AddComponent<AspectRatioFitter>(),
            "videoPlayer", mediaVideo, "PrevButton", previous.gameObject, "NextButton", next.gameObject);
        previous.onClick.AddListener(mediaViewer.PreviousSlide);
        next.onClick.AddListener(mediaViewer.NextSlide);

        var trackList = Make("TrackList", canvas.transform, false);
        var trackListBackground = PopupBackground(trackList.transform);
        Add<ImageColorReplace>(trackListBackground.gameObject, "image", trackListBackground, "imageColorKey", "POPUP_BACKGROUND_COLOR");
        Label(trackList.transform, "TrackListTitle", "TrackListTitle");
        var trackContent = Make("TrackListContent", trackList.transform);
        // The track item is a prefab with a Button and a TrackLabel text child.
        // PopulateTracksScrollView receives it together with the container.
        var trackItem = Prefab("TrackItem");
        trackItem.AddComponent<Button>();
        Make("TrackLabel", trackItem.transform).AddComponent<TextMeshProUGUI>();
        var populate = Add<PopulateTracksScrollView>(trackList, "_contentContainer", trackContent.transform, "_itemPrefab", trackItem);
        var trackListNavigation = Add<TrackListNavigation>(trackList, "contentObject", trackContent, "populateTracksScrollView", populate);

        var export = Make("ExportDialog", canvas.transform, false);
        var exportDialog = export.AddComponent<ExportConfirmDialog>();
        PopupBackground(export.transform);
        Label(export.transform, "ExportQuestion", "ExportQuestion");
        var soundtrackSize = Make("SoundtrackSize", export.transform).AddComponent<TextMeshProUGUI>();
        LabelledButton(export.transform, "ExportConfirm", "Yes", exportDialog.ExportSoundtrack);
        LabelledButton(export.transform, "ExportCancel", "No", exportDialog.Close);

        var quit = Make("QuitDialog", canvas.transform, false);
        var quitDialog = quit.AddComponent<QuitConfirmDialog>();
        PopupBackground(quit.transform);
        Label(quit.transform, "QuitQuestion", "QuitQuestion");
        LabelledButton(quit.transform, "QuitConfirm", "Yes", quitDialog.Quit);
        LabelledButton(quit.transform, "QuitCancel", "No", quitDialog.Close);
        // Filled only now because the quit dialog is built after the main menu.
        Set(mainNavigation, "quitDialog", quit, "mainMenuBackground", menuBackground);

        var trackPopup = Make("TrackPopup", canvas.transform, false);
        var trackText = Make("TrackText", trackPopup.transform).AddComponent<TextMeshProUGUI>();
        Add<TMPColorReplace>(trackText.gameObject, "text", trackText, "textColorKey", "POPUP_TEXT_COLOR");
        Add<FontReplace>(trackText.gameObject, "fontType", FontType.Latin, "text", trackText);

        // The strip is a child of the input manager's object, which broadcasts control changes.
        playerInput = inputObject.AddComponent<PlayerInput>();
        // inputManager has to be set before Bar runs below, since the mouse bar binds its GoBack
        // as a click listener.
        inputManager = inputObject.AddComponent<InputManager>();
        inputObject.AddComponent<DebugInputHandler>();
        // Each controls change on PlayerInput is forwarded to InputManager.OnControlsChanged. The
        // PlayerInput argument is unused.
        playerInput.onControlsChanged += input => inputManager.OnControlsChanged();
        // The strip starts inactive, and both bars sit under it.
        var strip = Make("ButtonStrip", inputObject.transform, false);
        var stripManager = strip.AddComponent<ButtonStripManager>();
        stripManager.mouseBar = Bar(strip.transform, "MouseBar", false);
        stripManager.gamepadBar = Bar(strip.transform, "GamepadBar", true);

        var jukebox = jukeboxObject.AddComponent<Jukebox>();
        // The audio source is fetched from the jukebox object rather than added here.
        Set(jukebox, "_audioSource", jukeboxObject.GetComponent<AudioSource>(), "trackListNavigation", trackListNavigation,
            "trackInfoDialog", trackPopup, "trackText", trackText, "exportConfirmDialog", exportDialog, "soundtrackFilesizeText", soundtrackSize);
        Set(populate, "_jukeBox", jukebox);
        // The screens are listed first to last as quit dialog, export dialog, track list, loading,
        // legal, splash, main menu, foreword, media viewer. The two dialogs and the track list
        // come ahead of the full screens.
        Set(inputManager, "screensByPriority", new List<GameObject> { quit, export, trackList, loading, legal, splash, main, foreword, viewer },
            "playerInput", playerInput, "graphicRaycaster", raycaster, "jukebox", jukebox);
        // Added only after both the strip manager and the input manager are fully set up.
        Add<ServiceInitializer>(services, "buttonStripManager", stripManager, "inputManager", inputManager);

        // Art, video tour and slideshow share the media viewer; the track list and the buttons
        // initializer use the controller without being screens.
        var navigators = new List<BaseNavigatorWrapper>();
        // Each pair becomes a BaseNavigatorWrapper whose menuState and navigator fields are set by
        // reflection. The media viewer appears under three states and MenuStates.Invalid appears
        // twice, so the list holds ten entries for eight distinct navigators.
        foreach (var (state, navigator) in new (MenuStates, BaseNavigator)[]
        {
            (MenuStates.Load, loadingNavigation), (MenuStates.Legal, legalNavigation), (MenuStates.Splash, splashNavigation),
            (MenuStates.Main, mainNavigation), (MenuStates.Foreword, forewordNavigation), (MenuStates.Art, mediaViewer),
            (MenuStates.Video, mediaViewer), (MenuStates.Slideshow, mediaViewer), (MenuStates.Invalid, trackListNavigation),
            (MenuStates.Invalid, buttonsInitializer)
        })
        {
            var wrapper = new BaseNavigatorWrapper();
            Set(wrapper, "menuState", state, "navigator", navigator);
            navigators.Add(wrapper);
        }

        // Added last, once every navigator and dialog it is handed exists, including the media
        // viewer.
        Add<MenuNavigationController>(controllerObject, "mediaViewer", mediaViewer, "navigators", navigators, "trackListMenu", trackListNavigation,
            "exportConfirmDialog", exportDialog, "quitConfirmDialog", quitDialog);
    }

    /// <summary>
    /// One bar of the button strip: a hint for each option, the gamepad's with button texts by
    /// platform, the mouse bar's Back and Quit clickable.
    /// </summary>
    private GameObject Bar(Transform parent, string name, bool gamepad)
    {
        var bar = Make(name, parent);
        // The entry types are private nested classes of ButtonStripUpdater, so they are found by
        // name with BindingFlags.NonPublic.
        Type leftType = typeof(ButtonStripUpdater).GetNestedType("LeftButtonObject", BindingFlags.NonPublic);
        Type rightType = typeof(ButtonStripUpdater).GetNestedType("RightButtonObject", BindingFlags.NonPublic);
        // The lists are built as List<LeftButtonObject> and List<RightButtonObject> so that Set
        // can store them in the updater's typed fields. A List<object> would not match those field
        // types.
        var left = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(leftType));
        var right = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(rightType));

        foreach (var (option, key, keyboard, pad) in LEFT_HINTS)
        {
            // Each entry pairs the option with its hint object. The gamepad bar takes the pad text
            // and the mouse bar takes the keyboard text.
            left.Add(HintEntry(leftType, option, Hint(bar.transform, $"{option}Hint", key, gamepad ? pad : keyboard, gamepad, option)));
        }

        foreach (var (option, key, keyboard, pad) in RIGHT_HINTS)
        {
            var hint = Hint(bar.transform, $"{option}Hint", key, gamepad ? pad : keyboard, gamepad, null);
            // Only on the mouse bar, and only for Back and Quit, the hint gets a button calling
            // GoBack and an outline image. The gamepad bar has no clickable hints.
            if (!gamepad && option != ButtonStripRightOption.Accept)
            {
                hint.AddComponent<Button>().onClick.AddListener(inputManager.GoBack);
                SpriteImage(hint.transform, "Outline", UISprite.ButtonOutline);
            }

            right.Add(HintEntry(rightType, option, hint));
        }

        Add<ButtonStripUpdater>(bar, "leftButtonObjects", left, "rightButtonObjects", right);
        return bar;
    }

    private static GameObject Hint(Transform parent, string name, string key, string buttonText, bool gamepad, ButtonStripLeftOptions? option)
    {
        var hint = Make(name, parent);
        // Right-side hints pass a null option, so only the left TogglePauseMusic hint gets this
        // object, tied to the HAS_PAUSE_MUSIC_BUTTON flag.
        if (option == ButtonStripLeftOptions.TogglePauseMusic)
        {
            Add<ObjectActiveOnFlag>(hint, "boolKey", GeneralConfigKeys.HAS_PAUSE_MUSIC_BUTTON);
        }

        var buttonLabel = Make("Key", hint.transform).AddComponent<TextMeshProUGUI>();
        // The mouse bar writes the key text directly. The gamepad bar instead gives it to
        // GamepadButtonTextByPlatform as a single WindowsStandalone entry, along with the same
        // text component.
        if (!gamepad)
        {
            buttonLabel.text = buttonText;
        }
        else
        {
            var pair = new GamepadButtonTextByPlatform.PlatformStringPair { platform = Platforms.WindowsStandalone, text = buttonText };
            Add<GamepadButtonTextByPlatform>(buttonLabel.gameObject, "platformStrings", new List<GamepadButtonTextByPlatform.PlatformStringPair> { pair },
                "text", buttonLabel);
        }

        var label = Label(hint.transform, "Label", key);
        if (option == ButtonStripLeftOptions.TogglePauseMusic)
        {
            // The pause hint's label gets a toggler between Hint_PauseMusic and Hint_ResumeMusic,
            // driven by ToggleTextOnPause. Its LocalizeStringEvent is the one Label just added.
            var toggler = Add<TextToggler>(label.gameObject, "localizeStringEvent", label.GetComponent<LocalizeStringEvent>(),
                "onString", new LocalizedString(TABLE, "Hint_PauseMusic"), "offString", new LocalizedString(TABLE, "Hint_ResumeMusic"));
            Add<ToggleTextOnPause>(label.gameObject, "textToggler", toggler);
        }

        return hint;
    }

    private static object HintEntry(Type entryType, object option, GameObject button)
    {
        // Passing true lets CreateInstance use a non-public parameterless constructor.
        object entry = Activator.CreateInstance(entryType, true);
        Set(entry, "option", option, "button", button);
        return entry;
    }

    private static MainMenuButton MenuEntryPrefab()
    {
        var entry = Prefab("MenuEntry");
        var button = entry.AddComponent<TMP_TextColorButton>();
        var text = entry.AddComponent<TextMeshProUGUI>();
        var localizedString = entry.AddComponent<LocalizeStringEvent>();
        // Fonts are chosen by language, without language-based alignment.
        AddLocalizeFont(entry, text, false);
        var outline = Make("Outline", entry.transform).AddComponent<Image>();
        SpriteImage(entry.transform, "SelectedFrame", UISprite.CategorySelectedButton);
        Add<TextColorButtonColorReplace>(entry, "button", button, "buttonNormalColorKey", "BUTTON_NORMAL_COLOR",
            "buttonHighlightedColorKey", "BUTTON_HIGHLIGHTED_COLOR", "buttonPressedColorKey", "BUTTON_PRESSED_COLOR",
            "buttonSelectedColorKey", "BUTTON_SELECTED_COLOR", "textNormalColorKey", "MENU_TEXT_NORMAL_COLOR",
            "textHighlightedColorKey", "MENU_TEXT_HIGHLIGHTED_COLOR", "textPressedColorKey", "MENU_TEXT_PRESSED_COLOR",
            "textSelectedColorKey", "MENU_TEXT_SELECTED_COLOR");
        // Returns the MainMenuButton component, not the GameObject.
        return Add<MainMenuButton>(entry, "button", button, "localizationString", localizedString, "buttonImage", outline);
    }

    private static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        Host.MakePrefab(prefab);
        return prefab;
    }

    private static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var gameObject = new GameObject(name);
        // Without a parent, the object stays at the scene root.
        if (parent != null)
        {
            gameObject.transform.SetParent(parent);
        }

        // Set after parenting. Children created active under an inactive screen stay inactive in
        // the hierarchy until that screen is activated.
        gameObject.SetActive(active);
        return gameObject;
    }

    /// <summary>
    /// A text that shows a localized entry, with fonts by language.
    /// </summary>
    private static TextMeshProUGUI Label(Transform parent, string name, string key, bool alignByLanguage = false)
    {
        var label = Make(name, parent);
        var text = label.AddComponent<TextMeshProUGUI>();
        // The string reference points at the given key in TABLE.
        label.AddComponent<LocalizeStringEvent>().StringReference = new LocalizedString(TABLE, key);
        AddLocalizeFont(label, text, alignByLanguage);
        return text;
    }

    private static void AddLocalizeFont(GameObject gameObject, TextMeshProUGUI text, bool alignByLanguage)
    {
        // One font type per script family, plus the text those fonts apply to.
        Add<LocalizeFont>(gameObject, "chineseFont", FontType.Chinese, "japaneseFont", FontType.Japanese, "latinFont", FontType.Latin,
            "arabicFont", FontType.Arabic, "text", text, "languageBasedAlignment", alignByLanguage);
    }

    private static Button LabelledButton(Transform parent, string name, string key, UnityAction onClick)
    {
        var button = Make(name, parent).AddComponent<Button>();
        // A null key leaves the button without a Label child, as for the media viewer arrows.
        if (key != null)
        {
            Label(button.transform, "Label", key);
        }

        // A null action leaves the click unbound, so the caller can add a listener later.
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }

        return button;
    }

    private static Image SpriteImage(Transform parent, string name, UISprite sprite)
    {
        var image = Make(name, parent).AddComponent<Image>();
        // The sprite is not assigned here. UISpriteResourcesLoader receives the sprite value and
        // the target image.
        Add<UISpriteResourcesLoader>(image.gameObject, "uiSprite", sprite, "targetImage", image);
        return image;
    }

    private static Image PopupBackground(Transform parent)
    {
        return SpriteImage(parent, "Background", UISprite.PopupBackground);
    }

    private static T Add<T>(GameObject gameObject, params object[] fieldsAndValues) where T : Component
    {
        // The component is added first so that Set can fill its fields before anything else uses
        // it.
        var component = gameObject.AddComponent<T>();
        Set(component, fieldsAndValues);
        return component;
    }

    /// <summary>
    /// Sets fields as the scene file would: name, value, name, value…, public or private, declared
    /// on the class or a base.
    /// </summary>
    private static void Set(object target, params object[] fieldsAndValues)
    {
        // Entries are read two at a time. An odd count makes fieldsAndValues[i + 1] throw
        // IndexOutOfRangeException for the last name, after the earlier pairs are already set.
        for (int i = 0; i < fieldsAndValues.Length; i += 2)
        {
            string name = (string)fieldsAndValues[i];
            FieldInfo field = null;
            // The search walks from the runtime type up through its base types with DeclaredOnly,
            // because GetField on a derived type does not return private fields of its bases. The
            // most derived declaration of a name wins, and a name found nowhere throws
            // MissingFieldException. SetValue throws ArgumentException when the value does not fit
            // the field's type.
            for (Type type = target.GetType(); field == null && type != null; type = type.BaseType)
            {
                field = type.GetField(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }

            (field ?? throw new MissingFieldException(target.GetType().Name, name)).SetValue(target, fieldsAndValues[i + 1]);
        }
    }
}
