/*
 * Builds and runs the level select screen. Awake copies the non-empty level codes from
 * LevelSelectList and makes one card per code, each showing the thumbnail at the same index in
 * LevelPreviewGenerator.LevelSprites. It then fills the background with drifting pieces and
 * selects the saved current level. MenuSelection runs from -1, which shows the other-options
 * buttons, up to the last card. Scrolling and the next/prev buttons move it and slide the card
 * row. Other buttons change difficulty, start the chosen level or a clipboard level, and switch
 * states through GameStateManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectController : MonoBehaviour
{
    public static bool MenuActive;
    public Text DifficultyButton;
    public Text OtherDifficultyButton;
    public GameObject Tutorial;
    public GameObject LevelSelect;
    public GameObject LevelSelectButtons;
    public GameObject OtherSelectButtons;
    public GameObject IconBackground;
    public LevelSelectPieces MenuPieceTemplate;
    public TutorialManager TutorialManager;
    public LevelPreviewGenerator PreviewGenerator;
    public LevelSelectObject LevelObjectTemplate;

    private List<string> LevelList = new List<string>();
    private List<LevelSelectObject> LevelObjectList = new List<LevelSelectObject>();

    /// <summary>
    /// Index into LevelList and LevelObjectList, or -1 for the options page. Every change goes
    /// through SetMenu, which keeps it in range.
    /// </summary>
    int MenuSelection;

    void Awake()
    {
        EventManager.OnUpdateMenuStars += UpdateProgressStars;
        Tutorial.SetActive(false);

        foreach (LevelSelectData _level in LevelSelectList.Ini.LevelList)
        {
            // Entries with empty data are skipped, so indices here can drift from LevelSelectList
            // when an empty entry comes before others; LevelSprites skips them too.
            if (_level.LevelData != "")
            {
                LevelList.Add(_level.LevelData);
            }
        }

        for (int i = 0; i < LevelList.Count; i++)
        {
            LevelSelectObject _newLevel = Instantiate(LevelObjectTemplate);
            _newLevel.SetLevelData(LevelList[i]);
            _newLevel.transform.SetParent(LevelSelect.transform);
            // Cards sit 400 apart on x, so card 2 is at x 800. SetMenu shifts the parent by -400
            // times the selection so the chosen card lands at the parent's origin.
            _newLevel.GetComponent<RectTransform>().anchoredPosition = Vector3.right * 400 * i;
            // LevelSprites must already hold at least LevelList.Count sprites, in the same order,
            // when this Awake runs.
            _newLevel.PreviewImage.sprite = LevelPreviewGenerator.LevelSprites[i];
            _newLevel.transform.localScale = Vector3.one;
            LevelObjectList.Add(_newLevel);
        }

        // Three rows at y -100, 0 and 100, each with 20 pieces from x -910 to 990 in steps of 100,
        // for 60 in all. Only the middle row drifts right; the other two drift left.
        for (int h = -100; h <= 100; h += 100)
        {
            for (int i = -910; i < 1010; i += 100)
            {
                LevelSelectPieces _newPiece = Instantiate(MenuPieceTemplate);
                _newPiece.transform.SetParent(IconBackground.transform);
                _newPiece.transform.localScale = Vector3.one;
                _newPiece.SetPosition(new Vector2(i, h));
                if (h == 0)
                {
                    _newPiece.MoveRight = true;
                }
            }
        }
        // The saved level goes through SetMenu, so an out-of-range saved index is clamped.
        SetMenu(GameManager.PlayerData.Data.CurrentLevel);
        UpdateProgressStars();
        SetDifficultyText();
    }

    void Update()
    {
        if (Input.mouseScrollDelta.y < 0)
        {
            BtnNext();
        }

        if (Input.mouseScrollDelta.y > 0)
        {
            BtnPrev();
        }
    }

    private void OnDestroy()
    {
        EventManager.OnUpdateMenuStars -= UpdateProgressStars;
    }

    public void BtnStartGame()
    {
        // At -1 the options page is showing, so there is no level to start.
        if (MenuSelection >= 0)
        {
            GameManager.PlayerData.Data.CurrentLevel = MenuSelection;
            StateGameplay.LevelData = LevelList[MenuSelection];
            GameStateManager.Enqueue(GameStateManager.GameStates.Gameplay);
            EventManager.PlaySFX(GameAssets.Ini.ButtonSFX);
            GameManager.PlayerData.SaveGameData();
            GameStateManager.Dequeue();
        }
    }

    public void BtnReturnToMenu()
    {
        GameStateManager.Enqueue(GameStateManager.GameStates.Menu);
        EventManager.PlaySFX(GameAssets.Ini.ButtonSFX);
        GameStateManager.Dequeue();
    }

    public void BtnShowTutorial()
    {
        MenuController.MenuActive = false;
        EventManager.PlaySFX(GameAssets.Ini.ButtonSFX);
        TutorialManager.SetTutorialPage(0);
        Tutorial.SetActive(true);
    }

    public void BtnHideTutorial()
    {
        MenuController.MenuActive = true;
        EventManager.PlaySFX(GameAssets.Ini.ButtonSFX);
        Tutorial.SetActive(false);
    }

    public void BtnDifficulty()
    {
        // Cycles 0 to 3 and wraps, so 3 becomes 0.
        int diff = GameManager.PlayerData.Data.DifficultySelection;
        diff++;
        if (diff > 3)
        {
            diff = 0;
        }
        GameManager.PlayerData.Data.DifficultySelection = diff;
        EventManager.PlaySFX(GameAssets.Ini.ButtonSFX);
        SetDifficultyText();
    }

    public void BtnNext()
    {
        SetMenu(++MenuSelection);
    }

    public void BtnPrev()
    {
        SetMenu(--MenuSelection);

    }

    public void BtnCreateLevel()
    {
        GameStateManager.Enqueue(GameStateManager.GameStates.LevelEditor);
        EventManager.PlaySFX(GameAssets.Ini.ButtonSFX);
        GameStateManager.Dequeue();
    }

    public void BtnCustomLevel()
    {
        // The clipboard text is passed as the level code without any check here.
        StateGameplay.LevelData = GUIUtility.systemCopyBuffer;
        GameStateManager.Enqueue(GameStateManager.GameStates.Gameplay);
        EventManager.PlaySFX(GameAssets.Ini.ButtonSFX);
        GameStateManager.Dequeue();
    }

    public void BtnSwapSprites()
    {
        GameStateManager.Enqueue(GameStateManager.GameStates.StyleSelect);
        GameStateManager.Dequeue();
    }

    public void UpdateProgressStars()
    {
        for (int i = 0; i < LevelList.Count; i++)
        {
            // Progress is looked up by card index, which counts only non-empty entries.
            LevelObjectList[i].SetStars(GameManager.PlayerData.Data.GetLevelProgress(i));
        }
    }

    public void SetDifficultyText()
    {
        // Any value outside 0 to 3 leaves both labels unchanged.
        switch (GameManager.PlayerData.Data.DifficultySelection)
        {
            case 0:
                DifficultyButton.text = OtherDifficultyButton.text = "★☆☆☆";
                break;
            case 1:
                DifficultyButton.text = OtherDifficultyButton.text = "★★☆☆";
                break;
            case 2:
                DifficultyButton.text = OtherDifficultyButton.text = "★★★☆";
                break;
            case 3:
                DifficultyButton.text = OtherDifficultyButton.text = "★★★★";
                break;
        }
    }

    void SetMenu(int _sel)
    {
        // With 5 cards, 7 clamps to 4 and -3 clamps to -1. Because BtnNext and BtnPrev
        // pre-increment MenuSelection, this clamp stops it from running past either end. At -1 the
        // row shifts right by 400.
        MenuSelection = Mathf.Clamp(_sel, -1, LevelObjectList.Count - 1);
        LevelSelectButtons.SetActive(MenuSelection != -1);
        OtherSelectButtons.SetActive(MenuSelection == -1);
        LevelSelect.GetComponent<RectTransform>().anchoredPosition = Vector3.left * 400 * MenuSelection;
    }
}
