/*
 * Drives the splash, main menu, level select, tutorial and style select through a Host. Each test
 * checks what is shown, which game state results and what ends up in the save folder. Tests that
 * read the save pass a temp folder, so a later Play.Fresh on that folder loads what the earlier
 * game wrote, as a restart would. The save is the single .dat file in the folder, read and written
 * as JSON.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Returns true while some active AudioSource plays a clip whose name starts with
    /// "PianoOstinato". This is how the menu music is told apart from the silent splash.
    /// </summary>
    static bool MusicPlaying(Host _host) =>
        _host.Active<AudioSource>().Cast<AudioSource>().Any(a => a.isPlaying && a.clip.name.StartsWith("PianoOstinato"));

    [Fact]
    public void SplashLogsTheLoadAndGivesWayToTheMenuOnAKeyOrAfterThreeSeconds()
    {
        Host host = Play.Fresh();
        // On a fresh start, before any key or frame, the splash log shows the version line and the
        // load of the player data.
        string log = Play.Text(host, "LoadingLog");
        Assert.Contains("Application version v1.0\nLoading player data...\n", log);
        Assert.Contains("Player data loaded successfully!", log);
        Assert.Equal("Splash", Play.State());
        Assert.False(MusicPlaying(host));

        // After 130 frames the splash's wait is over: the state is Menu, the log is gone and the
        // music plays.
        host.Frames(130);
        Assert.Equal("Menu", Play.State());
        Assert.Null(Play.Text(host, "LoadingLog"));
        Assert.True(MusicPlaying(host));

        // A key press on a new host skips the wait.
        Play.Fresh().Run("key");
        Assert.Equal("Menu", Play.State());
    }

    [Fact]
    public void SaveKeepsSettingsAndStarsAndStartsAnewWhenMissingOrCorrupt()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        Host host = Play.Level("8,4|1,8|^", 2, folder);
        // The folder is new, so the log reports a new file. The ?? reads the log's text object
        // directly once it is no longer active during the level.
        Assert.Contains("Save data empty, starting new file.", Play.Text(host, "LoadingLog") ?? GameManager.Ini.LoadingLog.text);
        Play.Press(host, "BtnShowPauseMenu true");
        // One press sets GameSpeed to 2, which the next start loads back from the save.
        Play.Press(host, "ButtonGameSpeed");
        Play.Press(host, "BtnShowPauseMenu false");
        Play.Win(host);

        host = Play.Fresh(folder);
        Assert.DoesNotContain("Save data empty", Play.Text(host, "LoadingLog"));
        Assert.Equal(2, GameManager.GameSpeed);
        host.Run("key");
        // One press raises the music from 2 to 3, and quitting writes it, as the next start shows.
        Play.Press(host, "BtnMusic");
        Play.Press(host, "BtnQuit");
        Assert.True(Engine.QuitRequested);

        host = Play.Fresh(folder);
        host.Run("key");
        Assert.Equal("MUSIC: 3", Play.Text(host, "MusicButton"));
        Play.Press(host, "BtnLevelSelect");
        // The first card shows the 2 stars won earlier.
        Assert.Equal("Stars2", host.Active<LevelSelectObject>().Cast<LevelSelectObject>().First().StarDisplay.sprite.name);

        // A cut-off JSON document in place of the save makes the next start log a new file and
        // write one with the default music volume of 2.
        File.WriteAllText(Directory.GetFiles(folder, "*.dat")[0], "{\"MusicVol\":");
        host = Play.Fresh(folder);
        Assert.Contains("Save data empty, starting new file.", Play.Text(host, "LoadingLog"));
        Assert.Equal(2, Play.Save(folder).MusicVol);
    }

    [Fact]
    public void MenuCyclesVolumesAndWindowSizesShowsCreditsAndQuits()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        Host host = Play.Fresh(folder);
        host.Run("key");
        // The 100 frames let the menu music start before the volumes are read.
        host.Frames(100);
        Audio audio = (Audio)host.Active<Audio>().First();
        AudioSource[] music = host.Active<AudioSource>().Cast<AudioSource>().Where(a => a.name.StartsWith("Music")).ToArray();

        // Music goes 3, 4, 5 and wraps to 0. The loudest music source plays the square of the
        // setting over 5, so 4 gives 0.8 × 0.8 = 0.64.
        foreach (int volume in new[] { 3, 4, 5, 0 })
        {
            Play.Press(host, "BtnMusic");
            Assert.Equal("MUSIC: " + volume, Play.Text(host, "MusicButton"));
            Assert.Equal(volume / 5f * (volume / 5f), music.Max(a => a.volume), 3);
        }
        // SFX follows the same square: 4 gives 0.64.
        Play.Press(host, "BtnSFX");
        Assert.Equal("SFX: 4", Play.Text(host, "SFXButton"));
        Assert.Equal(0.64f, audio.SFXVolume, 3);

        // The window starts at 1536 by 864 windowed. Presses go to full screen at 1920 by 1080,
        // then to a small 1152 by 648 window.
        Assert.Equal((1536, 864, false), (Screen.width, Screen.height, Screen.fullScreen));
        Play.Press(host, "BtnWindowed");
        Assert.Equal(("Full Screen", 1920, 1080, true), (Play.Text(host, "WindowedButton"), Screen.width, Screen.height, Screen.fullScreen));
        Play.Press(host, "BtnWindowed");
        Assert.Equal(("Windowed: Small", 1152, 648, false), (Play.Text(host, "WindowedButton"), Screen.width, Screen.height, Screen.fullScreen));

        // After 100 frames the credits list two names, and hiding removes every name. Shown again,
        // after 300 frames they hold a different list of three.
        Play.Press(host, "BtnShowCredits");
        host.Frames(100);
        Assert.Equal(new[] { "Ada", "Grace" }, host.Active<Text>().Where(t => t.name == "PatreonName(Clone)").Select(t => ((Text)t).text));
        Play.Press(host, "BtnHideCredits");
        Assert.Null(Play.Text(host, "PatreonName(Clone)"));
        Play.Press(host, "BtnShowCredits");
        host.Frames(300);
        Assert.Equal(new[] { "Alan", "Edsger", "Ada" }, host.Active<Text>().Where(t => t.name == "PatreonName(Clone)").Select(t => ((Text)t).text));
        Play.Press(host, "BtnHideCredits");

        // Quitting writes the settings: music 0 after the wrap, SFX 4, window selection 1, and
        // difficulty 2 after one press.
        Play.Press(host, "BtnDifficulty");
        Play.Press(host, "BtnQuit");
        Assert.True(Engine.QuitRequested);
        Assert.Equal((0, 4, 1, 2), (Play.Save(folder).MusicVol, Play.Save(folder).SFXVol, Play.Save(folder).FullScreenSelection, Play.Save(folder).DifficultySelection));
    }

    [Fact]
    public void LevelSelectPagesThroughCardsOptionsAndTutorialAndStartsALevel()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        Host host = Play.Fresh(folder);
        host.Run("key");
        Play.Press(host, "BtnLevelSelect");
        LevelSelectObject[] cards = host.Active<LevelSelectObject>().Cast<LevelSelectObject>().ToArray();
        Assert.Equal(5, cards.Length);
        Assert.All(cards, c => Assert.NotNull(c.PreviewImage.sprite));
        Assert.All(cards, c => Assert.Equal("Stars0", c.StarDisplay.sprite.name));
        RectTransform strip = (RectTransform)cards[0].transform.parent;

        for (int i = 0; i < 6; i++) Play.Press(host, "BtnNext");
        Assert.Equal(-1600, strip.anchoredPosition.x);
        host.Run("scroll -1");
        Assert.Equal(-1600, strip.anchoredPosition.x);
        host.Run("scroll 1");
        Assert.Equal(-1200, strip.anchoredPosition.x);
        for (int i = 0; i < 6; i++) Play.Press(host, "BtnPrev");
        Assert.Equal(400, strip.anchoredPosition.x);
        Assert.Equal((null, "★★☆☆"), (Play.Text(host, "DifficultyButton"), Play.Text(host, "OtherDifficultyButton")));

        Play.Press(host, "BtnDifficulty");
        Assert.Equal("★★★☆", Play.Text(host, "OtherDifficultyButton"));
        Play.Press(host, "BtnNext");
        Play.Press(host, "BtnDifficulty");
        Play.Press(host, "BtnDifficulty");
        Assert.Equal(("★☆☆☆", null), (Play.Text(host, "DifficultyButton"), Play.Text(host, "OtherDifficultyButton")));

        Play.Press(host, "BtnShowTutorial");
        TutorialManager tutorial = (TutorialManager)host.Active<TutorialManager>().Single();
        Assert.Equal(("TutorialPage1", false, true), (tutorial.TutorialPage.sprite.name, tutorial.PrevButton.interactable, tutorial.NextButton.interactable));
        for (int i = 0; i < 2; i++) Play.Press(host, "BtnNextPage");
        Assert.Equal(("TutorialPage3", true, false), (tutorial.TutorialPage.sprite.name, tutorial.PrevButton.interactable, tutorial.NextButton.interactable));
        Play.Press(host, "BtnPrevPage");
        Assert.Equal("TutorialPage2", tutorial.TutorialPage.sprite.name);
        Play.Press(host, "BtnHideTutorial");
        Assert.Empty(host.Active<TutorialManager>());

        Play.Press(host, "BtnReturnToMenu");
        Assert.Equal("Menu", Play.State());
        Play.Press(host, "BtnLevelSelect");
        Play.Press(host, "BtnNext");
        Play.Press(host, "BtnNext");
        Play.Press(host, "BtnStartGame");
        Assert.Equal("Gameplay", Play.State());
        Assert.Equal((2, 0), (Play.Save(folder).CurrentLevel, Play.Save(folder).DifficultySelection));
        Assert.StartsWith("EffectSpikes", Play.Tile(3, 3).OverlaySprite.sprite.name);
    }

    [Fact]
    public void StyleSelectPassesOverSetsBeyondTheStarsAndAppliesTheRest()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        Play.Fresh(folder);
        SaveFile save = Play.Save(folder);
        save.SetLevelProgress(1, 3);
        File.WriteAllText(Directory.GetFiles(folder, "*.dat")[0], JsonUtility.ToJson(save));

        Host host = Play.Fresh(folder);
        host.Run("key");
        Play.Press(host, "BtnLevelSelect");
        Play.Press(host, "BtnSwapSprites");
        Assert.Equal("StyleSelect", Play.State());
        Assert.Equal(("Pieces: Classic", "Tiles: Green", "Stars: 3"), (Play.Text(host, "SpriteSetText"), Play.Text(host, "TileSetText"), Play.Text(host, "StarsText")));

        Play.Press(host, "BtnNextSprites");
        Assert.Equal("Pieces: Classic", Play.Text(host, "SpriteSetText"));
        Play.Press(host, "BtnPrevTiles");
        Assert.Equal("Tiles: Blue", Play.Text(host, "TileSetText"));

        Play.Press(host, "BtnReturn");
        Assert.Equal("LevelSelect", Play.State());
        Assert.Equal((0, 1), (Play.Save(folder).SelectedSpriteList, Play.Save(folder).SelectedColorTiles));
        Play.Press(host, "BtnStartGame");
        host.Run("click 2 0");
        Assert.Equal("Blue DarkTile", Play.Tile(0, 0).TileSprite.sprite.name);
        Assert.Equal("Classic WhitePawn", Play.Tile(2, 0).ChildObj.GetComponent<SpriteRenderer>().sprite.name);
    }
}
