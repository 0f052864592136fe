using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The game's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Launches the game as example/ does, with a save folder of the tests' own, and reads what a
/// player would see and hear.
/// </summary>
public abstract class GameTest
{
    protected readonly StringWriter Output = new StringWriter();

    [ModuleInitializer]
    internal static void UseOwnSaveFolder()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "runner-tests-" + Guid.NewGuid()));
    }

    protected static string SaveFile => Path.Combine(Application.persistentDataPath, "playersavefile.dat");
    protected static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Launches from the given save file, or from none.
    /// </summary>
    protected void Start(string save = null)
    {
        Console.SetOut(Output);
        File.Delete(SaveFile);
        if (save != null)
        {
            File.WriteAllText(SaveFile, save);
        }
        GameManager.Groan = false;
        Game.Launch();
    }

    /// <summary>
    /// Launches and waits out the splash.
    /// </summary>
    protected void Menu(string save = null)
    {
        Start(save);
        Host.Wait(1.1f);
    }

    protected static void Tap(string name)
    {
        Host.Tap(GameObject.Find(name));
    }

    protected static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<TextMeshProUGUI>().text;
    }

    protected static Image Image(string name)
    {
        return GameObject.Find(name).GetComponent<Image>();
    }

    protected List<string> Sounds()
    {
        return Output.ToString().Split('\n').Where(l => l.StartsWith("sound: ")).Select(l => l.Substring(7)).ToList();
    }
}
