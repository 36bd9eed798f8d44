/*
 * Drives a title and menu screen with a small state machine in which currentM picks which of the
 * title, main, options, tutorial and resolution screens gets input. Update polls the keyboard,
 * Unity's input buttons and up to two InControl devices each frame, and turns them into calls to
 * MakeSelection, Back, Up, Down, Left and Right, all gated by canDoShit. Screen changes run as
 * coroutines that switch currentM at once, play menu and camera animations, clear canDoShit, and
 * set it again after a fixed wait, so input is ignored mid-transition. Settings changes go through
 * settingsScript and QualitySettings, and the labels in OMtxt are rewritten to match.
 */
using UnityEngine;
using System.Collections;
using InControl;

/// <summary>
/// Guarantees the AudioSource that the audio.PlayOneShot calls below use for menu sounds; music
/// plays through a separate source.
/// </summary>
[RequireComponent (typeof (AudioSource))]
public class MenuScript : MonoBehaviour {

	/// <summary>
	/// Screen state: 0 before the menu is entered, 1 main menu, 2 options, 3 tutorial, 4 resolution
	/// list. Each transition coroutine sets it before its first wait.
	/// </summary>
	public byte currentM = 0;
	/// <summary>
	/// Main menu row 0 to 3 (start, tutorial, options, quit); options row below runs 0 to 5. Up and
	/// Down wrap both around.
	/// </summary>
	public byte MMSelection = 0;
	public byte OMSelection = 0;

	// GameObjects
	public Animation cam;
	/// <summary>
	/// Input gate checked by every action in Update except entering the menu from the title.
	/// Transition coroutines clear it and set it again when their wait ends.
	/// </summary>
	public bool canDoShit = true;

	// Objects
	public GameObject fader;
	public GameObject mainMenu;
	public GameObject optionsMenu;
	public GameObject resMenu;
	/// <summary>
	/// In the resolution list, row 1 of RMtxt is the highlighted row and resOffset scrolls the list
	/// under it; values run 0 to resolutions.Length, and GoToRes resets it to 0.
	/// </summary>
	public short resOffset = 2;

	/// <summary>
	/// Labels for the three menus; the loops below index 4, 6 and 8 entries of them.
	/// </summary>
	public MenuItemScript[] MMtxt;
	public MenuItemScript[] OMtxt;
	public MenuItemScript[] RMtxt;

	private bool down1 = false; private bool up1 = false;
	private bool down2 = false; private bool up2 = false;

	private bool left1 = false; private bool right1 = false;
	private bool left2 = false; private bool right2 = false;

	public TutBoxScript[] tutBoxes;

	/// <summary>
	/// Index of the shown tutorial box; NextTut can push it to tutBoxes.Length on the way out, and
	/// GoToTut resets it to 0.
	/// </summary>
	public int currentTut = 0;

	public Resolution[] resolutions;
	
	// SCRIPTS!
	public settingsScript settings;
	public AspectUtility aspectUt;

	// Music
	public AudioSource music;
	public AudioClip audioUp;
	public AudioClip audioDown;
	public AudioClip audioSelect;
	public AudioClip audioCancel;
	public AudioClip audioWhoosh;

	//InControl shit
	public InputDevice player1;
	public InputDevice player2;
	/// <summary>
	/// Kept in a field so OnDestroy removes the same delegate instance that Start added.
	/// </summary>
	System.Action<InputDevice> devicesChanged;

	/// <summary>
	/// Assigns the first two connected devices to the players, finds the settings object, hides all
	/// three menus and subscribes to device changes, then waits for a fixed update before filling
	/// in the option labels.
	/// </summary>
	IEnumerator Start () {
		var inputDevices = InputManager.Devices;
		
		if (inputDevices.Count > 0) {
			player1 = inputDevices[0];
			
			if (inputDevices.Count > 1){
				player2 = inputDevices[1];
			}
		}
		
		// GameObject.Find returns null when no object has this name, so the settings object must
		// be in the scene when Start runs.
		GameObject settingsGO = GameObject.Find("!!!Settings");
		settings = settingsGO.GetComponent(typeof(settingsScript)) as settingsScript;
		resolutions = Screen.resolutions;
		mainMenu.SetActive(false);
		optionsMenu.SetActive(false);
		resMenu.SetActive(false);
		// The device argument is ignored; any attach or detach rescans the whole list.
		devicesChanged = (inputDevice) => StartCoroutine(UpdateDevicesMS());
		InputManager.OnDeviceAttached += devicesChanged;
		InputManager.OnDeviceDetached += devicesChanged;
		yield return new WaitForFixedUpdate();
		
		// Only 0, 2, 4 and 8 have labels; any other current value is forced to 0 so the label and
		// the setting agree.
		switch (QualitySettings.antiAliasing) {
		case 0:
			OMtxt[3].SetText("ANTIALIASING: none");
			break;
		case 2:
			OMtxt[3].SetText("ANTIALIASING: 2x");
			break;
		case 4:
			OMtxt[3].SetText("ANTIALIASING: 4x");
			break;
		case 8:
			OMtxt[3].SetText("ANTIALIASING: 8x");
			break;
		default:
			QualitySettings.antiAliasing = 0;
			OMtxt[3].SetText("ANTIALIASING: none");
			break;
		}
		
		SetSVolText();
		SetMVolText();
	}
	
	void Update () {
		if ((player1 != null && player1.Action1.WasPressed) || (player2 != null && player2.Action1.WasPressed) || Input.GetKeyDown(KeyCode.Return) || Input.GetButtonDown("Fire1")) {
			if (canDoShit) MakeSelection();
		}
		
		if ((player1 != null && player1.Action2.WasPressed) || (player2 != null && player2.Action2.WasPressed) || Input.GetKeyDown(KeyCode.Escape)) {
			if (canDoShit) Back();
		}
		
		// Pres A on title
		if ((player1 != null && player1.Action1.WasPressed) || (player2 != null && player2.Action1.WasPressed) || InputManager.MenuWasPressed || Input.anyKeyDown) {
			// MakeSelection in state 0 has already started EnterMenu, which sets currentM to 1
			// before its first yield, so pressing select on the title does not start EnterMenu
			// twice in one frame. Other keys reach the title only through this check, which
			// ignores canDoShit.
			if (currentM == 0) StartCoroutine(EnterMenu());
		}

		// Each flag latches one step per stick push. The step repeats only after the stick falls
		// back inside the 0.7 threshold, so holding the stick does not scroll every frame, nor
		// again when a transition that blocked input ends.
		if (player1 != null && player1.LeftStickY.Value > 0.7f) {
			if (!up1 && canDoShit) {
				Up();
				up1 = true;
			}
		} else up1 = false;

		if (player1 != null && player1.LeftStickY.Value < -0.7f) {
			if (!down1 && canDoShit) {
				Down();
				down1 = true;
			}
		} else down1 = false;

		if (player2 != null && player2.LeftStickY.Value > 0.7f) {
			if (!up2 && canDoShit) {
				Up();
				up2 = true;
			}
		} else up2 = false;

		if (player2 != null && player2.LeftStickY.Value < -0.7f) {
			if (!down2 && canDoShit) {
				Down();
				down2 = true;
			}
		} else down2 = false;

		// Keys and D-pad use GetKeyDown and WasPressed, which are true only in the frame of the
		// press, so they need no latch flags.
		if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow) || (player1 != null && player1.DPadDown.WasPressed) || (player2 != null && player2.DPadDown.WasPressed)) {
			if (canDoShit) Down();
		}
		
		if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow) || (player1 != null && player1.DPadUp.WasPressed) || (player2 != null && player2.DPadUp.WasPressed)) {
			if (canDoShit) Up();
		}

		if (player1 != null && player1.LeftStickX.Value > 0.7f) {
			if (!right1 && canDoShit) {
				Right();
				right1 = true;
			}
		} else right1 = false;

		if (player1 != null && player1.LeftStickX.Value < -0.7f) {
			if (!left1 && canDoShit) {
				Left();
				left1 = true;
			}
		} else left1 = false;

		if (player2 != null && player2.LeftStickX.Value > 0.7f) {
			if (!right2 && canDoShit) {
				Right();
				right2 = true;
			}
		} else right2 = false;

		if (player2 != null && player2.LeftStickX.Value < -0.7f) {
			if (!left2 && canDoShit) {
				Left();
				left2 = true;
			}
		} else left2 = false;

		if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow) || (player1 != null && player1.DPadLeft.WasPressed) || (player2 != null && player2.DPadLeft.WasPressed)) {
			if (canDoShit) Left();
		}
		
		if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow) || (player1 != null && player1.DPadRight.WasPressed) || (player2 != null && player2.DPadRight.WasPressed)) {
			if (canDoShit) Right();
		}
	}

	/// <summary>
	/// Acts on the highlighted row of the current screen; on the tutorial, select means next page.
	/// </summary>
	public void MakeSelection () {
		switch (currentM) {
		case 0:
			StartCoroutine(EnterMenu());
			audio.PlayOneShot(audioSelect);
			break;
		case 1:
			switch (MMSelection) {
			case 0:
				StartGame();
				audio.PlayOneShot(audioSelect);
				break;
			case 1:
				StartCoroutine(GoToTut());
				audio.PlayOneShot(audioSelect);
				break;
			case 2:
				StartCoroutine(GoToOptions());
				audio.PlayOneShot(audioSelect);
				break;
			case 3:
				Application.Quit();
				break;
			}
			break;
		case 2:
			switch (OMSelection) {
			case 0:
				// Selecting a volume row calls settings and then redraws that row's label from the
				// settings value.
				settings.EnterSVol();
				SetSVolText();
				audio.PlayOneShot(audioDown);
				break;
			case 1:
				settings.EnterMVol();
				SetMVolText();
				audio.PlayOneShot(audioDown);
				break;
			case 2:
				StartCoroutine(GoToRes());
				audio.PlayOneShot(audioSelect);
				break;
			case 3:
				IncreaseAA();
				audio.PlayOneShot(audioUp);
				break;
			case 4:
				// Toggles full screen without touching the resolution; SetRes later reads this
				// flag to keep the chosen mode.
				Screen.fullScreen = !Screen.fullScreen;
				audio.PlayOneShot(audioSelect);
				break;
			case 5:
				StartCoroutine(ReturnFromOptions());
				audio.PlayOneShot(audioCancel);
				break;
			}
			break;
		case 3:
			StartCoroutine(NextTut());
			break;
		case 4: //this madness is to determine which resolution is selected.
			// Row 1 holds the chosen entry: offset 1 is Cancel, offset 0 shows resolutions[0], and
			// any larger offset shows resolutions[Length - resOffset + 1]. Example with 5
			// resolutions and resOffset 3: index 5 - 3 + 1 = 3, the same entry UpdateRMenu put in
			// row 1. Both paths then return to options.
			if (resOffset != 1) {
				audio.PlayOneShot(audioSelect);
				if (resOffset == 0) {
					StartCoroutine(SetRes(resolutions[0].width, resolutions[0].height));
				} else {
					StartCoroutine(SetRes(resolutions[resolutions.Length - resOffset + 1].width, resolutions[resolutions.Length - resOffset + 1].height));
				}
			} else {
				audio.PlayOneShot(audioCancel);
			}
			StartCoroutine(ReturnFromRes());
			break;
		}
	}

	/// <summary>
	/// Runs on Escape or Action2; nothing happens on the title or the main menu.
	/// </summary>
	public void Back () {
		switch (currentM) {
		case 2:
			StartCoroutine(ReturnFromOptions());
			audio.PlayOneShot(audioCancel);
			break;
		case 3:
			// On the first tutorial box Back leaves the tutorial instead of paging back, so
			// currentTut never goes below 0.
			if (currentTut != 0) {
				StartCoroutine(PrevTut());
			} else {
				StartCoroutine(tutBoxes[currentTut].OutRev());
				StartCoroutine(ReturnFromTut());
				audio.PlayOneShot(audioCancel);
			}
			break;
		case 4:
			StartCoroutine(ReturnFromRes());
			audio.PlayOneShot(audioCancel);
			break;
		}
	}

	/// <summary>
	/// Animations start at once and canDoShit is restored after 0.85 seconds, as in the other
	/// transitions.
	/// </summary>
	public IEnumerator EnterMenu () {
		music.Play();
		mainMenu.SetActive(true);
		mainMenu.animation.Play("mm_in");
		canDoShit = false;
		cam.Play("title to main");
		currentM = 1;
		UpdateMMenu();
		yield return new WaitForSeconds(0.85f);
		canDoShit = true;
	}

	/// <summary>
	/// BroadcastMessage sends Fade to the fader and its children; currentM and canDoShit are left
	/// unchanged here.
	/// </summary>
	public void StartGame () {
		fader.BroadcastMessage("Fade");
		cam.Play("main start");
		music.Stop();
		audio.PlayOneShot(audioWhoosh);
	}

	public IEnumerator GoToOptions () {
		optionsMenu.SetActive(true);
		optionsMenu.animation.Play("om_in");
		canDoShit = false;
		mainMenu.animation.Play("mm_out");
		cam.Play("main to options");
		currentM = 2;
		UpdateOMenu();
		yield return new WaitForSeconds(0.85f);
		// The old menu is deactivated only after the wait, so its out animation can play.
		mainMenu.SetActive(false);
		canDoShit = true;
	}

	public IEnumerator GoToRes () {
		resMenu.SetActive(true);
		resMenu.animation.Play("rm_in");
		canDoShit = false;
		optionsMenu.animation.Play("om_out");
		cam.Play("options to res");
		currentM = 4;
		// Starts with row 1 on the first resolution.
		resOffset = 0;
		UpdateRMenu();
		yield return new WaitForSeconds(0.85f);
		optionsMenu.SetActive(false);
		canDoShit = true;
	}

	public IEnumerator GoToTut () {
		canDoShit = false;
		mainMenu.animation.Play("mm_out");
		cam.Play("main to tut");
		currentM = 3;
		// The first box comes in after 0.65 seconds and input returns 0.25 seconds later.
		yield return new WaitForSeconds(0.65f);
		currentTut = 0;
		tutBoxes[0].In();
		yield return new WaitForSeconds(0.25f);
		mainMenu.SetActive(false);
		canDoShit = true;
	}

	public IEnumerator NextTut () {
		StartCoroutine(tutBoxes[currentTut].Out());
		canDoShit = false;
		// After the last box currentTut equals tutBoxes.Length; it stays there until GoToTut sets
		// it to 0 again.
		currentTut++;
		if (currentTut < tutBoxes.Length) {
			tutBoxes[currentTut].In();
			audio.PlayOneShot(audioUp);
		} else {
			StartCoroutine(ReturnFromTut());
			audio.PlayOneShot(audioSelect);
			// ReturnFromTut lets input back in once its transition has finished.
			yield break;
		}
		yield return new WaitForSeconds(0.21f);
		canDoShit = true;
	}

	/// <summary>
	/// Callers start this only when currentTut is above 0, so the decrement stays in range.
	/// </summary>
	public IEnumerator PrevTut () {
		audio.PlayOneShot(audioDown);
		StartCoroutine(tutBoxes[currentTut].OutRev());
		canDoShit = false;
		currentTut--;
		tutBoxes[currentTut].InRev();
		yield return new WaitForSeconds(0.21f);
		canDoShit = true;
	}

	public IEnumerator ReturnFromOptions () {
		mainMenu.SetActive(true);
		mainMenu.animation.Play("mm_in");
		canDoShit = false;
		optionsMenu.animation.Play("om_out");
		cam.Play("options to main");
		currentM = 1;
		yield return new WaitForSeconds(0.85f);
		optionsMenu.SetActive(false);
		canDoShit = true;
		// Settings are saved only when leaving options for the main menu, after the transition;
		// returning from the resolution screen does not save.
		settings.SaveSettings();
	}

	public IEnumerator ReturnFromTut () {
		mainMenu.SetActive(true);
		mainMenu.animation.Play("mm_in");
		canDoShit = false;
		cam.Play("tut to main");
		currentM = 1;
		yield return new WaitForSeconds(0.85f);
		canDoShit = true;
	}

	public IEnumerator ReturnFromRes () {
		optionsMenu.SetActive(true);
		optionsMenu.animation.Play("om_in");
		canDoShit = false;
		resMenu.animation.Play("rm_out");
		cam.Play("res to options");
		currentM = 2;
		// Redraws the options highlight, which OMSelection kept while the resolution list was
		// shown.
		UpdateOMenu();
		yield return new WaitForSeconds(0.85f);
		resMenu.SetActive(false);
		canDoShit = true;
	}

	public void UpdateMMenu () {
		// One row gets Select and the rest get Unselect.
		for (byte i = 0; i < 4; i++) {
			if (i == MMSelection) {
				MMtxt[i].Select();
			} else {
				MMtxt[i].Unselect();
			}
		}
	}

	public void UpdateOMenu () {
		for (byte i2 = 0; i2 < 6; i2++) {
			if (i2 == OMSelection) {
				OMtxt[i2].Select();
			} else {
				OMtxt[i2].Unselect();
			}
		}
	}

	public void UpdateRMenu () {
		// Fills eight rows around the highlighted row 1: the row at resOffset says Cancel, rows
		// after it list resolutions from index 0, rows before it take the tail of the array, and
		// leftover rows are blank. Example with 5 resolutions and resOffset 2: rows 0 and 1 show
		// entries 3 and 4, row 2 is Cancel, rows 3 to 5 show entries 0 to 2, rows 6 and 7 are
		// blank.
		for (byte i3 = 0; i3 < 8; i3++) {
			if (i3 == resOffset) {
				RMtxt[i3].SetText("Cancel");
			} else if (i3 > resOffset && i3 <= resolutions.Length) {
				RMtxt[i3].SetText("" + resolutions[i3 - (resOffset + 1)].width + " x " + resolutions[i3 - (resOffset + 1)].height);
			} else if (i3 < resOffset) {
				RMtxt[i3].SetText("" + resolutions[resolutions.Length - resOffset + i3].width + " x " + resolutions[resolutions.Length - resOffset + i3].height);
			} else {
				RMtxt[i3].SetText(string.Empty);
			}
			// Row 1 is always the highlighted one; the list moves instead of the highlight.
			if (i3 == 1) {
				RMtxt[i3].Select();
			} else {
				RMtxt[i3].Unselect();
			}
		}
	}

	public void Up () {
		if (currentM == 1) {
			if (MMSelection == 0) {
				MMSelection = 3;
			} else {
				MMSelection--;
			}
			UpdateMMenu();
			audio.PlayOneShot(audioUp);
		} else if (currentM == 2) {
			if (OMSelection == 0) {
				OMSelection = 5;
			} else {
				OMSelection--;
			}
			UpdateOMenu();
			audio.PlayOneShot(audioUp);
		} else if (currentM == 4) {
			// resOffset wraps over positions 0 to resolutions.Length, one per resolution plus
			// Cancel; raising it moves row 1 from entry 0 to Cancel and then to the last entry.
			resOffset++;
			if (resOffset > resolutions.Length) {
				resOffset = 0;
			}
			UpdateRMenu();
			audio.PlayOneShot(audioUp);
		}
	}

	public void Down () {
		if (currentM == 1) {
			MMSelection++;
			if (MMSelection > 3) {
				MMSelection = 0;
			}
			UpdateMMenu();
			audio.PlayOneShot(audioDown);
		} else if (currentM == 2) {
			OMSelection++;
			if (OMSelection > 5) {
				OMSelection = 0;
			}
			UpdateOMenu();
			audio.PlayOneShot(audioDown);
		} else if (currentM == 4) {
			// resOffset is a short, so it can reach -1 here before wrapping to resolutions.Length.
			resOffset--;
			if (resOffset < 0) {
				resOffset = (short)resolutions.Length;
			}
			UpdateRMenu();
			audio.PlayOneShot(audioDown);
		}
	}

	/// <summary>
	/// On the tutorial Left pages back unless on the first box; on options it lowers the volume and
	/// antialiasing rows.
	/// </summary>
	public void Left () {
		if (currentM == 3 && currentTut != 0) {
			StartCoroutine(PrevTut());
		} else if (currentM == 2) {
			if (OMSelection == 0) {
				settings.LowerSVol();
				SetSVolText();
				audio.PlayOneShot(audioDown);
			} else if (OMSelection == 1) {
				settings.LowerMVol();
				SetMVolText();
				audio.PlayOneShot(audioDown);
			} else if (OMSelection == 3) {
				DecreaseAA();
				audio.PlayOneShot(audioDown);
			}
		}
	}

	public void Right () {
		// Right on the tutorial always pages forward, past the last box into ReturnFromTut.
		if (currentM == 3) {
			StartCoroutine(NextTut());
		} else if (currentM == 2) {
			if (OMSelection == 0) {
				settings.RaiseSVol();
				SetSVolText();
				audio.PlayOneShot(audioUp);
			} else if (OMSelection == 1) {
				settings.RaiseMVol();
				SetMVolText();
				audio.PlayOneShot(audioUp);
			} else if (OMSelection == 3) {
				IncreaseAA();
				audio.PlayOneShot(audioUp);
			}
		}
	}

	/// <summary>
	/// Cycles 0, 2, 4, 8 and back to 0; any other value becomes 0.
	/// </summary>
	public void IncreaseAA () {
		switch (QualitySettings.antiAliasing) {
		case 0:
			QualitySettings.antiAliasing = 2;
			OMtxt[3].SetText("ANTIALIASING: 2x");
			break;
		case 2:
			QualitySettings.antiAliasing = 4;
			OMtxt[3].SetText("ANTIALIASING: 4x");
			break;
		case 4:
			QualitySettings.antiAliasing = 8;
			OMtxt[3].SetText("ANTIALIASING: 8x");
			break;
		case 8:
			QualitySettings.antiAliasing = 0;
			OMtxt[3].SetText("ANTIALIASING: none");
			break;
		default:
			QualitySettings.antiAliasing = 0;
			OMtxt[3].SetText("ANTIALIASING: none");
			break;
		}
	}

	/// <summary>
	/// Reverse cycle: 0 goes to 8, 8 to 4, 4 to 2, 2 to 0, and any other value to 0.
	/// </summary>
	public void DecreaseAA () {
		switch (QualitySettings.antiAliasing) {
		case 0:
			QualitySettings.antiAliasing = 8;
			OMtxt[3].SetText("ANTIALIASING: 8x");
			break;
		case 2:
			QualitySettings.antiAliasing = 0;
			OMtxt[3].SetText("ANTIALIASING: none");
			break;
		case 4:
			QualitySettings.antiAliasing = 2;
			OMtxt[3].SetText("ANTIALIASING: 2x");
			break;
		case 8:
			QualitySettings.antiAliasing = 4;
			OMtxt[3].SetText("ANTIALIASING: 4x");
			break;
		default:
			QualitySettings.antiAliasing = 0;
			OMtxt[3].SetText("ANTIALIASING: none");
			break;
		}
	}

	public void SetSVolText () {
		// The volume is scaled by 100 and rounded, so 0.756 shows as SFX vol:76%.
		OMtxt[0].SetText("SFX vol:" + (Mathf.Round(settings.sVol*100)) + "%");
	}

	public void SetMVolText () {
		OMtxt[1].SetText("MUSIC vol:" + (Mathf.Round(settings.mVol*100)) + "%");
	}

	/// <summary>
	/// Keeps the current full-screen mode and waits one frame before AspectUtility.SetCamera runs.
	/// </summary>
	public IEnumerator SetRes (int x, int y) {
		if (Screen.fullScreen){
			Screen.SetResolution(x, y, true);
		} else {
			Screen.SetResolution(x, y, false);
		}
		yield return null;
		AspectUtility.SetCamera();
	}
	
	/// <summary>
	/// Waits one frame after a device is attached or detached before reading InputManager.Devices
	/// again. The first two devices become player 1 and player 2; a player with no device is null.
	/// </summary>
	public IEnumerator UpdateDevicesMS () {
		yield return null;
		var inputDevices = InputManager.Devices;
		// Both players are cleared first so a detached device is not kept.
		player1 = null;
		player2 = null;
		
		if (inputDevices.Count > 0) {
			player1 = inputDevices[0];
			
			if (inputDevices.Count > 1){
				player2 = inputDevices[1];
			}
		}
	}

	/// <summary>
	/// Removes the handlers Start added, so InputManager stops calling into this destroyed menu.
	/// </summary>
	void OnDestroy () {
		InputManager.OnDeviceAttached -= devicesChanged;
		InputManager.OnDeviceDetached -= devicesChanged;
	}
}
