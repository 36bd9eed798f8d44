/*
 * Destroys its game object destroyTime seconds after Start. The default is five, unless a
 * serialized value replaces it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class destroyAfterTime : MonoBehaviour {

	public float destroyTime;

	public destroyAfterTime() {
		destroyTime = 5f;
	}

	public IEnumerator Start () {
		yield return StartCoroutine(DestroyAfterWait());
	}

	public IEnumerator DestroyAfterWait () {
		yield return new WaitForSeconds(destroyTime);
		Destroy(gameObject);
	}
}
