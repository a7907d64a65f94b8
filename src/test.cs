using UnityEngine;

/// <summary>
/// Empty behaviour; its start and back handler do nothing.
/// </summary>
public class test : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	private void OnBackClick(){
	}

}
