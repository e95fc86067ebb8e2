using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does (engine stand-in, the example's scenes) on a fresh data
/// folder, and plays it through its buttons.
/// </summary>
public static class Game
{
    public static readonly List<string> Logs = new List<string>();
    public static string DataPath;
    /// <summary>Requests go to this closed port on this machine unless a test serves one.</summary>
    public const int ClosedPort = 9;

    static Game()
    {
        Application.logMessageReceived += (message, trace, type) => Logs.Add(type + ": " + message);
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ClosedPort);
    }

    /// <summary>Starts the app from the splash and runs until the main menu (a later start waits for its start ad); fresh data unless kept.</summary>
    public static void Start(bool keepData = false, bool toMenu = true)
    {
        EngineHost.Reset();
        if (!keepData)
        {
            DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", DataPath);
            Environment.SetEnvironmentVariable("GAME_CACHE_PATH", Path.Combine(DataPath, "cache"));
            PlayerPrefs.Save();
        }
        ((Dictionary<string, GameObject>)typeof(SoundManager).GetField("sounds", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
        Logs.Clear();
        EngineHost.BuildScene = Scenes.Build;
        UnityEngine.SceneManagement.SceneManager.LoadScene("Splash");
        EngineHost.Run(1.5f);
        if (keepData && toMenu) EngineHost.Run(6);
    }

    public static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    public static GameObject Find(string path) => GameObject.Find(path);

    public static void Click(string path, float seconds = 2)
    {
        Button button = Find(path).GetComponent<Button>();
        Assert.True(button.gameObject.activeInHierarchy && button.interactable, path + " can't be clicked");
        button.onClick.Invoke();
        EngineHost.Run(seconds);
    }

    public static T One<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>().Single();

    /// <summary>Clicks the text box's Next button and returns the line then shown.</summary>
    public static string Next()
    {
        TextBox box = One<TextBox>();
        box.btnNext.onClick.Invoke();
        EngineHost.Run(2);
        return Line;
    }

    /// <summary>Starts chapter 1 from the main menu at the given scene.</summary>
    public static void Play(int scene = 0)
    {
        GlobalVariables.storyBook.SetCurrentScene(scene);
        Click("Canvas/Chapters/Chapter1", 3);
    }

    public static string Line => UnityEngine.Object.FindObjectsOfType<TextBox>().SingleOrDefault()?.text.text;

    public static bool Logged(string text) => Logs.Any(l => l.Contains(text));
}
