/*
 * Tests the piece rules and the wave sequence on boards built from level codes. Each test loads a
 * level with Play.Level before it spawns anything, places pieces with Play.Spawn, whose bool is
 * true for a black piece, and then checks one of four things: the sorted tiles a piece can reach,
 * the tile BestMove picks, the health left after hits, or the wave icons shown as waves advance.
 * Moves turns LegalMoves into comparable strings, and Wave reads the active wave icons.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static GridObject.PieceType;

public class BoardRules
{
    /// <summary>
    /// Each reachable tile becomes "x,y" and the strings are sorted as text, so the expected arrays
    /// are in text order; this matches numeric order only while every coordinate has one digit, as
    /// on these 8 by 8 boards.
    /// </summary>
    static string[] Moves(GridObject _piece) => _piece.LegalMoves(true).Select(t => t.GridPos.x + "," + t.GridPos.y).OrderBy(s => s).ToArray();

    [Fact]
    public void PawnsStepDoubleStepSideStepAndCaptureDiagonally()
    {
        // The level code reads width,height, then the pair the editor's win and lose sliders
        // write, then effects after the caret; here B,5,4 marks tile 5,4 blocked.
        Play.Level("8,8|3,3|^B,5,4");
        GridObject pawn = Play.Spawn(2, 1, false, Pawn);
        // This white pawn has not moved, so from 2,1 it may step to 2,2 or double-step to 2,3.
        Assert.Equal(new[] { "2,2", "2,3" }, Moves(pawn));
        pawn.SetHasMoved(true);
        Assert.Equal(new[] { "2,2" }, Moves(pawn));

        // A black pawn now stands ahead at 2,2, with a black knight on the right diagonal and a
        // white pawn on the left one, so only the capture at 3,2 is left; a piece ahead gives no
        // side steps.
        Play.Spawn(2, 2, true, Pawn);
        Play.Spawn(3, 2, true, Knight);
        Play.Spawn(1, 2, false, Pawn);
        Assert.Equal(new[] { "3,2" }, Moves(pawn));

        // Blocked ahead: a step to either side.
        GridObject blockedPawn = Play.Spawn(5, 3, false, Pawn);
        // Tile 5,4 above it is blocked, so neither the step nor the double step is offered, only
        // the side steps 4,3 and 6,3.
        Assert.Equal(new[] { "4,3", "6,3" }, Moves(blockedPawn));

        // A black pawn steps down and captures a white piece on its diagonal.
        GridObject black = Play.Spawn(6, 4, true, Pawn);
        // From 6,4, black moves down: 6,3, the unmoved double step to 6,2, and the capture of the
        // white pawn at 5,3; the empty diagonal 7,3 is not offered.
        Assert.Equal(new[] { "5,3", "6,2", "6,3" }, Moves(black));
    }

    [Fact]
    public void OnlyPawnsTargetTheFarRow()
    {
        Play.Level("8,8|3,3|^");
        GridObject white = Play.Spawn(1, 6, false, Pawn);
        GridObject black = Play.Spawn(4, 1, true, Pawn);
        white.SetHasMoved(true);
        black.SetHasMoved(true);
        // Row 7 is the far row for white and row 0 for black, and a moved pawn may enter it.
        Assert.Equal(new[] { "1,7" }, Moves(white));
        Assert.Equal(new[] { "4,0" }, Moves(black));
        GridObject rook = Play.Spawn(6, 5, false, Rook);
        // The white rook can reach 6,6, but not 6,7 on the far row.
        Assert.DoesNotContain("6,7", Moves(rook));
        Assert.Contains("6,6", Moves(rook));
        GridObject king = Play.Spawn(2, 1, true, King);
        // The black king at 2,1 loses 1,0, 2,0 and 3,0 on its far row, which leaves five of its
        // eight neighbours.
        Assert.Equal(new[] { "1,1", "1,2", "2,2", "3,1", "3,2" }, Moves(king));
    }

    [Fact]
    public void KnightsJumpAndLinesStopAtPiecesAndBlocksButPassLocks()
    {
        Play.Level("8,8|3,3|^B,3,5");
        // From 2,3, the black knight has eight jumps less 3,5, which is blocked; from 0,6, the
        // white knight loses 2,7 on its far row and 1,8, which lies off the board.
        Assert.Equal(new[] { "0,2", "0,4", "1,1", "1,5", "3,1", "4,2", "4,4" }, Moves(Play.Spawn(2, 3, true, Knight)));
        Assert.Equal(new[] { "1,4", "2,5" }, Moves(Play.Spawn(0, 6, false, Knight)));

        GridObject rook = Play.Spawn(5, 3, false, Rook);
        Play.Spawn(5, 5, false, Pawn);
        Play.Spawn(7, 3, true, Pawn);
        // The locked tile 5,1 is passed over but is not a stop, so 5,0 below it is listed and 5,1
        // is not.
        Play.Tile(5, 1).LockTile(true);
        // To the left the rook stops on the black knight at 2,3; to the right it takes the black
        // pawn at 7,3; upward it halts before its own pawn at 5,5.
        Assert.Equal(new[] { "2,3", "3,3", "4,3", "5,0", "5,2", "5,4", "6,3", "7,3" }, Moves(rook));

        GridObject bishop = Play.Spawn(1, 3, false, Bishop);
        // Up-right the bishop stops at 2,4 because 3,5 is blocked; down-right it runs through 2,2
        // and 3,1 to 4,0 at the edge.
        Assert.Equal(new[] { "0,2", "0,4", "2,2", "2,4", "3,1", "4,0" }, Moves(bishop));
        // The blocked tile stays out of the list with either bool given to LegalMoves.
        Assert.DoesNotContain("3,5", bishop.LegalMoves(false).Select(t => t.GridPos.x + "," + t.GridPos.y));
    }

    [Fact]
    public void BestMoveTakesTheMostValuableThenHealthiestTarget()
    {
        Play.Level("8,8|3,3|^");
        GridObject queen = Play.Spawn(3, 3, false, Queen);
        Play.Spawn(3, 5, true, Knight);
        GridObject rook = Play.Spawn(6, 3, true, Rook);
        // Both the knight at 3,5 and the rook at 6,3 are in the queen's reach, and the rook is the
        // one picked.
        Assert.Same(rook.ParentTile, queen.BestMove(true));

        GridObject bishop = Play.Spawn(1, 1, true, Bishop);
        // The bishop at 5,1 takes one damage, so the full-health bishop at 1,1 wins between the
        // two; the rook is removed, and a white pawn fills 6,3.
        Play.Spawn(5, 1, true, Bishop).TakeDamage(1);
        EventManager.DestroyPiece(rook);
        Play.Spawn(6, 3, false, Pawn);
        Assert.Same(bishop.ParentTile, queen.BestMove(true));

        // Nothing to attack: attack-only finds nothing, otherwise an empty tile.
        GridObject lone = Play.Spawn(7, 6, false, King);
        Assert.Null(lone.BestMove(true));
        Assert.Null(lone.BestMove(false).ChildObj);
    }

    [Fact]
    public void DamageShieldsKillsAndHealsUpToFull()
    {
        Play.Level("8,8|3,3|^");
        GridObject rook = Play.Spawn(3, 3, false, Rook);
        rook.SetDamageShield(true);
        // Full health here is 4, since the -10 heal below stops there, so this first hit of 3 is
        // taken by the shield.
        Assert.False(rook.TakeDamage(3));
        Assert.Equal(4, rook.Health);
        Assert.False(rook.TakeDamage(3));
        // The second hit of 3 lands: 4 - 3 = 1, still alive, so TakeDamage returns false.
        Assert.Equal(1, rook.Health);
        // Negative damage heals up to full: 1 + 10 would be 11, but Health reads 4.
        Assert.False(rook.TakeDamage(-10));
        Assert.Equal(4, rook.Health);
        // A hit of 4 on 4 health kills the piece and returns true; Health still reads 4
        // afterwards.
        Assert.True(rook.TakeDamage(4));
        Assert.Equal(4, rook.Health);
    }

    /// <summary>
    /// Collects the sprite names of the active images named WaveIcon(Clone), in the order
    /// host.Active yields them, with "Classic Black" cut out, and joins them with spaces; no icons
    /// gives an empty string.
    /// </summary>
    static string Wave(Host _host)
    {
        List<string> icons = new List<string>();
        foreach (Component image in _host.Active<UnityEngine.UI.Image>())
        {
            if (image.name == "WaveIcon(Clone)") icons.Add(((UnityEngine.UI.Image)image).sprite.name.Replace("Classic Black", ""));
        }
        return string.Join(" ", icons);
    }

    [Theory]
    [InlineData(0, "Pawn|Pawn|Pawn|Pawn|Pawn|Pawn|Pawn|X Pawn|EmptyWave|EmptyWave|Pawn")]
    [InlineData(1, "Pawn Pawn|Pawn|Pawn Pawn|Pawn|Pawn Pawn|Pawn|X Pawn Pawn|EmptyWave|EmptyWave|Pawn|Pawn Pawn")]
    [InlineData(2, "Pawn|Pawn|Pawn|Pawn|Pawn|Pawn|X Pawn|EmptyWave|EmptyWave|Pawn|Pawn")]
    [InlineData(3, "Pawn Pawn|Pawn|Pawn Pawn|Pawn|Pawn Pawn|Pawn|X Pawn|EmptyWave|EmptyWave|Pawn Pawn|Pawn")]
    public void WavesGrowToABossThenGiveAReprieve(int _difficulty, string _waves)
    {
        // A 14 by 10 board with no effects; the last argument is the difficulty under test.
        Host host = Play.Level("14,10|14,14|^", 1, null, _difficulty);
        List<string> waves = new List<string>();
        // Each of the 11 rounds runs one frame, records the icons shown, then asks EventManager
        // for the next wave.
        for (int i = 0; i < 11; i++)
        {
            host.Frames(1);
            // Knight and Bishop both become X, so either piece counts as the boss.
            waves.Add(Wave(host).Replace("Knight", "X").Replace("Bishop", "X"));
            EventManager.SpawnNextWave();
        }
        // At difficulty 0 the X wave is the 8th entry, and at 1 to 3 it is the 7th; each is
        // followed by two EmptyWave entries, after which pawn waves resume.
        Assert.Equal(_waves, string.Join("|", waves));
    }
}
