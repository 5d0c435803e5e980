/*
 * Checks EnemyManager.LaunchAngle directly, then drives GameManager.GameEnded by hand to check
 * which endings count and when the full-screen video shows.
 */
using Xunit;

public class RuleTests
{
    [Fact]
    public void LaunchAngleFindsNoAngleOutOfReachAndTheSteepArcFirst()
    {
        // With these arguments no angle exists and the call returns false.
        Assert.False(EnemyManager.LaunchAngle(2f, 10f, 0f, -9.8f, out _, out _));

        // When two solutions exist, the first out value is the steeper arc.
        Assert.True(EnemyManager.LaunchAngle(10f, 5f, 0f, -9.8f, out float steep, out float flat));
        Assert.True(System.Math.Abs(steep) > System.Math.Abs(flat));
    }
}

public class GameEndedTests
{
    [Fact]
    public void LossCountsOnlyBeforeTheBonusAndOnlyTheFirstEnd()
    {
        GameManager game = Play.Start();
        // A win before the bonus is ignored. A loss shows the failed screen with its percentage.
        game.GameEnded(true, 10);
        Assert.False(game.Result_UI_LevelCompleted.activeSelf);

        game.GameEnded(false, default);
        Assert.True(game.Result_UI_LevelFailed.activeSelf);
        Assert.Equal((int)(99.9f / game.stageElements.Count) + "%", game.Result_UI_PercentageText.text);

        // Once one ending has been shown, a later win is ignored even after the bonus.
        game.BonusPositionReached();
        game.GameEnded(true, 10);
        Assert.False(game.Result_UI_LevelCompleted.activeSelf);
    }

    [Fact]
    public void WinCountsOnlyAfterTheBonus()
    {
        GameManager game = Play.Start();
        // After the bonus a loss is ignored. A win shows the multiplier and saves level 2.
        game.BonusPositionReached();
        game.GameEnded(false, default);
        Assert.False(game.Result_UI_LevelFailed.activeSelf);

        game.GameEnded(true, 30);
        Assert.True(game.Result_UI_LevelCompleted.activeSelf);
        Assert.Equal("x30", game.Result_UI_BonusText.text);
        Assert.Equal(2, UnityEngine.PlayerPrefs.GetInt("Level", 1));
    }

    [Fact]
    public void EvenLevelsShowTheFullScreenVideoOnItsCooldownOddLevelsOnlyWithAdsOn()
    {
        // The altered reply must yield a timer of 12. The first win shows the video and clears
        // OkOpen.
        GameManager game = Play.Start(Play.Reply.Replace(",30,1,", ",12,0,"));
        AdManager.manager.OkOpen = true;
        game.BonusPositionReached();
        game.GameEnded(true, 5);
        Assert.Contains("[ad] full-screen video", Play.output.ToString());
        Assert.False(AdManager.manager.OkOpen);
        Assert.Equal(12f, AdManager.manager.timer);

        Play.Do("press GameManager.RestartLevel", "wait 0.1");
        game = Play.Find<GameManager>();
        // Clears the captured output so that only logs from the second win are checked. Here the
        // level-2 win saves level 3, shows no ad and leaves OkOpen set.
        Play.output.GetStringBuilder().Clear();
        AdManager.manager.OkOpen = true;
        game.BonusPositionReached();
        game.GameEnded(true, 5);
        Assert.Equal(3, UnityEngine.PlayerPrefs.GetInt("Level", 1));
        Assert.DoesNotContain("[ad]", Play.output.ToString());
        Assert.True(AdManager.manager.OkOpen);
    }
}
