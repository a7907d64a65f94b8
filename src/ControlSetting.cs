/*
 * Loads the saved steering mode into a static flag shared with other scripts and shows the
 * matching icon under CtrlBtn. Each click flips the flag, saves it and swaps the icons.
 */
using UnityEngine;

public class ControlSetting : MonoBehaviour {
	
	public static bool control_by_wheel = false;

	// Use this for initialization
	void Start () {
		// A missing key reads as 0, so arrow buttons are the default until the player switches.
		control_by_wheel = PlayerPrefs.GetInt("control_by_wheel")==0?false:true;
		GameObject.Find("CtrlBtn").transform.FindChild("CtrlArrBtn").GetChild(0).renderer.enabled = !control_by_wheel;
		GameObject.Find("CtrlBtn").transform.FindChild("CtrlRulBtn").GetChild(0).renderer.enabled = control_by_wheel;

		GameObject.Find("CtrlBtn").GetComponent<MButton>().onClick = delegate(MButton a) {
			control_by_wheel = !control_by_wheel;
			PlayerPrefs.SetInt("control_by_wheel",control_by_wheel?1:0);
			GameObject.Find("CtrlBtn").transform.FindChild("CtrlArrBtn").GetChild(0).renderer.enabled = !control_by_wheel;
			GameObject.Find("CtrlBtn").transform.FindChild("CtrlRulBtn").GetChild(0).renderer.enabled = control_by_wheel;
		};
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
