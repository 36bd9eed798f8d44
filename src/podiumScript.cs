using UnityEngine;
using System.Collections;
	
[System.Serializable]	//mark as a serializable type
public class podiumScript : MonoBehaviour {		//derive from base class

	public accessorizerScript accessorizer;		//reference to accessorizer
	
	public launcherScript launcher1;			//reference to P1's launcher
	public launcherScript launcher2;			//reference to P2's launcher
	
	public roundControllerScript roundctrl;		//reference to next round
	
	public GameObject mainCam;			//reference to main cam
	public Light mainLight;				//reference to main directional light - this is dimmed for night

	public GameObject podiumCam;		//activated camera for podium
	public GameObject modelSumo;		//prefab for potential sumo wrestlers
	public Transform cheerGuyObj;		//cheering person prefab
	public Transform cGuy;				//the cheerGuy instantiated
	public GameObject whatYouWonText;	//turned on and off
	public AudioClip audioAward;		//played when winner announced

	public Material skyboxDay;			//day skybox
	public Material skyboxNight;		//night skybox -- set ambient colour to shine through the darkness of the skybox

	public void Start() {	//called before first update
		switchCameraToMain();		//default to the main camera on stage 1
	}

	/// <summary>
	/// Night mode and the dressed model appear first; the text and award sound wait one second.
	/// </summary>
	public IEnumerator Begin(bool isP1) {			
		whatYouWonText.SetActive (false);
		UndressSumo();		//strip model sumo of existing prefabs
		if (isP1) launcher1.dressSumo (modelSumo);		//assign P1's style or a random style to the sumo model
		else launcher2.dressSumo(modelSumo);			//same for P2
		switchCameraToPodium();							//switch camera
		yield return new WaitForSeconds (1);			//delay before accessories announced
		whatYouWonText.SetActive (true);				//announce
		StartCoroutine(Accessorize(isP1));				//accessorise			
		audio.PlayOneShot (audioAward);					//play audio
	}
	
	/// <summary>
	/// The accessory is added at once and the round moves on 3.5 s later, after the cheer has
	/// spawned at 1.2 s.
	/// </summary>
	public IEnumerator Accessorize(bool byP1) {	//choose and accessorise sumo model (podium is a bit of a snag)
		accessorizer.AddAccessory(byP1);			//accessorise
		StartCoroutine(Cheer());					//cheering
		yield return new WaitForSeconds(3.5f);		//time before moving on
		Finish ();									//go to next round
	}
	
	public void UndressSumo () {		//destroy all instantiated sumo model clothes
		// Every child of the model goes, so anything meant to stay on it must not be a child.
		foreach (Transform t in modelSumo.transform) {
			Destroy (t.gameObject);		//notably all their clothes and each player's text
		}
	}
	
	public IEnumerator Cheer () {	//cheer - a little timewaster
		yield return new WaitForSeconds (1.2f);
		// Spawned at a fixed world spot near the podium with small random jitter in height and
		// depth.
		cGuy = (Transform) Instantiate (cheerGuyObj, new Vector3(-6, Random.Range (-14f, -14.5f), Random.Range(458f, 460.5f)), podiumCam.transform.localRotation);
		cGuy.rigidbody.velocity = Vector3.up * Random.Range (15.5f, 16.5f);	//physics push step 1
		cGuy.rigidbody.AddForce (new Vector3(0, 0, Random.Range (-80, 80)));
	}
	
	public void Finish () {		//next round
		roundctrl.NextRoundActually();
		switchCameraToMain ();
		// cGuy is set only by Cheer, which runs before this 3.5 s wait ends.
		Destroy (cGuy.gameObject);
	}
	
	/// <summary>
	/// Light, ambient colour and skybox change together so the podium scene reads as night;
	/// switchCameraToMain restores all three.
	/// </summary>
	public void switchCameraToPodium () {	//nighttime camera
		podiumCam.SetActive(true);
		mainCam.SetActive (false);
		mainLight.intensity = 0.2f;
		RenderSettings.ambientLight = new Color(0.254902f, 0.227452f, 0.670588f, 1f);	//night ambient
		RenderSettings.skybox = skyboxNight;											//night skybox
		
	}
	
	public void switchCameraToMain () {	//first-light camera
		mainCam.SetActive (true);					//as opposed to nighttime
		mainLight.intensity = 0.5f;
		podiumCam.SetActive (false);
		RenderSettings.ambientLight = new Color(0.313725f, 0.247058f, 0.470588f, 1f);	//dawn ambient
		RenderSettings.skybox = skyboxDay;												//dawn skybox
	}
	
	public void Main() {	//first-time
		
	}
	
	
}
