// The start: plays the engine's part. It registers the build's scenes as the Unity scene files
// hold them (0: the loading canvas, 1: the main scene with the GUI, its panels, dialogs and
// scenes, and the objects the code finds by name), blank placeholder prefabs for each stage, its
// exit and each level (engine scenes and art are not written), and runs frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DG.Tweening;
using DG.Tweening.Core;
using Norvaren.Localization;
using Norvaren.Scripts.GUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class GameSetup
{
    /// <summary>
    /// Fifty levels in groups of five gives ten stages, so Launch registers Stage_01 to Stage_10.
    /// BuildStages builds two pages of five buttons each, which fills its ten-slot array only while
    /// this value stays 50. Changing the level count means changing the page count too.
    /// </summary>
    public const int LevelsCount = 50;
    /// <summary>
    /// Collects the wrapper of each label built with a localization id. BuildMainScene starts a new
    /// list and hands it to the LocalizationController once all of its labels exist.
    /// </summary>
    static List<LocalizationAdapterSceneWrapper> wrappers;

    /// <summary>The values the scene's _Config holds (set in the inspector in Unity).</summary>
    public static Action<Config> ConfigValues = config => { config.levelsCount = LevelsCount; config.logToConsole = true; };

    /// <summary>Registers the scenes and prefabs and loads scene 0, as the engine does at launch.</summary>
    public static void Launch()
    {
        // 'Loading' is registered before 'Main', the order that the header's scene indices 0 and 1
        // follow. Both are registered before LoadScene(0) at the end of Launch asks for one.
        Host.RegisterScene("Loading", BuildLoadingScene);
        Host.RegisterScene("Main", BuildMainScene);
        // Stage numbers run from 1 to LevelsCount / 5, which is 1 to 10. For stage 7 the names are
        // "Stage_07" and "Stage_07_Exit", the names LevelResourcesHelper loads.
        for (int stage = 1; stage <= LevelsCount / 5; stage++)
        {
            string stageName = string.Format("Stage_{0:00}", stage);
            Host.RegisterResource(stageName, StagePrefab(stageName, stage));
            Host.RegisterResource(stageName + "_Exit", Host.Prefab(stageName + "_Exit", ExitPrefab, typeof(RectTransform)));
        }
        for (int level = 1; level <= LevelsCount; level++)
        {
            // The loop variable of a for statement is one variable for the whole loop. A lambda
            // that reads it after the loop would see 51, so each iteration copies it into its own
            // local for the prefab builder.
            int id = level;
            // The three-digit format turns level 7 into "Level_007", the level prefab name that
            // LevelResourcesHelper documents.
            string levelName = string.Format("Level_{0:000}", level);
            Host.RegisterResource(levelName, Host.Prefab(levelName, go => go.AddComponent<LevelController>().levelId = id, typeof(RectTransform)));
        }
        // Every scene and resource is registered before this load, so whatever scene 0 starts can
        // find them. The single frame that follows runs that start.
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        Host.Frame();
    }

    // ---- building blocks ----
    public static GameObject Node(string name, Transform parent, params Type[] types)
    {
        // The RectTransform always comes first and the requested types follow, so every node is a
        // UI node even when no types are passed.
        var go = new GameObject(name, new[] { typeof(RectTransform) }.Concat(types).ToArray());
        // SetParent with worldPositionStays false keeps the local values as set. Later
        // anchoredPosition assignments then act relative to the parent. A null parent leaves the
        // object at the scene root.
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    public static T Add<T>(string name, Transform parent) where T : Component => Node(name, parent).AddComponent<T>();

    /// <summary>
    /// A null id returns a plain Text and never touches the wrappers list. Builders that run
    /// outside BuildMainScene, such as ExitPrefab, can therefore use it before the list exists.
    /// </summary>
    static Text Label(string name, Transform parent, string id)
    {
        var text = Add<Text>(name, parent);
        if (id == null) return text;
        // The wrapper's adapter is pointed at this Text and given its id. The wrapper is then
        // queued for the LocalizationController that BuildMainScene creates last.
        var wrapper = text.gameObject.AddComponent<LocalizationAdapterSceneWrapper>();
        wrapper.localizationAdapter.Text = text;
        wrapper.localizationAdapter.Id = id;
        wrappers.Add(wrapper);
        return text;
    }

    /// <summary>
    /// The Image is added by Node before the Button component. The optional argument reaches the
    /// listener's method as its parameter, for example the banner number in BuildStages or the
    /// language number in the settings dialog.
    /// </summary>
    public static GameObject Button(string name, Transform parent, Object target, string method, object argument = null)
    {
        var go = Node(name, parent, typeof(Image));
        go.AddComponent<Button>().onClick.AddPersistentListener(target, method, argument);
        return go;
    }

    /// <summary>Adds an Element of type T; the Elements on the object share an S2DAdapter filled from its components, as the S2D tools fill it in a prefab.</summary>
    public static T Element<T>(GameObject go) where T : Element
    {
        // Calling this again on the same object reuses both the existing T and the existing
        // adapter. Only the adapter's fields are read again.
        var element = go.GetComponent<T>() ?? go.AddComponent<T>();
        var adapter = go.GetComponent<S2DAdapter>() ?? go.AddComponent<S2DAdapter>();
        // A Touchable already on the object takes precedence as the adapter's element. For the
        // inventory container that is the Touchable itself; for a stage root, which has no
        // Touchable, it is the StageController.
        adapter.element = go.GetComponent<Touchable>() ?? (Element)element;
        // Each of these fields is read from the components present at this moment. Components
        // added afterwards are not seen, which is why StagePrefab adds its AudioSource before
        // calling Element.
        adapter.canvasRenderer = go.GetComponent<CanvasRenderer>();
        adapter.graphic = go.GetComponent<Graphic>();
        adapter.image = go.GetComponent<Image>();
        adapter.canvasGroup = go.GetComponent<CanvasGroup>();
        adapter.audio = go.GetComponent<AudioSource>();
        adapter.events = go.GetComponent<Events>();
        adapter.animations = go.GetComponents<DOTweenAnimation>();
        // This holds the first DOTweenAnimation, or null when the object has none.
        adapter.animation = adapter.animations.FirstOrDefault();
        // Every Element on the object, including ones added before this call, is given the same
        // adapter.
        foreach (var e in go.GetComponents<Element>()) e.adapter = adapter;
        return element;
    }

    static Sprite Sprite(string name) => new Sprite { name = name };
    static AudioClip Clip(string name) => new AudioClip { name = name };
    /// <summary>
    /// An existing CanvasGroup is reused, so a node that Node already gave a CanvasGroup, or a
    /// repeated call, does not get a second one.
    /// </summary>
    static CanvasGroup Group(GameObject go) => go.GetComponent<CanvasGroup>() ?? go.AddComponent<CanvasGroup>();

    // ---- scene 0 ----
    static void BuildLoadingScene()
    {
        // The loading canvas has no parent, so it is a root of scene 0 together with its
        // raycaster.
        var canvas = Node("LoadingCanvas", null, typeof(Canvas), typeof(GraphicRaycaster));
        var root = Node("LoadingScene", canvas.transform, typeof(CanvasGroup));
        var scene = root.AddComponent<LoadingScene>();
        // Node already added this CanvasGroup through its type list, so GetComponent finds it.
        scene.loadingPanelGroup = root.GetComponent<CanvasGroup>();
        var bg = Node("Bg", root.transform, typeof(Image));
        var banner = Node("Banner", root.transform, typeof(Image));
        // The background gets only a "Hide" fade to 0 with no callback. The banner gets "Show" to
        // 1, which reports OnShowed, and "Hide" to 0, which reports OnHided. Only the first banner
        // fade is kept in a field; the second exists only as a component on the banner.
        scene.loadingBgAnimation = Fade(bg, "Hide", 0f, null, null);
        scene.loadingBannerAnimation = Fade(banner, "Show", 1f, scene, "OnShowed");
        Fade(banner, "Hide", 0f, scene, "OnHided");
    }

    static DOTweenAnimation Fade(GameObject go, string id, float to, Object target, string method)
    {
        var anim = go.AddComponent<DOTweenAnimation>();
        anim.id = id;
        anim.animationType = DOTweenAnimationType.Fade;
        // The fade acts on the Image that Node gave the object. An object built without an Image
        // would leave the target null.
        anim.target = go.GetComponent<Image>();
        anim.duration = 0.5f;
        anim.endValueFloat = to;
        // With autoPlay off nothing fades until code plays the tween. With autoKill off the tween
        // survives its end and can be played again.
        anim.autoPlay = false;
        anim.autoKill = false;
        // The completion callback is wired only when a target is given. The background fade
        // therefore finishes silently.
        if (target != null) { anim.hasOnComplete = true; anim.onComplete.AddPersistentListener(target, method); }
        return anim;
    }

    // ---- scene 1 ----
    static void BuildMainScene()
    {
        // The list is started before anything else, so the labels of this scene build, and only
        // those, are collected until the LocalizationController takes the list at the end.
        wrappers = new List<LocalizationAdapterSceneWrapper>();
        ConfigValues(Node("_Config", null).AddComponent<Config>());

        var sfx = Node("_SFXManager", null).AddComponent<SFXManager>();
        sfx.bgMusicMaxVolume = 0.5f;
        // Reflection walks every public AudioClip field of SFXManager and sets each one to a clip
        // named after its field.
        foreach (var f in typeof(SFXManager).GetFields().Where(f => f.FieldType == typeof(AudioClip))) f.SetValue(sfx, Clip(f.Name));

        Node("EventSystem", null).AddComponent<EventSystem>();
        var hack = Node("ImageMaterialHack", null).AddComponent<ImageMaterialHack>();
        // Shader.Find looks the shader up by name, and the new Material is built on it.
        hack.targetMaterial = new Material(Shader.Find("UI/Default"));
        hack.mainImages = new List<Image>();
        Node("StartSceneController", null).AddComponent<StartSceneController>();

        var canvasGo = Node("CanvasGUI", null, typeof(Canvas), typeof(GraphicRaycaster));
        var gui = canvasGo.AddComponent<GUIController>();
        canvasGo.AddComponent<DeviceBackButtonListener>();
        var ct = canvasGo.transform;
        // The GUI controller is given only the GUI canvas's own raycaster.
        gui.graphicRaycasters = new[] { canvasGo.GetComponent<GraphicRaycaster>() };
        gui.camera = Node("Main Camera", null).AddComponent<Camera>();

        gui.menuPanel = Add<MenuPanel>("MenuPanel", ct);
        gui.menuPanel.canvasGroup = Group(gui.menuPanel.gameObject);
        var mt = gui.menuPanel.transform;
        gui.mainMenu = BuildMainMenu(mt);
        gui.stages = BuildStages(mt);
        gui.levels = BuildLevels(mt);
        // The back and settings buttons sit on the menu panel itself, beside its three scenes, and
        // call MenuPanel rather than any one scene.
        Button("BackButton", mt, gui.menuPanel, "OnClickBackButton");
        Button("SettingsButton", mt, gui.menuPanel, "OnClickSettingsButton");

        gui.gameScene = BuildGameScene(ct);
        gui.blockTouchPanel = Add<BlockTouchPanel>("BlockTouchPanel", ct);
        gui.dialogController = BuildDialogs(ct);
        gui.adsPanel = Add<AdsPanel>("AdsPanel", ct);
        // The ads panel's two footers are empty UI nodes. Their RectTransforms come from Node, so
        // the casts hold.
        gui.adsPanel.mainFooter = (RectTransform)Node("MainFooter", gui.adsPanel.transform).transform;
        gui.adsPanel.secondFooter = (RectTransform)Node("SecondFooter", gui.adsPanel.transform).transform;

        gui.loadingPanel = Add<LoadingPanel>("LoadingPanel", ct);
        gui.loadingPanel.canvasGroup = Group(gui.loadingPanel.gameObject);
        gui.loadingPanel.bgImage = gui.loadingPanel.gameObject.AddComponent<Image>();
        // Neither the background image nor the group catches raycasts, so the loading panel as
        // built lets taps through to what lies beneath it.
        gui.loadingPanel.bgImage.raycastTarget = false;
        gui.loadingPanel.bgTransparentAlpha = 0.5f;
        gui.loadingPanel.canvasGroup.blocksRaycasts = false;

        gui.debugPanel = Add<DebugPanel>("DebugPanel", ct);
        gui.debugPanel.fpsCounter = Node("FPSCounter", gui.debugPanel.transform, typeof(Text));
        gui.debugPanel.fpsCounter.AddComponent<FPSCounter>();
        gui.debugPanel.logPanel = Node("LogPanel", gui.debugPanel.transform);
        gui.debugPanel.logText = Add<Text>("LogText", gui.debugPanel.logPanel.transform);

        var localization = Node("LocalizationController", null).AddComponent<LocalizationController>();
        // The JSON is read from disk relative to the application's base directory.
        // File.ReadAllText throws if the file or folder is missing, which stops the main scene
        // build at this point.
        localization.jsonAsset = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Norvaren", "Localization", "localization.json")));
        // This is done last so that the list already holds the wrappers of every label built
        // above, including the dialog labels.
        localization.localizationAdaptersSceneWrappers = wrappers;
    }

    static T Scene<T>(string name, Transform parent) where T : Norvaren.Scene
    {
        var scene = Add<T>(name, parent);
        // Every scene built through this helper gets a CanvasGroup stored in its canvasGroup
        // field.
        scene.canvasGroup = Group(scene.gameObject);
        return scene;
    }

    static MainMenuScene BuildMainMenu(Transform parent)
    {
        var menu = Scene<MainMenuScene>("MainMenuScene", parent);
        var t = menu.transform;
        menu.plate = Add<Image>("Plate", t);
        // Both the new game and continue buttons call OnClickPlayButton. They differ only in name
        // and label.
        menu.newGameButton = Button("NewGameButton", t, menu, "OnClickPlayButton");
        Label("Label", menu.newGameButton.transform, "label_newgame");
        menu.continueButton = Button("ContinueButton", t, menu, "OnClickPlayButton");
        Label("Label", menu.continueButton.transform, "label_continue");
        menu.levelsButton = Button("LevelsButton", t, menu, "OnClickLevelsButton");
        Label("Label", menu.levelsButton.transform, "label_levels");
        menu.moreGamesButton = Button("MoreGamesButton", t, menu, "OnClickMoreGamesButton");
        // The more-games button starts inactive and has no label.
        menu.moreGamesButton.SetActive(false);
        menu.exitButton = Button("ExitButton", t, menu, "OnClickExitButton");
        Label("Label", menu.exitButton.transform, "label_exit");
        Button("RateUsButton", t, menu, "OnClickRateUsButton");
        menu.audioSettingsPanel = BuildAudioSettings(t);
        return menu;
    }

    static AudioSettingsPanel BuildAudioSettings(Transform parent)
    {
        var panel = Add<AudioSettingsPanel>("AudioSettingsPanel", parent);
        // The local function captures the panel. Each toggle's enable and disable events call the
        // same panel method, with true and false respectively.
        GUIToggleButton Toggle(string name, string method)
        {
            var go = Node(name, panel.transform, typeof(Image));
            var toggle = go.AddComponent<GUIToggleButton>();
            toggle.image = go.GetComponent<Image>();
            toggle.onSprite = Sprite(name + "_on");
            toggle.offSprite = Sprite(name + "_off");
            toggle.onEnableClick = new UnityEngine.Events.UnityEvent();
            toggle.onDisableClick = new UnityEngine.Events.UnityEvent();
            toggle.onEnableClick.AddPersistentListener(panel, method, true);
            toggle.onDisableClick.AddPersistentListener(panel, method, false);
            return toggle;
        }
        panel.audioVolumeButton = Toggle("SoundButton", "OnClickAudioButton");
        panel.musicVolumeButton = Toggle("MusicButton", "OnClickMusicButton");
        // The touch image is the same Image component the music toggle swaps its sprites on.
        panel.musicButtonTouchImage = panel.musicVolumeButton.image;
        return panel;
    }

    static StagesScene BuildStages(Transform parent)
    {
        var stages = Scene<StagesScene>("StagesScene", parent);
        var t = stages.transform;
        stages.pages = new StagePage[2];
        // The array holds one button per stage: LevelsCount / 5 gives ten.
        stages.stageButtons = new StageButton[LevelsCount / 5];
        for (int p = 0; p < stages.pages.Length; p++)
        {
            var page = Add<StagePage>("Page" + (p + 1), t);
            // canvasGroup is a non-public instance field of StagePage, so only reflection with
            // these flags reaches it. If the field is renamed, GetField returns null and this line
            // throws.
            typeof(StagePage).GetField("canvasGroup", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(page, Group(page.gameObject));
            stages.pages[p] = page;
            // Page p holds indices p*5 to p*5+4. Page 0 holds stages 1 to 5 and page 1 holds
            // stages 6 to 10; index 6, for example, is named "Stage07".
            for (int i = p * 5; i < p * 5 + 5; i++)
            {
                var go = Node(string.Format("Stage{0:00}", i + 1), page.transform, typeof(Image));
                var button = stages.stageButtons[i] = go.AddComponent<StageButton>();
                button.image = go.GetComponent<Image>();
                // The sprite names match the stageSprites list in BuildLevels: index 6 gets
                // "stage_7" here, the same name as element 6 there.
                button.image.sprite = Sprite("stage_" + (i + 1));
                button.nameLabel = Add<Text>("Name", go.transform);
                button.lockedSprite = Sprite("stage_locked");
                button.missedSprite = Sprite("stage_missed");
                go.AddComponent<Button>().onClick.AddPersistentListener(button, "OnClick");
            }
            // Pages are inactive until StagesScene shows one.
            page.gameObject.SetActive(false);
        }
        Button("NextPageButton", t, stages, "OnClickNextPage");
        Button("PrevPageButton", t, stages, "OnClickPrevPage");
        Button("BackButton", t, stages, "OnClickBackButton");
        // The same method serves four banners. Each passes its own int, 1, 2, 3 or 5, as the
        // argument.
        foreach (int d in new[] { 1, 2, 3, 5 }) Button("BannerD" + d, t, stages, "OnClickAds", d);
        return stages;
    }

    static LevelsScene BuildLevels(Transform parent)
    {
        var levels = Scene<LevelsScene>("LevelsScene", parent);
        var t = levels.transform;
        levels.stageNameLabel = Add<Text>("StageName", t);
        levels.stageNumberLabel = Add<Text>("StageNumber", t);
        levels.stageSpriteImage = Add<Image>("StageImage", t);
        // Element i - 1 is named "stage_i", so element 0 belongs to stage 1 and element 9 to stage
        // 10.
        levels.stageSprites = Enumerable.Range(1, LevelsCount / 5).Select(i => Sprite("stage_" + i)).ToArray();
        // There are five level buttons, one stage's worth of levels, which the scene fills for the
        // stage it shows.
        levels.levelButtons = new LevelButton[5];
        for (int i = 0; i < 5; i++)
        {
            var go = Node("Level" + (i + 1), t, typeof(Image));
            var button = levels.levelButtons[i] = go.AddComponent<LevelButton>();
            button.frameImage = go.GetComponent<Image>();
            button.levelIdLabel = Add<Text>("Id", go.transform);
            button.lockedIcon = Add<Image>("Locked", go.transform);
            button.completedIcon = Add<Image>("Completed", go.transform);
            go.AddComponent<Button>().onClick.AddPersistentListener(button, "OnClick");
        }
        Button("BackButton", t, levels, "OnClickBackButton");
        return levels;
    }

    static GameScene BuildGameScene(Transform parent)
    {
        var scene = Scene<GameScene>("GameScene", parent);
        var t = scene.transform;
        scene.levelPanelController = Add<LevelPanelController>("PanelLevels", t);
        // The "Objects" node is the transform that receives the level container.
        scene.levelPanelController.levelContainer = Node("Objects", scene.levelPanelController.transform).transform;
        var panel = scene.guiPanel = Add<GameGUIPanel>("GUIPanel", t);
        var pt = panel.transform;
        panel.levelNumber = Add<Text>("LevelNumber", pt);
        panel.toolbarPanel = Add<GameToolbarPanel>("Toolbar", pt);
        Button("MenuButton", panel.toolbarPanel.transform, panel, "OnClickMenuButton");
        Button("HelpButton", panel.toolbarPanel.transform, panel, "ShowGameHelpDialog");
        panel.inventoryController = Add<InventoryController>("Inventory", pt);
        panel.inventoryController.slots = new List<InventorySlot>();
        for (int i = 0; i < 6; i++)
        {
            var slot = Add<InventorySlot>("Slot" + (i + 1), panel.inventoryController.transform);
            ((RectTransform)slot.transform).anchoredPosition = new Vector2(-250f + 100f * i, -400f);
            slot.gameObject.AddComponent<Image>();
            slot.slotLight = Add<Image>("Light", slot.transform);
            slot.slotContainerTransform = (RectTransform)Node("Container", slot.transform, typeof(Image)).transform;
            // The container already has its Image from Node when Element runs, so the Touchable's
            // adapter picks that Image up.
            slot.slotContainerTouchable = Element<Touchable>(slot.slotContainerTransform.gameObject);
            slot.slotItemImage = Add<Image>("Item", slot.slotContainerTransform);
            slot.slotItemTransform = (RectTransform)slot.slotItemImage.transform;
            panel.inventoryController.slots.Add(slot);
        }
        var keyboard = panel.keyboard = Add<Keyboard>("Keyboard", pt);
        keyboard.gameObject.SetActive(false);
        // "dial" is a non-public field reached only by reflection, in the same way as the
        // StagePage canvasGroup.
        typeof(Keyboard).GetField("dial", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(keyboard, Add<Text>("Dial", keyboard.transform));
        keyboard.keyboardGroup = Node("Keys", keyboard.transform).transform;
        keyboard.canvasGroup = Group(keyboard.gameObject);
        // Each public AudioSource field gets its own AudioSource component on the keyboard object.
        foreach (var f in typeof(Keyboard).GetFields().Where(f => f.FieldType == typeof(AudioSource))) f.SetValue(keyboard, keyboard.gameObject.AddComponent<AudioSource>());
        // The game scene and its keyboard start inactive.
        scene.gameObject.SetActive(false);
        return scene;
    }

    static DialogController BuildDialogs(Transform parent)
    {
        var dc = Add<DialogController>("DialogController", parent);
        var t = dc.transform;
        dc.dialogBgTint = dc.gameObject.AddComponent<Image>();
        dc.tweenContainer = (RectTransform)Node("TweenContainer", t).transform;
        dc.dialogContainer = (RectTransform)Node("Dialogs", dc.tweenContainer).transform;
        // The Y offset of 60 is applied to dialogs opened from the game scene.
        dc.dialogFromGameScenePos = new Vector2(0f, 60f);
        var dt = dc.dialogContainer;

        T Dialog<T>(string name, string header) where T : DialogBase
        {
            var d = Add<T>(name, dt);
            // Every dialog gets a back button wired to its own OnClickBackButton. A null header
            // adds no header label.
            if (header != null) Label("Header", d.transform, header);
            Button("BackButton", d.transform, d, "OnClickBackButton");
            return d;
        }

        var custom = dc.customDialog = Dialog<CustomDialog>("CustomDialog", null);
        // This returns the wrapper that Label added. It would be null for a label built with a
        // null id, so each of the four labels below uses an id ("-" for the texts).
        LocalizationAdapterSceneWrapper Wrapped(Text text) => text.GetComponent<LocalizationAdapterSceneWrapper>();
        custom.headerText = Label("Header", custom.transform, "-");
        custom.descText = Label("Desc", custom.transform, "-");
        custom.button1 = (RectTransform)Button("Button1", custom.transform, custom, "OnClickButton1").transform;
        custom.button2 = (RectTransform)Button("Button2", custom.transform, custom, "OnClickButton2").transform;
        // The two buttons sit symmetrically at x = ±150, 200 units below centre.
        custom.button1.anchoredPosition = new Vector2(-150f, -200f);
        custom.button2.anchoredPosition = new Vector2(150f, -200f);
        custom.button1Text = Label("Label", custom.button1, "label_ok");
        custom.button2Text = Label("Label", custom.button2, "label_cancel");
        custom.moreGamesButton = Button("MoreGamesButton", custom.transform, custom, "OnClickMoreGamesButton");
        custom.headerLocalizationSceneAdapter = Wrapped(custom.headerText);
        custom.descLocalizationSceneAdapter = Wrapped(custom.descText);
        custom.button1LocalizationSceneAdapter = Wrapped(custom.button1Text);
        custom.button2LocalizationSceneAdapter = Wrapped(custom.button2Text);

        var rate = dc.rateUsDialog = Dialog<RateUsDialog>("RateUsDialog", "dialog_rateus_head");
        Label("Desc", rate.transform, "dialog_rateus_desc");
        Label("Label", Button("YesButton", rate.transform, rate, "OnClickYesButton").transform, "label_yes");

        var more = dc.moreGamesDialog = Dialog<MoreGamesDialog>("MoreGamesDialog", "dialog_moregames_head");
        more.iconDoors1 = Button("BannerD1", more.transform, more, "OnClickD1Banner");
        more.iconDoors2 = Button("BannerD2", more.transform, more, "OnClickD2Banner");
        more.iconDoors3 = Button("BannerD3", more.transform, more, "OnClickD3Banner");
        more.iconDoors5 = Button("BannerD5", more.transform, more, "OnClickD5Banner");

        var settings = dc.settingsDialog = Dialog<SettingsDialog>("SettingsDialog", "dialog_settings_head");
        var sound = Button("SoundButton", settings.transform, settings, "OnClickSoundButton");
        Label("Label", sound.transform, "label_sound");
        settings.soundValue = Add<Text>("Value", sound.transform);
        var languages = Add<LocalizationSettingsPanel>("LanguagePanel", settings.transform);
        Label("Label", languages.transform, "label_language");
        Button("EnButton", languages.transform, languages, "OnClickLanguageButton", 1);
        Button("RuButton", languages.transform, languages, "OnClickLanguageButton", 2);
        // The method names are built from the codes, so "FB" binds to OnClickFBButton, and so on
        // for VK, GP and TW.
        foreach (var social in new[] { "FB", "VK", "GP", "TW" }) Button(social + "Button", settings.transform, settings, "OnClick" + social + "Button");

        var exit = dc.exitDialog = Dialog<ExitDialog>("ExitDialog", "dialog_exit_head");
        Label("Desc", exit.transform, "dialog_exit_desc");
        Label("Label", Button("ExitButton", exit.transform, exit, "OnClickExitButton").transform, "label_exit");

        var help = dc.gameHelpDialog = Dialog<GameHelpDialog>("GameHelpDialog", "dialog_help_head");
        Label("Desc", help.transform, "dialog_help_desc");
        Label("Label", Button("SkipButton", help.transform, help, "OnClickSkipButton").transform, "label_skip");

        var pause = dc.gamePauseDialog = Dialog<GamePauseDialog>("GamePauseDialog", "dialog_pause_head");
        var pt = pause.transform;
        Label("Label", Button("ContinueButton", pt, pause, "OnClickContinueButton").transform, "label_continue");
        Label("Label", Button("RestartButton", pt, pause, "OnClickRestartButton").transform, "label_restart");
        Label("Label", Button("SkipButton", pt, pause, "OnClickSkipButton").transform, "label_skip");
        Label("Label", Button("ExitButton", pt, pause, "OnClickExitButton").transform, "label_menu");
        Button("RateUsButton", pt, pause, "OnClickRateUsButton");
        // The pause dialog gets its own audio panel, separate from the main menu's.
        pause.audioSettingsPanel = BuildAudioSettings(pt);

        // All seven dialogs and then their controller start inactive.
        foreach (var d in new DialogBase[] { custom, rate, more, settings, exit, help, pause }) d.gameObject.SetActive(false);
        dc.gameObject.SetActive(false);
        return dc;
    }

    // ---- prefabs ----
    static void ExitPrefab(GameObject go)
    {
        var exit = go.AddComponent<ExitController>();
        exit.exit = Button("NextButton", go.transform, exit, "OnClickNext");
        // The label is built with a null id, so it has no localization wrapper and leaves the
        // wrappers list alone.
        Label("Label", exit.exit.transform, null);
        exit.exitAnimation = exit.exit.AddComponent<DOTweenAnimation>();
        exit.exitAnimation.animationType = DOTweenAnimationType.Fade;
        exit.exitAnimation.target = exit.exit.GetComponent<Image>();
        exit.exitAnimation.endValueFloat = 1f;
        // With isFrom false the fade runs from the Image's current alpha to 1 over 0.3 seconds. It
        // waits to be played and survives its end.
        exit.exitAnimation.isFrom = false;
        exit.exitAnimation.duration = 0.3f;
        exit.exitAnimation.autoPlay = false;
        exit.exitAnimation.autoKill = false;
    }

    static GameObject StagePrefab(string name, int stageId) => Host.Prefab(name, go =>
    {
        // The AudioSource is added before Element runs, so the stage's adapter records it.
        go.AddComponent<AudioSource>();
        var stage = Element<StageController>(go);
        stage.stageId = stageId;
        // For stage 7 the clip is named "Stage_07_bg".
        stage.bgSound = Clip(name + "_bg");
        var trigger = stage.exitTrigger = Node("ExitTrigger", go.transform, typeof(Image));
        ((RectTransform)trigger.transform).anchoredPosition = new Vector2(300f, 0f);
        // A pointer click on the trigger calls OnClickExitTrigger through an EventTrigger entry.
        var entry = new EventTrigger.Entry { eventID = EventTriggerType.PointerClick };
        entry.callback.AddPersistentListener(stage, "OnClickExitTrigger");
        trigger.AddComponent<EventTrigger>().triggers.Add(entry);
        // The trigger gets its own adapter, separate from the stage's. Its EntityListener calls
        // the same OnClickExitTrigger but starts disabled, so at first only clicks reach it.
        var keyListener = Element<EntityListener>(trigger);
        keyListener.onAction.AddPersistentListener(stage, "OnClickExitTrigger");
        keyListener.enabled = false;
        stage.door1 = Node("Door1", go.transform, typeof(Image));
        var door = stage.door1.AddComponent<DOTweenAnimation>();
        door.animationType = DOTweenAnimationType.LocalMove;
        // Because isRelative is set, the door moves 200 units left of wherever it is when played.
        // It then calls OnExitOpened on completion.
        door.endValueV3 = new Vector3(-200f, 0f, 0f);
        door.isRelative = true;
        door.duration = 0.5f;
        door.autoPlay = false;
        door.hasOnComplete = true;
        door.onComplete.AddPersistentListener(stage, "OnExitOpened");
    }, typeof(RectTransform));
}
