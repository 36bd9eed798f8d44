/*
 * Builds and fires sumo bodies from a launcher and keeps the list of accessories they wear. The
 * Add coroutines each record a random accessory or upgrade in the shared fields, wait half a
 * second, then attach it to the preview object modelSumo. dressSumo later reads those same fields
 * to rebuild the whole outfit on every sumo that LaunchSumo creates. LaunchGuide fires a bare
 * guide body. The preview and each launched sumo therefore carry the same accessories.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class launcherScript : MonoBehaviour
{
	/// <summary>
	/// Starts each launcher with a slight random tint between 0 and 0.05, which dressSumo and
	/// AddTan turn into the skin colour.
	/// </summary>
	public virtual void Start()
	{
		skinColor = UnityEngine.Random.Range(0f, 0.05f);
	}

	/// <summary>
	/// Spawns a guide body at the launcher and fires it along the launcher's local up axis, with
	/// power as its speed. Collision with the launcher is ignored for the guide's whole life,
	/// unlike sumos, which are exempt for only half a second.
	/// </summary>
	public virtual void LaunchGuide(float power)
	{
		Rigidbody guideInst = (Rigidbody) Instantiate(this.guide, this.transform.position, this.transform.rotation);
		Physics.IgnoreCollision(guideInst.collider, this.collider);
		guideInst.velocity = this.transform.TransformDirection(Vector3.up * power);
	}

	/// <summary>
	/// Spawns a sumo at the launcher, dresses it from the shared accessory fields and fires it
	/// along the launcher's local up axis at the given speed. The collision exemption starts first,
	/// because the sumo spawns inside the launcher.
	/// </summary>
	public virtual void LaunchSumo(float power)
	{
		Rigidbody sumoBody = (Rigidbody) Instantiate(this.sumo, this.transform.position, this.transform.rotation);
		StartCoroutine(IgnoreCollisionWithSumo(sumoBody));
		dressSumo(sumoBody.gameObject);
		sumoBody.velocity = this.transform.TransformDirection(Vector3.up * power);
		// A flipped launcher turns the sumo half a turn about its up axis and sends it MakeP1
		// through SendMessage.
		if (this.flipped)
		{
			sumoBody.transform.Rotate(Vector3.up * 180f);
			sumoBody.SendMessage("MakeP1");
		}
		// A cannonPart is spawned at the launcher's pose on every launch and is not tracked
		// afterwards.
		Instantiate(this.cannonPart, this.transform.position, this.transform.rotation);
	}

	/// <summary>
	/// Hand-written iterator behind IgnoreCollisionWithSumo: the generator only stores the sumo and
	/// the launcher, and hands a fresh enumerator to each GetEnumerator call.
	/// </summary>
	[System.Serializable]
	internal sealed class IgnoreCollisionWithSumoGenerator : GenericGenerator<WaitForSeconds>
	{
		internal Rigidbody sumoBody;

		internal launcherScript self;

		public IgnoreCollisionWithSumoGenerator(Rigidbody s, launcherScript self_)
		{
			sumoBody = s;
			self = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new IgnoreCollisionWithSumoEnumerator(sumoBody, self);
		}

		[System.Serializable]
		internal sealed class IgnoreCollisionWithSumoEnumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal Rigidbody sumoBody;

			internal launcherScript self;

			public IgnoreCollisionWithSumoEnumerator(Rigidbody s, launcherScript self_) : base()
			{
				this.sumoBody = s;
				this.self = self_;
			}

			/// <summary>
			/// State 0 turns the exemption on and yields a half-second wait, moving to state 2.
			/// State 2 turns collision back on and parks in state 1, so every later MoveNext
			/// returns false.
			/// </summary>
			public override bool MoveNext()
			{
				switch (this._state)
				{
					case 0:
						// The new sumo spawns inside this launcher's collider, so the two ignore
						// each other until it has left.
						Physics.IgnoreCollision(this.sumoBody.collider, this.self.collider);
						return this.Yield(2, new WaitForSeconds(0.5f));
					case 2:
						Physics.IgnoreCollision(this.sumoBody.collider, this.self.collider, false);
						this._state = 1;
						break;
				}
				return false;
			}
		}
	}

	/// <summary>
	/// Returns the enumerator to pass to StartCoroutine. Nothing happens until Unity steps it.
	/// </summary>
	public virtual IEnumerator IgnoreCollisionWithSumo(Rigidbody s)
	{
		return new IgnoreCollisionWithSumoGenerator(s, this).GetEnumerator();
	}

	/// <summary>
	/// Rebuilds the full outfit on a sumo from the shared fields and parents each piece to it, so
	/// the pieces move together. Each list is read in push order, and an item's index sets its
	/// slot, so the same lists give the same layout on every sumo.
	/// </summary>
	public virtual void dressSumo(GameObject sumoInst)
	{
		if (this.hairLevel > 0)
		{
			GameObject hairInst = (GameObject) Instantiate(this.hair[this.myHair], sumoInst.transform.position, sumoInst.transform.rotation);
			hairInst.transform.parent = sumoInst.transform;
			// Levels 1 and 2 tint the chosen hair model, level 3 swaps in the chosen material, and
			// level 4 also plays the hair's animation. Any other positive level adds the hair
			// unchanged.
			switch (this.hairLevel)
			{
				case 1:
					hairInst.renderer.material.color = this.hairColor;
					break;
				case 2:
					hairInst.renderer.material.color = this.hairColor;
					break;
				case 3:
					hairInst.renderer.material = this.hairMat;
					break;
				case 4:
					hairInst.renderer.material = this.hairMat;
					hairInst.animation.Play();
					break;
			}
		}
		if (this.glasses.length > 0)
		{
			for (int i = 0; i < this.glasses.length; i++)
			{
				GameObject glassesInst = (GameObject) Instantiate(this.glassesObj, sumoInst.transform.position, sumoInst.transform.rotation);
				glassesInst.transform.parent = sumoInst.transform;
				// Each extra pair sits 0.1 further along negative x and 0.03 higher, so the third
				// pair (i = 2) lands at (-0.2, 0.06, 0).
				glassesInst.transform.localPosition = new UnityEngine.Vector3((0f - (0.1f * i)), (0f + (0.03f * i)), 0f);
				glassesInst.renderer.material.color = ((UnityEngine.Color) this.glasses[i]);
			}
		}
		if (this.hats.length > 0)
		{
			for (int i = 0; i < this.hats.length; i++)
			{
				GameObject hatInst = (GameObject) Instantiate((UnityEngine.Object) this.hats[i], sumoInst.transform.position, sumoInst.transform.rotation);
				hatInst.transform.parent = sumoInst.transform;
				// Hats stack 0.22 apart, starting at height 1.36 over hair or 1.17 without it, so
				// a second hat over hair sits at 1.58. Each hat also gets up to 0.05 of random
				// jitter in x and z.
				if (this.hairLevel > 0)
				{
					hatInst.transform.localPosition = new UnityEngine.Vector3((0.0282f + UnityEngine.Random.Range(-0.05f, 0.05f)), (1.36f + (0.22f * i)), (0f + UnityEngine.Random.Range(-0.05f, 0.05f)));
				}
				else
				{
					hatInst.transform.localPosition = new UnityEngine.Vector3((0.0282f + UnityEngine.Random.Range(-0.05f, 0.05f)), (1.17f + (0.22f * i)), (0f + UnityEngine.Random.Range(-0.05f, 0.05f)));
				}
				// Only the y component of the local rotation quaternion comes from a random
				// rotation. The other three components are kept.
				hatInst.transform.localRotation = new UnityEngine.Quaternion(hatInst.transform.localRotation.x, UnityEngine.Random.rotation.y, hatInst.transform.localRotation.z, hatInst.transform.localRotation.w);
			}
		}
		if (this.watches.length > 0)
		{
			for (int i = 0; i < this.watches.length; i++)
			{
				// Each stored watch value is 0 or 1 and chooses between the pair of prefabs at 2i
				// and 2i+1. For example, a second watch (i = 1) with value 1 uses index 3.
				GameObject watchInst = (GameObject) Instantiate(this.availableWatches[(int) (2 * i + (float) this.watches[i])], sumoInst.transform.position, sumoInst.transform.rotation);
				watchInst.transform.parent = sumoInst.transform;
			}
		}
		if (this.chains.length > 0)
		{
			for (int i = 0; i < this.chains.length; i++)
			{
				GameObject chainInst = (GameObject) Instantiate((UnityEngine.Object) this.chains[i], sumoInst.transform.position, sumoInst.transform.rotation);
				chainInst.transform.parent = sumoInst.transform;
				chainInst.renderer.material = (Material) this.chainMats[i];
				// Chains have three fixed neck slots by index. A fourth or later chain stays where
				// it was spawned, at the sumo's origin.
				switch (i)
				{
					case 0:
						chainInst.transform.localPosition = new UnityEngine.Vector3((-0.43f), 0.41f, 0.02f);
						break;
					case 1:
						chainInst.transform.localPosition = new UnityEngine.Vector3((-0.52f), 0.31f, 0.31f);
						break;
					case 2:
						chainInst.transform.localPosition = new UnityEngine.Vector3((-0.6f), 0.11f, (-0.13f));
						break;
				}
			}
		}
		// Skin is white with green lowered by skinColor and blue lowered by twice that amount.
		// With skinColor 0.25 the colour is (1, 0.75, 0.5).
		sumoInst.renderer.material.color = new UnityEngine.Color(1f, (1f - this.skinColor), (1f - this.skinColor * 2));
	}

	/// <summary>
	/// Records a random colour at once, then after half a second adds the matching pair to the
	/// preview. The pair is placed by the new list length, exactly where dressSumo would place it.
	/// </summary>
	public virtual IEnumerator AddGlasses()
	{
		this.glasses.Push(new UnityEngine.Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value));
		yield return new WaitForSeconds(0.5f);
		GameObject glassesInst = (GameObject) Instantiate(this.glassesObj, this.modelSumo.transform.position, this.modelSumo.transform.rotation);
		glassesInst.transform.parent = this.modelSumo.transform;
		glassesInst.transform.localPosition = new UnityEngine.Vector3((0f - (0.1f * (this.glasses.length - 1))), (0f + (0.03f * (this.glasses.length - 1))), 0f);
		glassesInst.renderer.material.color = ((UnityEngine.Color) this.glasses[this.glasses.length - 1]);
	}

	public virtual IEnumerator AddHat()
	{
		// The hat is recorded before the wait, so a launch during the wait already wears it.
		this.hats.Push(this.availableHats[UnityEngine.Random.Range(0, this.availableHats.Length)]);
		yield return new WaitForSeconds(0.5f);
		GameObject hatInst = (GameObject) Instantiate(this.hats[this.hats.length - 1] as UnityEngine.Object, this.modelSumo.transform.position, this.modelSumo.transform.rotation);
		hatInst.transform.parent = this.modelSumo.transform;
		if (this.hairLevel > 0)
		{
			hatInst.transform.localPosition = new UnityEngine.Vector3((0.0282f + UnityEngine.Random.Range(-0.05f, 0.05f)), (1.36f + (0.22f * (this.hats.length - 1))), (0f + UnityEngine.Random.Range(-0.05f, 0.05f)));
		}
		else
		{
			hatInst.transform.localPosition = new UnityEngine.Vector3((0.0282f + UnityEngine.Random.Range(-0.05f, 0.05f)), (1.17f + (0.22f * (this.hats.length - 1))), (0f + UnityEngine.Random.Range(-0.05f, 0.05f)));
		}
		hatInst.transform.localRotation = new UnityEngine.Quaternion(hatInst.transform.localRotation.x, UnityEngine.Random.rotation.y, hatInst.transform.localRotation.z, hatInst.transform.localRotation.w);
	}

	public virtual IEnumerator AddWatch()
	{
		// Random.value rounded gives 0 or 1, the variant dressSumo uses to pick between the two
		// prefabs in this watch's slot.
		watches.Push(UnityEngine.Mathf.Round(UnityEngine.Random.value));
		yield return new WaitForSeconds(0.5f);
		GameObject watchInst = (GameObject) Instantiate(this.availableWatches[(int) (2 * (this.watches.length - 1) + (float) this.watches[this.watches.length - 1])], this.modelSumo.transform.position, this.modelSumo.transform.rotation);
		watchInst.transform.parent = this.modelSumo.transform;
	}

	/// <summary>
	/// Raises hairLevel by one and applies the new stage to the preview after half a second. Level
	/// 1 chooses a hair model and one of nine colours, level 2 a random colour, level 3 a material,
	/// and level 4 turns on the animation. Levels past 4 only raise the counter.
	/// </summary>
	public virtual IEnumerator AddHair()
	{
		this.hairLevel = this.hairLevel + 1;
		int level = this.hairLevel;
		if (level == 1)
		{
			this.myHair = UnityEngine.Random.Range(0, this.hair.Length);
			// Random.Range with integer bounds returns 0 to 8, one value per listed colour.
			float i = Mathf.Floor(UnityEngine.Random.Range(0, 9));
			if (i == 0)
			{
				this.hairColor = new UnityEngine.Color(0.254f, 0.129f, 0.082f);
			}
			else if (i == 1)
			{
				this.hairColor = UnityEngine.Color.grey;
			}
			else if (i == 2)
			{
				this.hairColor = new UnityEngine.Color(0.8f, 0.8f, 0.8f);
			}
			else if (i == 3)
			{
				this.hairColor = new UnityEngine.Color(1f, 0.4f, 0f);
			}
			else if (i == 4)
			{
				this.hairColor = UnityEngine.Color.black;
			}
			else if (i == 5)
			{
				this.hairColor = UnityEngine.Color.yellow;
			}
			else if (i == 6)
			{
				this.hairColor = UnityEngine.Color.white;
			}
			else if (i == 7)
			{
				this.hairColor = new UnityEngine.Color(0.322f, 0.251f, 0.176f);
			}
			else if (i == 8)
			{
				this.hairColor = new UnityEngine.Color(0.5f, 0.211f, 0f);
			}
			else
			{
				this.hairColor = new UnityEngine.Color(0.254f, 0.129f, 0.082f);
			}
			yield return new WaitForSeconds(0.5f);
			// Hats that are already on must rise to the height used over hair. So every child of
			// the preview is destroyed and dressSumo rebuilds the whole outfit, which also
			// reapplies the skin colour.
			if (this.hats.length > 0)
			{
				foreach (Transform kid in this.modelSumo.transform)
				{
					UnityEngine.Object.Destroy(kid.gameObject);
				}
				this.dressSumo(this.modelSumo);
			}
			else
			{
				GameObject hairInstC = (GameObject) Instantiate(this.hair[this.myHair], this.modelSumo.transform.position, this.modelSumo.transform.rotation);
				hairInstC.transform.parent = this.modelSumo.transform;
				hairInstC.renderer.material.color = this.hairColor;
			}
		}
		else if (level == 2)
		{
			this.hairColor = new UnityEngine.Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value);
			yield return new WaitForSeconds(0.5f);
			// Only children tagged hair_tag are replaced, so hats and other pieces stay in place.
			// This depends on the hair prefabs carrying that tag.
			foreach (Transform kid in this.modelSumo.transform)
			{
				if (kid.gameObject.tag == "hair_tag")
				{
					UnityEngine.Object.Destroy(kid.gameObject);
				}
			}
			GameObject hairInstM = (GameObject) Instantiate(this.hair[this.myHair], this.modelSumo.transform.position, this.modelSumo.transform.rotation);
			hairInstM.transform.parent = this.modelSumo.transform;
			hairInstM.renderer.material.color = this.hairColor;
		}
		else if (level == 3)
		{
			this.hairMat = this.availableHairMats[UnityEngine.Random.Range(0, this.availableHairMats.Length)];
			yield return new WaitForSeconds(0.5f);
			foreach (Transform kid in this.modelSumo.transform)
			{
				if (kid.gameObject.tag == "hair_tag")
				{
					UnityEngine.Object.Destroy(kid.gameObject);
				}
			}
			GameObject hairInstMA = (GameObject) Instantiate(this.hair[this.myHair], this.modelSumo.transform.position, this.modelSumo.transform.rotation);
			hairInstMA.transform.parent = this.modelSumo.transform;
			hairInstMA.renderer.material = this.hairMat;
		}
		else if (level == 4)
		{
			yield return new WaitForSeconds(0.5f);
			foreach (Transform kid in this.modelSumo.transform)
			{
				if (kid.gameObject.tag == "hair_tag")
				{
					UnityEngine.Object.Destroy(kid.gameObject);
				}
			}
			GameObject hairInstR = (GameObject) Instantiate(this.hair[this.myHair], this.modelSumo.transform.position, this.modelSumo.transform.rotation);
			hairInstR.transform.parent = this.modelSumo.transform;
			hairInstR.renderer.material = this.hairMat;
			hairInstR.animation.Play();
		}
	}

	public virtual IEnumerator AddChain()
	{
		// A chain mesh and its material are picked separately but pushed together, so chains and
		// chainMats keep matching indexes.
		this.chains.Push(this.availableChains[UnityEngine.Random.Range(0, this.availableChains.Length)]);
		this.chainMats.Push(this.availableChainMats[UnityEngine.Random.Range(0, this.availableChainMats.Length)]);
		yield return new WaitForSeconds(0.5f);
		GameObject chainInst = (GameObject) Instantiate(this.chains[this.chains.length - 1] as UnityEngine.Object, this.modelSumo.transform.position, this.modelSumo.transform.rotation);
		chainInst.transform.parent = this.modelSumo.transform;
		chainInst.renderer.material = (this.chainMats[this.chainMats.length - 1] as UnityEngine.Material);
		int index = (this.chains.length - 1);
		if (index == 0)
		{
			chainInst.transform.localPosition = new UnityEngine.Vector3((-0.43f), 0.41f, 0.02f);
		}
		else if (index == 1)
		{
			chainInst.transform.localPosition = new UnityEngine.Vector3((-0.52f), 0.31f, 0.31f);
		}
		else if (index == 2)
		{
			chainInst.transform.localPosition = new UnityEngine.Vector3((-0.6f), 0.11f, (-0.13f));
		}
	}

	public virtual IEnumerator AddTan()
	{
		// Each tan step adds 0.25. After two steps from a start of 0, the skin is (1, 0.5, 0).
		this.skinColor = (this.skinColor + 0.25f);
		yield return new WaitForSeconds(0.5f);
		this.modelSumo.renderer.material.color = new UnityEngine.Color(1f, (1f - this.skinColor), (1f - this.skinColor * 2));
	}

	public virtual void Main()
	{
	}

	/// <summary>
	/// The lists start empty so that dressSumo's length checks work before any accessory is added.
	/// </summary>
	public launcherScript()
	{
		chains = new UnityScript.Lang.Array();
		chainMats = new UnityScript.Lang.Array();
		glasses = new UnityScript.Lang.Array();
		hats = new UnityScript.Lang.Array();
		watches = new UnityScript.Lang.Array();
	}

	/// <summary>
	/// When set, sumos from this launcher are turned round and sent MakeP1.
	/// </summary>
	public bool flipped;

	public Rigidbody guide;

	public Rigidbody sumo;

	/// <summary>
	/// 0 means no hair, and stages 1 to 4 are styled. AddHair raises it and dressSumo reads it.
	/// </summary>
	public int hairLevel;

	public GameObject[] hair;

	public GameObject[] availableChains;

	public Material[] availableChainMats;

	public Material[] availableHairMats;

	public UnityScript.Lang.Array chains;

	public UnityScript.Lang.Array chainMats;

	public UnityScript.Lang.Array glasses;

	public GameObject glassesObj;

	public GameObject[] availableHats;

	public GameObject[] availableWatches;

	public UnityScript.Lang.Array hats;

	/// <summary>
	/// Index into hair, fixed when hair is first added.
	/// </summary>
	public int myHair;

	public UnityEngine.Color hairColor;

	public Material hairMat;

	public float skinColor;

	/// <summary>
	/// Holds a 0 or 1 variant per watch, not prefabs.
	/// </summary>
	public UnityScript.Lang.Array watches;

	/// <summary>
	/// Preview sumo that the Add coroutines dress after their wait.
	/// </summary>
	public GameObject modelSumo;

	public GameObject cannonPart;
}
