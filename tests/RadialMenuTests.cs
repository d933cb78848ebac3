/*
 * Opens the radial menu on white pieces and on a locked tile, then checks the choices offered,
 * what each costs and what each ability does to the board. A click on a piece opens the menu and a
 * button picks the action. Further clicks, or the AbilityApprove and AbilityCancel buttons, finish
 * it. GameManager.SetMaterial sets the exact material each cost is checked against.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static GridObject.PieceType;

public class RadialMenuTests
{
    /// <summary>
    /// Returns the names of active buttons two levels under RadialMenu or directly under
    /// PromoteButtons, in the order Active returns them.
    /// </summary>
    static string[] Choices(Host _host) => _host.Active<UnityEngine.UI.Button>().Where(b => b.transform.parent.parent.name == "RadialMenu" || b.transform.parent.name == "PromoteButtons").Select(b => b.name).ToArray();

    [Fact]
    public void PawnMenuMovesItAndPromotesItWhenPaidOnly()
    {
        Host host = Play.Level("8,8|3,3|^");
        // The first click places a pawn and the second opens its menu.
        host.Run("click 3 0");
        host.Run("click 3 0");
        Assert.Equal(new[] { "BtnMove", "BtnPromote 1", "BtnPromote 2", "BtnPromote 3", "BtnPromote 4", "BtnPromote 5", "BtnClose" }, Choices(host));
        // Move closes the menu and a click on a tile makes the move. The placement and the move
        // count as two actions.
        Play.Press(host, "BtnMove");
        Assert.Empty(Choices(host));
        host.Run("click 3 2");
        Assert.Equal(Pawn, Play.Tile(3, 2).ChildObj.Piece);
        Assert.Equal(2, GameManager.Stats.Actions);

        // A second move in the same turn costs 2.
        GameManager.SetMaterial(6);
        host.Run("click 3 2");
        Play.Press(host, "BtnMove");
        host.Run("click 3 3");
        Assert.Equal((Pawn, 4), (Play.Tile(3, 3).ChildObj.Piece, GameManager.Material));

        // Promote 3 leaves the pawn and the 4 material as they were. Promote 2 turns it into a
        // white bishop for 3, leaving 1.
        host.Run("click 3 3");
        Play.Press(host, "BtnPromote 3");
        Assert.Equal((Pawn, 4), (Play.Tile(3, 3).ChildObj.Piece, GameManager.Material));
        host.Run("click 3 3");
        Play.Press(host, "BtnPromote 2");
        Assert.Equal((Bishop, false, 1), (Play.Tile(3, 3).ChildObj.Piece, Play.Tile(3, 3).ChildObj.IsBlack, GameManager.Material));
        Assert.Equal((1, 4), (GameManager.Stats.PawnsUpgraded, GameManager.Stats.Actions));
        Assert.Contains(" 3 | .       .       .       wB2", host.Show());
    }

    [Fact]
    public void LockedBottomTileIsUnlockedForThree()
    {
        Host host = Play.Level("8,8|3,3|^");
        // A locked bottom tile offers only Unlock. At 3 material the unlock spends all of it and
        // removes the lock sprite.
        Play.Tile(2, 0).LockTile(true);
        GameManager.SetMaterial(3);
        host.Run("click 2 0");
        Assert.Equal(new[] { "BtnUnlock", "BtnClose" }, Choices(host));
        Play.Press(host, "BtnUnlock");
        Assert.False(Play.Tile(2, 0).Locked);
        Assert.Equal(0, GameManager.Material);
        Assert.Empty(Play.Tile(2, 0).transform.Cast<Transform>().Where(t => t.GetComponent<LockedTileSprite>()));
    }

    [Fact]
    public void KnightTramplesTwiceForFree()
    {
        Host host = Play.Level("8,8|3,3|^");
        GridObject knight = Play.Spawn(3, 3, false, Knight);
        Play.Spawn(4, 5, true, Pawn);
        Play.Spawn(6, 6, true, Pawn);
        // Even with no material the knight tramples. Each click takes one black pawn, first (4,5)
        // then (6,6), and the knight ends on the second.
        GameManager.SetMaterial(0);
        host.Run("click 3 3");
        Assert.Equal(new[] { "BtnMove", "BtnAbility", "BtnClose" }, Choices(host));
        Play.Press(host, "BtnAbility");
        host.Run("click 4 5");
        host.Run("click 6 6");
        Assert.Same(knight, Play.Tile(6, 6).ChildObj);
        Assert.Equal((2, 0), (GameManager.Stats.CapPawn, GameManager.Material));
        Assert.False(GameManager.LockInteraction);

        // Cancelled, both tramples leave no target or arrow behind.
        Play.Spawn(5, 4, true, Pawn);
        host.Run("click 6 6");
        Play.Press(host, "BtnAbility");
        // Red marks the pawn at (5,4) as a target. After both cancels and a hover on a far tile,
        // it is white again with no arrow left and the board free.
        Assert.Equal(Color.red, Play.Tile(5, 4).TileSprite.color);
        Play.Press(host, "AbilityCancel");
        Play.Press(host, "AbilityCancel");
        host.Run("hover 0 7");
        Assert.Equal(Color.white, Play.Tile(5, 4).TileSprite.color);
        Assert.Empty(host.Active<BoardArrow>());
        Assert.False(GameManager.LockInteraction);
    }

    [Fact]
    public void BishopHealsItsNeighboursOnApproval()
    {
        Host host = Play.Level("8,8|3,3|^");
        GridObject bishop = Play.Spawn(3, 3, false, Bishop);
        GridObject rook = Play.Spawn(3, 5, false, Rook);
        bishop.TakeDamage(1);
        rook.TakeDamage(3);
        // At 2 material the bishop's ability is not offered. At 3 it is, and approving heals both
        // pieces and spends all 3.
        GameManager.SetMaterial(2);
        host.Run("click 3 3");
        Assert.DoesNotContain("BtnAbility", Choices(host));
        Play.Press(host, "BtnClose");
        GameManager.SetMaterial(3);
        host.Run("click 3 3");
        Play.Press(host, "BtnAbility");
        Play.Press(host, "AbilityApprove");
        Assert.Equal((2, 4, 0), (bishop.Health, rook.Health, GameManager.Material));
    }

    [Fact]
    public void RookSkewersAlongThePickedLine()
    {
        Host host = Play.Level("8,8|3,3|^");
        GridObject rook = Play.Spawn(3, 3, false, Rook);
        GameManager.SetMaterial(3);
        host.Run("click 3 3");
        Play.Press(host, "BtnAbility");
        // Picking (3,5) chooses the upward line. After 60 frames the rook stands at (3,6) and 3
        // material is spent.
        host.Run("click 3 5");
        host.Frames(60);
        Assert.Same(rook, Play.Tile(3, 6).ChildObj);
        Assert.Equal(0, GameManager.Material);
        Assert.False(GameManager.LockInteraction);

        // A tile of an earlier skewer's lines is no longer a pick: nothing is paid.
        GameManager.SetMaterial(3);
        host.Run("click 3 6");
        Play.Press(host, "BtnAbility");
        host.Run("click 5 3");
        Assert.Equal((3, true), (GameManager.Material, GameManager.LockInteraction));

        // A pick that can no longer be paid for releases the board.
        GameManager.SetMaterial(0);
        host.Run("click 3 5");
        Assert.Same(rook, Play.Tile(3, 6).ChildObj);
        Assert.False(GameManager.LockInteraction);

        // A skewer made without a piece does nothing.
        CommandManager.AddActionBack(new CmdRookSkewer(null));
        // Five frames let the queued command run, and no error is logged.
        host.Frames(5);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void QueenBurstHitsEveryBlackPieceInHerLines()
    {
        Host host = Play.Level("8,8|3,3|^");
        // The black rook is on the queen's column and the black pawn on her diagonal. The burst
        // leaves the rook at 1 and removes the pawn, for 5 material.
        Play.Spawn(3, 3, false, Queen);
        GridObject rook = Play.Spawn(3, 6, true, Rook);
        Play.Spawn(6, 6, true, Pawn);
        GameManager.SetMaterial(5);
        host.Run("click 3 3");
        Play.Press(host, "BtnAbility");
        Play.Press(host, "AbilityApprove");
        host.Frames(60);
        Assert.Equal(1, rook.Health);
        Assert.Null(Play.Tile(6, 6).ChildObj);
        Assert.Equal(0, GameManager.Material);
    }

    [Fact]
    public void KingSwapsWithAnotherWhitePiece()
    {
        Host host = Play.Level("8,8|3,3|^");
        GridObject king = Play.Spawn(3, 3, false, King);
        GridObject pawn = Play.Spawn(5, 1, false, Pawn);
        GameManager.SetMaterial(3);
        // The swap marks the other white piece yellow, and cancelling turns it white again.
        host.Run("click 3 3");
        Play.Press(host, "BtnAbility");
        Assert.Equal(Color.yellow, Play.Tile(5, 1).TileSprite.color);
        Play.Press(host, "AbilityCancel");
        Assert.Equal(Color.white, Play.Tile(5, 1).TileSprite.color);

        host.Run("click 3 3");
        Play.Press(host, "BtnAbility");
        // Clicking the pawn swaps the two pieces' tiles for 3 material.
        host.Run("click 5 1");
        Assert.Equal((king, pawn), (Play.Tile(5, 1).ChildObj, Play.Tile(3, 3).ChildObj));
        Assert.Equal(0, GameManager.Material);
    }
}
