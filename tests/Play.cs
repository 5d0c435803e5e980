using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine is one per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, in a fresh engine, with the ad config served from a
/// listener on 127.0.0.1, and plays the example's commands.
/// </summary>
public static class Play
{
    public const string Reply = "1,basketrace,1.0,android,887000004,945000005,945000006,945000007,30,1,20";
    /// <summary>What the config listener answers; null answers 404.</summary>
    public static string reply;
    static readonly HttpListener listener = new HttpListener();
    public static StringWriter output;

    static Play()
    {
        int port = new System.Random().Next(20000, 60000);
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        Task.Run(Serve);
        Environment.SetEnvironmentVariable("AD_CONFIG_URL", $"http://127.0.0.1:{port}/config");
    }

    static async Task Serve()
    {
        while (true)
        {
            HttpListenerContext context = await listener.GetContextAsync();
            byte[] body = System.Text.Encoding.UTF8.GetBytes(reply ?? "");
            context.Response.StatusCode = reply == null ? 404 : 200;
            await context.Response.OutputStream.WriteAsync(body);
            context.Response.Close();
        }
    }

    /// <summary>A fresh process: boots scene 0 and runs until the level has started.</summary>
    public static GameManager Start(string configReply = Reply, float seconds = 3)
    {
        reply = configReply;
        Host.Reset();
        typeof(AdManager).GetField("isLoadingSplash", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
        AdManager.isOpenAd = false;
        AdManager.splashId = AdManager.bannerId = AdManager.videoId = AdManager.fullVideoId = "";
        AdManager.manager = null;
        output = new StringWriter();
        Console.SetOut(output);
        Scenes.Register();
        SceneManager.LoadScene(0);
        Do(FormattableString.Invariant($"wait {seconds}"));
        return Find<GameManager>();
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Commands.Execute(command);
    }

    public static T Find<T>() where T : Component => (T)UnityEngine.Object.FindObjectOfType(typeof(T));
}
