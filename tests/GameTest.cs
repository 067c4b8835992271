using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from no save, on the example's scene, driven by the example's commands.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Host.prefsFile = Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.txt");
        PlayerPrefs.DeleteAll();
        Application.platform = RuntimePlatform.LinuxPlayer;
        UnityEngine.Random.InitState(7);
    }

    /// <summary>
    /// Starts the scene on a save that holds the given keys.
    /// </summary>
    protected static void Start(params (string key, object value)[] save)
    {
        foreach ((string key, object value) in save)
            PlayerPrefs.SetString(key, Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
        Scene.Load();
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Scene.Do(command);
    }

    protected static void Repeat(int times, string command)
    {
        for (int i = 0; i < times; i++)
            Scene.Do(command);
    }

    /// <summary>
    /// What the commands print to standard output.
    /// </summary>
    protected static string Printed(params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            Do(commands);
        }
        finally
        {
            Console.SetOut(console);
        }
        return printed.ToString();
    }
}
