using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the host's scenes as a player would, with settings kept in a file of the test's own.</summary>
public static class Play
{
    public static string Prefs;

    /// <summary>A new settings file and the default screen, for a test of its own.</summary>
    public static void Fresh()
    {
        Prefs = Path.Combine(Path.GetTempPath(), "prefs-" + System.Guid.NewGuid() + ".txt");
        Screen.SetResolution(1280, 720, false);
    }

    /// <summary>The output for these lines after the splash, the title and the 0.85 s way into the main menu.</summary>
    public static string[] Menu(params string[] input) => Lines(new[] { "5", "Space", "1" }.Concat(input).ToArray());

    /// <summary>The start command's output for these input lines.</summary>
    public static string[] Lines(params string[] input)
    {
        PlayerPrefs.path = Prefs;
        var output = new StringWriter();
        Program.Run(new StringReader(string.Join("\n", input)), output);
        return output.ToString().Split('\n', System.StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>Loads a scene straight away, as the start does for level 0.</summary>
    public static void Load(int level)
    {
        PlayerPrefs.path = Prefs;
        Engine.Reset();
        Scenes.Register();
        Engine.LoadLevel(level);
    }

    /// <summary>Runs frames for the seconds given, the keys pressed on the first.</summary>
    public static void Run(float seconds, params KeyCode[] keys)
    {
        int frames = System.Math.Max(1, (int)System.Math.Round(seconds * 60));
        for (int i = 0; i < frames; i++)
        {
            Input.Hold(keys, i == 0);
            Engine.Frame();
        }
        Input.Hold(new KeyCode[0], false);
        Assert.Empty(Engine.Errors);
    }

    public static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
    public static T One<T>() where T : Object => Object.FindObjectsOfType(typeof(T)).Cast<T>().Single();
}

/// <summary>What the arena's tests look at.</summary>
public static class Arena
{
    public static roundControllerScript Round => Play.Find<roundControllerScript>("roundController");
    public static Rigidbody Sumo(bool p1) => Object.FindObjectsOfType(typeof(sumoScript)).Cast<sumoScript>().Single(s => s.p1 == p1).rigidbody;
    public static Collider Col(string name) => GameObject.Find(name).collider;
    public static string Ko => Round.koText.gameObject.activeSelf ? Round.koText.text : "";

    /// <summary>Both sumos at rest, so that the round ends.</summary>
    public static void Settle()
    {
        foreach (var s in GameObject.FindGameObjectsWithTag("sumo")) s.rigidbody.velocity = s.rigidbody.angularVelocity = Vector3.zero;
    }
}
