/*
 * Drives a fresh host through scripted commands, then checks the shown screen for gameplay state,
 * a pawn on row 0, one on row 7, and no engine errors.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void ReadmeSessionPlacesAPawnAndBringsTheFirstWave()
    {
        Host host = Play.Fresh();
        foreach (string command in new[] { "key", "button BtnLevelSelect", "button BtnStartGame", "click 3 0", "button BtnAdvance", "wait 200" })
        {
            // Each command must reply with an empty string, so a failure points at the command
            // that produced text.
            Assert.Equal("", host.Run(command));
        }
        string screen = host.Run("show");

        Assert.Contains("State: Gameplay", screen);
        Assert.Contains(" 0 | .       .       .       wP1", screen);
        // Searches only the 70 characters from the row 7 label; a missing label or shorter
        // remainder throws.
        Assert.Contains("bP1", screen.Substring(screen.IndexOf(" 7 |"), 70));
        Assert.Empty(Engine.Errors);
    }
}
