using System;
using System.IO;
using UnityEngine;
using Xunit;
using ZENVOVIK;

// The stand-in's scene is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads a scene as the start does, with Random seeded and a config folder of the test's own.</summary>
static class Game
{
    public static void Load(Action scene)
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "city-game-tests", Guid.NewGuid().ToString());
        ConfigSaver.CONFIG_SAVER = null;
        foreach (string button in new[] { "EnterCar", "Attack", "UnlockCar" }) CrossPlatformInputManager.SetButtonUp(button);
        UnityEngine.Random.InitState(1);
        Host.LoadScene(scene);
    }

    /// <summary>The start's commands, separated by ';'.</summary>
    public static void Run(string commands)
    {
        foreach (string line in commands.Split(';')) Program.Execute(line);
    }

    public static T Get<T>(string name) => Program.Find(name).GetComponent<T>();
}
