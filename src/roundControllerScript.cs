using System;
using UnityEngine;
using System.Collections;
using InControl;

[Serializable]
public class roundControllerScript : MonoBehaviour
{
	/// <summary>
	/// Set by BottomHit. Once both are true the round ends at once as a double KO, and NextRound
	/// scores by comparing them.
	/// </summary>
	bool p1HasHit;
	bool p2HasHit;

	//timer variables
	public float startingExpireTimer = 8f, startingCountDown = 2.2f;
	/// <summary>
	/// Working copies, set from the public starting values in Start and NextRound. countDown is
	/// shared by two branches of Update and is never reset mid-round.
	/// </summary>
	float expireTimer = 8f, countDown = 2.2f;
	
	//bool for ending round
	bool done;
	
	//variables for the wrestlers
	public Rigidbody wrestler1, wrestler2;
	
	//variables for end of round (getting likelyness of a fall)
	bool hasLaunched, hasHit;
	
	//variables for the scorebars
	public Transform P1bar, P2bar, scorebar;
	public Transform P1barOutline, P2barOutline, scorebarOutline;
	public Transform P1marker, P2marker;
	public bool P1markerOn, P2markerOn;
	public Sprite scorebarSprNormal, scorebarSprGrey;
	
	public GameObject hand1, hand2;
	
	//variables for KO
	public TextMesh koText;
	public Component[] txtm;
	
	//variables for arrows
	public arrowScript1 arrow1;
	public arrowScript2 arrow2;
	
	//platform script for opening the platform
	public platformScript plat;
	
	//camera for camera screen shake
	public Animation cam;
	
	/// <summary>
	/// Kept in [0, 1]. GivePoint clamps to exactly 1, so the "== 1" match-win checks can succeed.
	/// </summary>
	float P1Score = 0, P2Score = 0;
	
	public float currentScore = 0;
	
	//podium script for the podium on the podium stage
	public Component podium;
	
	//GUISkin for stuffs
	public GUISkin GUIskin1;
	
	//GUI can be toggled off when a font for NextRound is being shown
	bool UIcontrol = true;
	
	//variables for the power meter going grey
	public byte shortCount = 0;
	public byte noPrivLength = 0;
	public float autoLaunchAmt = 0;
	public GameObject noPrivGFX;
	
	//can launch activation on Start
	public bool canLaunch = false;
	
	//this is done to ensure that when resetables, reset again properly, the meter is ready when it should be
	public bool activateNextFrame = false;
	
	//SFX stuff
	public AudioClip audioLaunch;
	public AudioClip audioRound;
	public AudioClip audioMatch;
	
	public AudioSource music;
	
	//gamepad stuff, from InControl library
	public InputDevice player1;
	public InputDevice player2;
	Action<InputDevice> devicesChanged;
	
	public void Start () {
		expireTimer = startingExpireTimer;
		countDown = startingCountDown;
		var devices = InputManager.Devices;

		if(devices.Count > 0)
		{
			player1 = devices[0];
			if(devices.Count > 1)
				player2 = devices[1];
		}
		
		// Re-reads the device list one frame after any attach or detach. The first two devices
		// become player1 and player2.
		devicesChanged = (d) => StartCoroutine(UpdateDevicesRC());
		InputManager.OnDeviceAttached += devicesChanged;
		InputManager.OnDeviceDetached += devicesChanged;
		
		//getting the podiumscript of the podium
		podium = GetComponent(typeof(podiumScript));
		
		hand1.SetActive(false);
		hand2.SetActive(false);

		txtm = koText.GetComponentsInChildren (typeof(TextMesh));
		
		koText.gameObject.SetActive (false);
		
		noPrivGFX.SetActive(false);
		
		StartCoroutine(GetReadyToStart());
		
		cam.Play("camera_startZoom");
	}
	
	public IEnumerator GetReadyToStart() {
		yield return new WaitForFixedUpdate();
		audio.pitch = 0.7f;
		audio.PlayOneShot(audioRound);
		yield return new WaitForSeconds(1.1f);
		arrow1.TurnOn();
		arrow2.TurnOn();
		// Charging and firing are blocked until the 1.1 s intro sound has played.
		canLaunch = true;
		
		audio.pitch = 1;
		
		music.Play();
	}
	
	/* During the game if a bottom hits the ground, it gives a flag for the round to end. */
	public void BottomHit(bool wasP1) {
		// done is set first thing in NextRound, so a late bottom hit during the 1.5 s message
		// cannot start a second NextRound.
		if (!done) {
			if (wasP1) {
				p1HasHit = true;
				if (p2HasHit) {
					StartCoroutine(NextRound());
				}
			}
			else {
				p2HasHit = true;
				if (p1HasHit) {
					StartCoroutine(NextRound());
				}
			}
		}
	}
	
	/* Check if all conditions for ending round are good. When they are, begin next round.
	 */
	public void Update () {
		if (!done && hasLaunched) {
			if (wrestler1 == null || wrestler2 == null) {
				AddWrestlers();
			}
			else if ((p1HasHit || wrestler1.IsSleeping() == true) && (p2HasHit || wrestler2.IsSleeping() == true)) {
				StartCoroutine(NextRound());
			}
			else if ((p1HasHit && wrestler2.angularVelocity.magnitude <= 0.1f) || (p2HasHit && wrestler1.angularVelocity.magnitude <= 0.1f)) {
				countDown -= Time.deltaTime; if (countDown <= 0)
					{StartCoroutine(NextRound()) ;}
			}
			else {
				// A launched round lasts at most expireTimer seconds, 8 by default. After contact,
				// countDown also runs while both are still.
				expireTimer -= Time.deltaTime;
				if (hasHit && wrestler1.angularVelocity.magnitude <= 0.1f && wrestler2.angularVelocity.magnitude <= 0.1f)
					{countDown -= Time.deltaTime; }
				if (expireTimer <= 0 || countDown <= 0) 
					{StartCoroutine(NextRound()) ;} 
			}
		}
		else if (currentScore < 1 && !hasLaunched && canLaunch) {
			// The meter fills at 0.13 per second, so it takes about 7.7 s to go from 0 to 1. It is
			// clamped at 1.
			currentScore += Time.deltaTime * .13F; if (currentScore > 1)
				{currentScore = 1 ;}
				
			// The hand shows once this charge would be enough to win the match on a KO. For
			// example, with P1Score 0.6 it appears at a charge of 0.4.
			if (!P1markerOn && P1Score + currentScore >= 1) {
				hand1.SetActive(true);
				P1markerOn = true;
			}
				
			if (!P2markerOn && P2Score + currentScore >= 1) {
				hand2.SetActive(true);
				P2markerOn = true;
			}
			
			// While greyed out, launching is automatic at autoLaunchAmt. The manual fire check
			// below also requires noPrivLength <= 0.
			if (noPrivLength > 0 && currentScore >= autoLaunchAmt) StartCoroutine(Fire());
				
		}
		
		Vector3 p1BarScale = P1bar.localScale;
		// A full score gives a bar 12.2 units wide, and the outline is 0.4 wider. For example, a
		// score of 0.5 gives 6.1 and 6.5.
		p1BarScale.x = 12.2f * P1Score;
		P1bar.localScale = p1BarScale;
		Vector3 p2BarScale = P2bar.localScale;
		p2BarScale.x = 12.2f * P2Score;
		P2bar.localScale = p2BarScale;
		Vector3 scorebarScale = scorebar.localScale;
		scorebarScale.x = 10.9f * currentScore;
		scorebar.localScale = scorebarScale;
		
		Vector3 p1OutlineScale = P1barOutline.localScale;
		p1OutlineScale.x = 12.2f * P1Score + .4f;
		P1barOutline.localScale = p1OutlineScale;
		Vector3 p2OutlineScale = P2barOutline.localScale;
		p2OutlineScale.x = 12.2f * P2Score + .4f;
		P2barOutline.localScale = p2OutlineScale;
		Vector3 scorebarOutlineScale = scorebarOutline.localScale;
		scorebarOutlineScale.x = 10.9f * currentScore + .2f;
		scorebarOutline.localScale = scorebarOutlineScale;
		
		// The keyboard button, or Action1 or Action3 on either pad, fires the one shared launch
		// for both players.
		if(Input.GetButtonDown("Fire1") || 
				(player1 != null && player1.Action1.WasPressed || player2 != null && player2.Action1.WasPressed) ||
				(player1 != null && player1.Action3.WasPressed || player2 != null && player2.Action3.WasPressed)){
				
			if (noPrivLength <= 0 && !hasLaunched && canLaunch) StartCoroutine(Fire());
		}
		
		// Runs after the fire check, so a launch enabled here can only be fired from the next
		// frame on.
		if (activateNextFrame) {
			canLaunch = true;
			activateNextFrame = false;
		}
	}
	
	/* Coroutine for when fire is pressed, so the players won't have to wait for the
	 * hands to put down and that way desync is avoided
	 */
	public IEnumerator Fire() {
		audio.PlayOneShot(audioLaunch);
		
		// Cleared before the yield so that neither the next Update nor the auto-launch can start a
		// second Fire.
		canLaunch = false;
		
		yield return null;
		
		hasLaunched = true;
		
		arrow1.Fire();
		arrow2.Fire();
		
		plat.Fire();
		
		StartCoroutine(StopTheHands());
		
		AddWrestlers();
		
		cam.Rewind();
		cam.Play("camera_launchShake");
	}
	
	public void AddWrestlers() {
		// The last wrestler found with p1 set goes to slot 1. Any other wrestler goes to slot 2.
		var wrestlers = FindObjectsOfType(typeof(sumoScript)) as sumoScript[];
		
		foreach (var wrestler in wrestlers) {
			if (wrestler.p1) {
				wrestler1 = wrestler.rigidbody;
			}
			else wrestler2 = wrestler.rigidbody;
		}
	}
	
	public void HitSomething() {
		hasHit = true;
	}
	
	/* Starting a new round. After failure from either player (or failure from both players),
	 * reset all wrestlers, reset marker position, reset hand states, depict fail on the KO meter,
	 * and reset the power meter for each wrestler. Lastly, call NextRoundActually for some additional stuffs
	 */
	public IEnumerator NextRound() {
		// Set before anything else so that Update and BottomHit stop calling NextRound.
		done = true;
		countDown = startingCountDown;
		expireTimer = startingExpireTimer;
		
		// The player still standing scores the charge used for this launch. Double KO and
		// stalemate score nothing.
		if (p1HasHit && !p2HasHit) { 
			GivePoint(false);
			if (P2Score == 1)
			{
				ShowMessage("P2 Wins");
				audio.PlayOneShot(audioMatch);
			}
			else 
			{
				ShowMessage("KO");
				audio.PlayOneShot(audioRound);
			}
		}
		else if (p2HasHit && !p1HasHit) {
			GivePoint(true);
			if (P1Score == 1) 
			{
				ShowMessage("P1 Wins");
				audio.PlayOneShot(audioMatch);
			}
			else 
			{
				ShowMessage("KO");
				audio.PlayOneShot(audioRound);
			}
		}
		else if (p2HasHit && p1HasHit) {
			ShowMessage("Double KO");
			audio.PlayOneShot(audioRound);
		}
		else {
			ShowMessage ("Stalemate");
			audio.PlayOneShot (audioRound);
		}
		
		yield return new WaitForSeconds(1.5f);
		
		if (wrestler1 == null || wrestler2 == null) {
			AddWrestlers();
		}
		
		Destroy(wrestler1.gameObject); wrestler1 = null;

		Destroy(wrestler2.gameObject); wrestler2 = null;
		
		// A match win resets both scores and hands over to the podium. NextRoundActually is not
		// called, so done stays true.
		if (P1Score == 1) {
			P1Score = 0;
			P2Score = 0;
			RoundWon(true);
			
		}
		else if (P2Score == 1) {
			P1Score = 0;
			P2Score = 0;
			RoundWon(false);
		}
		else NextRoundActually();
		
	}
	
	/* A little stuffs after resetting the round
	 */
	public void NextRoundActually() {
		//If the power meter is weak after attempt, increase the shortCount. If the shortCount is 4,
		//activate noPrivGFX and set noPrivLength to a random time.  If the shortCount is not 4 and
		//the power bar is good, reset shortCount
		if (currentScore < .25f) { shortCount++; }
		else if (currentScore > .5f) { shortCount = 0; }

		
		if (shortCount >= 4) {
			noPrivGFX.SetActive(true);
			// The integer Range excludes the maximum, so this gives 3 to 5. It is decremented once
			// just below, so the grey meter lasts 2 to 4 more launches.
			noPrivLength = (byte) UnityEngine.Random.Range(3, 6);
			shortCount = 0;
			
			//change the colors of scorebar
			var col1 = scorebar.gameObject.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
		
		
			col1.sprite = scorebarSprGrey;
		}
		
		//If noPrivGFX is active after one attempt is chosen, decrement the noPrivLength by one. If noPrivLength
		//hits 0, reset noPrivGFX(turn it off), otherwise, set the autoLaunchAmt to something randomly
		if (noPrivLength > 0) {
			noPrivLength--;
			if (noPrivLength == 0) {
				noPrivGFX.SetActive(false);
			
				//change the colors of scorebar
				var col1 = scorebar.gameObject.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
				
				col1.sprite = scorebarSprNormal; 
			}
			else autoLaunchAmt = UnityEngine.Random.Range(.5f, .8f);
		}
		
		
		koText.gameObject.SetActive(false);
		UIcontrol = true;
		
		// Resetables receive NewRound before the flags below are cleared and launching is
		// re-enabled.
		GameObject[] resetees = GameObject.FindGameObjectsWithTag("resetable");
		
		foreach(GameObject resetee in resetees) {
			resetee.SendMessage("NewRound");
		}
		
		p1HasHit = false;
		p2HasHit = false;
		done = false;
		hasLaunched = false;
		hasHit = false;
		currentScore = 0;
		hand1.SetActive(false);
		P1markerOn = false;
		hand2.SetActive(false);
		P2markerOn = false;
		
		Vector3 p1MarkerPos = P1marker.localPosition;
		// A marker moves 3.49 units left at a full score, from 1.75 down to -1.74 for P1.
		p1MarkerPos.x = 1.75f - 3.49f * P1Score;
		P1marker.localPosition = p1MarkerPos;
		Vector3 p2MarkerPos = P2marker.localPosition;
		p2MarkerPos.x = 1.73f - 3.49f * P2Score;
		P2marker.localPosition = p2MarkerPos;
		
		canLaunch = true;
	}
	
	/* Give points to P1 or P2 and make them both bounded by [0,1]
	 */
	public void GivePoint(bool isP1) {
		if (isP1) {
			P1Score += currentScore;
			if (P1Score > 1) P1Score =1;
		}
		else {
			P2Score += currentScore;
			 if (P2Score > 1) P2Score = 1;
		}
	}
	
	/* The round is officially over! Reactivate the platform; send meesages to start the victory ceremony!
	 */
	public void RoundWon(bool byP1) {
		UIcontrol = false;
		
		StartCoroutine(((podiumScript)podium).Begin(byP1));
		
	}
	
	/* Rewind the hand animation, and stop it! Before it just continues. idk
	 */
	public IEnumerator StopTheHands() {
		// Rewinding and then stopping after the frame leaves the hands in their first pose instead
		// of mid-animation.
		hand1.animation.Rewind();
		hand2.animation.Rewind();
		
		yield return new WaitForEndOfFrame();
		
		hand1.animation.Stop();
		hand2.animation.Stop();
	}
	
	/* Self explanatory!
	 */
	public void ShowMessage(string msg) {
		koText.text = msg;

		foreach(TextMesh tmsh in txtm) {
			tmsh.text = msg;
		}
		
		koText.gameObject.SetActive(true);
	}

	//Updated from device manager.
	public IEnumerator UpdateDevicesRC()
	{
		yield return null;
		var devices = 	InputManager.Devices;
		player1 = null;
		player2 = null;
		if(devices.Count > 0)
		{
			player1 = devices[0];
			if(devices.Count > 1)
				player2 = devices[1];
		}
	}
	
	public void OnDestroy() {
		InputManager.OnDeviceAttached -= devicesChanged;
		InputManager.OnDeviceDetached -= devicesChanged;
	}
}
