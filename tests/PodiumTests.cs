/*
 * Checks the end-of-match podium in the arena and the accessories won there. The first test wins a
 * one-point match for player 1 and follows the timed sequence: podium camera and night lighting,
 * one random award stored on Launcher1, cheer balloons, then day again with a reset bar and a next
 * sumo dressed from those stacks. The second fills Launcher1's stacks by hand and checks where
 * each accessory sits on the next sumo. The third spawns 400 cheer balloons and checks their
 * random text, tilt and spin.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Arena;

public class PodiumTests
{
    public PodiumTests()
    {
        Play.Fresh();
        Play.Load(2);
        Play.Run(1.2f);
    }

    static launcherScript Launcher1 => GameObject.Find("Launcher1").GetComponent<launcherScript>();

    [Fact]
    public void MatchWinShowsTheNightPodiumAwardsAnAccessoryCheersAndStartsAfresh()
    {
        var podium = Play.One<podiumScript>();
        // With currentScore at 1, Sumo(false) touching the collider named bottom ends the match as
        // "P1 Wins".
        Round.currentScore = 1;
        Play.Run(0.1f, KeyCode.LeftControl);
        Physics.Contact(Sumo(false).collider, Col("bottom"));
        Settle();
        Play.Run(0.1f);
        Assert.Equal("P1 Wins", Ko);
        Play.Run(1.5f);
        Assert.True(podium.podiumCam.activeSelf && !podium.mainCam.activeSelf);
        Assert.Equal((0.2f, podium.skyboxNight), (podium.mainLight.intensity, RenderSettings.skybox));
        // Night lighting: the light at 0.2, the night skybox and this bluish ambient colour.
        Assert.Equal(new Color(0.254902f, 0.227452f, 0.670588f, 1f), RenderSettings.ambientLight);
        Play.Run(1);
        Assert.Contains(podium.accessorizer.whatYouWon.text, new[] { "a hat!", "cool new shades!", "a watch!", "a sexy spray tan!", "an icy chain!", "hair!" });
        var l = Launcher1;
        // Exactly one award: the stacks and hairLevel count their items, and the tan counts once
        // skinColor reaches 0.25.
        Assert.Equal(1, l.hats.length + l.glasses.length + l.watches.length + l.chains.length + l.hairLevel + (l.skinColor >= 0.25f ? 1 : 0));
        Play.Run(0.6f);
        // The podium model wears the award as one child, except the tan, which adds no child.
        Assert.True(podium.modelSumo.transform.childCount == 1 || l.skinColor >= 0.25f);
        Play.Run(0.7f);
        // The cheer balloon rises at a vertical speed of about 16.
        Assert.InRange(Play.One<cheerBalloonScript>().rigidbody.velocity.y, 15.5f, 16.5f);
        Play.Run(2.3f);
        Assert.True(podium.mainCam.activeSelf && !podium.podiumCam.activeSelf);
        Assert.Equal(podium.skyboxDay, RenderSettings.skybox);
        Assert.Empty(Object.FindObjectsOfType(typeof(cheerBalloonScript)));
        Assert.Equal(0, Round.P1bar.localScale.x);
        Play.Run(0.1f, KeyCode.LeftControl);
        // The next sumo for player 1 carries one child per stacked accessory and per hair level;
        // the tan adds none.
        Assert.Equal(l.hats.length + l.glasses.length + l.watches.length + l.chains.length + l.hairLevel, Sumo(true).transform.childCount);
    }

    [Fact]
    public void WinnersSumosWearStackedHatsHairGlassesWatchesChainsAndTan()
    {
        var l = Launcher1;
        l.hats.Push(l.availableHats[0]);
        l.hats.Push(l.availableHats[1]);
        l.hairLevel = 3;
        l.hairMat = l.availableHairMats[1];
        l.glasses.Push(Color.white);
        l.glasses.Push(new Color(1, 0, 0));
        // Mathf.Round(0.9f) pushes 1, and the clone expected for it is watch2(Clone).
        l.watches.Push(Mathf.Round(0.9f));
        l.chains.Push(l.availableChains[0]);
        l.chainMats.Push(l.availableChainMats[2]);
        l.skinColor = 0.25f;
        Play.Run(0.1f, KeyCode.LeftControl);
        var sumo = Sumo(true);
        Transform Child(string name, int n = 0) => sumo.transform.Cast<Transform>().Where(t => t.name.StartsWith(name)).ElementAt(n);
        // Stacked hats rise by 1.58 − 1.36 = 0.22 per hat.
        Assert.Equal((1.36f, 1.58f), (Child("hat").localPosition.y, Child("hat", 1).localPosition.y));
        Assert.Equal(l.hairMat, Child("hair").GetComponent<Renderer>().sharedMaterial);
        // Positions are compared through Vector3.ToString at two decimals.
        Assert.Equal("(-0.10, 0.03, 0.00)", Child("glasses", 1).localPosition.ToString());
        Assert.Equal(new Color(1, 0, 0), Child("glasses", 1).GetComponent<Renderer>().material.color);
        Assert.Equal("watch2(Clone)", Child("watch").name);
        Assert.Equal("(-0.43, 0.41, 0.02)", Child("chain").localPosition.ToString());
        Assert.Equal(l.availableChainMats[2], Child("chain").GetComponent<Renderer>().sharedMaterial);
        // A skinColor of 0.25 is expected to tint the body to (1, 0.75, 0.5).
        Assert.Equal(new Color(1, 0.75f, 0.5f), sumo.GetComponent<Renderer>().material.color);
    }

    [Fact]
    public void CheerBalloonsShowACheerTiltAndOneInFourSpin()
    {
        var prefab = Play.One<podiumScript>().cheerGuyObj;
        var balloons = Enumerable.Range(0, 400).Select(i => ((Transform)Object.Instantiate(prefab, Vector3.zero, Quaternion.identity)).GetComponent<cheerBalloonScript>()).ToList();
        Play.Run(0.1f);
        Assert.All(balloons, b => Assert.NotEqual("", b.txt.text));
        var alternative = balloons.Where(b => b.guyRenderer.sprite == b.obama).Select(b => b.txt.text).Distinct().ToList();
        // Balloons with the alternative sprite show only the four lines listed below.
        Assert.InRange(alternative.Count, 1, 4);
        Assert.All(alternative, t => Assert.Contains(t, new[] { "God bless\nthe USA!", "This nation\nsalutes you!", "Yes\nwe can!", "Change has\ncome to\nAmerica!" }));
        Assert.Contains(balloons, b => b.guy.eulerAngles.z > 1 && b.guy.eulerAngles.z < 359);
        // One in four of 400 is 100; the band from 60 to 140 leaves room for chance.
        Assert.InRange(balloons.Count(b => b.rotSpeed != 0), 60, 140);
    }
}
