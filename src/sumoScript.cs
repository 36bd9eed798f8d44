/*
 * Runs one sumo fighter in a Unity physics match. Collision and trigger callbacks sort what was
 * touched by its tag and report a loss to the round controller through SendMessage("BottomHit",
 * p1), where p1 names the losing side. Hard hits knock off accessory children and play a random
 * hit sound. Every callback relies on rndcontroller, which only Main assigns.
 */
using System;

    [Serializable]
    public class sumoScript : UnityEngine.MonoBehaviour
    {
      private UnityEngine.GameObject rndcontroller;
      public UnityEngine.GameObject hitParticles;
      public UnityEngine.GameObject dieParticles;
      public bool p1;
      /// <summary>
      /// Set by the sun, spikes or side; afterwards, sumo collisions freeze the body and spikes
      /// spawn no more death particles.
      /// </summary>
      private bool dead;
      public UnityEngine.AudioClip[] hitSounds;

      public virtual void MakeP1()
      {
        p1 = true;
      }

      public virtual void OnCollisionEnter(UnityEngine.Collision collision)
      {
        // Each collision, whatever its tag, notifies the controller first.
        rndcontroller.SendMessage("HitSomething");
        if (collision.gameObject.tag == "sumo")
        {
          // Comparing sqrMagnitude with 4 means a speed above 2 units per second, without a square
          // root.
          if (rigidbody.velocity.sqrMagnitude > 4)
          {
            DetatchAccessories();
            UnityEngine.GameObject particles = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(hitParticles, collision.contacts[0].point, UnityEngine.Quaternion.identity);
            particles.renderer.sharedMaterial.mainTextureScale = new UnityEngine.Vector2(6, 6);
          }

          if (dead)
            rigidbody.constraints = UnityEngine.RigidbodyConstraints.FreezeAll;
        }
        else
          if (collision.gameObject.tag == "sun")
          {
            rndcontroller.SendMessage("BottomHit", p1);
            dead = true;
            DetatchAccessories();
            PlayHitSound();
          }
          else
            if (collision.gameObject.tag == "bottom")
              rndcontroller.SendMessage("BottomHit", p1);
            else
              if (rigidbody.velocity.sqrMagnitude + rigidbody.angularVelocity.sqrMagnitude > 4)
              {
                DetatchAccessories();
                PlayHitSound();
              }

      }

      public virtual void OnTriggerEnter(UnityEngine.Collider other)
      {
        if (other.gameObject.tag == "spikes")
        {
          rndcontroller.SendMessage("BottomHit", p1);
          // Leaves only Y movement free, so the fighter can still fall straight down.
          rigidbody.constraints = UnityEngine.RigidbodyConstraints.FreezePositionX | UnityEngine.RigidbodyConstraints.FreezePositionZ | UnityEngine.RigidbodyConstraints.FreezeRotation;
          if (!dead)
          {
            UnityEngine.Object.Instantiate(dieParticles, transform.position, UnityEngine.Quaternion.identity);
            dead = true;
          }

        }
        else
          if (other.gameObject.tag == "bottom")
          {
            rndcontroller.SendMessage("BottomHit", p1);
            rigidbody.constraints = UnityEngine.RigidbodyConstraints.FreezeAll;
          }
          else
            if (other.gameObject.tag == "side")
            {
              dead = true;
              rndcontroller.SendMessage("BottomHit", p1);
            }
            else
              if (other.gameObject.tag == "top")
              {
                // Respawns at a fixed point, moving downward with a random spin; the integer Range
                // gives -15 to 14.
                rigidbody.position = new UnityEngine.Vector3(0, 55, 534.4734f);
                rigidbody.velocity = new UnityEngine.Vector3(0, -5, 0);
                rigidbody.angularVelocity = new UnityEngine.Vector3(0, 0, UnityEngine.Random.Range(-15, 15));
                gameObject.layer = 11;
              }

      }

      public virtual void OnCollisionStay(UnityEngine.Collision hit)
      {
        // While touching a platform the fighter is its child, so it rides along; OnCollisionExit
        // clears the parent.
        if (hit.gameObject.tag == "platform")
          transform.parent = hit.transform;
      }

      public virtual void OnCollisionExit(UnityEngine.Collision hit)
      {
        if (hit.gameObject.tag == "platform")
          transform.parent = null;
      }

      public virtual void DetatchAccessories()
      {
        // Includes a component on this object itself, so BreakOff runs on every accessoryScript
        // found.
        UnityEngine.Component[] children = GetComponentsInChildren(typeof(accessoryScript));
        foreach (accessoryScript child in children)
        {
          child.BreakOff();
        }

      }

      public virtual void PlayHitSound()
      {
        audio.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
        // The integer Range excludes its maximum, so the index stays inside the array; an empty
        // array still throws.
        audio.PlayOneShot(hitSounds[UnityEngine.Random.Range(0, hitSounds.Length)]);
      }

      public virtual void Main()
      {
        rndcontroller = UnityEngine.GameObject.Find("roundController");
      }

    }
