/*
 * Gives a cheer balloon a random figure sprite, a random caption and a random tilt. It may also
 * give the balloon a constant spin. Start runs the steps in a fixed order: it picks the sprite
 * first, then SetText, then SetGuyRot. The order matters because four SetText cases replace the
 * sprite chosen just before. Update then turns the figure each frame by rotSpeed, which SetGuyRot
 * may have set.
 */
using UnityEngine;

[System.Serializable]
public class cheerBalloonScript : MonoBehaviour {

	public Transform guy;
	public TextMesh txt;
	public Sprite[] guySpr;
	public Sprite obama;
	public SpriteRenderer guyRenderer;

	/// <summary>
	/// Spin rate in degrees per second about z. It keeps its serialized value unless SetGuyRot
	/// replaces it.
	/// </summary>
	public int rotSpeed;

	public void Start () {
		// The integer Random.Range excludes its max, so the index runs from 0 to Length - 1.
		// guySpr needs at least one sprite.
		guyRenderer.sprite = guySpr[Random.Range(0, guySpr.Length)];
		// Must come after the sprite pick so the obama cases in SetText can override it.
		SetText();
		SetGuyRot();
	}

	public void SetGuyRot () {
		// Adding two uniform rolls gives a tilt from -54 to 54 degrees that clusters near 0. x and
		// y are kept.
		guy.eulerAngles = new Vector3(guy.eulerAngles.x, guy.eulerAngles.y, Random.Range(-27f, 27f) + Random.Range(-27f, 27f));	
		// Only a quarter of balloons spin. Otherwise rotSpeed stays at its serialized value.
		if (Random.value < .25f) {
			// The integer max is exclusive, so this gives 90 to 419 degrees per second. The next
			// line flips the sign half the time.
			rotSpeed = Random.Range(90, 420);
			if (Random.value < .5f) rotSpeed *= -1;
		}
	}

	public void Update () {
		// Scaling by deltaTime keeps the spin independent of frame rate. For example, rotSpeed 180
		// over a 0.02 s frame adds 3.6 degrees.
		guy.eulerAngles = new Vector3(guy.eulerAngles.x, guy.eulerAngles.y, guy.eulerAngles.z + rotSpeed * Time.deltaTime);
	}

	public void SetText () {
		// Gives 0 to 70, and each value has a case. Some captions appear twice (cases 16 and 48,
		// 21 and 46, 39 and 44), so those come up twice as often.
		var r = Random.Range(0, 71);
		switch (r) {
			case 0:
				txt.text = "Wow!";
				break;
			case 1:
				txt.text = "Nice!";
				break;
			case 2:
				txt.text = "Dope!";
				break;
			case 3:
				txt.text = "Sick!";
				break;
			case 4:
				txt.text = "Fresh!";
				break;
			case 5:
				txt.text = "Chill!";
				break;
			case 6:
				txt.text = "How\nfashionable!";
				break;
			case 7:
				txt.text = "Chic!";
				break;
			case 8:
				txt.text = "Ill!";
				break;
			case 9:
				txt.text = "Swag!";
				break;
			case 10:
				txt.text = "Burr!";
				break;
			case 11:
				txt.text = "Flex!";
				break;
			case 12:
				txt.text = "Squad!";
				break;
			case 13:
				txt.text = "Stylin'!";
				break;
			case 14:
				txt.text = "Swerv!";
				break; 
			case 15:
				txt.text = "Trendy!";
				break;
			case 16:
				txt.text = "You look\ngreat!";
				break;
			case 17:
				txt.text = "T.H.U.G.\nL.I.F.E.";
				break;
			case 18:
				txt.text = "Neat!";
				break;
			case 19:
				txt.text = "Gorgeous!";
				break;
			case 20:
				txt.text = "Ballin'!";
				break;
			case 21:
				txt.text = "Great\nlook!";
				break;
			case 22:
				txt.text = "So fresh!\nSo clean!";
				break;
			case 23:
				txt.text = "OMG!";
				break;
			case 24:
				txt.text = "Fresher\nthan a\npeppermint!";
				break;
			case 25:
				txt.text = "I'm freaking\nout!";
				break;
			case 26:
				txt.text = "No way!";
				break;
			case 27:
				txt.text = "Too hot\nto handle!";
				break;
			case 28:
				txt.text = "Whoa!";
				break;
			case 29:
				txt.text = "I can't\nbelieve it!";
				break;
			case 30:
				txt.text = "Amazing!";
				break;
			case 31:
				txt.text = "Icy!";
				break;
			case 32:
				txt.text = "Lookin'\nfitted!";
				break;
			case 33:
				txt.text = "TYBG!";
				break;
			case 34:
				txt.text = "Basedgod!";
				break;
			case 35:
				txt.text = "You look\nlike Lil B!";
				break;
			case 36:
				txt.text = "I like it!";
				break;
			case 37:
				txt.text = "Love it!";
				break;
			case 38:
				txt.text = "So\njealous";
				break;
			case 39:
				txt.text = "Marry me!";
				break;
			case 40:
				txt.text = "Cute!";
				break;
			case 41:
				txt.text = "Lookin'\nsuave!";
				break;
			case 42:
				txt.text = "I'm so\njealous!";
				break;
			case 43:
				txt.text = "Make love\nto me!";
				break;
			case 44:
				txt.text = "Marry me!";
				break;
			case 45:
				txt.text = "Jouissance!";
				break;
			case 46:
				txt.text = "Great\nlook!";
				break;
			case 47:
				txt.text = "Beautiful!";
				break;
			case 48:
				txt.text = "You look\ngreat!";
				break;
			case 49:
				txt.text = "You look\ngorgeous!";
				break;
			case 50:
				txt.text = "You're\nmy idol!";
				break;
			case 51:
				txt.text = "You set\nthe trends!";
				break;
			case 52:
				txt.text = "Very\ncool!";
				break;
			case 53:
				txt.text = "So cool!";
				break;
			case 54:
				txt.text = "Classy!";
				break;
			case 55: 
				txt.text = "Stay\nclassy!";
				break;
			case 56:
				txt.text = "Suave!";
				break;
			case 57:
				txt.text = "God bless\nthe USA!";
				// Cases 57 to 60 swap the figure to the obama sprite, so 4 rolls in 71 do this.
				guyRenderer.sprite = obama;
				break;
			case 58:
				txt.text = "This nation\nsalutes you!";
				guyRenderer.sprite = obama;
				break;
			case 59:
				txt.text = "Yes\nwe can!";
				guyRenderer.sprite = obama;
				break;
			case 60:
				txt.text = "Change has\ncome to\nAmerica!";
				guyRenderer.sprite = obama;
				break;
			case 61:
				txt.text = "Radical!";
				break;
			case 62:
				txt.text = "Rad!";
				break;
			case 63:
				txt.text = "Tubular!";
				break;
			case 64:
				txt.text = "Excellent!";
				break;
			case 65:
				txt.text = "Oh lord!";
				break;
			case 66:
				txt.text = "Gnarly!";
				break;
			case 67:
				txt.text = "Lemme\nhit that\none time!";
				break;
			case 68:
				txt.text = "Finna\nheem!";
				break;
			case 69:
				txt.text = "I'd fasho\nsmash.";
				break;
			case 70:
				txt.text = "I want\nyour body!";
				break;
		}
	}

}
