using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// A single shared panel edits one tile at a time; SelectedTile always belongs to the last
/// OpenEditorMenu call and must be set before any extra-option handler runs.
/// </summary>
public class TileEditorMenu : MonoBehaviour
{
    //UI - SETUP
    [SerializeField] public Text HeaderText;
    [SerializeField] public Image EmptyBtn, BlockedBtn, SpikesBtn, ConveyerBtn, PortalBtn, LaserBtn;
    [SerializeField] public Toggle SpikesToggle;
    [SerializeField] public Dropdown ConveyerDropdown;

    //UI - PORTAL SETUP
    [SerializeField] public Button PortalButton;
    [SerializeField] public Text PortalOutPosition;

    //UI - CONFIRM
    [SerializeField] public Button ConfirmButton;

    //UI - LASER SETUP
    [SerializeField] public Dropdown LaserDropdown;
    [SerializeField] public GameObject BeamSelect; //only show for side tiles

    //STATUS
    public static bool MenuActive;

    //Selection
    public static bool PortalSelectExit;
    public static GridTileLevelEditor PortalSelectEnterance;

    //SETUP
    private GridTileLevelEditor.GridTileEditorEffect SelectedEffect = GridTileLevelEditor.GridTileEditorEffect.Empty;
    private GridTileLevelEditor SelectedTile;
    private RectTransform Rect;

    private void Awake()
    {
        //Get Rect
        Rect = GetComponent<RectTransform>();

        //Close
        gameObject.SetActive(false);

        //Set Events
        EventManager.OnOpenTileEditorMenu += OpenEditorMenu;
        EventManager.OnPortalExitCancel += BtnSetPortalCancel;
        EventManager.OnPortalExitConfirm += PortalInterfaceSelect;
    }

    //EVENTS
    private void OnDestroy()
    {
        //Remove Events
        EventManager.OnOpenTileEditorMenu -= OpenEditorMenu;
        EventManager.OnPortalExitCancel -= BtnSetPortalCancel;
        EventManager.OnPortalExitConfirm -= PortalInterfaceSelect;
    }

    //MENU
    private void OpenEditorMenu(GridTileLevelEditor _tile)
    {
        //Open Menu
        gameObject.SetActive(true);
        // Static so other scripts can see whether the panel owns input, even while it is hidden
        // during portal exit selection.
        MenuActive = true;

        //Get Selected Tile
        SelectedTile = _tile;

        //Position Menu
        if(_tile.GridPos.x > GridManagerLevelEditor.Ini.GridSize.x / 2){ Rect.anchoredPosition = new Vector2(-420f, 0f); }
        else{ Rect.anchoredPosition = new Vector2(420f, 0f); }

        //Set Tile Text
        HeaderText.text = "Editing tile " + _tile.GridPos.x + ", " + _tile.GridPos.y;

        //Set Portal Out Text
        SetPortalOutText();

        //Set Buttons
        switch(_tile.Effect)
        {
            // Each button handler rebuilds the panel from the tile's current effect, so reopening
            // a tile shows its saved state.
            case GridTileLevelEditor.GridTileEditorEffect.Empty:
                BtnSetEmpty();
                break;

            case GridTileLevelEditor.GridTileEditorEffect.Blocked:
                BtnSetBlocked();
                break;

            // The spikes toggle and conveyor dropdown first take the tile's own saved values.
            case GridTileLevelEditor.GridTileEditorEffect.Spikes:
                SpikesToggle.isOn = _tile.Effects.SpikesUp;
                BtnSetSpikes();
                break;

            case GridTileLevelEditor.GridTileEditorEffect.Conveyer:
                ConveyerDropdown.value = "NESW".IndexOf(_tile.Effects.ConveyerDir);
                BtnSetConveyer();
                break;

            // Both portal ends share one button, since editing either one leads to the same exit
            // picker.
            case GridTileLevelEditor.GridTileEditorEffect.PortalIn:
            case GridTileLevelEditor.GridTileEditorEffect.PortalOut:
                BtnSetPortal();
                break;

            case GridTileLevelEditor.GridTileEditorEffect.Beam:
                BtnSetLaser();
                break;
        }

        //Beam Restriction
        BeamSelect.SetActive((_tile.GridPos.x == 0) || (_tile.GridPos.x == GridManagerLevelEditor.Ini.GridSize.x - 1));
    }

    /// <summary>
    /// MenuActive is cleared only here; hiding the panel to pick a portal exit leaves it true.
    /// </summary>
    private void CloseEditorMenu()
    {
        //SFX
        EventManager.PlaySFX(GameAssets.Ini.ButtonSFX);

        //Close Menu
        gameObject.SetActive(false);
        MenuActive = false;
    }

    //BUTTONS - SET EFFECT
    private void ClearButtonColor()
    {
        //Reset Button Colours
        EmptyBtn.color = Color.black;
        BlockedBtn.color = Color.black;
        SpikesBtn.color = Color.black;
        ConveyerBtn.color = Color.black;
        PortalBtn.color = Color.black;
        LaserBtn.color = Color.black;

        //Confirm Button
        ConfirmButton.interactable = true;

        //Spikes Toggle
        SpikesToggle.interactable = false;

        //Conveyer Dropdown
        ConveyerDropdown.interactable = false;

        //Portal Button
        PortalButton.interactable = false;

        //Laser Dropdown
        LaserDropdown.interactable = false;
    }

    /// <summary>
    /// Every effect button calls ClearButtonColor first, so only the chosen button is highlighted
    /// and only its own extra control is enabled.
    /// </summary>
    public void BtnSetEmpty()
    {
        //Reset
        ClearButtonColor();

        //Set Button
        EmptyBtn.color = new Color(1f, 1f, 1f, 0.05f);

        //Set Effect
        SelectedEffect = GridTileLevelEditor.GridTileEditorEffect.Empty;
    }

    public void BtnSetBlocked()
    {
        //Reset
        ClearButtonColor();

        //Set Button
        BlockedBtn.color = new Color(1f, 1f, 1f, 0.05f);

        //Set Effect
        SelectedEffect = GridTileLevelEditor.GridTileEditorEffect.Blocked;
    }

    public void BtnSetSpikes()
    {
        //Reset
        ClearButtonColor();

        //Set Spikes Dropdown
        SpikesToggle.interactable = true;
        // Writes the toggle's current value straight to the tile, so it holds even if the user
        // never touches the toggle.
        BtnSetTileSpikes(SpikesToggle.isOn);

        //Set Button
        SpikesBtn.color = new Color(1f, 1f, 1f, 0.05f);

        //Set Effect
        SelectedEffect = GridTileLevelEditor.GridTileEditorEffect.Spikes;
    }

    public void BtnSetConveyer()
    {
        //Reset
        ClearButtonColor();

        //Set Conveyer Dropdown
        ConveyerDropdown.interactable = true;
        // Applies the dropdown's current value at once, for the same reason as the spikes toggle.
        BtnSetConveyerDirection(ConveyerDropdown.value);

        //Set Button
        ConveyerBtn.color = new Color(1f, 1f, 1f, 0.05f);

        //Set Effect
        SelectedEffect = GridTileLevelEditor.GridTileEditorEffect.Conveyer;
    }

    /// <summary>
    /// Confirm stays disabled and SelectedEffect is left as it was; until an exit is chosen,
    /// confirming cannot write a portal effect.
    /// </summary>
    public void BtnSetPortal()
    {
        //Reset
        ClearButtonColor();

        //Confirm Button
        ConfirmButton.interactable = false;

        //Portal Button
        PortalButton.interactable = true;

        //Set Button
        PortalBtn.color = new Color(1f, 1f, 1f, 0.05f);

        //Set Out Text
        SetPortalOutText();

        //Effect is not set until exit has been set
    }

    public void BtnSetLaser()
    {
        //Reset
        ClearButtonColor();

        //Set Laser Dropdown
        LaserDropdown.interactable = true;

        //Set Button
        LaserBtn.color = new Color(1f, 1f, 1f, 0.05f);

        //Set Effect
        SelectedEffect = GridTileLevelEditor.GridTileEditorEffect.Beam;
    }

    //BUTTONS - CONFIRM
    public void BtnConfirm()
    {
        //Set Tile
        SelectedTile.SetTileEffect(SelectedEffect);

        //Close
        CloseEditorMenu();
    }

    //BUTTONS - EFFECT EXTRAS
    public void BtnSetTileSpikes(bool _up)
    {
        //Set Spikes
        SelectedTile.Effects.SpikesUp = _up;
    }

    /// <summary>
    /// Dropdown indices 0 to 3 map to N, E, S, W; any other index leaves the stored direction as it
    /// was.
    /// </summary>
    public void BtnSetConveyerDirection(int _dir)
    {
        //Set Direction
        switch(_dir)
        {
            case 0:
                SelectedTile.Effects.ConveyerDir = "N";
                break;

            case 1:
                SelectedTile.Effects.ConveyerDir = "E";
                break;

            case 2:
                SelectedTile.Effects.ConveyerDir = "S";
                break;

            case 3:
                SelectedTile.Effects.ConveyerDir = "W";
                break;

            default:
                break;
        }
    }

    //BUTTONS - SETUP PORTAL EXIT
    private void SetPortalOutText()
    {
        //No Portal
        if(SelectedTile.Effects.PortalOther.x < 0)
        {
            // A negative x coordinate in PortalOther means no exit has been set.
            PortalOutPosition.text = "exit: (n/a)";
        }

        //Has Portal
        else
        {
            //Set Text
            PortalOutPosition.text = "exit: " + SelectedTile.Effects.PortalOther.x + ", " + SelectedTile.Effects.PortalOther.y;
        }
    }

    /// <summary>
    /// Hides the panel but keeps MenuActive true and records the entrance, so a later grid click
    /// can be read as choosing the exit.
    /// </summary>
    public void BtnSetPortalExit()
    {
        //Close Menu
        gameObject.SetActive(false);
        PortalSelectExit = true;
        PortalSelectEnterance = SelectedTile;

        //Set Button
        EventManager.SetPortalCancelButton();
    }

    public void BtnSetPortalCancel()
    {
        //SFX
        EventManager.PlaySFX(GameAssets.Ini.ButtonSFX);

        //Cancel
        PortalSelectExit = false;
        PortalSelectEnterance = null;

        //Show Menu
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Only clears the selection state; the panel is not shown again here.
    /// </summary>
    private void PortalInterfaceSelect()
    {
        //Finish Select
        PortalSelectExit = false;
        PortalSelectEnterance = null;
    }

    //BUTTONS - SETUP LASER
    public void BtnSetLaserMovement(int _dir)
    {
        //Beam Type
        switch(_dir)
        {
            // Each index gives the sequence of steps the beam repeats; index 0 is an empty list,
            // which means a still beam.
            case 0: //none
                SelectedTile.Effects.BeamMovement = new List<string>();
                break;

            case 1: //north, south
                SelectedTile.Effects.BeamMovement = new List<string>(){"N", "S"};
                break;

            case 2: //south, north
                SelectedTile.Effects.BeamMovement = new List<string>(){"S", "N"};
                break;

            case 3: //north, north, south, south
                SelectedTile.Effects.BeamMovement = new List<string>(){"N", "N", "S", "S"};
                break;

            case 4: //south, south, north, north
                SelectedTile.Effects.BeamMovement = new List<string>(){"S", "S", "N", "N"};
                break;

            case 5: //north, south, south, north
                SelectedTile.Effects.BeamMovement = new List<string>(){"N", "S", "S", "N"};
                break;

            case 6: //south, north, north, south
                SelectedTile.Effects.BeamMovement = new List<string>(){"S", "N", "N", "S"};
                break;

            // Any index above 6 keeps the tile's current movement list.
            default:
                break;
        }
    }

    //BUTTONS - CANCEL
    public void BtnCancel()
    {
        //Close
        CloseEditorMenu();
    }
}
