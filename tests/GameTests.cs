/*
 * Plays the race end to end through Play's scene boot and text commands, checking the throw, the
 * goal flow, the rival's play, the bonus scoring, the race display and restarts. Each test calls
 * Play.Start for a fresh engine, moves time on with "wait" commands and reads GameManager's public
 * fields. The assertions rely on timings counted in seconds from that start.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The race's jobs, played through the example's scenes and commands.</summary>
public class GameTests
{
    /// <summary>
    /// Byte components are divided by 255 to fit Color's 0 to 1 range. The player ball must show
    /// this colour once the level has started and again after a stuck ball comes back.
    /// </summary>
    static readonly Color goodBallColor = new Color(198f / 255f, 41f / 255f, 13f / 255f);

    /// <summary>
    /// Trucks sit at x = 10 × rate + 3, so rate 1 gives 13 and rate 2 gives 23.
    /// </summary>
    static float TruckX(GameObject truck) => truck.transform.position.x;

    /// <summary>Scores at every stage but the last, which leaves the body at the bonus.</summary>
    static void ReachBonus(GameManager game)
    {
        // One goal for each stage but the last. The "wait 4" lets the truck and the body finish
        // moving before the next throw.
        for (int i = 0; i < game.stageElements.Count - 1; i++)
            Play.Do("drag 600 600 300 300", "goal", "wait 4");
    }

    [Fact]
    public void BootStartsFacebookAndOpensARandomLevelKeepingTheManager()
    {
        var scenes = new HashSet<string>();
        // The level is picked at random, so the test repeats the boot to see both scenes.
        for (int i = 0; i < 20; i++)
        {
            Play.Start(seconds: 0.1f);
            scenes.Add(SceneManager.GetActiveScene().name);
            Assert.True(Facebook.Unity.FB.IsInitialized);
            Assert.Contains("[fb] ActivateApp", Play.output.ToString());
        }

        // Exactly the two level scenes may appear, compared in sorted order.
        Assert.Equal(new[] { "Level1", "Level2" }, scenes.OrderBy(s => s));
        // The manager found after the level has loaded must be the static Instance itself.
        Assert.Same(GameSetUpManager.Instance, Play.Find<GameSetUpManager>());
    }

    [Fact]
    public void LevelStartShowsTheSavedLevelAndBringsBothRacersToStageZero()
    {
        // Stops about two frames in, before either racer has moved, when both markers still sit on
        // the start helper.
        GameManager game = Play.Start(seconds: 2 / 60f);
        Assert.Equal("1", game.CurrentLevelText.text);
        Assert.Equal("2", game.NextLevelText.text);
        Assert.Equal(game.LevelStartPosImageHelper.transform.position, game.LevelPositionPlayerImage.transform.position);
        Assert.Equal(game.LevelStartPosImageHelper.transform.position, game.LevelPositionEnemyImage.transform.position);

        // At 0.4 s the rival has not left stage 0. By 3 s both racers are at rate 1 with their
        // trucks at x 13.
        Play.Do("wait 0.4");
        Assert.Equal(0f, game.Enemy.GetComponent<EnemyManager>().GetRatePositionOnSpline());

        Play.Do("wait 2.6");
        Assert.Equal(1f, game.Player.GetComponent<PlayerMovement>().GetRatePositionOnSpline());
        Assert.Equal(1f, game.Enemy.GetComponent<EnemyManager>().GetRatePositionOnSpline());
        Assert.Equal(13f, TruckX(game.PlayerTruck), 2);
        Assert.Equal(13f, TruckX(game.EnemyTruck), 2);
        Assert.Equal(goodBallColor, game.Player.GetComponent<MeshRenderer>().material.color);

        // A drag makes the ball a live physics body with a nonzero velocity.
        Play.Do("drag 600 600 300 300");
        Assert.False(game.Player.GetComponent<Rigidbody>().isKinematic);
        Assert.NotEqual(0f, game.Player.GetComponent<Rigidbody>().velocity.magnitude);
    }

    [Fact]
    public void ThrowAimsAgainstTheDragWithItsForceCappedAt17AndAHalf()
    {
        GameManager game = Play.Start();
        // Dragging from (600,600) to (300,300) throws against the drag, giving equal x and y of
        // 1.5. The arrow particle's start speed mirrors the throw's magnitude.
        Play.Do("drag 600 600 300 300");
        Vector3 velocity = game.Player.GetComponent<Rigidbody>().velocity;
        Assert.Equal(1.5f, velocity.x, 3);
        Assert.Equal(1.5f, velocity.y, 3);
        ParticleSystem arrow = game.Player.GetComponent<PlayerMovement>().ParticleSystemObject.GetComponent<ParticleSystem>();
        Assert.Equal(velocity.magnitude, arrow.startSpeed, 3);

        game = Play.Start();
        // A long horizontal drag is capped at 17.5 along x. The strings are compared so that
        // Vector3.ToString's rounding absorbs float error.
        Play.Do("touch 1000 500 100 500");
        Assert.Equal(new Vector3(17.5f, 0, 0).ToString(), game.Player.GetComponent<Rigidbody>().velocity.ToString());
    }

    [Fact]
    public void PlayerGoalShakesCelebratesAndMovesTruckThenBodyToTheNextStage()
    {
        GameManager game = Play.Start();
        TruckManager truck = game.PlayerTruck.GetComponent<TruckManager>();
        // A goal slows time to 0.25, disables stage 0's colliders and shows the truck's
        // celebration.
        Play.Do("drag 600 600 300 300", "goal");
        Assert.Equal(0.25f, Time.timeScale);
        Assert.False(game.stageElements[0].GetComponent<StageElementManager>().colliderListToDisable[0].enabled);
        Assert.True(truck.GoalCelebrateElement.activeSelf);

        // After 0.5 s time runs normally again and the truck has not yet moved from x 13.
        Play.Do("wait 0.5");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(13f, TruckX(game.PlayerTruck), 2);

        // At 1.5 s the truck is between stages while the body is still at rate 1. The truck moves
        // first and the body follows.
        Play.Do("wait 1");
        Assert.False(truck.GoalCelebrateElement.activeSelf);
        Assert.InRange(TruckX(game.PlayerTruck), 13.1f, 22.9f);
        Assert.Equal(1f, game.Player.GetComponent<PlayerMovement>().GetRatePositionOnSpline());

        // By 3.5 s the truck stands at x 23 and the body at rate 2.
        Play.Do("wait 2");
        Assert.Equal(23f, TruckX(game.PlayerTruck), 2);
        Assert.Equal(2f, game.Player.GetComponent<PlayerMovement>().GetRatePositionOnSpline());
    }

    [Fact]
    public void MissedOrStuckBallComesBackThrowable()
    {
        GameManager game = Play.Start();
        Rigidbody ball = game.Player.GetComponent<Rigidbody>();
        // After a floor hit the ball stays live for 0.9 s and is held again by 1.1 s.
        Play.Do("drag 600 600 300 300", "floor", "wait 0.9");
        Assert.False(ball.isKinematic);
        Play.Do("wait 0.2");
        Assert.True(ball.isKinematic);
        Play.Do("wait 1", "drag 600 600 300 300");
        Assert.False(ball.isKinematic);
        // A goal that follows a floor hit must not bring the ball back to hand within 0.9 s.
        Play.Do("floor", "wait 0.5", "goal", "wait 0.9");
        Assert.False(ball.isKinematic);
        Play.Do("wait 4", "drag 600 600 300 300");
        Assert.False(ball.isKinematic);

        // A throw that touches nothing stays live for 9.9 s. By 11.4 s it is held again and has
        // its start colour back.
        Play.Do("wait 9.9");
        Assert.False(ball.isKinematic);
        Play.Do("wait 1.5");
        Assert.True(ball.isKinematic);
        Assert.Equal(goodBallColor, game.Player.GetComponent<MeshRenderer>().material.color);
    }

    [Fact]
    public void BonusCelebratesBouncesFollowsAndScoresTheZone()
    {
        GameManager game = Play.Start();
        ReachBonus(game);
        Assert.True(game.CelebrationObject.activeSelf);
        // Landing at the bonus bounces the body upward at between 1 and 2.5.
        Play.Do("land");
        Assert.InRange(game.Player.GetComponent<PlayerMovement>().HumanBody.GetComponent<Rigidbody>().velocity.y, 1f, 2.5f);

        // Once following, the camera keeps x at the body's x minus 7.2.
        Play.Do("wait 3");
        Assert.True(game.followPlayerBall);
        Vector3 body = game.Player.GetComponent<PlayerMovement>().HumanBody.transform.position;
        Assert.Equal(body.x - 7.2f, game.transform.position.x, 1);

        Play.Do("wait 3");
        Vector3 camera = game.transform.position;
        // After CameraSharePerusu runs, the camera's y and z must be unchanged 0.15 s later.
        game.CameraSharePerusu();
        Play.Do("wait 0.15");
        Assert.Equal(camera.y, game.transform.position.y, 3);
        Assert.Equal(camera.z, game.transform.position.z, 3);

        // Hitting the yellow zone completes the level with x20 and saves level 2.
        Play.Do("drag 600 600 300 300", "hit Yellow");
        Assert.True(game.Result_UI_LevelCompleted.activeSelf);
        Assert.Equal("x20", game.Result_UI_BonusText.text);
        Assert.Equal(2, PlayerPrefs.GetInt("Level", 1));
    }

    [Fact]
    public void BonusHitScoresRedThirtyAndAnythingElseFive()
    {
        // Each target gets a fresh start. Red scores x30, and the floor stands for any other hit,
        // scoring x5.
        foreach (var (target, text) in new[] { ("Red", "x30"), ("Floor", "x5") })
        {
            GameManager game = Play.Start();
            ReachBonus(game);
            Play.Do("wait 3", "drag 600 600 300 300", "hit " + target);
            Assert.Equal(text, game.Result_UI_BonusText.text);
        }
    }

    [Fact]
    public void RivalWaitsLessOnLaterStageTiers()
    {
        // Each tuple holds a starting stage tier and the shortest and longest wait the rival
        // should take before throwing at that tier.
        foreach (var (stage, least, most) in new[] { (0, 5f, 10f), (10, 4f, 7f), (30, 3f, 6f), (50, 2f, 5f) })
        {
            GameManager game = Play.Start(seconds: 0.1f);
            EnemyManager rival = game.Enemy.GetComponent<EnemyManager>();
            // Pads the rival's stage list with 60 copies so that a currentLevel of up to 50 is a
            // valid index.
            rival.stageElements.AddRange(Enumerable.Repeat(rival.stageElements[0], 60));
            typeof(EnemyManager).GetField("currentLevel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(rival, stage);

            // The ball must still be held just past the shortest wait and thrown just past the
            // longest. Invariant formatting keeps the decimal point whatever the culture.
            Play.Do(System.FormattableString.Invariant($"wait {least + 1.35f}"));
            Assert.True(game.Enemy.GetComponent<Rigidbody>().isKinematic);
            Play.Do(System.FormattableString.Invariant($"wait {most - least + 0.3f}"));
            Assert.False(game.Enemy.GetComponent<Rigidbody>().isKinematic);
        }
    }

    [Fact]
    public void RivalThrowsReturnsMissesScoresAndWinsAtTheLastStage()
    {
        GameManager game = Play.Start();
        Rigidbody ball = game.Enemy.GetComponent<Rigidbody>();
        EnemyManager rival = game.Enemy.GetComponent<EnemyManager>();
        // Within 10 s the rival has thrown at a speed between 5 and 15.
        Play.Do("wait 10");
        Assert.False(ball.isKinematic);
        Assert.InRange(ball.velocity.magnitude, 5f, 15f);

        // A rival floor miss returns the ball within 6 s, and a new throw follows within 10 s.
        Play.Do("floor rival", "wait 6");
        Assert.True(ball.isKinematic);
        Play.Do("wait 10");
        Assert.False(ball.isKinematic);

        int stages = game.stageElements.Count;
        // Each rival goal moves it one stage. From stage 1 it reaches rate 2 and x 23 after 9 s.
        for (int stage = 1; stage < stages; stage++)
        {
            Play.Do("goal rival");
            Assert.True(game.EnemyTruck.GetComponent<TruckManager>().GoalCelebrateElement.activeSelf);
            Play.Do("wait 9");
            Assert.Equal(stage + 1, rival.GetRatePositionOnSpline());
            Assert.Equal(10f * (stage + 1) + 3, TruckX(game.EnemyTruck), 2);
            Play.Do("wait 10");
        }

        // The rival reaching the last stage fails the level. The percentage is (int)(99.9 /
        // stages), so 4 stages give 24%.
        Assert.True(game.Result_UI_LevelFailed.activeSelf);
        Assert.Equal((int)(99.9f / stages) + "%", game.Result_UI_PercentageText.text);

        game = Play.Start();
        ball = game.Enemy.GetComponent<Rigidbody>();
        // A goal arriving 1 s after a floor miss must not leave the ball held 5.5 s later.
        Play.Do("wait 10", "floor rival", "wait 1", "goal rival", "wait 5.5");
        Assert.False(ball.isKinematic);

        game = Play.Start(seconds: 0.1f);
        // Moves the rival's basket 1000 units away so that no launch angle can reach it. The rival
        // must still throw within 12 s.
        game.EnemyTruck.GetComponent<TruckManager>().ActualBasket = new GameObject("OutOfReach");
        game.EnemyTruck.GetComponent<TruckManager>().ActualBasket.transform.position = new Vector3(1000, 0, 0);
        Play.Do("wait 12");
        Assert.False(game.Enemy.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void RaceDisplayMovesTheMarkersAndCrownsTheLeadingTruck()
    {
        GameManager game = Play.Start();
        // A marker sits at start + (end − start) × rate / stages, so rate 1 is one step along the
        // bar.
        Vector3 start = game.LevelStartPosImageHelper.transform.position, end = game.LevelEndPosImageHelper.transform.position;
        float stages = game.stageElements.Count;
        Assert.Equal(start.x + (end.x - start.x) / stages, game.LevelPositionPlayerImage.transform.position.x, 2);
        // With both racers level at the start, the crown sits on the player's truck.
        Assert.Same(game.PlayerTruck.transform, game.Crown.transform.parent);

        // After a rival goal the rival leads at rate 2 and takes the crown.
        Play.Do("wait 10", "goal rival", "wait 9");
        Assert.Equal(start.x + (end.x - start.x) * 2 / stages, game.LevelPositionEnemyImage.transform.position.x, 2);
        Assert.Same(game.EnemyTruck.transform, game.Crown.transform.parent);
    }

    [Fact]
    public void RestartReloadsTheLevelOrAfterTheBonusOpensANewOne()
    {
        GameManager game = Play.Start();
        string scene = SceneManager.GetActiveScene().name;
        // Restarting mid-race reloads the same scene with a new GameManager.
        Play.Do("press GameManager.RestartLevel", "wait 0.1");
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        Assert.NotSame(game, Play.Find<GameManager>());

        game = Play.Find<GameManager>();
        // Waits for the reloaded level to start before reaching the bonus.
        Play.Do("wait 3");
        ReachBonus(game);
        // A restart after a bonus hit gives a new manager showing level 2.
        Play.Do("wait 3", "drag 600 600 300 300", "hit Green", "press GameManager.RestartLevel", "wait 0.1");
        Assert.NotSame(game, Play.Find<GameManager>());
        Assert.Equal("2", Play.Find<GameManager>().CurrentLevelText.text);
    }

    [Fact]
    public void BasketStaysOnItsPathAndPingPongs()
    {
        GameManager game = Play.Start();
        Transform basket = game.PlayerTruck.GetComponent<TruckManager>().ActualBasket.transform;
        var seen = new List<Vector3>();
        // Watches the basket for 240 frames, one Host.Frame call each.
        for (int frame = 0; frame < 240; frame++)
        {
            Host.Frame();
            seen.Add(basket.localPosition);
        }

        // Local x never leaves -33. The basket moves on either z or y, never both.
        Assert.All(seen, p => Assert.Equal(-33f, p.x));
        bool side = seen.Any(p => p.z != 0), vertical = seen.Any(p => p.y != -127f);
        Assert.False(side && vertical);
        // The movement must reach both ends of its range within the window: z from -50 to 50, or y
        // from -223 to -127.
        if (side)
            Assert.Equal(new[] { -50f, 50f }, new[] { seen.Min(p => p.z), seen.Max(p => p.z) });
        if (vertical)
            Assert.Equal(new[] { -223f, -127f }, new[] { seen.Min(p => p.y), seen.Max(p => p.y) });
    }
}
