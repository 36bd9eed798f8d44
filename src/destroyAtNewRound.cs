/*
 * Destroys its game object whenever NewRound is called on it.
 */
using UnityEngine;

[System.Serializable]
public class destroyAtNewRound : MonoBehaviour {

	public void NewRound () {
		Destroy(gameObject);
	}
	
}
