// Shared by the jobs' tests: a fresh folder for playerprefs.txt, the example's host on the
// example's scene, and the game's log captured.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public abstract class Play : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), "lanes-test-" + Guid.NewGuid().ToString("N"));
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter log = new StringWriter();
    readonly StringWriter output = new StringWriter();
    protected Host host;

    protected Play()
    {
        Directory.CreateDirectory(folder);
        Directory.SetCurrentDirectory(folder);
        Console.SetOut(log);
    }

    /// <summary>Starts the example with these saved prefs (key=value).</summary>
    protected void Start(params string[] prefs)
    {
        File.WriteAllLines("playerprefs.txt", prefs);
        host = new Host(output);
    }

    /// <summary>Runs the commands and returns what the host printed for them.</summary>
    protected string Do(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (string command in commands) host.Run(command);
        return output.ToString();
    }

    protected static GameObject Named(string name) => Engine.objects.FirstOrDefault(go => go.name == name);

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    protected static int Pref(string key) => PlayerPrefs.GetInt(key);

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.SetCurrentDirectory(Path.GetTempPath());
        Directory.Delete(folder, true);
    }
}
