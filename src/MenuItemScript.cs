/*
 * Toggles a menu entry's highlight: Select sets the z scale to 0.5 and the label character size to
 * 0.7, and Unselect restores 0.3 and 0.4.
 */
using UnityEngine;

public class MenuItemScript : MonoBehaviour {
	public TextMesh[] labels;
	public virtual void Unselect() {
		Vector3 scale = transform.localScale;
		scale.z = 0.3f;
		transform.localScale = scale;
		foreach (TextMesh label in labels) label.characterSize = 0.4f;
	}
	public virtual void Select() {
		Vector3 scale = transform.localScale;
		scale.z = 0.5f;
		transform.localScale = scale;
		// Every label gets the same size; a null labels array throws here.
		foreach (TextMesh label in labels) label.characterSize = 0.7f;
	}
	/// <summary>
	/// Writes one string to every label so that all copies stay identical.
	/// </summary>
	public virtual void SetText(string s) {
		foreach (TextMesh label in labels) label.text = s;
	}
	public virtual void Main() {
	}
}
