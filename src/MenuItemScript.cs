using UnityEngine;

public class MenuItemScript : MonoBehaviour {
	public TextMesh[] chldrn;
	public virtual void Unselect() {
		Vector3 w = transform.localScale;
		w.z = 0.3f;
		transform.localScale = w;
		int a = 0;
		var c = chldrn;
		// Only depth changes; x and y scale stay as they were.
		for (int l = c.Length; a < l; a++) c[a].characterSize = 0.4f;
	}
	public virtual void Select() {
		Vector3 w = transform.localScale;
		w.z = 0.5f;
		transform.localScale = w;
		int a = 0;
		var c = chldrn;
		// Every label in chldrn gets the same size; a null array throws here.
		for (int l = c.Length; a < l; a++) c[a].characterSize = 0.7f;
	}
	/// <summary>
	/// All labels show the same string.
	/// </summary>
	public virtual void SetText(string s) {
		int a = 0;
		var c = chldrn;
		for (int l = c.Length; a < l; a++) c[a].text = s;
	}
	public virtual void Main() {
	}
}
