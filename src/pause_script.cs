/*
 * Runs a pause menu that freezes time and audio, hides chosen objects, and lets two players move
 * through four screens with keyboard or gamepads. currentM selects the screen (1 main, 2 options,
 * 3 tutorial pages, 4 resolution list), and Up, Down, Left, Right, MakeSelection and Back each
 * branch on it. LateUpdate starts PauseGame. OnGUI reads input only while paused and turns each
 * press into one call through latch flags. UnPauseGame restores everything. Option changes go to a
 * settingsScript found by name and are saved when leaving the options screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(AudioSource))]
public class pause_script : MonoBehaviour
{
    /// <summary>
    /// Active screen: 1 main, 2 options, 3 tutorial, 4 resolution. Every input handler branches on
    /// it.
    /// </summary>
    public byte currentM;
    /// <summary>
    /// Main menu row, 0 to 3: resume, tutorial, options, quit. Up and Down wrap it.
    /// </summary>
    public byte MMSelection;
    /// <summary>
    /// Options row, 0 to 5: SFX volume, music volume, resolution, antialiasing, fullscreen toggle,
    /// back.
    /// </summary>
    public byte OMSelection;
    public byte ResSelection;
    public GameObject mainMenu;
    public GameObject optionsMenu;
    public GameObject resMenu;
    /// <summary>
    /// Rotation of the resolution list, from 0 to resolutions.Length. It decides which entry,
    /// Cancel or a resolution, sits in the highlighted row 1.
    /// </summary>
    public short resOffset;
    /// <summary>
    /// UpdateMMenu, UpdateOMenu and UpdateRMenu loop over fixed counts, so these arrays need at
    /// least 4, 6 and 8 entries.
    /// </summary>
    public MenuItemScript[] MMtxt;
    public MenuItemScript[] OMtxt;
    public MenuItemScript[] RMtxt;
    bool down1 = false;// using like onxbuttondown, but for non joysticks so ison and onkeydown combined
    bool up1 = false;
    bool down2 = false;
    bool up2 = false;
    bool left1 = false;
    bool right1 = false;
    bool left2 = false;
    bool right2 = false;
    bool A = false;
    bool B = false;
    /// <summary>
    /// Tutorial pages, shown one at a time by index currentTut. GoToTut needs at least one.
    /// </summary>
    public GameObject[] tutBoxes;
    public int currentTut;
    public Resolution[] resolutions;
    public GameObject[] toHide;
    /// <summary>
    /// Must be at least as long as toHide. It holds each object's active state from the moment of
    /// pausing.
    /// </summary>
    public bool[] wasActive;
    public bool paused;
    public settingsScript settings;
    public roundControllerScript roundCont;
    public AspectUtility aspectUt1;
    public AspectUtility aspectUt2;
    public AudioClip audioUp;
    public AudioClip audioDown;
    public AudioClip audioSelect;
    public AudioClip audioCancel;
    public InControl.InputDevice player1;
    public InControl.InputDevice player2;
    /// <summary>
    /// Kept in a field so OnDestroy can remove the same delegate instance that Start added.
    /// </summary>
    System.Action<InControl.InputDevice> devicesChanged;
    /// <summary>
    /// Latches the menu button like A and B, so one press closes the menu once.
    /// </summary>
    bool menuButton = false;
    public pause_script()
    {
        this.currentM = 1;
    }
    public virtual IEnumerator Start()
    {
        // The first two devices become player 1 and player 2. With none attached, only keyboard
        // input works.
        var devices = InControl.InputManager.Devices;
        if (devices.Count > 0)
        {
            this.player1 = devices[0];
            if (devices.Count > 1) this.player2 = devices[1];
        }
        // Any attach or detach reruns the assignment through UpdateDevicesPS.
        devicesChanged = device => StartCoroutine(this.UpdateDevicesPS());
        InControl.InputManager.OnDeviceAttached += devicesChanged;
        InControl.InputManager.OnDeviceDetached += devicesChanged;
        var settingsObject = GameObject.Find("!!!Settings");
        this.settings = settingsObject.GetComponent(typeof(settingsScript)) as settingsScript;
        // Time.timeScale carries over between scene loads in Unity, so this resets it to normal
        // speed.
        Time.timeScale = 1;
        this.resolutions = Screen.resolutions;
        mainMenu.SetActive(false);
        optionsMenu.SetActive(false);
        resMenu.SetActive(false);
        yield return new WaitForFixedUpdate();
        var antiAliasing = QualitySettings.antiAliasing;
        // Shows the current antialiasing level. Any value other than 0, 2, 4 or 8 is forced to 0,
        // so IncreaseAA and DecreaseAA start from one of their steps.
        if (antiAliasing == 0)
            OMtxt[3].SetText("ANTIALIASING: none");
        else if (antiAliasing == 2)
            OMtxt[3].SetText("ANTIALIASING: 2x");
        else if (antiAliasing == 4)
            OMtxt[3].SetText("ANTIALIASING: 4x");
        else if (antiAliasing == 8)
            OMtxt[3].SetText("ANTIALIASING: 8x");
        else
        {
            QualitySettings.antiAliasing = 0;
            OMtxt[3].SetText("ANTIALIASING: none");
        }
        SetSVolText();
        SetMVolText();
        // Lets this AudioSource play menu sounds while AudioListener.pause mutes everything else.
        audio.ignoreListenerPause = true;
    }
    public virtual void LateUpdate()
    {
        // Pauses only when not already paused. While paused, the menu button is handled in OnGUI
        // and Escape acts as Back.
        if (Input.GetKeyDown("escape") || InControl.InputManager.MenuWasPressed)
            if (!this.paused) StartCoroutine(PauseGame());
    }
    public virtual IEnumerator PauseGame()
    {
        // paused becomes true only after this frame's OnGUI has run, so the same Escape press is
        // not also taken as Back.
        yield return new WaitForEndOfFrame();
        Time.timeScale = 0f;
        AudioListener.pause = true;
        currentM = 1;
        DeactivateBullshit();
        EnterMain();
        paused = true;
        // UnPauseGame does not set canLaunch back; it sets roundCont.activateNextFrame instead.
        roundCont.canLaunch = false;
        audio.PlayOneShot(audioSelect);
    }
    public virtual IEnumerator UnPauseGame()
    {
        Time.timeScale = 1f;
        yield return new WaitForEndOfFrame();
        AudioListener.pause = false;
        currentM = 1;
        mainMenu.SetActive(false);
        optionsMenu.SetActive(false);
        resMenu.SetActive(false);
        // Hides every tutorial page, so none is still showing when the menu next opens.
        for (var i = 0; i < tutBoxes.Length; i++)
        {
            tutBoxes[i].SetActive(false);
        }
        // Each hidden object gets back the state recorded when the menu opened.
        ReactivateBullshit();
        paused = false;
        roundCont.activateNextFrame = true;
    }
    /// <summary>
    /// Reads timeScale, not paused. It turns true only after PauseGame passes its end-of-frame
    /// wait, and false as soon as UnPauseGame starts.
    /// </summary>
    public virtual bool IsPaused()
    {
        return Time.timeScale == 0;
    }
    /// <summary>
    /// OnGUI can run several times a frame, once per GUI event, and a stick held past 0.7 stays
    /// past it. Each input therefore has a latch: the action fires on the first call that sees the
    /// input and again only after a call sees it released. Player 1 (W, A, S, D) and player 2
    /// (arrow keys) have separate latches, so either can steer the menu.
    /// </summary>
    public virtual void OnGUI()
    {
        if (paused)
        {
            if (InControl.InputManager.MenuWasPressed)
            {
                // A held menu button unpauses only once.
                if (!this.menuButton)
                {
                    StartCoroutine(UnPauseGame());
                    audio.PlayOneShot(audioCancel);
                    this.menuButton = true;
                }
            }
            else
                this.menuButton = false;
            if (Input.GetButtonDown("Fire1") || Input.GetKeyDown(KeyCode.Return) || (player1 != null && player1.Action1.WasPressed) || (player2 != null && player2.Action1.WasPressed))
            {
                if (!this.A)
                {
                    MakeSelection();
                    this.A = true;
                }
            }
            else
                this.A = false;
            // Escape here means Back. On the main screen, Back unpauses.
            if (Input.GetKeyDown(KeyCode.Escape) || (player1 != null && player1.Action2.WasPressed) || (player2 != null && player2.Action2.WasPressed))
            {
                if (!this.B)
                {
                    Back();
                    this.B = true;
                }
            }
            else
                this.B = false;
            // && binds tighter than ||, so each null check guards only its own term, and the keys
            // still work with no pad attached.
            if (player1 != null && player1.LeftStickY.Value > 0.7f || player1 != null && player1.DPadUp.WasPressed || Input.GetKeyDown(KeyCode.W))
            {
                if (!this.up1)
                {
                    Up();
                    this.up1 = true;
                }
            }
            else
                this.up1 = false;
            if (player1 != null && player1.LeftStickY.Value < -0.7f || player1 != null && player1.DPadDown.WasPressed || Input.GetKeyDown(KeyCode.S))
            {
                if (!this.down1)
                {
                    Down();
                    this.down1 = true;
                }
            }
            else
                this.down1 = false;
            if (player2 != null && player2.LeftStickY.Value > 0.7f || player2 != null && player2.DPadUp.WasPressed || Input.GetKeyDown(KeyCode.UpArrow))
            {
                if (!this.up2)
                {
                    Up();
                    this.up2 = true;
                }
            }
            else
                this.up2 = false;
            if (player2 != null && player2.LeftStickY.Value < -0.7f || player2 != null && player2.DPadDown.WasPressed || Input.GetKeyDown(KeyCode.DownArrow))
            {
                if (!this.down2)
                {
                    Down();
                    this.down2 = true;
                }
            }
            else
                this.down2 = false;
            if (player1 != null && player1.LeftStickX.Value > 0.7f || player1 != null && player1.DPadRight.WasPressed || Input.GetKeyDown(KeyCode.D))
            {
                if (!this.right1)
                {
                    Right();
                    this.right1 = true;
                }
            }
            else
                this.right1 = false;
            if (player1 != null && player1.LeftStickX.Value < -0.7f || player1 != null && player1.DPadLeft.WasPressed || Input.GetKeyDown(KeyCode.A))
            {
                if (!this.left1)
                {
                    Left();
                    this.left1 = true;
                }
            }
            else
                this.left1 = false;
            if (player2 != null && player2.LeftStickX.Value > 0.7f || player2 != null && player2.DPadRight.WasPressed || Input.GetKeyDown(KeyCode.RightArrow))
            {
                if (!this.right2)
                {
                    Right();
                    this.right2 = true;
                }
            }
            else
                this.right2 = false;
            if (player2 != null && player2.LeftStickX.Value < -0.7f || player2 != null && player2.DPadLeft.WasPressed || Input.GetKeyDown(KeyCode.LeftArrow))
            {
                if (!this.left2)
                {
                    Left();
                    this.left2 = true;
                }
            }
            else
                this.left2 = false;
        }
    }
    /// <summary>
    /// Carries out the highlighted entry of the current screen. On the tutorial screen it turns the
    /// page.
    /// </summary>
    public virtual void MakeSelection()
    {
        if (this.currentM == 1)
        {
            if (MMSelection == 0)
            {
                StartCoroutine(UnPauseGame());
                audio.PlayOneShot(audioSelect);
            }
            else if (MMSelection == 1)
            {
                GoToTut();
                audio.PlayOneShot(audioSelect);
            }
            else if (MMSelection == 2)
            {
                GoToOptions();
                audio.PlayOneShot(audioSelect);
            }
            else if (MMSelection == 3)
                Application.Quit();
        }
        else if (this.currentM == 2)
        {
            if (OMSelection == 0)
            {
                // Selecting a volume row calls settings.EnterSVol or EnterMVol, then refreshes the
                // label.
                settings.EnterSVol();
                SetSVolText();
                audio.PlayOneShot(audioDown);
            }
            else if (OMSelection == 1)
            {
                settings.EnterMVol();
                SetMVolText();
                audio.PlayOneShot(audioDown);
            }
            else if (OMSelection == 2)
            {
                GoToRes();
                audio.PlayOneShot(audioSelect);
            }
            else if (OMSelection == 3)
            {
                IncreaseAA();
                audio.PlayOneShot(audioUp);
            }
            else if (OMSelection == 4)
                Screen.fullScreen = !Screen.fullScreen;
            else if (OMSelection == 5)
            {
                ReturnFromOptions();
                audio.PlayOneShot(audioCancel);
            }
        }
        else if (this.currentM == 3)
            NextTut();
        else if (this.currentM == 4)
        {
            // Row 1 shows Cancel when resOffset is 1. Otherwise it shows resolutions[0] at offset
            // 0, or resolutions[Length - resOffset + 1]. For example, with 5 resolutions and
            // offset 3 it picks index 3, the entry UpdateRMenu drew there.
            if (resOffset != 1)
            {
                audio.PlayOneShot(audioSelect);
                if (resOffset == 0)
                    StartCoroutine(SetRes(resolutions[0].width, resolutions[0].height));
                else
                    StartCoroutine(SetRes(resolutions[resolutions.Length - resOffset + 1].width, resolutions[resolutions.Length - resOffset + 1].height));
            }
            else
                audio.PlayOneShot(audioCancel);
            // Confirm or cancel, the resolution screen always returns to options.
            ReturnFromRes();
        }
    }
    public virtual void Back()
    {
        if (this.currentM == 1)
        {
            StartCoroutine(UnPauseGame());
            audio.PlayOneShot(audioSelect);
        }
        else if (this.currentM == 2)
        {
            ReturnFromOptions();
            audio.PlayOneShot(audioCancel);
        }
        else if (this.currentM == 3)
        {
            // Back turns to the previous page. On the first page it hides that page and returns to
            // the main menu.
            if (currentTut != 0)
                PrevTut();
            else
            {
                tutBoxes[currentTut].SetActive(false);
                ReturnFromTut();
                audio.PlayOneShot(audioCancel);
            }
        }
        else if (this.currentM == 4)
        {
            ReturnFromRes();
            audio.PlayOneShot(audioCancel);
        }
    }
    /// <summary>
    /// MMSelection is not reset, so the highlight returns to the row used last time.
    /// </summary>
    public virtual void EnterMain()
    {
        mainMenu.SetActive(true);
        currentM = 1;
        UpdateMMenu();
    }
    public virtual void GoToOptions()
    {
        optionsMenu.SetActive(true);
        this.currentM = 2;
        UpdateOMenu();
        mainMenu.SetActive(false);
    }
    /// <summary>
    /// Offset 0 puts Cancel in row 0 and resolutions[0] in the highlighted row 1.
    /// </summary>
    public virtual void GoToRes()
    {
        resMenu.SetActive(true);
        this.currentM = 4;
        resOffset = 0;
        UpdateRMenu();
        optionsMenu.SetActive(false);
    }
    public virtual void GoToTut()
    {
        this.currentM = 3;
        currentTut = 0;
        // Pages open at the first one each time.
        tutBoxes[0].SetActive(true);
        mainMenu.SetActive(false);
    }
    /// <summary>
    /// Stepping past the last page returns to the main menu. The last page has already been hidden
    /// by then.
    /// </summary>
    public virtual void NextTut()
    {
        tutBoxes[currentTut].SetActive(false);
        currentTut++;
        if (currentTut < tutBoxes.Length)
        {
            tutBoxes[currentTut].SetActive(true);
            audio.PlayOneShot(audioUp);
        }
        else
        {
            ReturnFromTut();
            audio.PlayOneShot(audioSelect);
        }
    }
    /// <summary>
    /// Needs currentTut above 0. Back and Left check this before calling.
    /// </summary>
    public virtual void PrevTut()
    {
        audio.PlayOneShot(audioDown);
        tutBoxes[currentTut].SetActive(false);
        currentTut--;
        tutBoxes[currentTut].SetActive(true);
    }
    public virtual void ReturnFromOptions()
    {
        mainMenu.SetActive(true);
        this.currentM = 1;
        optionsMenu.SetActive(false);
        // This is the only place where settings are saved.
        settings.SaveSettings();
    }
    public virtual void ReturnFromTut()
    {
        mainMenu.SetActive(true);
        this.currentM = 1;
    }
    public virtual void ReturnFromRes()
    {
        optionsMenu.SetActive(true);
        this.currentM = 2;
        UpdateOMenu();
        resMenu.SetActive(false);
    }
    /// <summary>
    /// Highlights row MMSelection and clears the other three.
    /// </summary>
    public virtual void UpdateMMenu()
    {
        for (var i = 0; i < 4; i++)
        {
            if (i == MMSelection)
                MMtxt[i].Select();
            else
                MMtxt[i].Unselect();
        }
    }
    public virtual void UpdateOMenu()
    {
        for (var i = 0; i < 6; i++)
        {
            if (i == OMSelection)
                OMtxt[i].Select();
            else
                OMtxt[i].Unselect();
        }
    }
    /// <summary>
    /// Draws the Cancel entry plus every resolution as a ring rotated by resOffset over 8 rows.
    /// Cancel sits in row resOffset. Rows after it show the list from index 0, up to row
    /// resolutions.Length. Rows before it show the tail of the list. For example, with 5
    /// resolutions and offset 3: rows 0 to 5 show indices 2, 3, 4, Cancel, 0, 1, and rows 6 and 7
    /// are blank.
    /// </summary>
    public virtual void UpdateRMenu()
    {
        for (var i = 0; i < 8; i++)
        {
            if (i == resOffset)
                RMtxt[i].SetText("Cancel");
            else if (i > resOffset && i <= resolutions.Length)
                RMtxt[i].SetText(string.Empty + resolutions[i - (resOffset + 1)].width + " x " + resolutions[i - (resOffset + 1)].height);
            else if (i < resOffset)
                RMtxt[i].SetText(string.Empty + resolutions[resolutions.Length - resOffset + i].width + " x " + resolutions[resolutions.Length - resOffset + i].height);
            else
                RMtxt[i].SetText(string.Empty);
            // Row 1 stays highlighted while the ring turns under it.
            if (i == 1)
                RMtxt[i].Select();
            else
                RMtxt[i].Unselect();
        }
    }
    /// <summary>
    /// Main and options rows move up and wrap. Zero is checked before decrementing so the byte does
    /// not underflow. On the resolution screen resOffset grows, wrapping from resolutions.Length to
    /// 0.
    /// </summary>
    public virtual void Up()
    {
        if (this.currentM == 1)
        {
            if (MMSelection == 0)
                MMSelection = 3;
            else
                MMSelection--;
            UpdateMMenu();
            audio.PlayOneShot(audioUp);
        }
        else if (this.currentM == 2)
        {
            if (OMSelection == 0)
                OMSelection = 5;
            else
                OMSelection--;
            UpdateOMenu();
            audio.PlayOneShot(audioUp);
        }
        else if (this.currentM == 4)
        {
            resOffset++;
            if (resOffset > resolutions.Length)
                resOffset = 0;
            UpdateRMenu();
            audio.PlayOneShot(audioUp);
        }
    }
    /// <summary>
    /// The reverse of Up. resOffset is a short, so it can reach -1 briefly before wrapping to
    /// resolutions.Length.
    /// </summary>
    public virtual void Down()
    {
        if (this.currentM == 1)
        {
            MMSelection++;
            if (MMSelection > 3)
                MMSelection = 0;
            UpdateMMenu();
            audio.PlayOneShot(audioDown);
        }
        else if (this.currentM == 2)
        {
            OMSelection++;
            if (OMSelection > 5)
                OMSelection = 0;
            UpdateOMenu();
            audio.PlayOneShot(audioDown);
        }
        else if (this.currentM == 4)
        {
            resOffset--;
            if (resOffset < 0)
                resOffset = (short)resolutions.Length;
            UpdateRMenu();
            audio.PlayOneShot(audioDown);
        }
    }
    /// <summary>
    /// On the tutorial screen it turns back unless already on the first page. On options, rows 0, 1
    /// and 3 step down their value and other rows ignore it.
    /// </summary>
    public virtual void Left()
    {
        if (this.currentM == 3 && currentTut != 0)
            PrevTut();
        else if (this.currentM == 2)
        {
            if (OMSelection == 0)
            {
                settings.LowerSVol();
                SetSVolText();
                audio.PlayOneShot(audioDown);
            }
            else if (OMSelection == 1)
            {
                settings.LowerMVol();
                SetMVolText();
                audio.PlayOneShot(audioDown);
            }
            else if (OMSelection == 3)
            {
                DecreaseAA();
                audio.PlayOneShot(audioDown);
            }
        }
    }
    /// <summary>
    /// On the tutorial screen it turns the page, which leaves the tutorial after the last page.
    /// </summary>
    public virtual void Right()
    {
        if (this.currentM == 3)
            NextTut();
        else if (this.currentM == 2)
        {
            if (OMSelection == 0)
            {
                settings.RaiseSVol();
                SetSVolText();
                audio.PlayOneShot(audioUp);
            }
            else if (OMSelection == 1)
            {
                settings.RaiseMVol();
                SetMVolText();
                audio.PlayOneShot(audioUp);
            }
            else if (OMSelection == 3)
            {
                IncreaseAA();
                audio.PlayOneShot(audioUp);
            }
        }
    }
    /// <summary>
    /// Cycles 0, 2, 4, 8, then back to 0, and updates the options label.
    /// </summary>
    public virtual void IncreaseAA()
    {
        var antiAliasing = QualitySettings.antiAliasing;
        if (antiAliasing == 0)
        {
            QualitySettings.antiAliasing = 2;
            OMtxt[3].SetText("ANTIALIASING: 2x");
        }
        else if (antiAliasing == 2)
        {
            QualitySettings.antiAliasing = 4;
            OMtxt[3].SetText("ANTIALIASING: 4x");
        }
        else if (antiAliasing == 4)
        {
            QualitySettings.antiAliasing = 8;
            OMtxt[3].SetText("ANTIALIASING: 8x");
        }
        else if (antiAliasing == 8)
        {
            QualitySettings.antiAliasing = 0;
            OMtxt[3].SetText("ANTIALIASING: none");
        }
        else
        {
            QualitySettings.antiAliasing = 0;
            OMtxt[3].SetText("ANTIALIASING: none");
        }
    }
    /// <summary>
    /// Cycles the other way: 0 goes to 8, then 4, 2, 0.
    /// </summary>
    public virtual void DecreaseAA()
    {
        var antiAliasing = QualitySettings.antiAliasing;
        if (antiAliasing == 0)
        {
            QualitySettings.antiAliasing = 8;
            OMtxt[3].SetText("ANTIALIASING: 8x");
        }
        else if (antiAliasing == 2)
        {
            QualitySettings.antiAliasing = 0;
            OMtxt[3].SetText("ANTIALIASING: none");
        }
        else if (antiAliasing == 4)
        {
            QualitySettings.antiAliasing = 2;
            OMtxt[3].SetText("ANTIALIASING: 2x");
        }
        else if (antiAliasing == 8)
        {
            QualitySettings.antiAliasing = 4;
            OMtxt[3].SetText("ANTIALIASING: 4x");
        }
        else
        {
            QualitySettings.antiAliasing = 0;
            OMtxt[3].SetText("ANTIALIASING: none");
        }
    }
    public virtual void SetSVolText()
    {
        // Shows the volume as a rounded percentage; for example, 0.347 becomes 35%.
        OMtxt[0].SetText("SFX vol:" + Mathf.Round(settings.sVol * 100) + "%");
    }
    public virtual void SetMVolText()
    {
        OMtxt[1].SetText("MUSIC vol:" + Mathf.Round(settings.mVol * 100) + "%");
    }
    /// <summary>
    /// Keeps the current fullscreen mode and waits one frame before calling
    /// AspectUtility.SetCamera.
    /// </summary>
    public virtual IEnumerator SetRes(int x, int y)
    {
        Screen.SetResolution(x, y, Screen.fullScreen);
        yield return null;
        AspectUtility.SetCamera();
        AspectUtility.SetCamera();
    }
    public virtual void DeactivateBullshit()
    {
        for (var i = 0; i < toHide.Length; i++)
        {
            wasActive[i] = toHide[i].activeSelf;
            toHide[i].SetActive(false);
        }
    }
    public virtual void ReactivateBullshit()
    {
        for (var i = 0; i < toHide.Length; i++)
        {
            if (wasActive[i])
                toHide[i].SetActive(true);
            else
                toHide[i].SetActive(false);
        }
    }
    /// <summary>
    /// Waits one frame, then reassigns players from the device list. Both are cleared first, so a
    /// detached pad is not kept.
    /// </summary>
    public virtual IEnumerator UpdateDevicesPS()
    {
        yield return null;
        var devices = InControl.InputManager.Devices;
        this.player1 = null;
        this.player2 = null;
        if (devices.Count > 0)
        {
            this.player1 = devices[0];
            if (devices.Count > 1) this.player2 = devices[1];
        }
    }
    /// <summary>
    /// Removes the handlers from InputManager's events so they stop starting coroutines on this
    /// destroyed object.
    /// </summary>
    public virtual void OnDestroy()
    {
        InControl.InputManager.OnDeviceAttached -= devicesChanged;
        InControl.InputManager.OnDeviceDetached -= devicesChanged;
    }
}
