/*
 * Lets the player move one piece by hand. On OnManualMove it opens the overlay, locks game
 * interaction and puts the cancel button over the piece. At the end of that frame it highlights
 * the piece's legal moves and starts listening for a tile choice. Picking a tile queues a move
 * command at the front of CommandManager. Closing, after a move or Cancel, clears the highlights,
 * unlocks interaction and stops listening. Only after a move does it also queue a white-move
 * calculation and advance the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ManualMovePiece : MonoBehaviour
{
    public Camera MainCam;
    public Button CancelBtn;

    private GridObject TargetObject;
    private List<GridTile> HighlightTiles = new List<GridTile>();

    bool AdvanceGame;

    void Awake()
    {
        gameObject.SetActive(false);
        EventManager.OnManualMove += ManualMove;
    }

    private void OnDestroy()
    {
        EventManager.OnManualMove -= ManualMove;
    }

    void ManualMove(GridObject _obj)
    {
        gameObject.SetActive(true);

        if (_obj.Piece != GridObject.PieceType.Pawn)
        {
            EventManager.HazardReveal(HazardOverlayController.HazardPosition.top);
        }

        AdvanceGame = false;
        GameManager.LockInteraction = true;
        CancelBtn.transform.localPosition = MainCam.WorldToScreenPoint(_obj.ParentTile.transform.position) * (1920f / Screen.width);
        TargetObject = _obj;

        HighlightTiles = TargetObject.LegalMoves(true);

        StartCoroutine(ActivateDelay());
    }

    void ManualMoveAction(GridTile _tile)
    {
        // A second move in one turn costs 2 material. If ChangeMaterial(-2) returns false, nothing
        // is queued and the selection stays open.
        if (TargetObject.HasMovedThisTurn)
        {
            if (!GameManager.ChangeMaterial(-2))
            {
                return;
            }
        }
        CommandManager.AddActionFront(new CmdMovePiece(TargetObject, _tile));
        TargetObject.SetHasMovedThisTurn(true);
        AdvanceGame = true;
        StartCoroutine(CloseManualMove());
    }

    IEnumerator ActivateDelay()
    {
        // Highlights and the tile-choice subscription start only at the end of the frame in which
        // the overlay opened.
        yield return new WaitForEndOfFrame();

        foreach (GridTile _tile in HighlightTiles)
        {
            _tile.SetManualMove(true);
        }
        CancelBtn.gameObject.SetActive(true);
        EventManager.OnManualMoveAction += ManualMoveAction;
    }

    public void BtnCancel()
    {
        StartCoroutine(CloseManualMove());
    }

    IEnumerator CloseManualMove()
    {
        yield return new WaitForEndOfFrame();

        EventManager.HazardClear(HazardOverlayController.HazardPosition.top);

        foreach (GridTile _tile in HighlightTiles)
        {
            _tile.SetManualMove(false);
        }

        HighlightTiles.Clear();
        GameManager.LockInteraction = false;

        if (AdvanceGame == true)
        {
            CommandManager.AddActionFront(new CmdCalcWhiteMoves());
            EventManager.AdvanceGame();
        }

        // Unsubscribing here means tile choices count only while the overlay is open.
        EventManager.OnManualMoveAction -= ManualMoveAction;

        gameObject.SetActive(false);
    }
}
