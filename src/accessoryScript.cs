/*
 * Rides on its parent, can break off as a free physics body that inherits the parent's velocity,
 * and is destroyed on a new round.
 */
using UnityEngine;

[System.Serializable]
public class accessoryScript : MonoBehaviour
{
    public Transform sumo;

    public virtual void Start ()
    {
        // Cached because BreakOff clears the parent but still reads its velocity.
        sumo = transform.parent;
    }
    
    public virtual void BreakOff ()
    {
        gameObject.AddComponent ("BoxCollider");
        gameObject.AddComponent ("Rigidbody");
        transform.parent = null;
        // Keeps motion in the X-Y plane, spinning only about Z.
        rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
        rigidbody.velocity = sumo.rigidbody.velocity;
    }

    public virtual void NewRound ()
    {
        Destroy (gameObject);
    }
}
