using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a fresh game on Android, nothing saved, with what the stand-ins print kept in output.
public abstract class GameTest
{
    protected StringWriter output = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        Application.platform = RuntimePlatform.Android;
        UnityPurchasing.pays = false;
        Time.timeScale = 1;
        Engine.quit = false;
        Engine.rethrow = true;
        Scenes.Register();
    }

    // Loads the scene as the start does and runs its first frame.
    protected static void Load(string scene)
    {
        Engine.LoadScene(scene);
        Engine.Frame();
    }

    // GamePlay with the saved vehicle and level.
    protected static HoodScript Play(int level, int vehicle = 1)
    {
        PlayerPrefs.SetInt("Level", level);
        PlayerPrefs.SetInt("Vehicle", vehicle);
        Load("GamePlay");
        return HoodScript.instance;
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    // Drives onto the active box with the tag and lets the game see it.
    protected static void Drive(string tag, float degrees = 0)
    {
        Scenes.Drive(tag, degrees);
        Engine.Frame();
    }
}
