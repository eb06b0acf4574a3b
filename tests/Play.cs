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

    /// <summary>Starts the example again in the same folder, as a player restarting the app.</summary>
    protected void Restart() => host = new Host(output);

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

    /// <summary>Starts a round with the tutorial done: cover gone, card closed, PlayStraightToGame.</summary>
    protected void StartRound(params string[] prefs)
    {
        Start(prefs.Append("tutorial=1").ToArray());
        Do("wait 4", "button TutorialMM", "button PlayStraightToGame");
    }

    /// <summary>Makes the lanes' spawner pick only the named single-lane prefab (or, for "mega", only mega ships), none of them an EMP ship.</summary>
    protected static void OnlySpawn(string prefab)
    {
        LaneObjectsScript spawner = Find<LaneObjectsScript>();
        float[] weights = Array.ConvertAll(spawner.spawnableObjectsSingleLane, o => o.name == prefab ? 1f : 0f);
        spawner.spawnWeightSingleStart = weights;
        spawner.spawnWeightSingleEnd = weights;
        spawner.nothingWeightSingleStart = spawner.nothingWeightSingleEnd = prefab == "mega" ? 1 : 0;
        spawner.spawnWeightTwo = new[] { prefab == "mega" ? 1f : 0f };
        spawner.nothingWeightTwo = prefab == "mega" ? 0 : 1;
        spawner.spawnTimeRangeTwo = new[] { 1f, 2f };
        spawner.empStart = spawner.empEnd = spawner.empChance = 0;
    }

    protected static GameObject[] InPlay() => Host.InPlay();

    /// <summary>Runs frames until an object in play matches, for at most the given seconds.</summary>
    protected static GameObject WaitFor(Func<GameObject, bool> match, float seconds = 30)
    {
        for (float t = 0; t < seconds; t += Host.Frame)
        {
            GameObject found = InPlay().FirstOrDefault(match);
            if (found != null) return found;
            Engine.Step(Host.Frame);
        }
        throw new Exception("nothing matched in " + seconds + " s");
    }

    /// <summary>Runs frames until the condition holds, for at most the given seconds.</summary>
    protected static void Until(Func<bool> condition, float seconds = 30)
    {
        for (float t = 0; !condition(); t += Host.Frame)
        {
            if (t > seconds) throw new Exception("condition not met in " + seconds + " s");
            Engine.Step(Host.Frame);
        }
    }

    /// <summary>The screen x of a lane's centre: four lanes over 480 pixels.</summary>
    protected static int LaneX(int lane) => 60 + 120 * lane;

    protected static int LaneOf(GameObject go) => (int)Math.Floor((go.transform.position.x + 5f * 480 / 854) / (10f * 480 / 854 / 4));

    protected static GameData Data => Find<Lanes>().gameData;

    protected static bool Shown(string screen) => Named(screen).activeSelf;

    /// <summary>Waits for an object called name between y -3 and 4.5 with nothing in its lane below it, then taps that lane.</summary>
    protected GameObject ShootLowest(string name)
    {
        bool hittable(GameObject g) => g.layer == Scene.AlienLayer && g.GetComponent<Collider>().enabled && g.transform.position.y > -4.6f;
        GameObject target = WaitFor(g => g.name == name && hittable(g) && g.transform.position.y > -3 && g.transform.position.y < 4.5f
            && !InPlay().Any(o => o != g && hittable(o) && LaneOf(o) == LaneOf(g) && o.transform.position.y < g.transform.position.y));
        Do("tap " + LaneX(LaneOf(target)) + " 200");
        return target;
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.SetCurrentDirectory(Path.GetTempPath());
        Directory.Delete(folder, true);
    }
}
