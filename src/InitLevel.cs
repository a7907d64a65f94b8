using UnityEngine;

public class InitLevel : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Application.LoadLevelAdditive(Track.lvl_name);
	}
}
