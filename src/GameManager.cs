/*
 * Runs one play session as a singleton. In Awake it loads the save file, copies its window, speed,
 * auto-advance and background settings into static fields, and subscribes handlers to EventManager
 * events that OnDestroy removes again. Material is a static counter, and every change to it raises
 * an update event. AdvanceGame counts each action and ends the turn, by queuing an advance-start
 * command and then an advance-done command, when the auto-advance conditions or the End Turn
 * button allow it. GameOver records stars and shows stats. The setting buttons change
 * PlayerData.Data without writing it to disk.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static GameManager Ini; //GameManager is a singleton

    public GameObject PauseMenuUI;
    public GameObject EndButton;
    public GameObject EndButtonConfirm;

    public Text AutoAdvanceBtnText;

    public GameObject GameOverUI;
    public Text GameOverHero;
    public Text GameOverStats;
    public Text GameSpeedText;
    public Text AnimBackgroundText;
    public Text AdvanceButtonText;
    public Text LoadingLog;

    /// <summary>
    /// These static settings mirror the save data. Awake copies them in, and the buttons keep both
    /// copies equal.
    /// </summary>
    public static bool AutoAdvance = false;

    /// <summary>
    /// The pause menu and game over set this flag, and exiting the game clears it. AdvanceGame and
    /// BtnAdvance do nothing while it is set.
    /// </summary>
    public static bool LockInteraction = false; //Prevent interaction input like pausing or advancing

    public static bool AnimatedBackground = true;
    public static GameData PlayerData;

    public static int GameSpeed;

    /// <summary>
    /// ChangeMaterial never lets this go below zero, but SetMaterial assigns any value directly.
    /// </summary>
    public static int Material { get; private set; } = 0;
    /// <summary>
    /// CollectMaterial moves this pending amount into Material and then zeroes it.
    /// </summary>
    public static int MaterialCollected = 0;
    public static GameplayStats Stats;

    private List<GridTile> HighlightedTiles = new List<GridTile>();
    /// <summary>
    /// BtnAdvance sets this flag so the next AdvanceGame ends the turn whatever the auto-advance
    /// conditions are.
    /// </summary>
    private bool AdvanceOverride = false;

    //Load in save file data
    private void Awake()
    {
        // Ini must be assigned before the save data loads, because GameData's constructor calls
        // GameManager.Ini.LogText when the save is empty.
        Ini = this;

        GameOverUI.SetActive(false);
        PauseMenuUI.SetActive(false);

        LogText("Application version v" + Application.version);
        LogText("Loading player data...");

        //Load in save file
        PlayerData = new GameData("Pawndamonium_Full");

        LogText("Player data loaded successfully!");

        //Set windowed setting
        SetWindowed(PlayerData.Data.FullScreenSelection);

        //Set game speed setting
        GameSpeed = PlayerData.Data.GameSpeed;
        // AutoAdvance is copied before the button label below reads it.
        AutoAdvance = PlayerData.Data.AutoAdvance;

        AnimatedBackground = PlayerData.Data.AnimateBackground;

        AutoAdvanceBtnText.text = "AUTO-END TURN: " + (AutoAdvance ? "ON" : "OFF");
        AdvanceButtonText.text = "End Turn\n(+1)";
        SetAnimatedBackgroundText();
        SetGameSpeedText();

        // Handlers are attached in Awake so they are in place before any Start raises these
        // events.
        EventManager.OnAdvanceGame += AdvanceGame;
        EventManager.OnGameOver += GameOver;
        EventManager.OnSetWindowed += SetWindowed;
        EventManager.OnHighlightTiles += HighlightTiles;
        EventManager.OnClearHighlights += ClearHighlights;
        EventManager.OnResetStats += ResetStats;
    }

    private void Start()
    {
        // This runs in Start, after every Awake, so listeners are already attached when they
        // receive the first Material value.
        EventManager.UpdateMaterial(); //update material val to start
    }

    private void OnDestroy()
    {
        EventManager.OnAdvanceGame -= AdvanceGame;
        EventManager.OnGameOver -= GameOver;
        EventManager.OnSetWindowed -= SetWindowed;
        EventManager.OnHighlightTiles -= HighlightTiles;
        EventManager.OnClearHighlights -= ClearHighlights;
        EventManager.OnResetStats -= ResetStats;
    }

    public void LogText(string _text)
    {
        LoadingLog.text += _text + "\n";
    }

    private void AdvanceGame()
    {
        if (LockInteraction) return;

        ClearHighlights();
        // Every accepted call counts an action, even when the turn does not end.
        Stats.Actions += 1;

        // Example: with AutoAdvance on, Material 0 and no piece able to move, the turn ends. With
        // Material 1 it ends only through the End Turn button override.
        if ((AutoAdvance && Material <= 0 && GridManager.NumPiecesCanMove() == 0) || AdvanceOverride)
        {
            AdvanceOverride = false;
            Stats.Turns += 1;
            // Both commands go to the back of the queue, so the advance-start command runs before
            // the advance-done command.
            CommandManager.AddActionBack(new CmdAdvanceStart());
            CommandManager.AddActionBack(new CmdAdvanceDone());
        }
    }

    private void GameOver(bool _win)
    {
        LockInteraction = true;

        // The guard keeps repeated game-over events from recording stars or playing the sound
        // twice. Interaction is still locked each time.
        if (!GameOverUI.activeSelf)
        {
            GameOverHero.text = _win ? "You win!" : "You lose :c";

            if (_win)
            {
                // The stars earned equal DifficultySelection + 1, so difficulty 1 earns 2 stars.
                // Progress is written and saved only when it beats the stored value.
                if (PlayerData.Data.GetLevelProgress(PlayerData.Data.CurrentLevel) < PlayerData.Data.DifficultySelection + 1)
                {
                    PlayerData.Data.SetLevelProgress(PlayerData.Data.CurrentLevel, PlayerData.Data.DifficultySelection + 1);
                    PlayerData.SaveGameData();
                    EventManager.UpdateMenuStars();
                }
            }

            EventManager.PlaySFX(GameAssets.Ini.GameOver);

            // Pending commands are dropped so queued moves or turns do not run behind the
            // game-over screen.
            CommandManager.ClearQueue();

            GameOverUI.SetActive(true);

            GameOverStats.text = Stats.ReturnStatsText();
        }
    }

    private void HighlightTiles(List<GridTile> _tiles)
    {
        // The caller's list is kept by reference, so ClearHighlights later empties that same list
        // object.
        HighlightedTiles = _tiles;

        foreach (GridTile tile in _tiles)
        {
            // Null entries are skipped here and again in ClearHighlights.
            if (tile != null)
            {
                tile.SetTileColor(Color.yellow);
            }
        }
    }

    private void ClearHighlights()
    {
        foreach (GridTile tile in HighlightedTiles)
        {
            if (tile != null)
            {
                tile.ResetTileColor();
            }
        }

        HighlightedTiles.Clear();
    }

    private void ResetStats()
    {
        Stats = new GameplayStats();
    }

    public static bool ChangeMaterial(int _i)
    {
        // Example: with Material 2, ChangeMaterial(-3) would give -1, so it is refused and returns
        // false with no event.
        if ((Material + _i) >= 0)
        {
            Material += _i;
            EventManager.UpdateMaterial();
            return true;
        }

        return false;
    }

    public static void SetMaterial(int _i)
    {
        Material = _i;
        EventManager.UpdateMaterial();
    }

    public static void CollectMaterial()
    {
        // If adding the pending amount is refused, MaterialCollected is still reset to 0.
        ChangeMaterial(MaterialCollected);
        MaterialCollected = 0;
    }

    //Button - speed toggle
    public void ButtonGameSpeed()
    {
        int _speed = GameSpeed;
        // Cycles 0, 1, 2, 3 and then back to 0.
        _speed++; // 0 instant, 1 fast, 2 medium, 3 slow

        if (_speed > 3)
            _speed = 0;

        // Only the in-memory save data changes. It reaches disk when SaveGameData is next called.
        PlayerData.Data.GameSpeed = _speed;
        GameSpeed = _speed;

        SetGameSpeedText();
    }

    //Speed text update - dependent on game speed
    private void SetGameSpeedText()
    {
        // Any value outside 0–3 leaves the label unchanged.
        switch (GameSpeed)
        {
            case 0:
                GameSpeedText.text = "SPEED: INSTANT";
                break;
            case 1:
                GameSpeedText.text = "SPEED: FAST";
                break;
            case 2:
                GameSpeedText.text = "SPEED: MEDIUM";
                break;
            case 3:
                GameSpeedText.text = "SPEED: SLOW";
                break;
        }
    }

    private void SetWindowed(int _fullScreen)
    {
        // The selection is stored even when it is not 0, 1 or 2, although such a value applies no
        // display change.
        PlayerData.Data.FullScreenSelection = _fullScreen;

        switch (_fullScreen)
        {
            //If non-windowed selected
            case 0:
                Screen.fullScreen = true;
                Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
                break;
            //If 60% windowed
            case 1:
                SetWindowedSize(0.6f);
                break;
            //If 80% windowed
            case 2:
                SetWindowedSize(0.8f);
                break;
        }
    }

    private void SetWindowedSize(float _perc)
    {
        Screen.fullScreen = false; //turn off full screen

        // Cross-multiplying compares the display's aspect ratio with 16:9 without division. For
        // 2560x1080, 23040 > 17280, so the window is sized from the height.
        if (Screen.currentResolution.width * 9 > Screen.currentResolution.height * 16) //display is too wide
        {
            int _height = Mathf.RoundToInt(Screen.currentResolution.height * _perc);
            // 1.7777 is about 16/9. For a 1080-high display at 0.8, the height is 864 and the
            // width is 1536.
            int _width = Mathf.RoundToInt(_height * 1.77777777f);
            Screen.SetResolution(_width, _height, false);
        }
        else //conventional size, continue as normal
        {
            int _width = Mathf.RoundToInt(Screen.currentResolution.width * _perc);
            // 0.5625 is 9/16. For a 1920-wide display at 0.6, the width is 1152 and the height is
            // 648.
            int _height = Mathf.RoundToInt(_width * 0.5625f);
            Screen.SetResolution(_width, _height, false);
        }
    }

    public void BtnAdvance()
    {
        if (!LockInteraction)
        {
            // The override is set before the event is raised, so the AdvanceGame handler sees it
            // and ends the turn.
            AdvanceOverride = true;
            EventManager.PlaySFX(GameAssets.Ini.ButtonSFX);
            EventManager.AdvanceGame();
        }
    }

    //Button - show pause menu
    public void BtnShowPauseMenu(bool _b)
    {
        // Opening the menu locks interaction and closing it unlocks it. Each time, the end-game
        // buttons return to their unconfirmed state.
        PauseMenuUI.SetActive(_b);
        LockInteraction = _b;
        EndButton.SetActive(true);
        EndButtonConfirm.SetActive(false);
    }

    //Button - toggle auto end
    public void BtnToggleAutoEnd()
    {
        AutoAdvance = !AutoAdvance;
        PlayerData.Data.AutoAdvance = AutoAdvance;
        AutoAdvanceBtnText.text = "AUTO-END TURN: " + (AutoAdvance ? "ON" : "OFF");
    }

    //Button - toggle animated background
    public void BtnToggleAnimatedBackground()
    {
        AnimatedBackground = !AnimatedBackground;
        GridManager.Ini.AbstractBackground.SetActive(AnimatedBackground);
        PlayerData.Data.AnimateBackground = AnimatedBackground;

        SetAnimatedBackgroundText();
    }

    private void SetAnimatedBackgroundText()
    {
        // Reads the saved value, which is why the toggle writes PlayerData before calling this
        // method.
        switch (PlayerData.Data.AnimateBackground)
        {
            case false:
                AnimBackgroundText.text = "Animated Background: Off";
                break;
            case true:
                AnimBackgroundText.text = "Animated Background: On";
                break;
        }
    }

    //Button - confirm end game
    public void BtnConfirmEndGame()
    {
        // Swaps the end button for its confirm button, so leaving the game takes two presses.
        EndButton.SetActive(false);
        EndButtonConfirm.SetActive(true);
    }

    //Button - exit game
    public void BtnExitGame()
    {
        BtnShowPauseMenu(false);
        GameOverUI.SetActive(false);
        LockInteraction = false;
        EventManager.PlaySFX(GameAssets.Ini.ButtonSFX);
        // Enqueueing before dequeueing means the queue is never empty. The state coroutines call
        // Peek, which throws on an empty Queue.
        GameStateManager.Enqueue(GameStateManager.GameStates.LevelSelect);
        GameStateManager.Dequeue();
    }
}
