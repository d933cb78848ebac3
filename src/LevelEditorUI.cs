/*
 * Runs the level editor's side panel. Four sliders set the grid width, height, win count and lose
 * count, and the buttons build a grid from them, load a level code from the clipboard, copy the
 * current code out, or leave the editor. Between Awake and OnDestroy it listens to EventManager
 * for four things: it shows the level code it is sent, locks the panel while a portal exit is
 * being placed, unlocks it on confirm, and shows load errors. The Cancel button unlocks it on
 * cancel. All grid work is passed to GridManagerLevelEditor.Ini.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelEditorUI : MonoBehaviour
{
    public Camera MainCam;

    public Text GridXText;
    public Text GridYText;
    public Text GridWinText;
    public Text GridLoseText;

    public Slider GridXSlider;
    public Slider GridYSlider;
    public Slider GridWinSlider;
    public Slider GridLoseSlider;

    public Button NewGridButton;
    public Button LoadButton;
    public Button CopyButton;
    public Button ExitButton;
    public Button CancelButton;
    public RectTransform CancelButtonRect;

    public Text LoadMapErrorText;

    public Text LongerThanTweet;
    public GameObject LoadMapErrorPrompt;
    public Text LevelCode;

    public void Awake()
    {
        CancelButton.gameObject.SetActive(false);
        LoadMapErrorPrompt.SetActive(false);
        LongerThanTweet.gameObject.SetActive(false);

        EventManager.OnUpdateEditorCode += SetLevelCode;
        EventManager.OnSetPortalCancelButton += SetPortalInterface;
        EventManager.OnPortalExitConfirm += PortalInterfaceSelect;
        EventManager.OnEditorLoadMapError += LoadMapError;
    }

    public void OnDestroy()
    {
        EventManager.OnUpdateEditorCode -= SetLevelCode;
        EventManager.OnSetPortalCancelButton -= SetPortalInterface;
        EventManager.OnPortalExitConfirm -= PortalInterfaceSelect;
        EventManager.OnEditorLoadMapError -= LoadMapError;
    }

    public void SliderGridX()
    {
        // The win and lose counts can't exceed the grid width, and Unity's Slider clamps its value
        // when maxValue drops. For example, narrowing the width from 8 to 5 pulls a win value of 7
        // down to 5.
        GridWinSlider.maxValue = GridXSlider.value;
        GridLoseSlider.maxValue = GridXSlider.value;

        // Pips exist only once a grid is loaded, so they are refreshed only then, with the float
        // slider values rounded to ints.
        if (GridManagerLevelEditor.GridLoaded)
        {
            GridManagerLevelEditor.Ini.UpdatePips(Mathf.RoundToInt(GridWinSlider.value), Mathf.RoundToInt(GridLoseSlider.value));
        }

        UpdateNumbers();
    }

    public void UpdateNumbers()
    {
        GridXText.text = "" + GridXSlider.value;
        GridYText.text =  "" + GridYSlider.value;
        GridWinText.text =  "" + GridWinSlider.value;
        GridLoseText.text = "" + GridLoseSlider.value;
    }

    public void BtnGenerateGrid()
    {
        // Builds a header-only level code "X,Y|Win,Lose|^" with nothing after the "^", truncating
        // each slider to int. For example, sliders at 8, 6, 3 and 2 give "8,6|3,2|^".
        string data = (int)GridXSlider.value + "," + (int)GridYSlider.value + "|" + (int)GridWinSlider.value + "," + (int)GridLoseSlider.value + "|^";
        GridManagerLevelEditor.Ini.GenerateGrid(data);
    }

    public void BtnLoadFromClipboard()
    {
        // Only the header before the first "^" is read here, and only once it parses; the full
        // clipboard text still goes to GenerateGrid below, which shows the error for a bad code.
        string levelData = GUIUtility.systemCopyBuffer.Split('^')[0];

        if (!LevelData.ParseString(GUIUtility.systemCopyBuffer).HasErrors)
        {
            // Fields are read by position: the first "|" section holds width,height and the second
            // holds win,lose. For example, "8,6|3,2|..." sets 8, 6, 3 and 2. int.Parse runs only
            // after ParseString reports no errors.
            GridXSlider.value = int.Parse(levelData.Split('|')[0].Split(',')[0]);
            GridYSlider.value = int.Parse(levelData.Split('|')[0].Split(',')[1]);
            GridWinSlider.value = int.Parse(levelData.Split('|')[1].Split(',')[0]);
            GridLoseSlider.value = int.Parse(levelData.Split('|')[1].Split(',')[1]);
        }

        UpdateNumbers();
        GridManagerLevelEditor.Ini.GenerateGrid(GUIUtility.systemCopyBuffer);
    }

    public void BtnCopyToClipboard()
    {
        // Copies whatever text SetLevelCode last put on the panel.
        GUIUtility.systemCopyBuffer = LevelCode.text;
    }

    public void BtnExitEditor()
    {
        // The target state is queued first and Dequeue then performs the switch.
        GameStateManager.Enqueue(GameStateManager.GameStates.LevelSelect);
        EventManager.PlaySFX(GameAssets.Ini.ButtonSFX);
        GameStateManager.Dequeue();
    }

    public void SetLevelCode(string _text)
    {
        LevelCode.text = _text;
        // The warning appears only above 275 characters: a 276-character code shows it and a
        // 275-character code does not.
        LongerThanTweet.gameObject.SetActive(_text.Length > 275);
    }

    void SetPortalInterface()
    {
        CancelButton.gameObject.SetActive(true);

        Vector3 _pos = TileEditorMenu.PortalSelectEnterance.transform.position;
        // Converts the portal entrance's world position to screen pixels, then scales by
        // 1920/Screen.width into a 1920-wide space. For example, on a 960-pixel-wide screen, x 400
        // becomes 800.
        CancelButtonRect.localPosition = MainCam.WorldToScreenPoint(_pos) * (1920f / Screen.width);
        // These eight controls stay locked until CancelPortalInterface or PortalInterfaceSelect
        // re-enables the same eight.
        NewGridButton.interactable = false;
        LoadButton.interactable = false;
        CopyButton.interactable = false;
        ExitButton.interactable = false;
        GridXSlider.interactable = false;
        GridYSlider.interactable = false;
        GridWinSlider.interactable = false;
        GridLoseSlider.interactable = false;
    }

    public void CancelPortalInterface()
    {
        EventManager.PlaySFX(GameAssets.Ini.ButtonSFX);
        CancelButton.gameObject.SetActive(false);
        NewGridButton.interactable = true;
        LoadButton.interactable = true;
        CopyButton.interactable = true;
        ExitButton.interactable = true;
        GridXSlider.interactable = true;
        GridYSlider.interactable = true;
        GridWinSlider.interactable = true;
        GridLoseSlider.interactable = true;

        // Only the cancel path reports back to EventManager. The confirm path instead clears
        // TileEditorMenu.MenuActive.
        EventManager.PortalExitCancel();
    }

    void PortalInterfaceSelect()
    {
        EventManager.PlaySFX(GameAssets.Ini.ButtonSFX);
        CancelButton.gameObject.SetActive(false);
        TileEditorMenu.MenuActive = false;
        NewGridButton.interactable = true;
        LoadButton.interactable = true;
        CopyButton.interactable = true;
        ExitButton.interactable = true;
        GridXSlider.interactable = true;
        GridYSlider.interactable = true;
        GridWinSlider.interactable = true;
        GridLoseSlider.interactable = true;
    }

    void LoadMapError(string _data)
    {
        // TileEditorMenu.MenuActive stays true while the prompt is up. BtnCloseMapError sets it
        // back to false and clears the grid.
        LoadMapErrorPrompt.SetActive(true);
        LoadMapErrorText.text = _data;
        TileEditorMenu.MenuActive = true;
    }

    public void BtnCloseMapError()
    {
        LoadMapErrorPrompt.SetActive(false);
        GridManagerLevelEditor.Ini.ClearGrid();
        TileEditorMenu.MenuActive = false;
    }

}
