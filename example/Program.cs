/*
 * Turns lines of standard input into the events a device and Unity would supply. Main sets
 * AD_CONFIG_URL to a file URI for adconfig.txt in the program folder unless it is already set. It
 * then echoes each line and passes it to Commands.Execute until input ends. Execute picks a case
 * by the first word: wait passes time through Host.Run, drag and touch feed Input over three
 * frames, goal, floor, hit and land report contacts to Physics between objects found by name,
 * press calls a public method by reflection, and state prints what the level shows.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using ByteDance.Union;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: plays Unity's part. It registers the scenes, loads scene 0 and runs the frames while
/// it reads one command a line from standard input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        if (Environment.GetEnvironmentVariable("AD_CONFIG_URL") == null)
            Environment.SetEnvironmentVariable("AD_CONFIG_URL", new Uri(Path.Combine(AppContext.BaseDirectory, "adconfig.txt")).AbsoluteUri);
        Scenes.Register();
        SceneManager.LoadScene(0);
        string line;
        // ReadLine gives null at end of input, which ends the program. The "> " echo puts each
        // command before the output it causes.
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Commands.Execute(line);
        }
    }
}

/// <summary>The typed commands: time, the touchscreen, the contacts that physics would report, buttons and the device user's acts on ads.</summary>
public static class Commands
{
    public static void Execute(string line)
    {
        // RemoveEmptyEntries lets runs of spaces separate words, and an empty or all-space line
        // does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // Only goal and floor use this side. "goal rival" reports RivalBall entering RivalGoal,
        // while any other second word, or none, means the player's objects.
        string who = words.Length > 1 && words[1] == "rival" ? "Rival" : "Player";
        switch (words[0])
        {
            case "wait":
                Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "drag":
            case "touch":
                // Four numbers follow, start x and y, then end x and y, which Point reads at words
                // 1 and 3.
                Drag(words[0] == "touch", Point(words, 1), Point(words, 3));
                break;
            case "goal":
                Physics.ReportTrigger(Collider(who + "Ball"), Collider(who + "Goal"));
                break;
            case "floor":
                Physics.ReportCollision(Collider(who + "Ball"), Collider("Floor"));
                break;
            case "hit":
                Physics.ReportCollision(Collider("PlayerBall"), Collider(words[1]));
                break;
            case "land":
                Physics.ReportCollision(Collider("PlayerBody"), Collider("Floor"));
                break;
            case "press":
                Press(words[1]);
                break;
            case "dislike":
                NativeAdManager.Instance().Dislike();
                break;
            case "skip":
                SDK.SkipSplash();
                break;
            case "state":
                State();
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    /// <summary>
    /// Reads words at and at + 1 as x and y, so for "drag 1 2 3 4" Point(words, 3) gives (3, 4).
    /// </summary>
    static Vector2 Point(string[] words, int at) =>
        new Vector2(float.Parse(words[at], CultureInfo.InvariantCulture), float.Parse(words[at + 1], CultureInfo.InvariantCulture));

    /// <summary>Press, move, release: one frame each.</summary>
    static void Drag(bool touch, Vector2 from, Vector2 to)
    {
        // Each phase gets its own Host.Frame: the press at the start point, then the move and the
        // release both at the end point, with the button up only on release.
        var steps = new[] { (TouchPhase.Began, from, true), (TouchPhase.Moved, to, true), (TouchPhase.Ended, to, false) };
        foreach (var (phase, at, pressed) in steps)
        {
            if (touch) Input.touches = new[] { new Touch { phase = phase, position = at } };
            else Input.SetMouse(pressed, at);
            Host.Frame();
        }
    }

    static Collider Collider(string name) => GameObject.Find(name)?.GetComponent<Collider>();

    /// <summary>A button: calls that public method on the scene's component of that type.</summary>
    static void Press(string typeAndMethod)
    {
        // The word has the form Type.Method. The type is looked up by its full name in the
        // assembly that holds GameManager.
        string[] parts = typeAndMethod.Split('.');
        Type type = typeof(GameManager).Assembly.GetType(parts[0]);
        object target = UnityEngine.Object.FindObjectOfType(type);
        // GetMethod without flags finds only public methods. An exception thrown inside the method
        // arrives wrapped, and only its inner exception is logged, so the input loop goes on.
        try { type.GetMethod(parts[1]).Invoke(target, null); }
        catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
    }

    static void State()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        var game = (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager));
        // Boot has no GameManager, so state there prints only the scene name.
        if (game == null) return;
        Console.WriteLine($"level {game.CurrentLevelText.text}, next {game.NextLevelText.text}");
        Console.WriteLine($"player rate {game.Player.GetComponent<PlayerMovement>().GetRatePositionOnSpline():0.00}, marker {game.LevelPositionPlayerImage.transform.position}");
        Console.WriteLine($"rival rate {game.Enemy.GetComponent<EnemyManager>().GetRatePositionOnSpline():0.00}, marker {game.LevelPositionEnemyImage.transform.position}");
        Console.WriteLine($"crown on {game.Crown.transform.parent?.name}");
        TruckManager playerTruck = game.PlayerTruck.GetComponent<TruckManager>();
        Console.WriteLine($"trucks at x {game.PlayerTruck.transform.position.x:0.00} and {game.EnemyTruck.transform.position.x:0.00}, "
            + $"player truck celebrating {playerTruck.GoalCelebrateElement.activeSelf}, its basket at {playerTruck.ActualBasket.transform.localPosition}, "
            + $"bonus celebration {game.CelebrationObject.activeSelf}");
        Console.WriteLine($"completed panel {(game.Result_UI_LevelCompleted.activeSelf ? "shown" : "hidden")}, bonus text \"{game.Result_UI_BonusText.text}\"");
        Console.WriteLine($"failed panel {(game.Result_UI_LevelFailed.activeSelf ? "shown" : "hidden")}, percentage text \"{game.Result_UI_PercentageText.text}\"");
        var ball = game.Player.GetComponent<Rigidbody>();
        Console.WriteLine($"ball colour {game.Player.GetComponent<MeshRenderer>().material.color}, {(ball.isKinematic ? "kinematic" : "free")}, velocity {ball.velocity}");
    }
}
