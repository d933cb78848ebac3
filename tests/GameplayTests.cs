/*
 * Plays whole levels through a Host the way a player would, then checks the board, material, stats
 * and on-screen text after each input. Each test starts from Play.Level with a level code. It then
 * sends host commands such as "click x y", "drag x0 y0 x1 y1", "hover" and "clipboard", and
 * presses buttons. Results are read back through the GridManager and GameManager statics or the
 * text grid that Host.Show prints. Row 0 is the bottom row, where white pawns are placed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static GridObject.PieceType;

public class GameplayTests
{
    /// <summary>
    /// Adds up the LockTilePip children under every LockTileCounter of one colour among the grid's
    /// children. With the header "8,7|3,2|", the black counters hold 3 pips and the white ones 2.
    /// </summary>
    static int Pips(bool _black) => GridManager.Ini.transform.Cast<Transform>()
        .Where(t => t.GetComponent<LockTileCounter>() && t.GetComponent<LockTileCounter>().IsBlack == _black)
        .Sum(t => t.Cast<Transform>().Count(p => p.GetComponent<LockTilePip>()));

    /// <summary>
    /// Finds the printed board row whose label is the row number right-aligned to two characters
    /// and followed by " |", so row 5 matches " 5 |". First throws when Show prints no such row.
    /// </summary>
    static string Row(Host _host, int _y) => _host.Show().Split('\n').First(l => l.StartsWith(_y.ToString().PadLeft(2) + " |"));

    [Fact]
    public void CustomLevelFromTheClipboardPlaysOrShowsTheLoadError()
    {
        // Builds a 6 by 5 board with one blocked tile at (2,2). A code that loads leaves no
        // LoadErrorText on screen.
        Host host = Play.Level("6,5|2,2|^B,2,2");
        Assert.Equal(new Vector2Int(6, 5), GridManager.Ini.GridSize);
        Assert.True(Play.Tile(2, 2).Blocked);
        Assert.Null(Play.Text(host, "LoadErrorText"));

        // Pauses, confirms the end and exits to the level select, so that a second custom code can
        // be loaded.
        Play.Press(host, "BtnShowPauseMenu true");
        Play.Press(host, "BtnConfirmEndGame");
        Play.Press(host, "BtnExitGame");
        // A height that is not a number still starts Gameplay, and the raw clipboard text is shown
        // as the load error.
        host.Run("clipboard 9,oops|^");
        Play.Press(host, "BtnCustomLevel");
        Assert.Equal("Gameplay", Play.State());
        Assert.Equal("9,oops|^", Play.Text(host, "LoadErrorText"));

        // A good header with an effect off the board.
        Play.Press(host, "BtnExitGame");
        // Only the effect at column 99 lies off the 8 by 8 board. The whole code is shown as an
        // error, yet the blocked tile at (1,1) is still built.
        host.Run("clipboard 8,8|3,3|^B,1,1|B,99,1");
        Play.Press(host, "BtnCustomLevel");
        Assert.Equal("8,8|3,3|^B,1,1|B,99,1", Play.Text(host, "LoadErrorText"));
        Assert.True(Play.Tile(1, 1).Blocked);
    }

    [Fact]
    public void LevelCodeBuildsTheBoardItsEffectsAndTheFirstWavePreview()
    {
        // Each printed cell is eight characters wide. X is the blocked tile, s! the spikes, C with
        // an arrow a conveyor and its direction, P each end of the portal pair, and L the laser at
        // the left of row 4.
        Host host = Play.Level("8,7|3,2|^B,2,3|S,3,3,F|C,1,4,E|C,5,5,N|P,1,2,6,5|L,4,E,N,S");
        Assert.Equal(new Vector2Int(8, 7), GridManager.Ini.GridSize);
        Assert.Equal((3, 2), (Pips(true), Pips(false)));
        Assert.Equal(" 5 | .       .       .       .       .       C^      P       .", Row(host, 5).TrimEnd());
        Assert.Equal(" 4 | L       C>      .       .       .       .       .       .", Row(host, 4).TrimEnd());
        Assert.Equal(" 3 | .       .       X       s!      .       .       .       .", Row(host, 3).TrimEnd());
        Assert.Equal(" 2 | .       P       .       .       .       .       .       .", Row(host, 2).TrimEnd());
        // The first wave previews two black pawns, and the level starts with one material.
        Assert.Contains("WaveIcon(Clone): [Classic BlackPawn]\nWaveIcon(Clone): [Classic BlackPawn]\n", host.Show());
        Assert.Equal("Material: 1", Play.Text(host, "MaterialCounter"));

        // The hardest difficulty needs one fewer locked tile to lose where more than two were asked.
        Play.Level("8,8|3,3|^", 1, null, 3);
        Assert.Equal((3, 2), (Pips(true), Pips(false)));
    }

    [Fact]
    public void PawnIsPlacedOnAnEmptyBottomTileForOneMaterial()
    {
        Host host = Play.Level("8,8|3,3|^");
        // A tile off the bottom row gets no PawnPrompt on hover, while a free bottom tile gets
        // exactly one.
        host.Run("hover 2 3");
        Assert.Empty(Play.Tile(2, 3).transform.Cast<Transform>().Where(t => t.name == "PawnPrompt(Clone)"));
        host.Run("hover 2 0");
        Assert.Single(Play.Tile(2, 0).transform.Cast<Transform>().Where(t => t.name == "PawnPrompt(Clone)"));

        // Placing the pawn spends the single starting material and counts one pawn made.
        host.Run("click 2 0");
        GridObject pawn = Play.Tile(2, 0).ChildObj;
        Assert.Equal((Pawn, false), (pawn.Piece, pawn.IsBlack));
        Assert.Equal((0, 1), (GameManager.Material, GameManager.Stats.PawnsMade));

        // With 0 material, a click on another free bottom tile places nothing.
        host.Run("click 4 0");
        Assert.Null(Play.Tile(4, 0).ChildObj);
    }

    [Fact]
    public void DragMovesToHighlightedTilesAndASecondMoveCostsTwo()
    {
        Host host = Play.Level("8,8|3,3|^");
        // The pawn costs 1 and each end of turn adds 1, so material here is 0 + 1 + 1 = 2.
        host.Run("click 3 0");
        Play.EndTurn(host);
        Play.EndTurn(host);
        Assert.Equal(2, GameManager.Material);
        GridObject pawn = Play.Tile(3, 0).ChildObj;

        // The first move of the turn is free even two tiles up. The second, one more tile, costs 2
        // and leaves 0. A third move with 0 material is refused.
        host.Run("drag 3 0 3 2");
        Assert.Same(pawn, Play.Tile(3, 2).ChildObj);
        Assert.Equal(2, GameManager.Material);
        host.Run("drag 3 2 3 3");
        Assert.Same(pawn, Play.Tile(3, 3).ChildObj);
        Assert.Equal(0, GameManager.Material);
        host.Run("drag 3 3 3 4");
        Assert.Same(pawn, Play.Tile(3, 3).ChildObj);

        Play.EndTurn(host);
        // A drop on a tile that is not highlighted leaves the pawn where it was, returns its
        // sprite to the tile's position and does not mark it as moved.
        host.Run("drag 3 3 6 6");
        Assert.Same(pawn, Play.Tile(3, 3).ChildObj);
        Assert.Equal(new Vector2(Play.Tile(3, 3).transform.position.x, Play.Tile(3, 3).transform.position.y), (Vector2)pawn.transform.position);
        Assert.False(pawn.HasMovedThisTurn);
    }

    [Fact]
    public void FightsDamageKillTakeTheTileAndPayForCaptures()
    {
        Host host = Play.Level("8,8|3,3|^");
        GridObject rook = Play.Spawn(3, 2, false, Rook);
        Play.Spawn(3, 5, true, Knight);
        // The white rook goes up its column onto the black knight and ends there at health 4. One
        // DamageNumber shows 3, and the capture takes material from 1 to 2.
        host.Run("drag 3 2 3 5");
        Assert.Same(rook, Play.Tile(3, 5).ChildObj);
        Assert.Equal(4, rook.Health);
        Assert.Equal("3", ((DamageNumber)host.Active<DamageNumber>().Single()).TextNum.text);
        Assert.Equal((2, 1), (GameManager.Material, GameManager.Stats.CapKnight));

        GridObject pawn = Play.Spawn(5, 2, false, Pawn);
        GridObject blackRook = Play.Spawn(6, 3, true, Rook);
        // A pawn that strikes a black rook which survives leaves the board and WhitePieces, and
        // the rook keeps its tile at health 3.
        host.Run("drag 5 2 6 3");
        Assert.Equal(3, blackRook.Health);
        Assert.Same(blackRook, Play.Tile(6, 3).ChildObj);
        Assert.Null(Play.Tile(5, 2).ChildObj);
        Assert.DoesNotContain(pawn, GridManager.WhitePieces);

        // Ending the turn takes material from 2 to 4.
        Play.EndTurn(host);
        Assert.Equal(4, GameManager.Material);
    }

    [Fact]
    public void EndTurnMovesBlackRunsTileEffectsSpawnsTheWaveAndAddsMaterial()
    {
        // Each white piece starts on or beside one effect: the rook on the spikes, the pawn on the
        // conveyor, the knight on a portal end and the queen on the laser's row. The black pawn
        // starts diagonal to the white pawn at (7,5).
        Host host = Play.Level("8,8|3,3|^S,3,3,F|C,1,5,E|P,1,2,6,2|L,4,E,N");
        GridObject rook = Play.Spawn(3, 3, false, Rook);
        GridObject pawn = Play.Spawn(1, 5, false, Pawn);
        GridObject knight = Play.Spawn(1, 2, false, Knight);
        GridObject queen = Play.Spawn(5, 4, false, Queen);
        GridObject bishop = Play.Spawn(7, 1, false, Bishop);
        Play.Spawn(7, 5, false, Pawn);
        GridObject black = Play.Spawn(6, 6, true, Pawn);
        host.Run("drag 7 1 6 0");
        Assert.True(bishop.HasMovedThisTurn);

        // One end of turn has several results. The black pawn takes (7,5), and the conveyor pushes
        // its pawn one tile east. The spikes and the laser leave the rook and the queen at 1. The
        // knight comes out at (6,2), the laser ends up on row 5, and the wave puts two black
        // pieces on the top row.
        Play.EndTurn(host);
        Assert.Same(black, Play.Tile(7, 5).ChildObj);
        Assert.Same(pawn, Play.Tile(2, 5).ChildObj);
        Assert.Equal(1, rook.Health);
        Assert.Same(knight, Play.Tile(6, 2).ChildObj);
        Assert.Equal(1, queen.Health);
        // Substring(4, 8) is the cell of column 0 in the printed row.
        Assert.Contains("L", Row(host, 5).Substring(4, 8));
        Assert.Equal(2, GridManager.BlackPieces.Count(p => p.ParentTile.GridPos.y == 7));
        // Material goes from 1 to 2, the bishop's moved flag is cleared, and one turn is counted.
        Assert.Equal(2, GameManager.Material);
        Assert.False(bishop.HasMovedThisTurn);
        Assert.Equal(1, GameManager.Stats.Turns);

        // A laser that stays on its row keeps firing at the piece it hit, and shows it; a conveyor
        // bounces a piece off one of its own side.
        host = Play.Level("8,8|3,3|^L,2,E|C,1,5,E");
        GridObject target = Play.Spawn(5, 2, false, Rook);
        pawn = Play.Spawn(1, 5, false, Pawn);
        GridObject ally = Play.Spawn(2, 5, false, Rook);
        Play.EndTurn(host);
        // The target drops to 1 health, the pawn stays on (1,5), and the ally stays on (2,5)
        // unhurt at 4.
        Assert.Equal((1, pawn, ally, 4), (target.Health, Play.Tile(1, 5).ChildObj, Play.Tile(2, 5).ChildObj, ally.Health));
        // The beam's x scale is compared to three decimals.
        Assert.Equal(5.5f, ((LaserController)host.Active<LaserController>().Single()).LaserBeam.localScale.x, 3);

        host = Play.Level("8,8|3,3|^");
        Play.Press(host, "BtnShowPauseMenu true");
        Play.Press(host, "BtnToggleAutoEnd");
        Play.Press(host, "BtnShowPauseMenu false");
        // Placing a pawn does not end the turn, as no black pieces exist after it. The first move
        // does end it: the wave brings two black pieces, and material is 1 - 1 + 1 = 1.
        host.Run("click 3 0");
        Assert.Empty(GridManager.BlackPieces);
        host.Run("drag 3 0 3 1");
        Assert.Equal(2, GridManager.BlackPieces.Count);
        Assert.Equal(1, GameManager.Material);
    }

    [Fact]
    public void EdgeLocksWinOrLoseShowTheStatsAndKeepTheBestStars()
    {
        // On this 8 by 4 board one lock loses. The black pawn, marked as already moved, steps down
        // to row 0 on the first end of turn and locks (2,0).
        Host host = Play.Level("8,4|3,1|^");
        Play.Spawn(2, 1, true, Pawn).SetHasMoved(true);
        Play.Press(host, "BtnAdvance");
        Assert.True(Play.Tile(2, 0).Locked);
        Assert.Equal("You lose :c", Play.Text(host, "GameOverHero"));
        Assert.StartsWith("Turns: 1\nActions: 1\nPawns made: 0", Play.Text(host, "GameOverStats"));
        Play.Press(host, "BtnExitGame");
        Assert.Equal("LevelSelect", Play.State());

        // Both wins share one save folder, so the second win reads the stars that the first
        // stored.
        string folder = System.IO.Directory.CreateTempSubdirectory().FullName;
        // The win locks (5,3) on the top row, leaves 3 material and stores 2 stars for level 0 at
        // difficulty 2.
        host = Play.Level("8,4|1,8|^", 2, folder);
        Play.Win(host);
        Assert.True(Play.Tile(5, 3).Locked);
        Assert.Equal(3, GameManager.Material);
        Assert.Contains("Pawns made: 1", Play.Text(host, "GameOverStats"));
        Assert.Equal(2, Play.Save(folder).GetLevelProgress(0));

        // Winning again at difficulty 0 leaves the stored 2 stars in place.
        host = Play.Level("8,4|1,8|^", 2, folder, 0);
        Play.Win(host);
        Assert.Equal(2, Play.Save(folder).GetLevelProgress(0));
        Play.Press(host, "BtnExitGame");
        Assert.Equal("LevelSelect", Play.State());
    }

    [Fact]
    public void PauseMenuSetsSpeedAutoEndAndBackgroundAndEndsTheGame()
    {
        Host host = Play.Level("8,8|3,3|^");
        // The open pause menu holds LockInteraction, which is why the later click on (3,0) places
        // no pawn.
        Play.Press(host, "BtnShowPauseMenu true");
        Assert.True(GameManager.LockInteraction);
        foreach (string speed in new[] { "MEDIUM", "SLOW", "INSTANT", "FAST" })
        {
            Play.Press(host, "ButtonGameSpeed");
            Assert.Equal("SPEED: " + speed, Play.Text(host, "GameSpeedText"));
        }
        Play.Press(host, "BtnToggleAutoEnd");
        Assert.Equal("AUTO-END TURN: ON", Play.Text(host, "AutoAdvanceBtnText"));
        Play.Press(host, "BtnToggleAnimatedBackground");
        Assert.Equal("Animated Background: Off", Play.Text(host, "AnimBackgroundText"));
        Assert.False(GridManager.Ini.AbstractBackground.activeSelf);
        host.Run("click 3 0");
        Assert.Null(Play.Tile(3, 0).ChildObj);

        // Ending first asks for a confirm: the confirm button shows and the end button hides. The
        // exit then returns to the level select and releases the lock.
        Play.Press(host, "BtnConfirmEndGame");
        Assert.True(GameManager.Ini.EndButtonConfirm.activeInHierarchy);
        Assert.False(GameManager.Ini.EndButton.activeSelf);
        Play.Press(host, "BtnExitGame");
        Assert.Equal("LevelSelect", Play.State());
        Assert.False(GameManager.LockInteraction);
    }

    [Fact]
    public void NoQueuedCommandRunsAfterTheGameIsLost()
    {
        // Turns are ended until a black piece reaching row 0 loses the game.
        Host host = Play.Level("8,8|3,1|^");
        Dictionary<GridObject, Vector2Int> atGameOver = null;
        // The handler records each black piece off row 0 and its tile at the first game over only,
        // since ??= keeps later game-over events from replacing the record.
        EventManager.OnGameOver += _ => atGameOver ??= GridManager.BlackPieces.Where(p => p.ParentTile.GridPos.y > 0).ToDictionary(p => p, p => p.ParentTile.GridPos);
        // The loop runs at most 20 turns, each given 300 frames, so a game that never ends fails
        // on the missing record instead of looping forever.
        for (int turn = 0; turn < 20 && atGameOver == null; turn++)
        {
            Play.Press(host, "BtnAdvance");
            host.Frames(300);
        }
        // The extra 300 frames give any command still queued after the loss time to run.
        host.Frames(300);

        // With more than two pieces, no piece has been added or removed, and each one is still on
        // the tile it held at game over.
        Assert.True(atGameOver.Count > 2);
        Assert.Equal(atGameOver.Count, GridManager.BlackPieces.Count);
        Assert.All(atGameOver, p => Assert.Equal(p.Value, p.Key.ParentTile.GridPos));
    }
}
