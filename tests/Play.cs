using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the example's scene in a fresh engine and plays it frame by frame.
/// </summary>
public static class Play
{
    public static string TempDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>
    /// A new scene with its PlayerPrefs in dir (a new folder when null); the gift panel is
    /// marked as seen unless gift is set.
    /// </summary>
    public static Scene NewScene(string dir = null, bool gift = false)
    {
        EngineHost.Reset();
        Application.persistentDataPath = dir ?? TempDir();
        if (!gift)
        {
            PlayerPrefs.SetInt("isShowGift", 1);
        }
        Scene scene = Scene.Build();
        Wait(0.1f);
        return scene;
    }

    public static Scene StartRun()
    {
        Scene scene = NewScene();
        Tap(scene, "drag");
        Wait(0.05f);
        return scene;
    }

    public static void Wait(float seconds)
    {
        int frames = Math.Max(1, (int)Math.Round(seconds * 60));
        for (int i = 0; i < frames; i++)
        {
            EngineHost.Tick(1 / 60f);
        }
    }

    public static void Tap(Scene scene, string name)
    {
        EngineHost.Tap(scene.Find(name));
        Wait(1 / 60f);
    }

    /// <summary>
    /// A rock that does not move is put onto the ship.
    /// </summary>
    public static void Die(Scene scene)
    {
        Rocks().First(r => r.GetComponent<AnimationMoveItem>() == null).transform.position = scene.Player.transform.position;
        Wait(0.05f);
    }

    public static GameObject[] Rocks()
    {
        return GameObject.FindGameObjectsWithTag("WallItem").Concat(GameObject.FindGameObjectsWithTag("StarWallItem")).ToArray();
    }
}
