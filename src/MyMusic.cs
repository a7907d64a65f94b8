/*
 * Loads a clip by resource name into the AudioSource and plays it.
 */
using UnityEngine;

public class MyMusic : MonoBehaviour {

	public void Reload (string name) {
		audio.clip = (AudioClip)Resources.Load(name);
		audio.Play();
	}
}
