using System;
using UnityEngine;

[Serializable]
public class stopOnSpikesScript : MonoBehaviour
{
	/* Called when AABBs overlap.
	 */
	public void OnTriggerEnter (Collider other) {
		// On bottom the object stops completely. On spikes it can only move vertically and cannot
		// rotate.
		if (other.gameObject.tag == "bottom") rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		else if (other.gameObject.tag == "spikes") rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
	}
	
	/* Called when hitting a sumo wrestler while still in a freeze everything state.
	 * Not necessary maybe, since in the wrestler's script is similar to this, but whatever.
	 */
	public void OnCollisionEnter (Collision collision) {
		// A freeze spreads from a fully frozen sumo to this object on contact.
		if (collision.gameObject.tag == "sumo" && collision.rigidbody.constraints ==  RigidbodyConstraints.FreezeAll){
			rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		}
	}
	
	/* In order to prevent the object from moving upward, keep y velocity at 0 whenever it is positive
	 */
	public void FixedUpdate () {
		// Combined with the spikes constraints, this lets the object only sink straight down.
		if (rigidbody.velocity.y > 0) rigidbody.velocity = new Vector3(rigidbody.velocity.x, 0, rigidbody.velocity.z);
	}
}
