/*
 * Moves the object along its local z axis at one unit per second.
 */
using UnityEngine;

[System.Serializable]
public class cloudScript : MonoBehaviour {
	
	public void Update () {
		transform.Translate(new Vector3(0, 0, Time.deltaTime));
	}
	
}
