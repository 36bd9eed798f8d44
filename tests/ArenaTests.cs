/*
 * These are xUnit tests of the arena that use Arena's Play, Round, Sumo, Col, Settle and Ko. Each
 * test advances time with Play.Run while holding the given keys. Physics.Contact injects
 * collisions by hand. The tests then check transforms, rigidbody constraints, tagged object
 * counts, the score bars and the Ko text.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Arena;

/// <summary>The arena's jobs; contacts come from the stand-in's contact call, as physics would report them.</summary>
public class ArenaTests
{
    /// <summary>
    /// xUnit builds a new instance for each Fact, so every test starts from the same Play.Fresh,
    /// Play.Load(2) and 1.2 s run, and the counts and timings below assume that start.
    /// </summary>
    public ArenaTests()
    {
        Play.Fresh();
        Play.Load(2);
        Play.Run(1.2f);
    }

    /// <summary>
    /// Filtering by name prefix separates objects that share a tag, such as "piece" and
    /// "cannonPart" under "resetable", or the hit and break particles under "Untagged".
    /// </summary>
    static GameObject[] Tagged(string tag, string name) => GameObject.FindGameObjectsWithTag(tag).Where(g => g.name.StartsWith(name)).ToArray();

    [Fact]
    public void CannonsAimAndSetPowerWithinLimitsAndLaunchGuideCubes()
    {
        var one = Play.One<arrowScript1>();
        var two = Play.One<arrowScript2>();
        // While these keys are held, cannon one's gear and steam sounds play and its first steam
        // emitter emits.
        Play.Run(0.5f, KeyCode.D, KeyCode.W, KeyCode.LeftArrow, KeyCode.DownArrow);
        Assert.True(one.gearSound.isPlaying && one.steamSound.isPlaying && one.steam[0].emit);
        // After 20 s the rotations and powers have reached their limits. Quaternion z =
        // sin(angle/2), so ±0.7 is roughly ±89° and ±0.1 is about ±11.5°.
        Play.Run(20, KeyCode.D, KeyCode.W, KeyCode.LeftArrow, KeyCode.DownArrow);
        Assert.Equal(-0.7f, one.transform.rotation.z, 1);
        Assert.Equal(0.7f, two.transform.rotation.z, 1);
        Assert.Equal((35f, 5f), (one.power, two.power));
        Play.Run(20, KeyCode.A, KeyCode.RightArrow);
        Assert.Equal(-0.1f, one.transform.rotation.z, 1);
        Assert.Equal(0.1f, two.transform.rotation.z, 1);
        // With no key held, the gear sound and the steam emission stop within 0.1 s.
        Play.Run(0.1f);
        Assert.False(one.gearSound.isPlaying || one.steam[0].emit);
        // The test takes the last guide cube left of x = 0 as cannon one's newest cube. Its
        // velocity must equal Launcher1's up direction scaled by power 35.
        var cube = GameObject.FindGameObjectsWithTag("guideCube").Last(g => g.transform.position.x < 0).rigidbody;
        Assert.Equal(GameObject.Find("Launcher1").transform.TransformDirection(Vector3.up * 35).ToString(), cube.velocity.ToString());
        int before = GameObject.FindGameObjectsWithTag("guideCube").Length;
        Play.Run(1);
        // About ten cubes per second. The 9 to 11 range tolerates frame timing.
        Assert.InRange(GameObject.FindGameObjectsWithTag("guideCube").Length - before, 9, 11);
        // A LeftControl tap launches the round, and within 3.5 s every guide cube is gone.
        Play.Run(0.1f, KeyCode.LeftControl);
        Play.Run(3.5f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("guideCube"));
    }

    [Fact]
    public void RoundFiresBothSumosScoresTheStandingPlayerAndResets()
    {
        // Without a launch, the score reaches 1 and both hands are shown.
        Play.Run(7.7f);
        Assert.Equal(1, Round.currentScore);
        Assert.True(Round.hand1.activeSelf && Round.hand2.activeSelf);
        // A score of 0.5 makes the bar widths easy to trace: P1bar is 0.5 × 12.2 = 6.1 wide and
        // P2bar is 0.
        Round.currentScore = 0.5f;
        Play.Run(0.1f, KeyCode.LeftControl);
        var launcher = GameObject.Find("Launcher1").transform;
        Assert.Equal(launcher.TransformDirection(Vector3.up * Play.One<arrowScript1>().power).ToString(), Sumo(true).velocity.ToString());
        // Player two's sumo touching "bottom" gives a single KO, credited to player one.
        Physics.Contact(Sumo(false).collider, Col("bottom"));
        Settle();
        Play.Run(0.1f);
        Assert.Equal("KO", Ko);
        Assert.Equal(0.5f, Round.P1bar.localScale.x / 12.2f, 2);
        Assert.Equal(0, Round.P2bar.localScale.x);
        Play.Run(1.5f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("sumo"));
        // After the reset, the marker sits at 1.75 − 3.49 × 0.5 = 0.005, checked to one decimal.
        Assert.Equal(1.75f - 3.49f * 0.5f, Round.P1marker.localPosition.x, 1);
        Assert.InRange(Round.currentScore, 0.001f, 0.05f);
    }

    [Fact]
    public void RoundEndsAsDoubleKoOnTheContactCountdownOrAsStalemateAfterEightSeconds()
    {
        Play.Run(0.1f, KeyCode.LeftControl);
        // Both sumos hitting killing surfaces in the same step gives "Double KO" rather than a
        // win.
        Physics.Contact(Sumo(true).collider, Col("spikes"));
        Physics.Contact(Sumo(false).collider, Col("sideLeft"));
        Play.Run(0.1f);
        Assert.Equal("Double KO", Ko);
        Play.Run(1.5f);
        Play.Run(0.1f, KeyCode.LeftControl);
        // Touching "sun" starts a countdown. The Ko text is still empty 2 s later and reads "KO"
        // by 2.3 s.
        Physics.Contact(Sumo(true).collider, Col("sun"));
        Play.Run(2);
        Assert.Equal("", Ko);
        Play.Run(0.3f);
        Assert.Equal("KO", Ko);
        Play.Run(1.5f);
        Play.Run(0.1f, KeyCode.LeftControl);
        // With no contact, the Ko text reads "Stalemate" between 7.9 and 8.1 s after the launch.
        Play.Run(7.9f);
        Assert.Equal("", Ko);
        Play.Run(0.2f);
        Assert.Equal("Stalemate", Ko);
    }

    [Fact]
    public void SumoContactsReturnFromTopRideThePlatformStopOnSpikesAndShedAccessories()
    {
        // Pushing the first available hat onto Launcher1's hats Array before firing makes sumo one
        // carry an accessory.
        GameObject.Find("Launcher1").GetComponent<launcherScript>().hats.Push(GameObject.Find("Launcher1").GetComponent<launcherScript>().availableHats[0]);
        Play.Run(0.1f, KeyCode.LeftControl);
        Play.Run(0.1f);
        var p1 = Sumo(true);
        var top = GameObject.Find("platformTop").transform;
        // A Stay contact with platformTop parents the sumo to it so it rides along. An Exit
        // contact clears the parent.
        Physics.Contact(p1.collider, top.collider, "Stay");
        Assert.Equal(top, p1.transform.parent);
        Physics.Contact(p1.collider, top.collider, "Exit");
        Assert.Null(p1.transform.parent);
        var hat = p1.GetComponentsInChildren(typeof(accessoryScript))[0];
        // A sumo-on-sumo hit detaches the hat, gives it the sumo's velocity and z-position and
        // x/y-rotation locks, and leaves two hitParticles objects.
        Physics.Contact(p1.collider, Sumo(false).collider);
        Assert.Null(hat.transform.parent);
        Assert.Equal(p1.velocity.ToString(), hat.rigidbody.velocity.ToString());
        Assert.Equal(RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY, hat.rigidbody.constraints);
        Assert.Equal(2, Tagged("Untagged", "hitParticles").Length);
        // Touching "top" sends the sumo back to (0, 55, 534.47), falling at 5.
        Physics.Contact(p1.collider, Col("top"));
        Assert.Equal(("(0.00, 55.00, 534.47)", "(0.00, -5.00, 0.00)"), (p1.position.ToString(), p1.velocity.ToString()));
        // Spikes leave only y movement free. The second collider found under "bottom" freezes
        // everything.
        Physics.Contact(p1.collider, Col("spikes"));
        Assert.Equal(RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation, p1.constraints);
        Physics.Contact(Sumo(false).collider, (Collider)Col("bottom").GetComponentsInChildren(typeof(Collider))[1]);
        Assert.Equal(RigidbodyConstraints.FreezeAll, Sumo(false).constraints);
        Play.Run(0.1f);
        Assert.Equal("Double KO", Ko);
        Play.Run(1.5f);
        // The hat does not survive the 1.5 s reset.
        Assert.True(hat == null);
    }

    [Fact]
    public void PlatformBreaksIntoPiecesThatStopAndGoAtTheNextRoundBendsTowardsTheHitAndSlides()
    {
        var plat = Round.plat;
        // With willBreak set, the first platformTop contact drops the platform to y = −40. It
        // leaves two pieces and at least one cannon part.
        plat.willBreak = true;
        Play.Run(0.1f, KeyCode.LeftControl);
        Physics.Contact(Sumo(true).collider, GameObject.Find("platformTop").collider);
        Assert.Equal(-40, plat.transform.position.y);
        var pieces = Tagged("resetable", "piece");
        Assert.Equal(2, pieces.Length);
        // Pieces stop on spikes and on bottom exactly as sumos do.
        Physics.Contact(pieces[0].collider, Col("spikes"));
        Physics.Contact(pieces[1].collider, (Collider)Col("bottom").GetComponentsInChildren(typeof(Collider))[1]);
        Assert.Equal((RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation, RigidbodyConstraints.FreezeAll),
            (pieces[0].rigidbody.constraints, pieces[1].rigidbody.constraints));
        Assert.NotEmpty(Tagged("resetable", "cannonPart"));
        Settle();
        // After the reset, the pieces and cannon parts are gone and the platform has left y = −40.
        Play.Run(1.6f);
        Assert.Empty(Tagged("resetable", "piece").Concat(Tagged("resetable", "cannonPart")));
        Assert.NotEqual(-40, plat.transform.position.y);

        plat.willBreak = false;
        plat.willBend = true;
        plat.slideX = 0;
        Play.Run(0.1f, KeyCode.LeftControl);
        // The sumo is placed 1 unit left of the platform so the bend has a side. The platform's
        // rotation then equals bendAmt and one breakParticles appears.
        Sumo(true).transform.position = plat.transform.position + new Vector3(-1, 0, 0);
        Physics.Contact(Sumo(true).collider, GameObject.Find("platformTop").collider);
        Play.Run(0.1f);
        Assert.Equal(1, plat.isBending);
        Assert.Equal(plat.bendAmt.ToString(), plat.transform.rotation.ToString());
        Assert.Single(Tagged("Untagged", "breakParticles"));
        Settle();
        Play.Run(1.6f);

        plat.willBend = false;
        // With slideX = 2, the platform ends exactly 2 units right within 0.6 s of the launch.
        plat.slideX = 2;
        float x = plat.transform.position.x;
        Play.Run(0.1f, KeyCode.LeftControl);
        Play.Run(0.5f);
        Assert.Equal(x + 2, plat.transform.position.x, 3);
    }

    [Fact]
    public void GuideCubesShrinkOnContactAndVanishOnBoundsAndSceneryRuns()
    {
        Play.Run(0.5f);
        var cubes = GameObject.FindGameObjectsWithTag("guideCube");
        Physics.Contact(cubes[0].collider, GameObject.Find("platformTop").collider);
        Physics.Contact(cubes[1].collider, Col("bottom"));
        Physics.Contact(cubes[2].collider, Col("sideRight"));
        Physics.Contact(cubes[3].collider, Col("top"));
        Play.Run(0.5f);
        // A cube touching platformTop shrinks 0.3 per second: 1 − 0.3 × 0.5 = 0.85. Cubes touching
        // bottom, sideRight or top are destroyed.
        Assert.Equal(1 - 0.3f * 0.5f, cubes[0].transform.localScale.x, 2);
        Assert.True(cubes[1] == null && cubes[2] == null && cubes[3] == null);

        var cloud = GameObject.Find("cloud").transform;
        float z = cloud.position.z;
        Play.Run(1);
        // The cloud moves 1 unit per second along z.
        Assert.Equal(z + 1, cloud.position.z, 2);
        var crowd = GameObject.Find("crowd");
        crowd.SendMessage("PlayTheSound");
        Assert.Equal("crowd", crowd.audio.lastPlayed.name);
        // A breakParticles instance plays its own clip when created and is gone within 1.1 s.
        var particles = (GameObject)Object.Instantiate(Play.One<platformScript>().breakParticles, Vector3.zero, Quaternion.identity);
        Assert.Equal("breakParticles", particles.audio.lastPlayed.name);
        Play.Run(1.1f);
        Assert.True(particles == null);
    }

    [Fact]
    public void FourWeakLaunchesGreyTheMeterWhichThenLaunchesByItselfAndRecovers()
    {
        var sprite = Round.scorebar.GetComponent<SpriteRenderer>();
        // These are four launches at the starting power, since no aim or power key is held.
        for (int i = 0; i < 4; i++)
        {
            Play.Run(0.1f, KeyCode.LeftControl);
            Settle();
            Play.Run(1.7f);
        }
        Assert.True(Round.noPrivGFX.activeSelf);
        Assert.Equal(Round.scorebarSprGrey, sprite.sprite);
        int rounds = 0;
        // While the grey meter shows, autoLaunchAmt stays between 0.5 and 0.8. LeftControl spawns
        // no sumo, yet both appear within 7 s. After 2 to 4 such rounds the normal sprite returns.
        while (Round.noPrivGFX.activeSelf)
        {
            Assert.InRange(Round.autoLaunchAmt, 0.5f, 0.8f);
            Play.Run(0.1f, KeyCode.LeftControl);
            Assert.Empty(GameObject.FindGameObjectsWithTag("sumo"));
            Play.Run(7);
            Assert.Equal(2, GameObject.FindGameObjectsWithTag("sumo").Length);
            Settle();
            Play.Run(1.7f);
            rounds++;
        }
        Assert.InRange(rounds, 2, 4);
        Assert.Equal(Round.scorebarSprNormal, sprite.sprite);
    }
}
