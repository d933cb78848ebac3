/*
 * Tests the level editor end to end through the host's text commands and checks the level code it
 * writes. Editor starts a fresh host and presses its way into the editor. One test then sizes a
 * grid, edits tiles one by one, copies and loads codes through the clipboard and checks the error
 * shown for bad codes. The other loads a code covering every effect kind and expects it back
 * unchanged. The edit loops expect Host.Run to answer each accepted command with an empty string.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EditorTests
{
    /// <summary>
    /// A fresh host takes a key press, then the level select and create level buttons, which leave
    /// the game in the LevelEditor state that the first test checks.
    /// </summary>
    static Host Editor()
    {
        Host host = Play.Fresh();
        host.Run("key");
        Play.Press(host, "BtnLevelSelect");
        Play.Press(host, "BtnCreateLevel");
        return host;
    }

    /// <summary>
    /// A name counts as shown when some active Transform carries it, so copies made from a template
    /// are looked up with their "(Clone)" suffix.
    /// </summary>
    static bool Shown(Host _host, string _name) => _host.Active<Transform>().Any(t => t.name == _name);

    [Fact]
    public void EditorBuildsABoardAndWritesEachTileEffectIntoTheCode()
    {
        Host host = Editor();
        Assert.Equal("LevelEditor", Play.State());
        Assert.Equal("8", Play.Text(host, "GridXText"));
        // Win is set to 9 while the width is 10; shrinking the width to 5 pulls the win value down
        // to 5 with it, while a height of 9 leaves it alone.
        host.Run("set GridXSlider 10");
        host.Run("set GridWinSlider 9");
        Assert.Equal("9", Play.Text(host, "GridWinText"));
        host.Run("set GridXSlider 5");
        host.Run("set GridYSlider 9");
        Assert.Equal(("5", "9", "5"), (Play.Text(host, "GridXText"), Play.Text(host, "GridYText"), Play.Text(host, "GridWinText")));
        host.Run("set GridLoseSlider 2");
        Play.Press(host, "BtnGenerateGrid");
        // The code begins width,height|win,lose|, and with no tile effects yet it ends at the
        // caret.
        Assert.Equal("5,9|5,2|^", Play.Text(host, "LevelCode"));

        host.Run("hover 2 0");
        // A tile in row 0 is expected to bring up no edit prompt, while tile 2,3 does.
        Assert.False(Shown(host, "EditPrompt(Clone)"));
        host.Run("hover 2 3");
        Assert.True(Shown(host, "EditPrompt(Clone)"));
        host.Run("click 2 3");
        Assert.Equal("Editing tile 2, 3", Play.Text(host, "HeaderText"));
        Assert.False(Shown(host, "BeamSelect"));
        Play.Press(host, "BtnSetBlocked");
        Play.Press(host, "BtnConfirm");
        // Blocking tile 2,3 adds B,2,3 after the caret.
        Assert.Equal("5,9|5,2|^B,2,3", Play.Text(host, "LevelCode"));

        // Four edits in turn: spikes up on 1,2, a conveyor with option 2 on 3,4, a laser with
        // option 1 from 0,3, and 2,3 set back to empty.
        foreach (string[] edit in new[]
        {
            new[] { "click 1 2", "button BtnSetSpikes", "set SpikesToggle true" },
            new[] { "click 3 4", "button BtnSetConveyer", "set ConveyerDropdown 2" },
            new[] { "click 0 3", "button BtnSetLaser", "set LaserDropdown 1" },
            new[] { "click 2 3", "button BtnSetEmpty" },
        })
        {
            foreach (string command in edit) Assert.Equal("", host.Run(command));
            Play.Press(host, "BtnConfirm");
        }
        // B,2,3 is gone with the emptied tile, and the entries follow tile x then y (0,3, then
        // 1,2, then 3,4) rather than the order of editing; spikes up writes T, and conveyor option
        // 2 writes S.
        Assert.Equal("5,9|5,2|^L,3,E,N,S|S,1,2,T|C,3,4,S", Play.Text(host, "LevelCode"));

        host.Run("click 1 5");
        Play.Press(host, "BtnSetPortal");
        // A portal can't be confirmed until its exit is set, so the button is refused with a
        // message instead of an empty string.
        Assert.Equal("BtnConfirm isn't enabled\n", host.Run("button BtnConfirm"));
        Play.Press(host, "BtnSetPortalExit");
        Assert.False(Shown(host, "TileEditorMenu"));
        // While the exit is being picked, the tile menu is hidden and the new grid button is off.
        Assert.False(((LevelEditorUI)host.Active<LevelEditorUI>().Single()).NewGridButton.interactable);
        Play.Press(host, "CancelPortalInterface");
        Assert.True(Shown(host, "TileEditorMenu"));
        // Cancelling leaves no exit chosen, which shows as (n/a).
        Assert.Equal("exit: (n/a)", Play.Text(host, "PortalOutPosition"));
        Play.Press(host, "BtnSetPortalExit");
        host.Run("click 3 6");
        // Clicking 3,6 while picking sets the exit; the portal writes entry then exit as
        // P,1,5,3,6, placed between S,1,2 and C,3,4 by x then y.
        Assert.Equal("5,9|5,2|^L,3,E,N,S|S,1,2,T|P,1,5,3,6|C,3,4,S", Play.Text(host, "LevelCode"));
        Assert.True(((LevelEditorUI)host.Active<LevelEditorUI>().Single()).NewGridButton.interactable);

        // A portal end given another effect takes its partner with it.
        host.Run("click 1 5");
        Play.Press(host, "BtnSetBlocked");
        Play.Press(host, "BtnConfirm");
        Assert.Equal(GridTileLevelEditor.GridTileEditorEffect.Empty, GridManagerLevelEditor.Ini.GridTiles[3, 6].Effect);

        // Reopened, a tile shows its own spikes and conveyor settings, not the last tile's.
        foreach (string command in new[] { "click 2 5", "button BtnSetSpikes", "set SpikesToggle false", "button BtnConfirm", "click 1 2", "button BtnCancel",
            "click 2 6", "button BtnSetConveyer", "set ConveyerDropdown 1", "button BtnConfirm", "click 3 4", "button BtnCancel" })
        {
            Assert.Equal("", host.Run(command));
        }
        // Tile 2,5 had its spikes turned off and 2,6 got conveyor option 1, yet 1,2 keeps spikes
        // up and 3,4 keeps S after being reopened and cancelled.
        Assert.Equal((true, "S"), (GridManagerLevelEditor.Ini.GridTiles[1, 2].Effects.SpikesUp, GridManagerLevelEditor.Ini.GridTiles[3, 4].Effects.ConveyerDir));

        Play.Press(host, "BtnCopyToClipboard");
        Assert.Equal(Play.Text(host, "LevelCode"), GUIUtility.systemCopyBuffer);
        // The LongerThanTweet warning is absent while the code is short.
        Assert.Null(Play.Text(host, "LongerThanTweet"));
        // Twelve columns by eight rows of B entries make 96 entries of 5 or 6 characters each, so
        // the reloaded code passes 275 characters and the warning appears.
        host.Run("clipboard 14,10|3,3|^" + string.Join("|", Enumerable.Range(1, 12).SelectMany(x => Enumerable.Range(1, 8).Select(y => "B," + x + "," + y))));
        Play.Press(host, "BtnLoadFromClipboard");
        Assert.Equal("14", Play.Text(host, "GridXText"));
        Assert.True(Play.Text(host, "LevelCode").Length > 275);
        Assert.NotNull(Play.Text(host, "LongerThanTweet"));

        // Tile 99,1 lies outside the 8 by 8 board, so the load fails and the error text shows the
        // rejected code as given.
        host.Run("clipboard 8,8|3,3|^B,99,1");
        Play.Press(host, "BtnLoadFromClipboard");
        Assert.Equal("8,8|3,3|^B,99,1", Play.Text(host, "LoadMapErrorText"));
        Play.Press(host, "BtnCloseMapError");
        // Closing the error leaves no grid loaded and hides the error text; a string that is not a
        // level code at all fails the same way.
        Assert.False(GridManagerLevelEditor.GridLoaded);
        Assert.Null(Play.Text(host, "LoadMapErrorText"));
        host.Run("clipboard not a level");
        Play.Press(host, "BtnLoadFromClipboard");
        Assert.Equal("not a level", Play.Text(host, "LoadMapErrorText"));
        Play.Press(host, "BtnCloseMapError");

        Play.Press(host, "BtnExitEditor");
        Assert.Equal("LevelSelect", Play.State());
    }

    [Fact]
    public void CodeLoadedInTheEditorComesBackTheSame()
    {
        Host host = Editor();
        // This code holds every effect kind, listed in x then y order as the editor writes it, so
        // loading it and writing it out again must give the same string.
        string code = "8,8|3,2|^L,4,E,N,S|P,1,2,6,5|B,2,3|S,3,3,F|C,6,3,W";
        host.Run("clipboard " + code);
        Play.Press(host, "BtnLoadFromClipboard");
        Assert.Equal(code, Play.Text(host, "LevelCode"));
        // The portal's second pair, 6,5, is the tile marked as its exit.
        Assert.Equal(GridTileLevelEditor.GridTileEditorEffect.PortalOut, GridManagerLevelEditor.Ini.GridTiles[6, 5].Effect);
    }
}
