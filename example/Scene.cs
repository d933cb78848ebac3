/*
 * Creates the whole game hierarchy in code under an inactive root, sets every component field the
 * game code reads, joins each button to its handler, and activates the root last so each component
 * wakes with its references already in place. Templates go under a Prefabs object that stays
 * inactive, so they are copied by the game but never run themselves. Buttons are named after their
 * handlers, which is how Host finds them by name. Fill and Placeholder supply blank 1 by 1 sprites
 * and silent clips for asset fields.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene as the engine's scene file would: every object with the fields its code
/// uses, under an inactive root that is activated last, so each Awake finds its fields set, and
/// each button joined to its handler. The content is placeholder: blank sprites and silent clips
/// named after their fields.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Level codes handed to LevelSelectData unchanged; the game reads them, not this class.
    /// </summary>
    static readonly string[] Levels =
    {
        "8,8|3,3|^",
        "8,8|3,3|^B,2,3|B,5,4",
        "8,8|3,3|^S,3,3,F|S,4,4,T",
        "8,8|3,3|^C,1,4,E|C,6,3,W",
        "8,8|3,2|^P,1,2,6,5|L,4,E,N,S",
    };

    public static GameObject Build()
    {
        GameObject root = new GameObject("Scene");
        // Objects under an inactive parent do not wake, so nothing runs until the last line of
        // Build.
        root.SetActive(false);
        Transform prefabs = Make("Prefabs", root.transform).transform;
        // Stays inactive after the root is activated, so every template under it remains dormant.
        prefabs.gameObject.SetActive(false);

        // GameManager first: GameAssets, Audio and MenuController read its PlayerData in Awake.
        GameManager gm = Make("GameManager", root.transform).AddComponent<GameManager>();
        // Each manager gets its own named object directly under the root.
        Make("GameStateManager", root.transform).AddComponent<GameStateManager>();
        GameAssets assets = BuildAssets(root.transform, prefabs);
        Make("Audio", root.transform).AddComponent<Audio>();
        Make("CommandManager", root.transform).AddComponent<CommandManager>();

        Camera cam = Make("MainCamera", root.transform).AddComponent<Camera>();
        // The tag is what lets Camera.main, used by Host.Point, find this camera.
        cam.gameObject.tag = "MainCamera";
        // Set back 10 units along z so the board, which lies at z 0, is in front of the camera.
        cam.transform.localPosition = new Vector3(0, 0, -10);

        // Board prefabs.
        LockTileCounter lockCounter = Make("LockTileCounter", prefabs).AddComponent<LockTileCounter>();
        // The lock counter's parts are its children, so copies of the template carry them along.
        lockCounter.Background = Make("Background", lockCounter.transform, typeof(SpriteRenderer)).transform;
        lockCounter.TilePipTemplate = Fill(Make("LockTilePip", prefabs, typeof(SpriteRenderer)).AddComponent<LockTilePip>());

        // The collider on the tile template gives each copied tile a shape for pointer hits.
        GridTile tile = Make("GridTile", prefabs, typeof(BoxCollider2D)).AddComponent<GridTile>();
        tile.TileSprite = Make("TileSprite", tile.transform).AddComponent<SpriteRenderer>();
        tile.OverlaySprite = Make("OverlaySprite", tile.transform).AddComponent<SpriteRenderer>();
        tile.PickupSprite = Make("PickupSprite", tile.transform).AddComponent<SpriteRenderer>();
        // Fill gives the lock sprite template's empty sprite fields their placeholders before it
        // is stored.
        tile.LockedTileSpritePrefab = Fill(Make("LockedTileSprite", prefabs, typeof(SpriteRenderer)).AddComponent<LockedTileSprite>());

        GridObject piece = Make("GridPiece", prefabs, typeof(SpriteRenderer)).AddComponent<GridObject>();
        piece.ShieldObject = Make("Shield", piece.transform, typeof(SpriteRenderer));
        piece.AttackText = Make("AttackText", piece.transform).AddComponent<TextMesh>();
        piece.HealthText = Make("HealthText", piece.transform).AddComponent<TextMesh>();
        piece.HasMovedPip = Make("HasMovedPip", piece.transform, typeof(SpriteRenderer));
        piece.TextBackground = Make("TextBackground", piece.transform, typeof(SpriteRenderer));

        GridTileLevelEditor editorTile = Make("GridTileLevelEditor", prefabs, typeof(SpriteRenderer), typeof(BoxCollider2D)).AddComponent<GridTileLevelEditor>();
        editorTile.OverlaySprite = Make("OverlaySprite", editorTile.transform).AddComponent<SpriteRenderer>();
        // Filled after its overlay child is set, so only the fields still empty get placeholders.
        Fill(editorTile);

        // The board and what works on it.
        GridManager grid = Make("GridManager", root.transform).AddComponent<GridManager>();
        // The game board copies these templates; everything it spawns is built from objects under
        // Prefabs.
        grid.GridTile = tile;
        grid.HazardTile = Make("HazardTile", prefabs, typeof(SpriteRenderer)).AddComponent<HazardOverlayController>();
        grid.SpawnPawnPrompt = Make("PawnPrompt", prefabs, typeof(SpriteRenderer)).transform;
        grid.LockTileTemplate = lockCounter;
        grid.GridPiece = piece;
        grid.GridBackground = Make("GridBackground", grid.transform, typeof(SpriteRenderer)).transform;
        grid.MainCamera = cam;
        AbstractBackgroundController background = Make("AbstractBackground", grid.transform, typeof(MeshRenderer)).AddComponent<AbstractBackgroundController>();
        grid.AbstractBackground = background.gameObject;
        grid.DynmicPieceBackground = Make("DynamicAbstractBackground", root.transform).AddComponent<DynamicAbstractBackground>();
        // The dynamic background object and the board's abstract background are separate objects
        // linked through this field.
        grid.DynmicPieceBackground.Background = background;

        // Warnings are copied from the template under Prefabs; Host.Show reads the copies under
        // this manager.
        Make("TileWarningManager", root.transform).AddComponent<TileWarningManager>().TileWarning = Make("TileWarning", prefabs, typeof(SpriteRenderer));
        DamageNumber damage = Make("DamageNumber", prefabs).AddComponent<DamageNumber>();
        damage.TextNum = damage.gameObject.AddComponent<TextMesh>();
        Make("DamageManager", root.transform).AddComponent<DamageManager>().DamageNumber = damage;
        BoardArrow arrow = Make("BoardArrow", prefabs, typeof(LineRenderer)).AddComponent<BoardArrow>();
        arrow.Arrowhead = Make("Arrowhead", arrow.transform, typeof(SpriteRenderer)).transform;
        ArrowManager arrows = Make("ArrowManager", root.transform).AddComponent<ArrowManager>();
        arrows.GameBoard = grid;
        arrows.ArrowPrefab = arrow;
        // Beam and laser templates hang off GameAssets, not the board, though both sit under
        // Prefabs.
        assets.BeamAttack = Make("BeamAttack", prefabs).AddComponent<BeamAttack>();
        assets.BeamAttack.BeamLine = assets.BeamAttack.gameObject.AddComponent<LineRenderer>();
        assets.LaserTile = Make("LaserTile", prefabs).AddComponent<LaserController>();
        assets.LaserTile.LaserBeam = Make("LaserBeam", assets.LaserTile.transform, typeof(SpriteRenderer)).transform;

        // Level thumbnails: their own board and camera, well away from the main camera's view.
        Transform preview = Make("Preview", root.transform).transform;
        // 100 units along x keeps the preview board out of the main camera's view.
        preview.localPosition = new Vector3(100, 0, 0);
        Camera previewCam = Make("PreviewCamera", preview).AddComponent<Camera>();
        previewCam.transform.localPosition = new Vector3(0, 0, -10);
        // The preview camera draws into a 300 by 300 texture with a 24-bit depth buffer rather
        // than to the screen.
        previewCam.targetTexture = new RenderTexture(300, 300, 24);
        GridManagerPreview previewGrid = Make("GridManagerPreview", preview).AddComponent<GridManagerPreview>();
        previewGrid.PreviewCamera = previewCam;
        previewGrid.GridBackground = Make("GridBackground", previewGrid.transform, typeof(SpriteRenderer)).transform;
        // The preview board reuses the editor tile template, not the gameplay tile.
        previewGrid.GridTile = editorTile;
        previewGrid.LockTileTemplate = lockCounter;
        LevelPreviewGenerator previewGenerator = Make("LevelPreviewGenerator", preview).AddComponent<LevelPreviewGenerator>();
        previewGenerator.PreviewCamera = previewCam;
        previewGenerator.PreviewGrid = previewGrid;

        LevelSelectList levelList = Make("LevelSelectList", root.transform).AddComponent<LevelSelectList>();
        levelList.LevelList = new List<LevelSelectData>();
        // One LevelSelectData per code, named "Level 1", "Level 2" and so on. The asset's own name
        // is set too, so it matches LevelName.
        for (int i = 0; i < Levels.Length; i++)
        {
            LevelSelectData level = ScriptableObject.CreateInstance<LevelSelectData>();
            level.name = level.LevelName = "Level " + (i + 1);
            level.LevelData = Levels[i];
            levelList.LevelList.Add(level);
        }

        GridManagerLevelEditor editorGrid = Make("LevelEditorGrid", root.transform).AddComponent<GridManagerLevelEditor>();
        editorGrid.GridTile = editorTile;
        editorGrid.GridBackground = Make("GridBackground", editorGrid.transform, typeof(SpriteRenderer)).transform;
        editorGrid.LockTileTemplate = lockCounter;
        editorGrid.MainCamera = cam;
        editorGrid.SpawnEditPrompt = Make("EditPrompt", prefabs, typeof(SpriteRenderer)).transform;
        editorGrid.SpawnPortalPrompt = Make("PortalPrompt", prefabs, typeof(SpriteRenderer)).transform;

        // The screens.
        Transform canvas = Ui("Canvas", root.transform).transform;
        GameObject states = Make("States", root.transform);

        StateSplash splash = states.AddComponent<StateSplash>();
        splash.SplashScreen = Ui("Splash", canvas);
        splash.LogoSprite = Make("Logo", splash.SplashScreen.transform).AddComponent<SpriteRenderer>();
        // Four logo frames, named Logo1 to Logo4.
        splash.SeltenixLogo = new Sprite[4];
        for (int i = 0; i < splash.SeltenixLogo.Length; i++) splash.SeltenixLogo[i] = Placeholder("Logo" + (i + 1));
        // The same label is shared by the splash screen and GameManager.
        splash.LoadingLog = gm.LoadingLog = Label(canvas, "LoadingLog");
        splash.MainCamera = cam;

        StateMenu stateMenu = states.AddComponent<StateMenu>();
        MenuController menu = Ui("MainMenu", canvas).AddComponent<MenuController>();
        stateMenu.MainMenu = menu.gameObject;
        // Press names each button after its handler method, so this one answers to "button
        // BtnLevelSelect".
        Press(menu.transform, menu.BtnLevelSelect);
        Press(menu.transform, menu.BtnDifficulty);
        // These buttons carry a Text child whose label the menu writes to.
        menu.MusicButton = Label(Press(menu.transform, menu.BtnMusic).transform, "MusicButton");
        menu.SFXButton = Label(Press(menu.transform, menu.BtnSFX).transform, "SFXButton");
        menu.WindowedButton = Label(Press(menu.transform, menu.BtnWindowed).transform, "WindowedButton");
        Press(menu.transform, menu.BtnShowCredits);
        Press(menu.transform, menu.BtnQuit);
        menu.VersionDisplay = Label(menu.transform, "VersionDisplay");
        // Two looping backgrounds; only the first has MoveUp set.
        Ui("BackgroundUp", menu.transform).AddComponent<BackgroundLoop>().MoveUp = true;
        Ui("BackgroundDown", menu.transform).AddComponent<BackgroundLoop>();
        stateMenu.CreditsPopup = menu.Credits = Ui("Credits", canvas);
        Press(menu.Credits.transform, menu.BtnHideCredits);
        menu.PatreonNames = Ui("PatreonNames", menu.Credits.transform).AddComponent<PatreonNames>();
        // Fixed sample names for the credits list.
        menu.PatreonNames.Names = new List<string> { "Ada", "Grace", "Alan", "Edsger" };
        GameObject patreonName = Ui("PatreonName", menu.PatreonNames.transform, typeof(Text));
        // The name template is hidden before its component is added, so it does not show in the
        // credits itself.
        patreonName.SetActive(false);
        menu.PatreonNames.NameTemplate = patreonName.AddComponent<PatreonName>();

        TutorialManager tutorial = Ui("Tutorial", canvas).AddComponent<TutorialManager>();
        stateMenu.TutorialPopup = tutorial.gameObject;
        tutorial.PrevButton = Press(tutorial.transform, tutorial.BtnPrevPage);
        tutorial.NextButton = Press(tutorial.transform, tutorial.BtnNextPage);
        tutorial.TutorialPage = Ui("TutorialPage", tutorial.transform).AddComponent<Image>();
        tutorial.TutorialPages = new[] { Placeholder("TutorialPage1"), Placeholder("TutorialPage2"), Placeholder("TutorialPage3") };

        // The level select wakes when first shown, after the thumbnails are made.
        GameObject levelSelectPanel = Ui("LevelSelect", canvas);
        // Deactivated before its controller is added, so the controller's Awake waits until the
        // panel is first shown.
        levelSelectPanel.SetActive(false);
        states.AddComponent<StateLevelSelect>().LevelSelect = levelSelectPanel;
        LevelSelectController levelSelect = levelSelectPanel.AddComponent<LevelSelectController>();
        levelSelect.Tutorial = tutorial.gameObject;
        // The hide-tutorial button sits in the tutorial popup but calls the level select's
        // handler.
        Press(tutorial.transform, levelSelect.BtnHideTutorial);
        levelSelect.LevelSelect = Ui("Levels", levelSelectPanel.transform);
        levelSelect.LevelSelectButtons = Ui("LevelSelectButtons", levelSelectPanel.transform);
        Press(levelSelect.LevelSelectButtons.transform, levelSelect.BtnStartGame);
        levelSelect.DifficultyButton = Label(Press(levelSelect.LevelSelectButtons.transform, levelSelect.BtnDifficulty).transform, "DifficultyButton");
        levelSelect.OtherSelectButtons = Ui("OtherSelectButtons", levelSelectPanel.transform);
        Press(levelSelect.OtherSelectButtons.transform, levelSelect.BtnCustomLevel);
        levelSelect.OtherDifficultyButton = Label(Press(levelSelect.OtherSelectButtons.transform, levelSelect.BtnDifficulty).transform, "OtherDifficultyButton");
        // Each handler here becomes a button of the same name directly on the panel.
        foreach (UnityAction handler in new UnityAction[] { levelSelect.BtnPrev, levelSelect.BtnNext, levelSelect.BtnShowTutorial, levelSelect.BtnCreateLevel, levelSelect.BtnSwapSprites, levelSelect.BtnReturnToMenu })
        {
            Press(levelSelectPanel.transform, handler);
        }
        levelSelect.IconBackground = Ui("IconBackground", levelSelectPanel.transform);
        // This template carries LevelSelectPieces, the component Host.Show uses to leave its
        // images out.
        levelSelect.MenuPieceTemplate = Ui("MenuPiece", prefabs, typeof(Image)).AddComponent<LevelSelectPieces>();
        levelSelect.TutorialManager = tutorial;
        levelSelect.PreviewGenerator = previewGenerator;
        // Fill runs before the card's two images are added, so only fields already on the card get
        // placeholders.
        LevelSelectObject card = Fill(Ui("LevelCard", prefabs).AddComponent<LevelSelectObject>());
        card.PreviewImage = Ui("PreviewImage", card.transform).AddComponent<Image>();
        card.StarDisplay = Ui("StarDisplay", card.transform).AddComponent<Image>();
        levelSelect.LevelObjectTemplate = card;

        StyleSelectController style = Ui("StyleSelect", canvas).AddComponent<StyleSelectController>();
        states.AddComponent<StateStyleSelect>().StyleSelect = style.gameObject;
        style.SpriteSetText = Label(style.transform, "SpriteSetText");
        style.TileSetText = Label(style.transform, "TileSetText");
        style.StarsText = Label(style.transform, "StarsText");
        // Each handler here becomes a button of the same name on the style screen.
        foreach (UnityAction handler in new UnityAction[] { style.BtnPrevSprites, style.BtnNextSprites, style.BtnPrevTiles, style.BtnNextTiles, style.BtnReturn })
        {
            Press(style.transform, handler);
        }

        StateGameplay stateGameplay = states.AddComponent<StateGameplay>();
        Transform gameplay = Ui("Gameplay", canvas).transform;
        stateGameplay.Gameplay = gameplay.gameObject;
        stateGameplay.LoadError = Ui("LoadError", gameplay);
        stateGameplay.LoadErrorText = Label(stateGameplay.LoadError.transform, "LoadErrorText");
        // The load-error popup leaves the game through the same handler as the pause and game-over
        // screens.
        Press(stateGameplay.LoadError.transform, gm.BtnExitGame);
        Ui("MaterialCounter", gameplay, typeof(Text)).AddComponent<MaterialCounter>();
        gm.AdvanceButtonText = Label(Press(gameplay, gm.BtnAdvance).transform, "AdvanceButtonText");
        // These lambdas are named explicitly, so Host reaches them as "button BtnShowPauseMenu
        // true" and "button BtnShowPauseMenu false".
        Press(gameplay, () => gm.BtnShowPauseMenu(true), "BtnShowPauseMenu true");
        gm.PauseMenuUI = Ui("PauseMenu", gameplay);
        Transform pause = gm.PauseMenuUI.transform;
        Press(pause, () => gm.BtnShowPauseMenu(false), "BtnShowPauseMenu false");
        gm.EndButton = Press(pause, gm.BtnConfirmEndGame).gameObject;
        gm.EndButtonConfirm = Press(pause, gm.BtnExitGame).gameObject;
        gm.AutoAdvanceBtnText = Label(Press(pause, gm.BtnToggleAutoEnd).transform, "AutoAdvanceBtnText");
        gm.GameSpeedText = Label(Press(pause, gm.ButtonGameSpeed).transform, "GameSpeedText");
        gm.AnimBackgroundText = Label(Press(pause, gm.BtnToggleAnimatedBackground).transform, "AnimBackgroundText");
        gm.GameOverUI = Ui("GameOver", gameplay);
        Press(gm.GameOverUI.transform, gm.BtnExitGame);
        gm.GameOverHero = Label(gm.GameOverUI.transform, "GameOverHero");
        gm.GameOverStats = Label(gm.GameOverUI.transform, "GameOverStats");
        // The game-over screen object is shared by GameManager and the game-over state.
        states.AddComponent<StateGameOver>().GameOver = gm.GameOverUI;

        WavePreview wavePreview = Ui("WavePreview", gameplay).AddComponent<WavePreview>();
        wavePreview.PiecePreview = Ui("PiecePreview", wavePreview.transform).transform;
        wavePreview.WavePreviewIcon = Ui("WaveIcon", prefabs, typeof(Image));
        wavePreview.WavePreviewText = Label(wavePreview.transform, "WavePreviewText");
        // Fill runs after the named fields are set, leaving them as they are.
        Fill(wavePreview);
        Make("WaveManager", root.transform).AddComponent<WaveManager>().PreviewUI = wavePreview;

        ActivateAbility ability = Ui("ActivateAbility", gameplay).AddComponent<ActivateAbility>();
        ability.MainCam = cam;
        ability.ButtonCenter = Ui("ButtonCenter", ability.transform);
        // The stored fields are the buttons' objects, not the Button components.
        ability.ActivateButton = Press(ability.ButtonCenter.transform, ability.AbilityApprove).gameObject;
        ability.CancelButton = Press(ability.ButtonCenter.transform, ability.AbilityCancel).gameObject;
        ManualMovePiece manualMove = Ui("ManualMovePiece", gameplay).AddComponent<ManualMovePiece>();
        manualMove.MainCam = cam;
        manualMove.CancelBtn = Press(manualMove.transform, manualMove.BtnCancel);

        RadialMenu radial = Ui("RadialMenu", gameplay).AddComponent<RadialMenu>();
        radial.MainCam = cam;
        radial.ButtonCenter = Ui("ButtonCenter", radial.transform);
        radial.MoveButton = Choice(radial.ButtonCenter.transform, radial.BtnMove, "Move");
        radial.AbilityButton = Choice(radial.ButtonCenter.transform, radial.BtnAbility, "Ability");
        // Choice writes each caption into the button's own Text, which Show prints under the
        // button's name.
        radial.UnlockButton = Choice(radial.ButtonCenter.transform, radial.BtnUnlock, "Unlock (3)");
        radial.PromoteButtons = Ui("PromoteButtons", radial.ButtonCenter.transform);
        string[] promotions = { "Knight (3)", "Bishop (3)", "Rook (5)", "Queen (9)", "King (12)" };
        for (int i = 0; i < promotions.Length; i++)
        {
            // A fresh local for each pass, so each lambda keeps its own value 1 to 5 rather than
            // the loop counter. The buttons are named "BtnPromote 1" to "BtnPromote 5".
            int type = i + 1;
            Choice(radial.PromoteButtons.transform, () => radial.BtnPromote(type), "Promote: " + promotions[i], "BtnPromote " + type);
        }
        Choice(radial.ButtonCenter.transform, radial.BtnClose, "Close");

        BuildEditor(states.AddComponent<StateLevelCreator>(), canvas, cam);
        // The state is fetched back from the States object because BuildEditor does not return it.
        states.GetComponent<StateLevelCreator>().LevelEditorGrid = editorGrid.gameObject;

        // Every Awake now runs, with every field above already set.
        root.SetActive(true);
        return root;
    }

    static GameAssets BuildAssets(Transform _root, Transform _prefabs)
    {
        GameAssets assets = Fill(Make("GameAssets", _root).AddComponent<GameAssets>());
        // Two piece sets and two tile sets; the Marble pieces cost 6 and the Blue tiles cost 3.
        // The Fill prefix gives placeholders names such as "Classic FieldName".
        assets.SpriteList = new[] { PieceSet("Classic", 0), PieceSet("Marble", 6) };
        assets.TileColorsList = new[] { TileSet("Green", 0), TileSet("Blue", 3) };
        for (int i = 1; i <= 12; i++)
        {
            // Twelve mono clips of 8 seconds at 44100 Hz (8 × 44100 samples), named PianoOstinato1
            // to PianoOstinato12.
            assets.PianoOstinatos.Add(AudioClip.Create("PianoOstinato" + i, 8 * 44100, 1, 44100, false));
        }
        return assets;
    }

    static PieceSprites PieceSet(string _name, int _cost)
    {
        PieceSprites set = Fill(ScriptableObject.CreateInstance<PieceSprites>(), _name + " ");
        set.name = set.SetName = _name;
        set.SetCost = _cost;
        return set;
    }

    static TileColors TileSet(string _name, int _cost)
    {
        TileColors set = Fill(ScriptableObject.CreateInstance<TileColors>(), _name + " ");
        set.name = set.SetName = _name;
        set.SetCost = _cost;
        return set;
    }

    static void BuildEditor(StateLevelCreator _state, Transform _canvas, Camera _cam)
    {
        LevelEditorUI ui = Ui("LevelEditor", _canvas).AddComponent<LevelEditorUI>();
        _state.LevelEditor = ui;
        ui.MainCam = _cam;
        ui.GridXText = Label(ui.transform, "GridXText");
        ui.GridYText = Label(ui.transform, "GridYText");
        ui.GridWinText = Label(ui.transform, "GridWinText");
        ui.GridLoseText = Label(ui.transform, "GridLoseText");
        // Ranges and starting values: width 4 to 14, height 4 to 10, both starting at 8; win and
        // lose 1 to 8, both starting at 3.
        ui.GridXSlider = Slider(ui.transform, "GridXSlider", 4, 14, 8);
        ui.GridYSlider = Slider(ui.transform, "GridYSlider", 4, 10, 8);
        ui.GridWinSlider = Slider(ui.transform, "GridWinSlider", 1, 8, 3);
        ui.GridLoseSlider = Slider(ui.transform, "GridLoseSlider", 1, 8, 3);
        foreach (Slider slider in new[] { ui.GridXSlider, ui.GridYSlider, ui.GridWinSlider, ui.GridLoseSlider })
        {
            // The new value is discarded; each of the four sliders calls SliderGridX.
            slider.onValueChanged.AddListener(_ => ui.SliderGridX());
        }
        ui.NewGridButton = Press(ui.transform, ui.BtnGenerateGrid);
        ui.LoadButton = Press(ui.transform, ui.BtnLoadFromClipboard);
        ui.CopyButton = Press(ui.transform, ui.BtnCopyToClipboard);
        ui.ExitButton = Press(ui.transform, ui.BtnExitEditor);
        ui.CancelButton = Press(ui.transform, ui.CancelPortalInterface);
        // The cast holds because Ui creates every object with a RectTransform.
        ui.CancelButtonRect = (RectTransform)ui.CancelButton.transform;
        ui.LoadMapErrorPrompt = Ui("LoadMapErrorPrompt", ui.transform);
        ui.LoadMapErrorText = Label(ui.LoadMapErrorPrompt.transform, "LoadMapErrorText");
        Press(ui.LoadMapErrorPrompt.transform, ui.BtnCloseMapError);
        ui.LongerThanTweet = Label(ui.transform, "LongerThanTweet");
        // Only the label's text is set here.
        ui.LongerThanTweet.text = "Level code is over 275 characters";
        ui.LevelCode = Label(ui.transform, "LevelCode");

        TileEditorMenu menu = Ui("TileEditorMenu", ui.transform).AddComponent<TileEditorMenu>();
        menu.HeaderText = Label(menu.transform, "HeaderText");
        // Each tile-type button gets an Image added to its own object, and the menu stores that
        // Image rather than the Button.
        menu.EmptyBtn = Press(menu.transform, menu.BtnSetEmpty).gameObject.AddComponent<Image>();
        menu.BlockedBtn = Press(menu.transform, menu.BtnSetBlocked).gameObject.AddComponent<Image>();
        menu.SpikesBtn = Press(menu.transform, menu.BtnSetSpikes).gameObject.AddComponent<Image>();
        menu.ConveyerBtn = Press(menu.transform, menu.BtnSetConveyer).gameObject.AddComponent<Image>();
        menu.PortalBtn = Press(menu.transform, menu.BtnSetPortal).gameObject.AddComponent<Image>();
        menu.LaserBtn = Press(menu.transform, menu.BtnSetLaser).gameObject.AddComponent<Image>();
        menu.SpikesToggle = Ui("SpikesToggle", menu.transform).AddComponent<Toggle>();
        // These listeners are what Host's "set" command triggers by assigning isOn or value.
        menu.SpikesToggle.onValueChanged.AddListener(menu.BtnSetTileSpikes);
        menu.ConveyerDropdown = Ui("ConveyerDropdown", menu.transform).AddComponent<Dropdown>();
        menu.ConveyerDropdown.onValueChanged.AddListener(menu.BtnSetConveyerDirection);
        menu.PortalButton = Press(menu.transform, menu.BtnSetPortalExit);
        menu.PortalOutPosition = Label(menu.transform, "PortalOutPosition");
        menu.ConfirmButton = Press(menu.transform, menu.BtnConfirm);
        Press(menu.transform, menu.BtnCancel);
        menu.BeamSelect = Ui("BeamSelect", menu.transform);
        menu.LaserDropdown = Ui("LaserDropdown", menu.BeamSelect.transform).AddComponent<Dropdown>();
        menu.LaserDropdown.onValueChanged.AddListener(menu.BtnSetLaserMovement);
    }

    static GameObject Make(string _name, Transform _parent, params Type[] _components)
    {
        GameObject go = new GameObject(_name, _components);
        // Passing false keeps the local position, rotation and scale as they are, so offsets set
        // afterwards are relative to the parent.
        go.transform.SetParent(_parent, false);
        return go;
    }

    // A UI object: its transform is a RectTransform.
    static GameObject Ui(string _name, Transform _parent, params Type[] _components)
    {
        // The RectTransform is given when the object is created, so its transform is a
        // RectTransform from the start.
        GameObject go = Make(_name, _parent, typeof(RectTransform));
        foreach (Type type in _components) go.AddComponent(type);
        return go;
    }

    static Text Label(Transform _parent, string _name) => Ui(_name, _parent).AddComponent<Text>();

    /// <summary>
    /// A button whose click calls the handler, as the scene file joins them; it is named after the
    /// handler, or after the handler and its argument where it takes one.
    /// </summary>
    static Button Press(Transform _parent, UnityAction _handler, string _name = null)
    {
        // Without an explicit name the handler's method name is used, e.g. BtnAdvance, which is
        // the name Host's button command looks up.
        Button button = Ui(_name ?? _handler.Method.Name, _parent).AddComponent<Button>();
        button.onClick.AddListener(_handler);
        return button;
    }

    // A button with its caption.
    static GameObject Choice(Transform _parent, UnityAction _handler, string _caption, string _name = null)
    {
        GameObject button = Press(_parent, _handler, _name).gameObject;
        button.AddComponent<Text>().text = _caption;
        return button;
    }

    static Slider Slider(Transform _parent, string _name, float _min, float _max, float _value)
    {
        Slider slider = Ui(_name, _parent).AddComponent<Slider>();
        // maxValue is set before minValue, so starting from the slider's default range of 0 to 1
        // the minimum never exceeds the maximum. The value is set last, once the range is in
        // place.
        slider.wholeNumbers = true;
        slider.maxValue = _max;
        slider.minValue = _min;
        slider.value = _value;
        return slider;
    }

    static Sprite Placeholder(string _name)
    {
        // A 1 by 1 texture pivoted at its centre at 100 pixels per unit.
        Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f), 100f);
        sprite.name = _name;
        return sprite;
    }

    /// <summary>
    /// Gives every empty public sprite, texture and clip field a blank placeholder named after it.
    /// </summary>
    static T Fill<T>(T _target, string _prefix = "")
    {
        // Reflection over public instance fields; private fields and fields of other types are
        // left alone.
        foreach (FieldInfo field in _target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            // Fields that already hold a value are kept, so Fill can run after some fields are
            // set.
            if (field.GetValue(_target) != null) continue;
            string name = _prefix + field.Name;
            if (field.FieldType == typeof(Sprite)) field.SetValue(_target, Placeholder(name));
            if (field.FieldType == typeof(Texture2D)) field.SetValue(_target, new Texture2D(1, 1) { name = name });
            // Clips are one second of mono audio at 44100 Hz.
            if (field.FieldType == typeof(AudioClip)) field.SetValue(_target, AudioClip.Create(name, 44100, 1, 44100, false));
        }
        return _target;
    }
}
