/*
 * Editor-side board tile that lets the level author give each tile one effect and link portal
 * pairs. Hovering an inner row shows an edit prompt, and clicking opens the tile editor menu.
 * While the menu awaits a portal exit, hovering an empty inner tile shows a portal prompt and
 * clicking links it to the chosen entrance. SetTileEffect is where Effect is changed: it sets the
 * overlay sprite and rotation, unlinks portals when needed and has the grid manager regenerate the
 * level code after every change.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-tile settings read by SetTileEffect; a PortalOther of (-1, -1) means the tile has no linked
/// portal.
/// </summary>
public class GridTileLevelEditorEffects
{
    public bool SpikesUp = false;
    /// <summary>
    /// One of E, N, W or S, which SetTileEffect maps to overlay rotations of 0, 90, 180 and 270
    /// degrees.
    /// </summary>
    public string ConveyerDir = "N";
    public Vector2Int PortalOther = new Vector2Int(-1, -1);
    public List<string> BeamMovement = new List<string>();
}

public class GridTileLevelEditor : MonoBehaviour
{
    public static GridTileLevelEditor Ini;
    public enum GridTileEditorEffect { Empty, Blocked, Spikes, Conveyer, PortalIn, PortalOut, Beam }

    public GridTileEditorEffect Effect;
    public Sprite TileWhite;
    public Sprite TileGreen;

    public GridTileLevelEditorEffects Effects = new GridTileLevelEditorEffects();

    bool ClearEditPrompt;
    bool ClearPortalPrompt;

    public Vector2Int GridPos { get; private set; }
    public SpriteRenderer OverlaySprite;
    BoxCollider2D MouseCollider;

    private void Awake()
    {
        MouseCollider = GetComponent<BoxCollider2D>();
    }

    public void SetGridPos(Vector2Int _pos)
    {
        GridPos = _pos;
    }

    public void SetTileColor(Color _c)
    {
        GetComponent<SpriteRenderer>().color = _c;
    }

    public void SetTileGreen(bool _b)
    {
        GetComponent<SpriteRenderer>().sprite = (_b) ? TileGreen : TileWhite;
    }

    public void OnMouseEnter()
    {
        if (TileEditorMenu.MenuActive == false)
        {
            // Row 0 and the last row cannot be edited, so they never show the prompt.
            if (GridPos.y != 0 && GridPos.y != GridManagerLevelEditor.Ini.GridSize.y - 1)
            {
                SetTileColor(new Color(0.3f, 0.8f, 0.8f));
                EventManager.SpawnEditPrompt(this);
                ClearEditPrompt = true;
            }
        }

        // While a portal exit is awaited, only an empty inner tile other than the entrance may be
        // picked.
        if (TileEditorMenu.PortalSelectExit)
        {
            if (GridPos.y != 0 && GridPos.y != GridManagerLevelEditor.Ini.GridSize.y - 1)
            {
                if (Effect == GridTileEditorEffect.Empty && TileEditorMenu.PortalSelectEnterance != this)
                {
                    SetTileColor(new Color(0.3f, 0.5f, 0.8f));
                    EventManager.SpawnPortalPrompt(this);
                    ClearPortalPrompt = true;
                }
            }
        }
    }

    public void OnMouseExit()
    {
        if (ClearEditPrompt)
        {
            EventManager.ClearEditPrompt();
            ClearEditPrompt = false;
        }
        if (ClearPortalPrompt)
        {
            EventManager.ClearPortalPrompt();
            ClearPortalPrompt = false;
        }
        SetTileColor(Color.white);
    }

    public void OnMouseDown()
    {
        // The flags set on hover decide what a click does; calling OnMouseExit afterwards removes
        // the prompt and tint.
        if (ClearEditPrompt)
        {
            EventManager.OpenTileEditorMenu(this);
            OnMouseExit();
        }
        if (ClearPortalPrompt)
        {
            // If the entrance already has a partner still holding a portal, emptying it cascades
            // through SetTileEffect: the entrance is emptied too and both links are cleared before
            // the new link is written.
            if (TileEditorMenu.PortalSelectEnterance.Effects.PortalOther != new Vector2Int(-1, -1))
            {
                GridTileLevelEditor otherOldPair = GridManagerLevelEditor.Ini.GridTiles[TileEditorMenu.PortalSelectEnterance.Effects.PortalOther.x, TileEditorMenu.PortalSelectEnterance.Effects.PortalOther.y];
                if (otherOldPair.Effect == GridTileEditorEffect.PortalIn || otherOldPair.Effect == GridTileEditorEffect.PortalOut)
                {
                    otherOldPair.SetTileEffect(GridTileEditorEffect.Empty);
                }
            }


            // The link is stored on both ends, entrance as PortalIn and this tile as PortalOut, so
            // either end can find its partner.
            TileEditorMenu.PortalSelectEnterance.Effects.PortalOther = GridPos;
            TileEditorMenu.PortalSelectEnterance.SetTileEffect(GridTileEditorEffect.PortalIn);
            this.Effects.PortalOther = TileEditorMenu.PortalSelectEnterance.GridPos;
            SetTileEffect(GridTileEditorEffect.PortalOut);


            EventManager.PortalExitConfirm();
            OnMouseExit();
        }
    }

    public void SetOverlaySprite(Sprite _sprite)
    {
        if (_sprite == null)
        {
            OverlaySprite.gameObject.SetActive(false);
            return;
        }
        OverlaySprite.gameObject.SetActive(true);
        OverlaySprite.sprite = _sprite;
    }

    public void SetOverlayRotation(int _deg)
    {
        OverlaySprite.transform.rotation = Quaternion.Euler(0, 0, _deg);
    }

    public void SetTileEffect(GridTileEditorEffect _effect)
    {
        // A linked portal end given another effect is emptied first, which empties its partner and
        // drops the link on both.
        if (_effect != GridTileEditorEffect.Empty && _effect != GridTileEditorEffect.PortalIn && _effect != GridTileEditorEffect.PortalOut && Effects.PortalOther != new Vector2Int(-1, -1))
        {
            SetTileEffect(GridTileEditorEffect.Empty);
        }

        // Leaving a conveyer or beam resets the overlay rotation, so the next effect's sprite is
        // not drawn turned.
        if (Effect == GridTileEditorEffect.Conveyer || Effect == GridTileEditorEffect.Beam)
        {
            SetOverlayRotation(0);
        }
        Effect = _effect;
        switch (Effect)
        {
            case GridTileEditorEffect.Empty:
                {
                    SetOverlaySprite(null);
                    if (Effects.PortalOther != new Vector2Int(-1, -1))
                    {
                        // Clearing this link before recursing ends the chain: the partner's Empty
                        // case finds its link pointing here, empties itself and calls back once,
                        // and this tile now holds (-1, -1), so nothing further happens.
                        GridTileLevelEditor otherPair = GridManagerLevelEditor.Ini.GridTiles[Effects.PortalOther.x, Effects.PortalOther.y];
                        Effects.PortalOther = new Vector2Int(-1, -1);
                        otherPair.SetTileEffect(GridTileEditorEffect.Empty);
                    }
                    break;
                }
            case GridTileEditorEffect.Blocked:
                {
                    SetOverlaySprite(GameAssets.Ini.EffectBlocked);
                    break;
                }
            case GridTileEditorEffect.Spikes:
                {
                    if (Effects.SpikesUp == true)
                    {
                        SetOverlaySprite(GameAssets.Ini.EffectSpikesUp);
                    }
                    else
                    {
                        SetOverlaySprite(GameAssets.Ini.EffectSpikesDown);
                    }
                    break;
                }
            case GridTileEditorEffect.Conveyer:
                {
                    // A direction other than the four letters sets neither sprite nor rotation.
                    switch (Effects.ConveyerDir)
                    {
                        case "E":
                            SetOverlayRotation(0);
                            SetOverlaySprite(GameAssets.Ini.EffectConveyer1);
                            break;
                        case "N":
                            SetOverlayRotation(90);
                            SetOverlaySprite(GameAssets.Ini.EffectConveyer1);
                            break;
                        case "W":
                            SetOverlayRotation(180);
                            SetOverlaySprite(GameAssets.Ini.EffectConveyer1);
                            break;
                        case "S":
                            SetOverlayRotation(270);
                            SetOverlaySprite(GameAssets.Ini.EffectConveyer1);
                            break;
                    }
                    break;
                }
            case GridTileEditorEffect.PortalIn:
                {
                    SetOverlaySprite(GameAssets.Ini.EffectPortalBlue1);
                    break;
                }
            case GridTileEditorEffect.PortalOut:
                {
                    SetOverlaySprite(GameAssets.Ini.EffectPortalOrange1);
                    break;
                }
            case GridTileEditorEffect.Beam:
                {
                    SetOverlaySprite(GameAssets.Ini.EffectBeam);

                    // && binds tighter than ||, so this holds on the last column of whichever
                    // grid, editor or preview, is active; a beam there is turned 180 degrees.
                    if (GridManagerLevelEditor.Ini.gameObject.activeSelf && GridPos.x == GridManagerLevelEditor.Ini.GridSize.x - 1 ||
                        GridManagerPreview.Ini.gameObject.activeSelf && GridPos.x == GridManagerPreview.Ini.GridSize.x - 1)
                    {
                        SetOverlayRotation(180);
                    }

                    break;
                }
        }

        // Runs on every call, including each recursive one from portal unlinking, so the code
        // reflects the final state once the outermost call returns.
        GridManagerLevelEditor.Ini.GenerateGridCode();
    }
}
