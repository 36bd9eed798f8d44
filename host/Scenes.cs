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
            item.labels = new[] { text };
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

    static GameObject Prefab(string name, string tag = "Untagged") => Engine.Prefab(Obj(name, tag: tag));

    static GameObject Solid(string name, string tag, Vector3 position, bool trigger)
    {
        var go = Obj(name, tag: tag);
        go.transform.position = position;
        go.AddComponent<BoxCollider>().isTrigger = trigger;
        return go;
    }

    static Material[] Materials(string name, int count) => Enumerable.Range(1, count).Select(i => new Material { name = name + i }).ToArray();

    /// <summary>A particle prefab that plays a one-shot sound and is removed after its time.</summary>
    static GameObject Particles(string name)
    {
        var particles = Prefab(name);
        particles.AddComponent<Renderer>().sharedMaterial = new Material();
        particles.AddComponent<destroyAfterTime>().destroyTime = 1;
        particles.AddComponent<oneShotScript>().sounds = new[] { Clip(name) };
        return particles;
    }

    static GameObject[] Accessories(string name, int count, string tag = "resetable") => Enumerable.Range(1, count).Select(i =>
    {
        var accessory = Prefab(name + i, tag);
        accessory.AddComponent<Renderer>().sharedMaterial = new Material();
        accessory.AddComponent<accessoryScript>();
        return accessory;
    }).ToArray();

    /// <summary>A cannon tagged resetable, with its gear, piston, steam and sounds, and its launcher as a child.</summary>
    static dynamic Cannon(System.Type script, float x, float angle, string launcherName)
    {
        var cannon = Obj(script.Name, tag: "resetable");
        cannon.transform.position = new Vector3(x, 0, 534);
        cannon.transform.rotation = Quaternion.Euler(0, 0, angle);
        dynamic arrow = cannon.AddComponent(script);
        arrow.gear = Obj("gear", cannon.transform).transform;
        arrow.piston = Obj("piston", cannon.transform).AddComponent<Animation>();
        arrow.piston.clip = "piston";
        arrow.steam = new[] { Obj("steam", cannon.transform).AddComponent<ParticleEmitter>() };
        arrow.gearSound = Obj("gearSound", cannon.transform).AddComponent<AudioSource>();
        arrow.steamSound = Obj("steamSound", cannon.transform).AddComponent<AudioSource>();
        var launcher = Obj(launcherName, cannon.transform);
        launcher.transform.localPosition = new Vector3(0, 2, 0);
        launcher.AddComponent<BoxCollider>();
        launcher.AddComponent<launcherScript>();
        return arrow;
    }

    static GameObject Hud(string name, Transform hud, bool sprite = false)
    {
        var go = Obj(name, hud);
        if (sprite) go.AddComponent<SpriteRenderer>();
        return go;
    }

    static void Arena()
    {
        Common();
        var cam = Obj("Main Camera");
        cam.AddComponent<Camera>();
        var mainFit = cam.AddComponent<AspectUtility>();
        var podiumCam = Obj("Podium Camera");
        podiumCam.AddComponent<Camera>();
        var podiumFit = podiumCam.AddComponent<AspectUtility>();
        var light = Obj("Directional Light").AddComponent<Light>();
        var music = Music();

        // The round's HUD.
        var hud = Obj("HUD").transform;
        var rc = Obj("roundController").AddComponent<roundControllerScript>();
        rc.gameObject.AddComponent<AudioSource>();
        var podium = rc.gameObject.AddComponent<podiumScript>();
        rc.P1bar = Hud("P1bar", hud).transform;
        rc.P2bar = Hud("P2bar", hud).transform;
        rc.scorebar = Hud("scorebar", hud, true).transform;
        rc.P1barOutline = Hud("P1barOutline", hud).transform;
        rc.P2barOutline = Hud("P2barOutline", hud).transform;
        rc.scorebarOutline = Hud("scorebarOutline", hud).transform;
        rc.P1marker = Hud("P1marker", hud).transform;
        rc.P2marker = Hud("P2marker", hud).transform;
        rc.scorebarSprNormal = new Sprite { name = "scorebar" };
        rc.scorebarSprGrey = new Sprite { name = "scorebar grey" };
        rc.scorebar.GetComponent<SpriteRenderer>().sprite = rc.scorebarSprNormal;
        rc.hand1 = Hud("hand1", hud);
        rc.hand1.AddComponent<Animation>();
        rc.hand2 = Hud("hand2", hud);
        rc.hand2.AddComponent<Animation>();
        rc.koText = Hud("koText", hud).AddComponent<TextMesh>();
        Obj("koShadow", rc.koText.transform).AddComponent<TextMesh>();
        rc.noPrivGFX = Hud("noPrivGFX", hud);
        rc.cam = cam.AddComponent<Animation>();
        rc.music = music;
        rc.audioLaunch = Clip("launch");
        rc.audioRound = Clip("round");
        rc.audioMatch = Clip("match");

        // Prefabs that the launchers fire and dress their sumos with.
        var guide = Prefab("guideCube", "guideCube");
        guide.AddComponent<guideCubeScript>();
        guide.AddComponent<Rigidbody>();
        guide.AddComponent<BoxCollider>();
        var sumo = Prefab("sumo", "sumo");
        var sumoScript = sumo.AddComponent<sumoScript>();
        sumo.AddComponent<Rigidbody>();
        sumo.AddComponent<BoxCollider>();
        sumo.AddComponent<Renderer>().sharedMaterial = new Material();
        sumo.AddComponent<AudioSource>();
        sumoScript.hitParticles = Particles("hitParticles");
        sumoScript.dieParticles = Particles("dieParticles");
        sumoScript.hitSounds = new[] { Clip("hit1"), Clip("hit2") };
        var cannonPart = Prefab("cannonPart", "resetable");
        cannonPart.AddComponent<destroyAtNewRound>();
        var hats = Accessories("hat", 3);
        var glasses = Accessories("glasses", 1)[0];
        var watches = Accessories("watch", 12);
        var chains = Accessories("chain", 3);
        var hair = Accessories("hair", 3, "hair_tag");
        foreach (var h in hair) h.AddComponent<Animation>();
        var model = Obj("modelSumo");
        model.transform.position = new Vector3(-6, -14, 460);
        model.AddComponent<Renderer>().sharedMaterial = new Material();

        rc.arrow1 = Cannon(typeof(arrowScript1), -12, -45, "Launcher1");
        rc.arrow2 = Cannon(typeof(arrowScript2), 12, 45, "Launcher2");
        podium.launcher1 = GameObject.Find("Launcher1").GetComponent<launcherScript>();
        podium.launcher2 = GameObject.Find("Launcher2").GetComponent<launcherScript>();
        podium.launcher1.flipped = true;
        foreach (var launcher in new[] { podium.launcher1, podium.launcher2 })
        {
            launcher.guide = guide.rigidbody;
            launcher.sumo = sumo.rigidbody;
            launcher.cannonPart = cannonPart;
            launcher.hair = hair;
            launcher.availableHats = hats;
            launcher.glassesObj = glasses;
            launcher.availableWatches = watches;
            launcher.availableChains = chains;
            launcher.availableChainMats = Materials("chain", 3);
            launcher.availableHairMats = Materials("hair", 3);
            launcher.modelSumo = model;
        }

        // The platform, its pole and top, and what it breaks into.
        var platform = Obj("platform", tag: "resetable");
        platform.transform.position = new Vector3(0, 2, 534);
        platform.transform.localScale = new Vector3(4, 4, 4);
        platform.AddComponent<AudioSource>();
        rc.plat = platform.AddComponent<platformScript>();
        rc.plat.audioBreak = Clip("break");
        rc.plat.pole = Obj("pole").transform;
        rc.plat.pole.position = new Vector3(0, -4, 534);
        var top = Obj("platformTop", platform.transform, "platform");
        top.transform.localPosition = new Vector3(0, 0.5f, 0);
        top.AddComponent<BoxCollider>();
        top.AddComponent<platformTopScript>().plat = rc.plat;
        rc.plat.top = top.transform;
        rc.plat.broken = Prefab("brokenPlatform");
        foreach (var side in new[] { -1, 1 })
        {
            var piece = Obj("piece", rc.plat.broken.transform, "resetable");
            piece.transform.localPosition = new Vector3(side, 0, 0);
            piece.AddComponent<Rigidbody>();
            piece.AddComponent<BoxCollider>();
            piece.AddComponent<stopOnSpikesScript>();
            piece.AddComponent<destroyAtNewRound>();
        }
        rc.plat.breakParticles = Particles("breakParticles");

        // The arena's bounds: the bottom is both solid and a trigger.
        Solid("bottom", "bottom", new Vector3(0, -30, 534), false).AddComponent<BoxCollider>().isTrigger = true;
        Solid("spikes", "spikes", new Vector3(0, -25, 534), true);
        Solid("sideLeft", "side", new Vector3(-40, 0, 534), true);
        Solid("sideRight", "side", new Vector3(40, 0, 534), true);
        Solid("top", "top", new Vector3(0, 80, 534), true);
        Solid("sun", "sun", new Vector3(0, 60, 560), false);
        foreach (var x in new[] { -20, 15 }) Obj("cloud").AddComponent<cloudScript>().transform.position = new Vector3(x, 30, 560);
        var crowd = Obj("crowd");
        crowd.AddComponent<Animation>();
        crowd.AddComponent<playSoundAtAnimEvent>().snd = Clip("crowd");

        // The podium ceremony.
        var accessorizer = Obj("accessorizer").AddComponent<accessorizerScript>();
        var won = Obj("whatYouWon");
        accessorizer.whatYouWon = won.AddComponent<TextMesh>();
        Obj("whatYouWonShadow", won.transform).AddComponent<TextMesh>();
        var cheer = Prefab("cheerGuy");
        cheer.AddComponent<Rigidbody>();
        var balloon = cheer.AddComponent<cheerBalloonScript>();
        balloon.guy = Obj("guy", cheer.transform).transform;
        balloon.guyRenderer = balloon.guy.gameObject.AddComponent<SpriteRenderer>();
        balloon.txt = Obj("balloon", cheer.transform).AddComponent<TextMesh>();
        balloon.guySpr = new[] { new Sprite { name = "guy1" }, new Sprite { name = "guy2" }, new Sprite { name = "guy3" } };
        balloon.obama = new Sprite { name = "alternative" };
        podium.accessorizer = accessorizer;
        podium.roundctrl = rc;
        podium.mainCam = cam;
        podium.podiumCam = podiumCam;
        podium.mainLight = light;
        podium.modelSumo = model;
        podium.cheerGuyObj = cheer.transform;
        podium.whatYouWonText = won;
        podium.audioAward = Clip("award");
        podium.skyboxDay = new Material { name = "day" };
        podium.skyboxNight = new Material { name = "night" };

        // The pause menu.
        var pause = Obj("pause").AddComponent<pause_script>();
        pause.mainMenu = Page("pauseMain", out pause.MMtxt, "RESUME", "TUTORIAL", "OPTIONS", "QUIT");
        pause.optionsMenu = Page("pauseOptions", out pause.OMtxt, "SFX vol", "MUSIC vol", "RESOLUTION", "ANTIALIASING", "FULLSCREEN", "BACK");
        pause.resMenu = Page("pauseRes", out pause.RMtxt, "", "", "", "", "", "", "", "");
        pause.tutBoxes = TutorialBoxes();
        pause.toHide = hud.Cast<Transform>().Select(t => t.gameObject).ToArray();
        pause.wasActive = new bool[pause.toHide.Length];
        pause.roundCont = rc;
        pause.aspectUt1 = mainFit;
        pause.aspectUt2 = podiumFit;
        pause.audioUp = Clip("up");
        pause.audioDown = Clip("down");
        pause.audioSelect = Clip("select");
        pause.audioCancel = Clip("cancel");
    }
}
