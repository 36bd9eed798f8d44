using System.Linq;
using UnityEngine;

/// <summary>
/// The scene table, 0 splash, 1 menu, 2 arena, each built in code from the scripts, with blank
/// placeholders for art and sound.
/// </summary>
public static class Scenes
{
    public static void Register() => Engine.Scenes = new System.Collections.Generic.List<System.Action> { Splash, Menu, Arena };

    static GameObject Obj(string name, Transform parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.parent = parent;
        return go;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>What every scene has: input first, so that pads update before the scripts read them, and settings.</summary>
    static void Common()
    {
        Obj("InputScript").AddComponent<InputScript>();
        Obj("!!!Settings", tag: "settings").AddComponent<settingsScript>();
    }

    /// <summary>A full-screen GUITexture that starts black.</summary>
    static ScreenFade Fader()
    {
        var fader = Obj("fader");
        fader.AddComponent<GUITexture>().color = Color.black;
        return fader.AddComponent<ScreenFade>();
    }

    static void Splash()
    {
        Common();
        Obj("splash").AddComponent<splashScreenScript>().fade = Fader();
    }

    static void Menu()
    {
        Common();
    }

    static void Arena()
    {
        Common();
    }
}
