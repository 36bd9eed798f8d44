/*
 * Sets up InControl's input manager on Awake and advances it each frame.
 */
using UnityEngine;
using InControl;

public class InputScript : MonoBehaviour {
	public virtual void Awake() => InputManager.Setup();
	public virtual void Update() => InputManager.Update();
	public virtual void Main() {
	}
}
