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

    /// <summary>A menu page with an Animation, and an item with one label for each text.</summary>
    static GameObject Page(string name, out MenuItemScript[] items, params string[] labels)
    {
        var page = Obj(name);
        page.AddComponent<Animation>();
        items = labels.Select(label =>
        {
            var item = Obj("item " + label, page.transform).AddComponent<MenuItemScript>();
            var text = Obj("label", item.transform).AddComponent<TextMesh>();
            text.text = label;
            text.characterSize = 0.4f;
            item.chldrn = new[] { text };
            return item;
        }).ToArray();
        return page;
    }

    static GameObject[] TutorialBoxes() => new[] { "TUTORIAL 1/3: aim and set power", "TUTORIAL 2/3: fire on a full meter", "TUTORIAL 3/3: knock the other sumo off" }
        .Select(label =>
        {
            var box = Obj("tutBox");
            box.AddComponent<Animation>();
            box.AddComponent<TextMesh>().text = label;
            box.SetActive(false);
            return box;
        }).ToArray();

    static AudioSource Music()
    {
        var music = Obj("music");
        music.AddComponent<setVolume>().isMusic = true;
        return music.audio;
    }

    static void Menu()
    {
        Common();
        var fader = Fader();
        var cam = Obj("Main Camera");
        cam.AddComponent<Camera>();
        cam.AddComponent<AspectUtility>();
        var menu = Obj("menu").AddComponent<MenuScript>();
        menu.gameObject.AddComponent<setVolume>();
        menu.fader = fader.gameObject;
        menu.cam = cam.AddComponent<Animation>();
        menu.aspectUt = cam.GetComponent<AspectUtility>();
        menu.music = Music();
        menu.mainMenu = Page("mainMenu", out menu.MMtxt, "START", "TUTORIAL", "OPTIONS", "QUIT");
        menu.optionsMenu = Page("optionsMenu", out menu.OMtxt, "SFX vol", "MUSIC vol", "RESOLUTION", "ANTIALIASING", "FULLSCREEN", "BACK");
        menu.resMenu = Page("resMenu", out menu.RMtxt, "", "", "", "", "", "", "", "");
        menu.tutBoxes = TutorialBoxes().Select(b => b.AddComponent<TutBoxScript>()).ToArray();
        menu.audioUp = Clip("up");
        menu.audioDown = Clip("down");
        menu.audioSelect = Clip("select");
        menu.audioCancel = Clip("cancel");
        menu.audioWhoosh = Clip("whoosh");
    }

    static void Arena()
    {
        Common();
    }
}
