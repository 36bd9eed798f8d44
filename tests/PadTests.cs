/*
 * Drives the menu and the arena with two InControl InputDevice pads. The constructor loads the
 * menu scene and then attaches both pads, and Dispose detaches them so no pad carries into the
 * next test. Push holds a control at a value for a while, sets it back to 0 and runs 0.1 s more,
 * so repeated pushes of one control count as separate presses. The tests check that either pad
 * steers the menus, that each pad aims its own cannon, and that pads survive unplugging and scene
 * loads.
 */
using InControl;
using UnityEngine;
using Xunit;
using static Arena;

public class PadTests : System.IDisposable
{
    readonly InputDevice one = new InputDevice(), two = new InputDevice();

    /// <summary>The menu, with two pads attached.</summary>
    public PadTests()
    {
        Play.Fresh();
        Play.Load(1);
        Play.Run(0.1f);
        InputManager.AttachDevice(one);
        InputManager.AttachDevice(two);
    }

    public void Dispose()
    {
        InputManager.DetachDevice(one);
        InputManager.DetachDevice(two);
    }

    static void Push(InputControl control, float value = 1, float seconds = 0.1f)
    {
        control.Set(value);
        Play.Run(seconds);
        control.Set(0);
        Play.Run(0.1f);
    }

    [Fact]
    public void PadsDriveTheMenusCannonsFireAndPause()
    {
        var menu = Play.One<MenuScript>();
        Push(one.MenuButton);
        Assert.Equal(1, menu.currentM);
        Play.Run(0.9f);
        // Pad one's menu button has entered the main menu (currentM 1); pad two's stick then moves
        // the highlight to row 1.
        Push(two.LeftStickY, -1, 0.5f);
        Assert.Equal(1, menu.MMSelection);
        Push(one.DPadDown);
        Push(one.Action1);
        Play.Run(0.9f);
        // DPadDown reaches OPTIONS and Action1 opens it as menu 2; pad two's Action2 then backs
        // out to menu 1.
        Assert.Equal(2, menu.currentM);
        Push(two.Action2);
        Play.Run(0.9f);
        Assert.Equal(1, menu.currentM);

        Play.Load(2);
        Play.Run(1.2f);
        var arrow1 = Play.One<arrowScript1>();
        var arrow2 = Play.One<arrowScript2>();
        float z1 = arrow1.transform.rotation.z, z2 = arrow2.transform.rotation.z, power = arrow1.power;
        // Pad two's d-pad and pad one's stick turn the two arrows opposite ways. Half a second of
        // full stick Y is expected to add 3 × 0.5 = 1.5 power, checked to one decimal.
        Push(two.DPadLeft, 1, 0.5f);
        Push(one.LeftStickX, 0.5f, 0.5f);
        Push(one.LeftStickY, 1, 0.5f);
        Assert.True(arrow2.transform.rotation.z > z2 && arrow1.transform.rotation.z < z1);
        Assert.Equal(power + 3 * 0.5f, arrow1.power, 1);
        Push(one.MenuButton);
        // Either pad toggles pause, and pad two's Action3 leaves two objects tagged sumo.
        Assert.True(Play.One<pause_script>().paused);
        Push(two.MenuButton);
        Assert.False(Play.One<pause_script>().paused);
        Push(two.Action3);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("sumo").Length);
    }

    [Fact]
    public void AHeldStickStepsOnceAndPadsOutliveUnpluggingAndSceneLoads()
    {
        var menu = Play.One<MenuScript>();
        Push(one.MenuButton);
        Play.Run(0.9f);
        Push(one.DPadDown);
        Push(one.Action1);
        Play.Run(1);
        // A stick held right for a second turns one tutorial page, not one each time input is let in.
        Push(one.LeftStickX, 1, 1);
        Assert.Equal((3, 1), (menu.currentM, menu.currentTut));
        Push(one.Action2, 1, 0.3f);
        Push(one.Action2);
        Play.Run(0.9f);

        // With the first pad unplugged the second is player 1 alone, so a push moves one row.
        InputManager.DetachDevice(one);
        Play.Run(0.1f);
        Push(two.LeftStickY, -1);
        // Backing out of the tutorial leaves the highlight on row 1, so one push down lands on row
        // 2.
        Assert.Equal(2, menu.MMSelection);
        Push(two.DPadUp);
        Push(two.DPadUp);
        Push(two.Action1);
        Play.Run(3);
        Assert.Equal(2, Application.loadedLevel);
        // The menu and then the arena are gone: plugging in reaches only the live scripts.
        InputManager.AttachDevice(one);
        Engine.LoadLevel(2);
        Play.Run(1.2f);
        InputManager.DetachDevice(one);
        InputManager.AttachDevice(one);
        Play.Run(0.1f);
        // After the reload, unplugging and replugging pad one gives that pad to arrowScript2.
        Assert.Equal(one, Play.One<arrowScript2>().player);
    }
}
