/*
 * Loads the arena and waits 1.2 s, then walks one long pause-menu session with Keys, which taps
 * each key for 0.1 s. The session covers pausing, the tutorial pages, options, resolution, saving,
 * resuming and quitting, in that order.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Arena;

public class PauseTests
{
    public PauseTests()
    {
        Play.Fresh();
        Play.Load(2);
        Play.Run(1.2f);
    }

    static void Keys(params KeyCode[] keys)
    {
        foreach (var key in keys) Play.Run(0.1f, key);
    }

    [Fact]
    public void EscapePausesAndTheMenusDriveResumeTutorialOptionsAndQuit()
    {
        var pause = Play.One<pause_script>();
        Keys(KeyCode.Escape);
        // Pausing stops time and audio and hides the P1 bar, and a second of play leaves the
        // charge in currentScore unchanged.
        Assert.True(pause.paused && Time.timeScale == 0 && AudioListener.pause);
        Assert.False(Round.P1bar.gameObject.activeSelf);
        float charge = Round.currentScore;
        Play.Run(1);
        Assert.Equal(charge, Round.currentScore);
        // LeftControl while paused launches no sumo, and the game is then expected to be unpaused.
        Keys(KeyCode.LeftControl);
        Assert.Empty(GameObject.FindGameObjectsWithTag("sumo"));
        Assert.False(pause.paused);
        Keys(KeyCode.Escape);

        Keys(KeyCode.S, KeyCode.Return, KeyCode.D);
        Assert.Equal(new[] { false, true, false }, pause.tutBoxes.Select(b => b.activeSelf));
        Keys(KeyCode.A, KeyCode.Escape);
        Assert.Equal(1, pause.currentM);
        Assert.False(pause.tutBoxes[0].activeSelf);

        Keys(KeyCode.DownArrow, KeyCode.Return, KeyCode.D, KeyCode.S, KeyCode.A);
        Assert.Equal(("SFX vol:100%", "MUSIC vol:50%"), (pause.OMtxt[0].labels[0].text, pause.OMtxt[1].labels[0].text));
        Keys(KeyCode.S, KeyCode.S, KeyCode.Return);
        Assert.Equal("ANTIALIASING: 8x", pause.OMtxt[3].labels[0].text);
        Keys(KeyCode.S, KeyCode.Return);
        Assert.True(Screen.fullScreen);
        // The resolution list turns backward twice from 640 x 480, past Cancel to 1920 x 1080.
        // Return applies it while staying in options, menu 2.
        Keys(KeyCode.W, KeyCode.W, KeyCode.Return, KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.Return);
        Assert.Equal((1920, 1080, 2), (Screen.width, Screen.height, (int)pause.currentM));
        Keys(KeyCode.Escape);
        Assert.Equal(1, pause.currentM);
        // Leaving options writes the prefs file with SFX at 1.
        Assert.Contains("sfxV\t1", System.IO.File.ReadAllText(Play.Prefs));

        Keys(KeyCode.Escape);
        Assert.True(!pause.paused && Time.timeScale == 1 && !AudioListener.pause);
        // Resuming shows the P1 bar, keeps the KO text hidden and allows a launch, which yields
        // two sumos.
        Assert.True(Round.P1bar.gameObject.activeSelf && !Round.koText.gameObject.activeSelf);
        Assert.True(Round.canLaunch);
        Keys(KeyCode.LeftControl);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("sumo").Length);

        Keys(KeyCode.Escape, KeyCode.DownArrow, KeyCode.Return);
        Assert.True(Engine.quit);
    }
}
