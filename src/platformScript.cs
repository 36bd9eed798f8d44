using UnityEngine;

[System.Serializable]	//mark as a serializable type
public class platformScript : MonoBehaviour		//derive from base class
{
	
	private float startY;		//starting height
	private float startScale;	//starting scale
	
	private bool isMoving = false;	//should we move?
	public float moveSpeed = 0.3f;	//speed of movement
	public float moveDist = 5f;		//amount of movement
	private float moveState;		//track state of movement
	
	public bool willBreak = false;	//does it break in the centre?
	public bool willBend = false;	//does it snap at the base when hit hard?
	public byte isBending = 0;		//what side is it bending?
	public Quaternion bendAmt;		//amount it bends when broken
	public Quaternion rbendAmt;		//complementary rotation (applied to pole instead)
	public GameObject broken;		//what we transform to when broken
	public Transform pole;			//pole transform
	public GameObject breakParticles;	//particle prefab

	public float slideX = 3;	//amount platform slides
	public float slideSpd;		//speed of sliding
	public bool sliding;		//flag for whether it's sliding

	public Transform top;		//top transform
	
	public AudioClip audioBreak;	//assign in editor
	
	public void Start () {	//called before first update
		NewRound ();
	}
	
	
	public void NewRound() {	//begin module
		// Writing only the z component of a quaternion does not zero its rotation; the other
		// components are left as they were.
		Quaternion rot = transform.rotation;
		rot.z = 0;
		transform.rotation = rot;
		Quaternion temp = pole.rotation;
		temp.z = 0;
		pole.rotation = temp;
		
		isBending = 0;
		float s = Random.value;
		float t = Random.value;	
		
		if (s < 0.3f) {	//moving
			isMoving = true;						//isMoving
			moveSpeed = Random.Range(0.3f, 4f);		//moveSpeed
			moveDist = 0.2f + Random.value;			//moveDist
			// A random starting phase keeps several moving platforms from bobbing in step.
			moveState = Random.Range(0, 2 * Mathf.PI);
		}
		else if (s < 0.8f) {							//not moving, but displaced
			isMoving = false;
			// Two offsets summed give a range of -1 to 1.5 around startY, bunched toward the
			// middle.
			float n = startY + Random.Range(-0.5f, 0.75f) + Random.Range(-0.5f, 0.75f);		//sum of two random offsets
			Vector3 v = transform.position; v.y = n; transform.position = v;
		}
		else {					//not moving, normal
			isMoving = false;
			Vector3 v = transform.position; v.y = startY; transform.position = v;
		}
		
		
		if (Random.value < 0.4f) {				//displaced on X axis
			float r = Random.Range(-3f, 3f);
			Vector3 v = transform.position; v.x = r; transform.position = v;
		}
		else {									//centralised
			Vector3 v = transform.position; v.x = 0; transform.position = v;
		}
		
		if (Random.value < 0.3f) {				//should we be larger or smaller
			float s1 = Random.Range(startScale, startScale * 1.5f);
			transform.localScale = new Vector3(s1, s1, s1);
		}
		else {
			transform.localScale = new Vector3(startScale, startScale, startScale);
		}

		// Break, bend and slide are exclusive: about 4% break, 4% bend, 4% slide, the rest do none
		// of these.
		if (t < 0.04f) {		//will break
			willBreak = true;
			willBend = false;
			slideX = 0;
		}
		else if (t < 0.08f) {	//will bend
			willBend = true;
			willBreak = false;
			slideX = 0;
			
			int bendamt = Random.Range(10, 45);
			bendAmt.eulerAngles = new Vector3(0, 0, bendamt);
			rbendAmt.eulerAngles = new Vector3(0, 0, -bendamt);
		}
		else if (t < 0.12f) {	//posX
			willBreak = false;
			willBend = false;
			// Stored as an offset from the current X, so Update can count it down to zero; the
			// target lies between -3 and 3.
			slideX = Random.Range(-3f, 3f) - transform.position.x;
		}
		else {					//nothing
			willBreak = false;
			willBend = false;
			slideX = 0;
		}
	}
	
	public void GotHit(Collision collision) {	//detect hit by a sumo
		// Only breaking or bending platforms react to hits; all others ignore collisions.
		if (!willBreak && !willBend) return;
		if (collision.gameObject.tag == "sumo")
			if (willBreak)
				Break ();
			else if (willBend) {
				Bend ();
				// A sumo landing left of centre tips the platform one way, right of centre the
				// other.
				if (collision.transform.position.x < transform.position.x) 
					isBending = 1;
				else isBending = 2;
			}
	}

	public void Break() {				//instantiate the broken
		audio.PlayOneShot(audioBreak);
		isMoving = false;
		GameObject broke = (GameObject)Instantiate(broken, transform.position, transform.rotation);		//transform to broken
		broke.transform.localScale = Vector3.Scale (transform.localScale, new Vector3(0.6666f, 0.6666f, 0.6666f));	//fatten up to the size of the other two
		top.transform.DetachChildren();		//detach headband from platform

		// The object is kept rather than destroyed so NewRound can bring it back next round.
		Vector3 v = transform.position; v.y = -40; transform.position = v;	//'delete' a broken platform by placing it inaccessibly below the stage
	}
	
	public void Bend() {				//bend: sound and particles
		audio.PlayOneShot(audioBreak);
		Instantiate(breakParticles, transform.position, transform.rotation);	//instantiate particles to take care of it
		// Cleared so a second hit does not replay the sound and particles.
		willBend = false;
	}
	
	public void Update() {	//gradual sliding movement
		if (sliding) {
			// Each frame moves a fixed fraction of the original offset, so a slide of any length
			// takes the same time, about a quarter second.
			float amt = slideSpd * Time.deltaTime * 4;	//accel
			float x = transform.position.x + amt;
			Vector3 v = transform.position; v.x = x; transform.position = v;
			slideX -= amt;
			// slideX shrinks by each step; once its sign differs from slideSpd the platform has
			// overshot, so the leftover (negative) slideX is added back to land exactly on the
			// target.
			if (slideX * slideSpd < 0) {
				float snapX = transform.position.x + slideX;	//snap to the end
				Vector3 v1 = transform.position; v1.x = snapX; transform.position = v1;
				sliding = false;	//stop sliding
			}
		}
	}
	
	public void Fire() {	//trigger for a slide
		// Ignored while a slide is running, so repeated triggers cannot restart it from a new
		// position.
		if (slideX != 0 && !sliding) {
			slideSpd = slideX;
			sliding = true;
		}
	}
	
	public void FixedUpdate() {	//movement
		if (isMoving) {	//oscillate along Y
			moveState += Time.deltaTime * moveSpeed;
			// Height is always recomputed from startY, so moveDist is the full swing either side,
			// e.g. 0.7 gives startY-0.7 to startY+0.7.
			float y =  startY + moveDist * Mathf.Sin (moveState);
			Vector3 v = transform.position; v.y = y; transform.position = v;
		}
		if (isBending == 1) {	//bend in interpolation
			// A factor of 1 returns the full target at once, so the bend is a snap rather than a
			// gradual tilt.
			transform.rotation = Quaternion.Lerp (Quaternion.identity, bendAmt, 1f);
			pole.localRotation = Quaternion.Lerp (Quaternion.identity, rbendAmt, 1f);
		}
		else if (isBending == 2) {	//bend in complementary direction
			transform.rotation = Quaternion.Lerp (Quaternion.identity, rbendAmt, 1f);
			pole.localRotation = Quaternion.Lerp (Quaternion.identity, bendAmt, 1f);
		}
	}
	
	/// <summary>
	/// startY and startScale stay zero until this runs, and NewRound uses both.
	/// </summary>
	public void Main() {				//first time
		startY = transform.position.y;			//get start Y position
		startScale = transform.localScale.x;	//get start scale (along x, y or z - whatever, since it's cube)
	}
}
