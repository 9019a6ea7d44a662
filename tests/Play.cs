using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh save folder and game state, then the start's own commands and scenes.
/// </summary>
public abstract class Play : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), "battle-tests", Guid.NewGuid().ToString("N"));

    protected Play()
    {
        Application.persistentDataPath = folder;
        SaveData.Instance = null;
        Time.timeScale = 1;
        GameManager.Instance.Prefab_to_Instantiate = null;
        GameManager.Instance.UpgradeId = 0;
        GameManager.Instance.GameStatus = null;
    }

    public void Dispose()
    {
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }

    protected string SaveFile { get { return Path.Combine(Application.persistentDataPath, "SaveData.json"); } }

    /// <summary>Runs the commands and returns what they printed.</summary>
    protected static string Run(params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            foreach (string command in commands) Host.Run(command);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>Plays frames until the condition holds, for at most that many seconds of frames.</summary>
    protected static bool Until(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds * 60 && !condition(); i++) Engine.Frame();
        return condition();
    }

    protected static GameObject Find(string name, int k = 1)
    {
        return Engine.Objects.Where(o => o.name == name && o.activeInHierarchy).ElementAt(k - 1);
    }

    protected static T Get<T>(string name, int k = 1)
    {
        return Find(name, k).GetComponent<T>();
    }

    protected static string Text(string name)
    {
        return Host.Find(name).GetComponent<Text>().text;
    }

    protected static int Count(string name)
    {
        return Engine.Objects.Count(o => o.name == name && o.activeInHierarchy);
    }
}
