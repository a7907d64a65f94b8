/*
 * Finds an MButton by name among all of them, or returns null.
 */
using UnityEngine;

public class MScene : MonoBehaviour {

	public MButton getButton (string name) {
		foreach (MButton b in Resources.FindObjectsOfTypeAll(typeof(MButton))) if (b.name == name) return b;
		return null;
	}
}
