/*
 * Central static hub of events that ties the game together. Each event has a raiser method, mostly
 * named like the event without On. Callers raise through that method, while listeners subscribe
 * with += and unsubscribe with -=. Raisers use ?.Invoke, so a raise with no subscribers does
 * nothing, and handlers run synchronously in subscription order before the raiser returns. Because
 * the events are static, a handler stays subscribed until removed, which is why the ability
 * commands pair each += in Execute with a -= in Complete. Delegate lists are immutable, so a
 * handler that unsubscribes during a raise doesn't stop the rest of that raise.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class EventManager
{
    //Gameplay - Grid
    public static event Action<Vector2Int, bool, GridObject.PieceType, bool> OnSpawnPiece;
    /// <summary>
    /// Events can only be invoked inside this class and this is the only raise of OnSpawnPiece, so
    /// listeners always get false for the last bool.
    /// </summary>
    public static void SpawnPiece(Vector2Int _pos, bool _isBlack, GridObject.PieceType _type)
    { OnSpawnPiece?.Invoke(_pos, _isBlack, _type, false); }

    public static event Action OnAdvanceGame;
    public static void AdvanceGame()
    { OnAdvanceGame?.Invoke(); }

    public static event Action<GridObject, Vector2Int> OnMovePiece;
    public static void MovePiece(GridObject _obj, Vector2Int _pos)
    { OnMovePiece?.Invoke(_obj, _pos); }

    public static event Action<GridTile, GridTile> OnSwapPieces;
    /// <summary>
    /// King swap raises this with the king's tile first and the chosen tile second.
    /// </summary>
    public static void SwapPieces(GridTile _tile1, GridTile _tile2)
    { OnSwapPieces?.Invoke(_tile1, _tile2); }

    public static event Action<GridObject> OnDestroyPiece;
    public static void DestroyPiece(GridObject _obj)
    { OnDestroyPiece?.Invoke(_obj); }

    public static event Action<GridObject.PieceType> OnSpawnAttacker;
    public static void SpawnAttacker(GridObject.PieceType _piece)
    { OnSpawnAttacker?.Invoke(_piece); }

    public static event Action<GridTile, GridObject.PieceType> OnPromotePiece;
    public static void PromotePiece(GridTile _tile, GridObject.PieceType _type)
    { OnPromotePiece?.Invoke(_tile, _type); }

    public static event Action<GridObject> OnManualMove;
    public static void ManualMove(GridObject _obj)
    { OnManualMove?.Invoke(_obj); }

    public static event Action<GridObject, GridTile> OnManualDragMove;
    public static void ManualDragMove(GridObject _obj, GridTile _tile)
    { OnManualDragMove?.Invoke(_obj, _tile); }

    public static event Action<GridTile> OnManualMoveAction;
    public static void ManualMoveAction(GridTile _tile)
    { OnManualMoveAction?.Invoke(_tile); }

    //Gameplay - GameManager
    public static event Action OnUpdateMaterial;
    public static void UpdateMaterial()
    { OnUpdateMaterial?.Invoke(); }

    public static event Action<GridTile> OnOpenContextMenu;
    public static void OpenContextMenu(GridTile _tile)
    { OnOpenContextMenu?.Invoke(_tile); }

    public static event Action OnCloseContextMenu;
    public static void CloseContextMenu()
    { OnCloseContextMenu?.Invoke(); }

    public static event Action<GridTile> OnOpenRadialMenu;
    public static void OpenRadialMenu(GridTile _tile)
    { OnOpenRadialMenu?.Invoke(_tile); }

    public static event Action OnCloseRadialMenu;
    public static void CloseRadialMenu()
    { OnCloseRadialMenu?.Invoke(); }

    public static event Action OnSpawnNextWave;
    public static void SpawnNextWave()
    { OnSpawnNextWave?.Invoke(); }

    public static event Action OnCheckGameOver;
    public static void CheckGameOver()
    { OnCheckGameOver?.Invoke(); }

    public static event Action<bool> OnGameOver;
    public static void GameOver(bool _win)
    { OnGameOver?.Invoke(_win); }

    public static event Action<string> OnGenerateGrid;
    public static void GenerateGrid(string _levelData)
    { OnGenerateGrid?.Invoke(_levelData); }

    public static event Action OnClearGrid;
    public static void ClearGrid()
    { OnClearGrid?.Invoke(); }

    public static event Action OnResetStats;
    public static void ResetStats()
    { OnResetStats?.Invoke(); }

    public static event Action OnResetWaves;
    public static void ResetWaves()
    { OnResetWaves?.Invoke(); }

    //Gameplay - Audio
    public static event Action<AudioClip> OnPlayMusic;
    public static void PlayMusic(AudioClip _music)
    { OnPlayMusic?.Invoke(_music); }

    public static event Action OnStartMusic;
    public static void StartMusic()
    { OnStartMusic?.Invoke(); }

    public static event Action<AudioClip> OnPlaySFX;
    public static void PlaySFX(AudioClip _sfx)
    { OnPlaySFX?.Invoke(_sfx); }

    public static event Action OnStopSounds;
    public static void StopSounds()
    { OnStopSounds?.Invoke(); }

    public static event Action<int> OnSetMusicVolume;
    public static void SetMusicVolume(int _vol)
    { OnSetMusicVolume?.Invoke(_vol); }

    public static event Action<int> OnSetSFXVolume;
    public static void SetSFXVolume(int _vol)
    { OnSetSFXVolume?.Invoke(_vol); }

    //Gameplay - Visual
    public static event Action<int> OnSetWindowed;
    public static void SetWindowed(int _i)
    { OnSetWindowed?.Invoke(_i); }

    //Gameplay - Tile
    public static event Action<List<GridTile>> OnCreateArrow;
    /// <summary>
    /// Queen and rook send two-tile lists of start and end, while the knight sends the node list
    /// from GetKnightArrowNodes.
    /// </summary>
    public static void CreateArrow(List<GridTile> _tiles)
    { OnCreateArrow?.Invoke(_tiles); }

    public static event Action OnClearArrows;
    /// <summary>
    /// Ability commands raise this when they finish or resolve, to remove the arrows they drew.
    /// </summary>
    public static void ClearArrows()
    { OnClearArrows?.Invoke(); }

    public static event Action<List<GridTile>> OnHighlightTiles;
    public static void HighlightTiles(List<GridTile> _tiles)
    { OnHighlightTiles?.Invoke(_tiles); }

    public static event Action OnClearHighlights;
    public static void ClearHighlights()
    { OnClearHighlights?.Invoke(); }

    public static event Action<HazardOverlayController.HazardPosition> OnHazardReveal;
    /// <summary>
    /// King swap and rook skewer reveal the top position, and they raise the matching clear
    /// separately when they finish.
    /// </summary>
    public static void HazardReveal(HazardOverlayController.HazardPosition _pos)
    { OnHazardReveal?.Invoke(_pos); }

    public static event Action<HazardOverlayController.HazardPosition> OnHazardClear;
    public static void HazardClear(HazardOverlayController.HazardPosition _pos)
    { OnHazardClear?.Invoke(_pos); }

    //Gameplay - UI
    public static event Action OnGameUpdate;
    /// <summary>
    /// Raised once per frame by CommandManager.Update, right after the command queue is processed,
    /// so listeners see that frame's queue state.
    /// </summary>
    public static void GameUpdate()
    { OnGameUpdate?.Invoke(); }

    public static event Action OnRefreshColliders;
    public static void RefreshColliders()
    { OnRefreshColliders?.Invoke(); }

    public static event Action<GridTile> OnSpawnPawnPrompt;
    public static void SpawnPawnPrompt(GridTile _tile)
    { OnSpawnPawnPrompt?.Invoke(_tile); }

    public static event Action OnClearPawnPrompt;
    public static void ClearPawnPrompt()
    { OnClearPawnPrompt?.Invoke(); }

    public static event Action<GridTileLevelEditor> OnSpawnEditPrompt;
    public static void SpawnEditPrompt(GridTileLevelEditor _tile)
    { OnSpawnEditPrompt?.Invoke(_tile); }

    public static event Action OnClearEditPrompt;
    public static void ClearEditPrompt()
    { OnClearEditPrompt?.Invoke(); }

    public static event Action<GridTileLevelEditor> OnSpawnPortalPrompt;
    public static void SpawnPortalPrompt(GridTileLevelEditor _tile)
    { OnSpawnPortalPrompt?.Invoke(_tile); }

    public static event Action OnClearPortalPrompt;
    public static void ClearPortalPrompt()
    { OnClearPortalPrompt?.Invoke(); }

    //Gameplay - Abilities
    public static event Action OnAbilityApprove;
    /// <summary>
    /// Bishop mass heal and queen burst act on this event. King swap and rook skewer raise it
    /// themselves after their action succeeds.
    /// </summary>
    public static void AbilityApprove()
    { OnAbilityApprove?.Invoke(); }

    public static event Action OnAbilityCancel;
    /// <summary>
    /// Every ability command subscribes its own cancel handler here while it waits, so one raise
    /// ends whichever ability is pending. The knight also raises it when it has no targets and when
    /// its last move completes.
    /// </summary>
    public static void AbilityCancel()
    { OnAbilityCancel?.Invoke(); }

    public static event Action<GridObject, bool> OnPromptAbility;
    /// <summary>
    /// Bishop and queen pass true for _includeActivate because they wait for OnAbilityApprove.
    /// King, knight and rook pass false and wait for their tile events instead.
    /// </summary>
    public static void PromptAbility(GridObject _obj, bool _includeActivate)
    { OnPromptAbility?.Invoke(_obj, _includeActivate); }
    
    //Gameplay - Abilities - Knight
    public static event Action<GridTile> OnKnightTrampleAttack;
    /// <summary>
    /// Knight trample listens here and queues a move of the knight to the given tile.
    /// </summary>
    public static void KnightTrampleAttack(GridTile _tile)
    { OnKnightTrampleAttack?.Invoke(_tile); }

    //Gameplay - Abilities - Rook
    public static event Action<GridTile> OnRookSkewer;
    /// <summary>
    /// Rook skewer listens here; the tile decides which line the rook moves along.
    /// </summary>
    public static void RookSkewer(GridTile _tile)
    { OnRookSkewer?.Invoke(_tile); }

    public static event Action<GridTile> OnRookSkewerRollover;
    /// <summary>
    /// Raised with the hovered tile; rook skewer lights that tile's whole line and clears the rest.
    /// </summary>
    public static void RookSkewerRollover(GridTile _tile)
    { OnRookSkewerRollover?.Invoke(_tile); }

    //Gameplay - Abilities - King
    public static event Action<GridTile> OnKingTeleport;
    public static void KingTeleport(GridTile _tile)
    { OnKingTeleport?.Invoke(_tile); }

    public static event Action<GridTile> OnKingSwap;
    /// <summary>
    /// King swap listens here. The tile is the swap partner, and it is acted on only when 3
    /// material can be paid.
    /// </summary>
    public static void KingSwap(GridTile _tile)
    { OnKingSwap?.Invoke(_tile); }

    //Gameplay - Housekeeping
    public static event Action<bool> OnResetHasMovedThisTurn;
    public static void ResetHasMovedThisTurn(bool _b)
    { OnResetHasMovedThisTurn?.Invoke(_b); }

    public static event Action<GridTile> OnAddTileWarning;
    public static void AddTileWarning(GridTile _tile)
    { OnAddTileWarning?.Invoke(_tile); }

    public static event Action<GridTile> OnRemoveTileWarning;
    public static void RemoveTileWarning(GridTile _tile)
    { OnRemoveTileWarning?.Invoke(_tile); }

    public static event Action OnClearAllTileWarning;
    public static void ClearAllTileWarning()
    { OnClearAllTileWarning?.Invoke(); }

    public static event Action OnRecalculateLasers;
    public static void RecalculateLasers()
    { OnRecalculateLasers?.Invoke(); }

    public static event Action<GridTile, TileEffect> OnAddTileEffect;
    public static void AddTileEffect(GridTile _tile, TileEffect _effect)
    { OnAddTileEffect?.Invoke(_tile, _effect); }

    public static event Action<GridTile> OnRemoveTileEffect;
    public static void RemoveTileEffect(GridTile _tile)
    { OnRemoveTileEffect?.Invoke(_tile); }

    public static event Action OnClearTileEffects;
    public static void ClearTileEffects()
    { OnClearTileEffects?.Invoke(); }

    public static event Action<GridTile, int> OnDamageNumber;
    public static void DamageNumber(GridTile _tile, int _number)
    { OnDamageNumber?.Invoke(_tile, _number); }

    public static event Action OnUpdatePieceSprites;
    public static void UpdatePieceSprites()
    { OnUpdatePieceSprites?.Invoke(); }

    public static event Action OnUpdateTileColors;
    public static void UpdateTileColors()
    { OnUpdateTileColors?.Invoke(); }

    public static event Action<string> OnLoadMapError;
    public static void LoadMapError(string _data)
    { OnLoadMapError?.Invoke(_data); }

    public static event Action<string> OnEditorLoadMapError;
    public static void EditorLoadMapError(string _data)
    { OnEditorLoadMapError?.Invoke(_data); }

    //Gameplay - Level Editor
    public static event Action<string> OnUpdateEditorCode;
    public static void UpdateEditorCode(string _code)
    { OnUpdateEditorCode?.Invoke(_code); }

    public static event Action<GridTileLevelEditor> OnEditorOpenRadialMenu;
    /// <summary>
    /// This raiser's name differs from its event, OnEditorOpenRadialMenu, so trace it under both
    /// names.
    /// </summary>
    public static void OpenEditorRadialMenu(GridTileLevelEditor _tile)
    { OnEditorOpenRadialMenu?.Invoke(_tile); }

    public static event Action<GridTileLevelEditor> OnOpenTileEditorMenu;
    public static void OpenTileEditorMenu(GridTileLevelEditor _tile)
    { OnOpenTileEditorMenu?.Invoke(_tile); }

    public static event Action OnCloseEditorRadialMenu;
    public static void CloseEditorRadialMenu()
    { OnCloseEditorRadialMenu?.Invoke(); }

    public static event Action OnSetPortalCancelButton;
    public static void SetPortalCancelButton()
    { OnSetPortalCancelButton?.Invoke(); }

    public static event Action OnPortalExitCancel;
    public static void PortalExitCancel()
    { OnPortalExitCancel?.Invoke(); }

    public static event Action OnPortalExitConfirm;
    public static void PortalExitConfirm()
    { OnPortalExitConfirm?.Invoke(); }

    //Main Menu
    public static event Action OnUpdateMenuStars;
    public static void UpdateMenuStars()
    { OnUpdateMenuStars?.Invoke(); }
}
