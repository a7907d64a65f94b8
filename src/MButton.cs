/*
 * Forwards OnMouseDown and OnMouseUp to optional callbacks, passing the button itself.
 */
using UnityEngine;

public class MButton : MonoBehaviour {
	public System.Action<MButton> onDown;
	public System.Action<MButton> onClick;

	void OnMouseDown () {
		if (onDown != null) onDown(this);
	}

	void OnMouseUp () {
		if (onClick != null) onClick(this);
	}
}
