/*
 * Runs the menu scene on scripted key input and checks what it prints and sets: the highlighted
 * main-menu row, tutorial pages, option rows, antialiasing, fullscreen, resolution and camera fit,
 * the saved prefs file and quitting. xUnit builds a new instance for each test, so Play.Fresh in
 * the constructor runs before every one. The helpers read results straight from the live
 * MenuScript through Play.One, and Options walks into the options menu first, so each caller's
 * input covers only what happens inside it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Each row shows its label and a number: 0.7 on the highlighted row and 0.4 elsewhere. Main
    /// has START lit and Quit has QUIT lit.
    /// </summary>
    const string Main = "START (0.7) | TUTORIAL (0.4) | OPTIONS (0.4) | QUIT (0.4)";
    const string Quit = "START (0.4) | TUTORIAL (0.4) | OPTIONS (0.4) | QUIT (0.7)";

    public MenuTests() => Play.Fresh();

    static string Last(string[] output) => output.Last();
    /// <summary>
    /// From START, two S presses reach OPTIONS and Return opens it; the trailing "1" and the
    /// caller's input follow.
    /// </summary>
    static string[] Options(params string[] input) => Play.Menu(new[] { "S", "S", "Return", "1" }.Concat(input).ToArray());
    static string Row(int row) => Play.One<MenuScript>().OMtxt[row].labels[0].text;

    [Fact]
    public void TitleKeyEntersMainMenuWhereTheHighlightWrapsAfterEachTransition()
    {
        // The expected rows alternate between START lit and QUIT lit, which needs the highlight to
        // wrap at both ends of the four rows.
        var output = Play.Lines("5", "Space", "S", "1", "W", "1", "DownArrow", "1", "UpArrow", "1", "S", "1");
        Assert.Equal(new[] { "level 0", "level 1", Main, Quit, Main, Quit, Main }, output);
    }

    [Fact]
    public void ReturnOnStartFadesOutAndLoadsTheArena()
    {
        Assert.Contains("level 2", Play.Menu("Return", "3"));
    }

    [Fact]
    public void TutorialPagesGoOnAndBackAndReturnToTheMainMenu()
    {
        var output = Play.Menu("S", "1", "Return", "1", "D", "1", "A", "1", "Escape", "1");
        Assert.Equal(new[] { "TUTORIAL 1/3: aim and set power (1)", "TUTORIAL 2/3: fire on a full meter (1)", "TUTORIAL 1/3: aim and set power (1)" },
            output.Where(l => l.StartsWith("TUTORIAL") && !l.Contains('|')).ToArray());
        Assert.Equal("START (0.4) | TUTORIAL (0.7) | OPTIONS (0.4) | QUIT (0.4)", output[^1]);
        output = Play.Menu("S", "1", "Return", "1", "Return", "1", "RightArrow", "1", "Return", "1");
        Assert.Equal("START (0.4) | TUTORIAL (0.7) | OPTIONS (0.4) | QUIT (0.4)", output[^1]);
    }

    [Fact]
    public void VolumesStepByTenPercentWithinRangeAndReturnWrapsFromZero()
    {
        // From the 90% default that the fallback test also expects: D gives 100%, the second D
        // stays at the 100% cap, A drops to 90% and Return steps down to 80%.
        Options("D", "1", "D", "1", "A", "Return", "1");
        Assert.Equal("SFX vol:80%", Row(0));
        // Ten A presses reach 0% from any start, and Return on 0% wraps round to 100%.
        Options(Enumerable.Repeat("A", 10).Append("Return").Append("1").ToArray());
        Assert.Equal("SFX vol:100%", Row(0));
        Options("S", "1", "A", "1");
        Assert.Equal("MUSIC vol:50%", Row(1));
        // The music row's 50% reaches the source on the object named music as 0.5.
        Assert.Equal(0.5f, GameObject.Find("music").audio.volume, 3);
        Assert.Equal(0.9f, GameObject.Find("menu").audio.volume, 3);
    }

    [Fact]
    public void AntiAliasingCyclesBothWays()
    {
        // Three W presses wrap up from SFX to the antialiasing row, row 3. D then wraps from 8x to
        // none, and two A presses go back through 8x to 4x. QualitySettings follows the label at
        // each step.
        Options("W", "1", "W", "1", "W", "1", "Return", "1");
        Assert.Equal("ANTIALIASING: 8x", Row(3));
        Play.Run(0.1f, KeyCode.D);
        Assert.Equal("ANTIALIASING: none", Row(3));
        Assert.Equal(0, QualitySettings.antiAliasing);
        Play.Run(0.1f, KeyCode.A);
        Play.Run(0.1f, KeyCode.A);
        Assert.Equal("ANTIALIASING: 4x", Row(3));
        Assert.Equal(4, QualitySettings.antiAliasing);
    }

    [Fact]
    public void ReturnOnFullscreenTogglesIt()
    {
        Options("W", "1", "W", "1", "Return", "1");
        Assert.True(Screen.fullScreen);
        Play.Run(0.1f, KeyCode.Return);
        Assert.False(Screen.fullScreen);
    }

    [Fact]
    public void ResolutionListTurnsAppliesRowOneAndFitsTheCamera()
    {
        var output = Options("S", "1", "S", "1", "Return", "1");
        // The list opens with the highlight on row 1, over Cancel and five sizes. S then turns the
        // list so that row 1 shows 800 x 600, rather than moving the highlight.
        Assert.Equal("Cancel (0.4) | 640 x 480 (0.7) | 800 x 600 (0.4) | 1024 x 768 (0.4) | 1280 x 720 (0.4) | 1920 x 1080 (0.4)", output[^1]);
        Play.Run(0.1f, KeyCode.S);
        Assert.Equal("800 x 600", Play.One<MenuScript>().RMtxt[1].labels[0].text);
        Play.Run(1, KeyCode.Return);
        Assert.Equal((800, 600), (Screen.width, Screen.height));
        var rect = Play.One<Camera>().rect;
        // A 16:9 view fitted into 800 x 600: 600 × 0.75 = 450 and 800 / 450 = 16 / 9, with the
        // leftover 0.25 split into 0.125 bars at top and bottom.
        Assert.Equal((0f, 0.125f, 1f, 0.75f), (rect.x, rect.y, rect.width, rect.height));
        Assert.Equal(2, Play.One<MenuScript>().currentM);
        Play.Run(0.1f, KeyCode.Return);
        Play.Run(1);
        // Reopening the list and leaving it with Escape must keep the options menu (2) and the
        // applied 800 x 600.
        Play.Run(0.1f, KeyCode.Escape);
        Play.Run(1);
        Assert.Equal(2, Play.One<MenuScript>().currentM);
        Assert.Equal((800, 600), (Screen.width, Screen.height));
    }

    [Fact]
    public void LeavingOptionsSavesSettingsThatTheNextStartLoadsAndBadValuesFallBack()
    {
        Options("D", "1", "S", "1", "A", "1", "Escape", "1");
        Play.Lines("5");
        var settings = Play.One<settingsScript>();
        Assert.Equal((1f, 0.5f), (settings.sVol, settings.mVol), new Tolerance());
        Assert.Single(GameObject.FindGameObjectsWithTag("settings"));
        // One tab-separated key and value per line. 3 for antialiasing, 1.5 for music and -1 for
        // SFX are out of range, so the loaded settings fall back to 0.9, 0.6 and no antialiasing.
        System.IO.File.WriteAllText(Play.Prefs, "antiA\t3\nmusicV\t1.5\nsfxV\t-1\n");
        Play.Lines("1");
        settings = Play.One<settingsScript>();
        Assert.Equal((0.9f, 0.6f), (settings.sVol, settings.mVol), new Tolerance());
        Assert.Equal(0, QualitySettings.antiAliasing);
    }

    [Fact]
    public void ReturnOnQuitEndsTheProgram()
    {
        // W from START wraps to QUIT, and the S after Return leaves QUIT as the last printed row.
        var output = Play.Menu("W", "1", "Return", "S", "1");
        Assert.True(Engine.quit);
        Assert.Equal(Quit, output[^1]);
    }

    class Tolerance : System.Collections.Generic.IEqualityComparer<(float, float)>
    {
        public bool Equals((float, float) a, (float, float) b) => System.Math.Abs(a.Item1 - b.Item1) < 1e-4 && System.Math.Abs(a.Item2 - b.Item2) < 1e-4;
        /// <summary>
        /// Every pair hashes alike, so matching is left to Equals, which treats values within 1e-4
        /// of each other as equal.
        /// </summary>
        public int GetHashCode((float, float) a) => 0;
    }
}
