using UnityEngine;

public class LOADLvl : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Immediately switches to the named scene.
		Application.LoadLevel("shooter_level");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
