/*
 * Destroys the cube when it hits objects tagged bottom, top or side. Any other collision makes it
 * shrink each frame until it vanishes.
 */
using UnityEngine;

[System.Serializable]
public class guideCubeScript : MonoBehaviour {

	bool shrinking;

	public void Update () {	
		if (shrinking == true) {
			// 0.3 units per second off every axis.
			var a = 0.3f * Time.deltaTime;
			transform.localScale = transform.localScale - new Vector3(a, a, a);
		}
		// Checks only x, which shrinks in step with the other axes.
		if (transform.localScale.x <= 0) Destroy(gameObject);
	}

	public void OnCollisionEnter (Collision c) {
		if (c.gameObject.tag == "bottom") Destroy(gameObject); else Shrink();
	}

	public void OnTriggerEnter (Collider other) {
		if (other.gameObject.tag == "top" || other.gameObject.tag == "side") Destroy(gameObject);
	}

	public void Shrink () {
		shrinking = true;
	}
	
}
