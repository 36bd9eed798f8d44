using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class splashScreenScript : MonoBehaviour
{
	/* the fade object that ensures that the splash screen fades UI and SFX.
	 */
	public ScreenFade fade;
	
	/* A flag for the Update to check if clock is over(end of coroutine) or not
	 */
	public bool canSkip;		
	
	/* Run the coroutine, i.e., the clock
	 */
	public void Start() {
		StartCoroutine(waitAndThenFade());
	}
	
	/* Wait for .5 seconds before showing the "Press any Key message"
	 * Upon the completion of the coroutine, change flag to say so.
	 * It will fade in 1.8 seconds after making canSkip = true
	 */
	public IEnumerator waitAndThenFade() {
		yield return new WaitForSeconds(.5f);
		// Key presses in the first 0.5 s are ignored.
		canSkip = true;
		yield return new WaitForSeconds(1.8f);
		// Fades on its own 2.3 s after start, even if a key press has already called Fade.
		fade.Fade();
	}
	
	/* While during update, check if any key is pressed AND that "Press any Key"
	 * message has been shown(indicated by canSkip). If so, then fade.
	 */
	public void Update () {
		if (Input.anyKeyDown && canSkip) fade.Fade();
	}
}
