using UnityEngine;

[System.Serializable]	//mark as a serializable type
public class platformTopScript : MonoBehaviour {	//derive from base class
	
	/// <summary>
	/// Must be set in the editor; a missing reference fails on the first collision.
	/// </summary>
	public platformScript plat;	//reference to base platform

	/// <summary>
	/// Hits on the top collider are passed on so the base platform decides whether to break or
	/// bend.
	/// </summary>
	public void OnCollisionEnter(Collision col) {		//hit collider on top
		plat.GotHit (col);
	}

	public void Main() {			//called first time object is touched
		
	}
}
