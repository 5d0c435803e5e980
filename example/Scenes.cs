/*
 * Builds in code what each scene holds and registers each builder with SceneManager under its
 * name. Boot holds only a GameSetUpManager. A level builds the floor and three zone colliders, a
 * camera carrying the GameManager and the UI canvas. For each of the player and the rival it adds
 * a straight spline course, a frozen body, a ball with arrow and trail, its stages and a truck.
 * Each piece is wired into the fields of GameManager, PlayerMovement, EnemyManager or TruckManager
 * as it is made. Make does the create, parent and place step for every object.
 */
using System;
using System.Collections.Generic;
using SplineMesh;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The scenes that Unity would read from its scene files, built in code: scene 0 "Boot" and the
/// level scenes "Level1" (three stages) and "Level2" (four stages).
/// </summary>
public static class Scenes
{
    /// <summary>World units between two spline nodes: a spline rate of 1 is one stage.</summary>
    const float StageLength = 10f;
    /// <summary>How far ahead of its racer's stage a truck stops, in spline rate.</summary>
    const float BasketAhead = 0.3f;
    /// <summary>
    /// The rival's course is shifted this far along z so the two courses run side by side.
    /// </summary>
    const float RivalLane = 6f;

    public static void Register()
    {
        // The Floor layer must exist before Level calls NameToLayer, which would otherwise give
        // -1.
        LayerMask.AddLayer("Floor");
        SceneManager.AddScene("Boot", Boot);
        SceneManager.AddScene("Level1", () => Level(3));
        SceneManager.AddScene("Level2", () => Level(4));
    }

    static void Boot()
    {
        // 3 matches the three scenes registered above, Boot included.
        Make("GameSetUpManager").AddComponent<GameSetUpManager>().totalScenes = 3;
    }

    static void Level(int stages)
    {
        Make("Floor").layer = LayerMask.NameToLayer("Floor");
        GameObject.Find("Floor").AddComponent<Collider>();
        // Each zone sits at x = StageLength × (stages + 1), the last node of the courses: 40 for
        // Level1, 50 for Level2.
        foreach (string zone in new[] { "Green", "Yellow", "Red" })
            Make(zone, null, new Vector3(StageLength * (stages + 1), 1, 0)).AddComponent<Collider>();

        GameObject camera = Make("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // The GameManager shares the camera's object, which Camera.main finds by the MainCamera
        // tag.
        GameManager game = camera.AddComponent<GameManager>();

        // UI objects take a RectTransform through Make's types. The level texts sit at canvas x
        // 140 and 940, with the start and end helpers at the same x just below, at y 1750.
        GameObject canvas = Make("Canvas", null, default, typeof(RectTransform));
        game.CurrentLevelText = Make("CurrentLevelText", canvas, new Vector3(140, 1800, 0), typeof(RectTransform)).AddComponent<Text>();
        game.NextLevelText = Make("NextLevelText", canvas, new Vector3(940, 1800, 0), typeof(RectTransform)).AddComponent<Text>();
        game.LevelStartPosImageHelper = Make("LevelStartPos", canvas, new Vector3(140, 1750, 0), typeof(RectTransform));
        game.LevelEndPosImageHelper = Make("LevelEndPos", canvas, new Vector3(940, 1750, 0), typeof(RectTransform));
        game.LevelPositionPlayerImage = Make("PlayerMarker", canvas, default, typeof(RectTransform));
        game.LevelPositionEnemyImage = Make("RivalMarker", canvas, default, typeof(RectTransform));
        game.Result_UI_LevelCompleted = Make("LevelCompletedPanel", canvas, default, typeof(RectTransform));
        game.Result_UI_BonusText = Make("BonusText", game.Result_UI_LevelCompleted, default, typeof(RectTransform)).AddComponent<TextMeshProUGUI>();
        // Both result panels are built with their text child and then switched off, so a level
        // starts with neither shown.
        game.Result_UI_LevelCompleted.SetActive(false);
        game.Result_UI_LevelFailed = Make("LevelFailedPanel", canvas, default, typeof(RectTransform));
        game.Result_UI_PercentageText = Make("PercentageText", game.Result_UI_LevelFailed, default, typeof(RectTransform)).AddComponent<TextMeshProUGUI>();
        game.Result_UI_LevelFailed.SetActive(false);
        game.Crown = Make("Crown");
        game.CelebrationObject = Make("Celebration");
        game.CelebrationObject.SetActive(false);

        // Only the player's stages go to GameManager; the rival's stages are handed to its
        // EnemyManager.
        game.stageElements = Stages("Player", stages);
        GameObject playerSpline = Course("PlayerSpline", stages, 0);
        GameObject playerBody = Body("PlayerBody");
        game.Player = Ball("PlayerBall", out GameObject playerArrow, out GameObject playerTrail);
        PlayerMovement player = game.Player.AddComponent<PlayerMovement>();
        player.ParticleSystemObject = playerArrow;
        player.TrailObject1 = playerTrail;
        player.HumanBodyColliders = new List<Collider> { playerBody.GetComponent<Collider>() };
        player.SplineObject = playerSpline;
        player.HumanBody = playerBody;

        GameObject rivalSpline = Course("RivalSpline", stages, RivalLane);
        GameObject rivalBody = Body("RivalBody");
        game.Enemy = Ball("RivalBall", out GameObject rivalArrow, out GameObject rivalTrail);
        EnemyManager rival = game.Enemy.AddComponent<EnemyManager>();
        rival.stageElements = Stages("Rival", stages);
        rival.ParticleSystemObject = rivalArrow;
        rival.TrailObject1 = rivalTrail;
        rival.HumanBodyColliders = new List<Collider> { rivalBody.GetComponent<Collider>() };
        rival.SplineObject = rivalSpline;
        rival.HumanBody = rivalBody;

        game.PlayerTruck = Truck("Player", playerSpline, true, game.Enemy);
        // Both trucks get the rival's ball as EnemyPlayer, and isPlayer alone tells them apart.
        game.EnemyTruck = Truck("Rival", rivalSpline, false, game.Enemy);

        Make("AdManager").AddComponent<AdManager>();
    }

    /// <summary>Each stage's PlayerPositionObject x is the racer's spline rate there, its BasketPlacement x the truck's.</summary>
    static List<GameObject> Stages(string who, int count)
    {
        var stages = new List<GameObject>();
        // Stage i's marker has x = i + 1 and its basket x = i + 1.3. So Level1's racer stops sit
        // at rates 1, 2 and 3, and its trucks' stops at 1.3, 2.3 and 3.3.
        for (int i = 0; i < count; i++)
        {
            GameObject stage = Make(who + "Stage" + i);
            StageElementManager element = stage.AddComponent<StageElementManager>();
            element.PlayerPositionObject = Make(who + "Stage" + i + "Position", stage, new Vector3(i + 1, 0, 0));
            element.BasketPlacement = Make(who + "Stage" + i + "BasketPlacement", stage, new Vector3(i + 1 + BasketAhead, 0, 0));
            element.colliderListToDisable = new List<Collider> { Make(who + "Stage" + i + "Wall", stage).AddComponent<Collider>() };
            stages.Add(stage);
        }
        return stages;
    }

    /// <summary>A straight course along x with one node a stage, and one more past the last.</summary>
    static GameObject Course(string name, int stages, float lane)
    {
        GameObject course = Make(name, null, new Vector3(0, 0, lane));
        Spline spline = course.AddComponent<Spline>();
        // There are stages + 2 nodes from x 0: for three stages, 0, 10, 20, 30 and 40. Rates
        // therefore run from 0 to 4, and the last stage, at rate 3, still has a node past it.
        for (int i = 0; i <= stages + 1; i++)
            spline.nodes.Add(new Vector3(StageLength * i, 0, 0));
        return course;
    }

    static GameObject Body(string name)
    {
        GameObject body = Make(name);
        // FreezeAll fixes every position and rotation axis. The body serves as a standing
        // collider, and its celebration component waits disabled.
        body.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        body.AddComponent<Collider>();
        body.AddComponent<RandomCelebratePlayers>().enabled = false;
        return body;
    }

    static GameObject Ball(string name, out GameObject arrow, out GameObject trail)
    {
        GameObject ball = Make(name);
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<SphereCollider>();
        ball.AddComponent<MeshRenderer>();
        arrow = Make(name + "Arrow", ball);
        arrow.AddComponent<ParticleSystem>();
        arrow.SetActive(false);
        trail = Make(name + "Trail", ball);
        trail.AddComponent<ParticleSystem>();
        return ball;
    }

    /// <summary>A truck with its celebration and its basket; the basket's path coordinates are scaled down by its holder.</summary>
    static GameObject Truck(string who, GameObject spline, bool isPlayer, GameObject rivalBall)
    {
        GameObject truck = Make(who + "Truck");
        TruckManager manager = truck.AddComponent<TruckManager>();
        manager.spline = spline.GetComponent<Spline>();
        manager.isPlayer = isPlayer;
        manager.EnemyPlayer = rivalBall;
        manager.GoalCelebrateElement = Make(who + "TruckCelebration", truck);
        manager.GoalCelebrateElement.SetActive(false);
        // The holder sits 0.33 right and 2.5 up on the truck and scales by 0.01, so a basket local
        // offset of 100 moves the basket one world unit.
        GameObject holder = Make(who + "BasketHolder", truck, new Vector3(0.33f, 2.5f, 0));
        holder.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        manager.ActualBasket = Make(who + "Basket", holder);
        manager.basketMovementLinear = manager.ActualBasket.AddComponent<BasketMovementLinear>();
        // The goal collider is a child of the basket and moves with it. The goal command finds it
        // as PlayerGoal or RivalGoal.
        Make(who + "Goal", manager.ActualBasket).AddComponent<Collider>();
        return truck;
    }

    static GameObject Make(string name, GameObject parent = null, Vector3 localPosition = default, params Type[] types)
    {
        // Components in types are added as the object is made. A null parent keeps the object at
        // the root, and localPosition is relative to the parent when there is one.
        var made = new GameObject(name, types);
        made.transform.parent = parent?.transform;
        made.transform.localPosition = localPosition;
        return made;
    }
}
