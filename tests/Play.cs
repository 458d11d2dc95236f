using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the example does and reads what it shows. The engine is one static world: one test at a time.
public static class Play
{
    static Play()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "lane-racer-test-prefs"));
        Host.Echo = false;
    }

    /// <summary>A fresh install, past the tutorial unless asked, started from level 0 into the menu. The weather
    /// request goes to the proxy given, by default a closed port of this machine.</summary>
    public static void Start(bool tutorial = false, float seconds = 2f, string proxy = "http://127.0.0.1:9")
    {
        Environment.SetEnvironmentVariable("http_proxy", proxy);
        PlayerPrefs.DeleteAll();
        if (!tutorial) PlayerPrefs.SetInt("HAND_ANIMATION", 1);
        NativeDevice.Store = product => "false";
        NativeDevice.NetworkUp = () => false;
        NativeDevice.Leaderboards.Clear();
        Game.Start(1);
        Host.Run(seconds);
    }

    public static void Playing() { Start(); Game.Do("tap Btn_Play_MENU"); }

    /// <summary>Every car from now on comes in the player's (middle) lane.</summary>
    public static void CarsInMiddleLane() { Get<RandomObjectsGenerationCs>("Traffic")._Car_GenrationPositions = new[] { new Vector3(0f, -4.5f, 60f) }; }

    public static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
    public static bool On(string name) { return GameObject.Find(name) != null; }
    public static int Count(string text) { return Host.Printed.Count(l => l.Contains(text)); }
    public static string Text(string name) { return Get<TextMesh>(name).text; }

    public static GameObject NewCamera(float x = 0f)
    {
        Host.Reset();
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.transform.position = new Vector3(x, 0f, -10f);
        return cam;
    }
}
