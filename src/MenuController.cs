/*
 * Runs the main menu. Buttons cycle settings stored in player data: difficulty 0–3, music and SFX
 * volume 0–5, and screen mode 0–2. Changed volumes and screen modes are also sent through
 * EventManager. Other buttons show or hide the credits, go to level select, or save and quit.
 * MenuActive is cleared while the credits are shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    public static bool MenuActive;
    public GameObject Credits;
    public PatreonNames PatreonNames;
    public Text MusicButton;
    public Text SFXButton;
    public Text WindowedButton;
    public Text VersionDisplay;

    void Awake()
    {
        Credits.SetActive(false);
        // SetWindowedText also raises SetWindowed, so this applies the saved screen mode at start
        // as well as setting the label.
        SetWindowedText(GameManager.PlayerData.Data.FullScreenSelection);
    }

    private void Start()
    {
        UpdateButtonText();
        VersionDisplay.text = "v" + Application.version;
    }

    void UpdateButtonText()
    {
        MusicButton.text = "MUSIC: " + GameManager.PlayerData.Data.MusicVol;
        SFXButton.text = "SFX: " + GameManager.PlayerData.Data.SFXVol;
    }

    public void BtnLevelSelect()
    {
        GameStateManager.Enqueue(GameStateManager.GameStates.LevelSelect);
        EventManager.PlaySFX(GameAssets.Ini.ButtonSFX);
        GameStateManager.Dequeue();
    }

    public void BtnDifficulty()
    {
        int diff = GameManager.PlayerData.Data.DifficultySelection;
        diff++;
        if (diff > 3)
        {
            diff = 0;
        }
        GameManager.PlayerData.Data.DifficultySelection = diff;
        // UpdateButtonText refreshes only the music and SFX labels.
        UpdateButtonText();
        EventManager.PlaySFX(GameAssets.Ini.ButtonSFX);
    }

    public void BtnMusic()
    {
        int musVol = GameManager.PlayerData.Data.MusicVol;
        // Volume wraps after 5, so 5 becomes 0.
        musVol++;
        if (musVol > 5)
        {
            musVol = 0;
        }
        GameManager.PlayerData.Data.MusicVol = musVol;
        UpdateButtonText();
        EventManager.SetMusicVolume(musVol);
        EventManager.PlaySFX(GameAssets.Ini.ButtonSFX);
    }

    public void BtnSFX()
    {
        int sfxVol = GameManager.PlayerData.Data.SFXVol;
        sfxVol++;
        if (sfxVol > 5)
        {
            sfxVol = 0;
        }
        GameManager.PlayerData.Data.SFXVol = sfxVol;
        UpdateButtonText();
        EventManager.SetSFXVolume(sfxVol);
        EventManager.PlaySFX(GameAssets.Ini.ButtonSFX);
    }

    public void BtnWindowed()
    {
        int fullScreen = GameManager.PlayerData.Data.FullScreenSelection;

        // Cycles 0, 1, 2 and wraps, so 2 becomes 0.
        if (++fullScreen > 2)
        {
            fullScreen = 0;
        }
        SetWindowedText(fullScreen);
    }

    public void BtnShowCredits()
    {
        MenuActive = false;
        EventManager.PlaySFX(GameAssets.Ini.ButtonSFX);
        Credits.SetActive(true);
        PatreonNames.EnablePatreonAnimation = true;
    }

    public void BtnQuit()
    {
        // Data is saved before Application.Quit.
        GameManager.PlayerData.SaveGameData();
        EventManager.PlaySFX(GameAssets.Ini.ButtonSFX);
        Application.Quit();
    }

    public void BtnHideCredits()
    {
        MenuActive = true;
        EventManager.PlaySFX(GameAssets.Ini.ButtonSFX);
        Credits.SetActive(false);
        // Hiding the credits clears the spawned names and stops new ones from appearing.
        PatreonNames.ClearNames();
        PatreonNames.EnablePatreonAnimation = false;
    }

    void SetWindowedText(int _fullScreen)
    {
        // The screen mode is sent before the label is set. Values other than 0 to 2 leave the
        // label unchanged.
        EventManager.SetWindowed(_fullScreen);

        switch (_fullScreen)
        {
            case 0:
                WindowedButton.text = "Full Screen";
                break;
            case 1:
                WindowedButton.text = "Windowed: Small";
                break;
            case 2:
                WindowedButton.text = "Windowed: Large";
                break;
        }
    }
}
