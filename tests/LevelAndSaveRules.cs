/*
 * Checks level-code header parsing and save-file star progress without starting a game.
 */
using UnityEngine;
using Xunit;

public class LevelAndSaveRules
{
    [Fact]
    public void LevelCodeHeaderIsClampedAndMalformedOnesFlagged()
    {
        // Width 20 becomes 14 and height 2 becomes 4. The end condition's 30 is cut to the width,
        // 14, and its 0 is raised to 1.
        LevelData big = LevelData.ParseString("20,2|30,0|^");
        Assert.Equal(new Vector2Int(14, 4), big.GridSize);
        Assert.Equal(new[] { 14, 1 }, big.EndCondition);
        Assert.False(big.HasErrors);

        LevelData small = LevelData.ParseString("5,7|9,2|^B,1,1");
        Assert.Equal(new Vector2Int(5, 7), small.GridSize);
        Assert.Equal(new[] { 5, 2 }, small.EndCondition);

        // A height that is not a number, or a code with only the size part, is flagged.
        Assert.True(LevelData.ParseString("8,x|3,3|^").HasErrors);
        Assert.True(LevelData.ParseString("8,8").HasErrors);
    }

    [Fact]
    public void ProgressDigitsAreReadWrittenAndAddedUp()
    {
        SaveFile save = new SaveFile();
        // Setting level 24 stretches the progress to 25 entries, unset levels read 0, and the
        // total is 2 + 3 + 1 = 6.
        save.SetLevelProgress(0, 2);
        save.SetLevelProgress(4, 3);
        save.SetLevelProgress(24, 1);
        Assert.Equal(2, save.GetLevelProgress(0));
        Assert.Equal(0, save.GetLevelProgress(1));
        Assert.Equal(3, save.GetLevelProgress(4));
        Assert.Equal(25, save.LevelProgress.Length);
        Assert.Equal(6, save.ReturnTotalStars());
    }
}
