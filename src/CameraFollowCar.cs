/*
 * Chase camera for a Rigidbody target. Each physics step it eases a tracked position and velocity
 * toward the target's. It then sets the camera behind and above that point along the eased travel
 * direction and aims it ahead.
 */
using UnityEngine;

public class CameraFollowCar : MonoBehaviour {
	
	public  Rigidbody target;

	private Vector3 v_norm;
	private Vector3 def_p;
	private float dist = 13.0f;
	
	private Vector3 look_pos = Vector3.zero;
	private Vector3 look_vel = Vector3.zero;
	[SerializeField]private float camera_speed_kof = 4.0f;
	
	private void screenShoote(){
		if (Application.platform == RuntimePlatform.IPhonePlayer){
			Application.CaptureScreenshot(Application.persistentDataPath+"/screen"+ Random.Range(0,11111).ToString() + ".png");
			Invoke("screenShoote",3.0f);
		}
	}

	// Use this for initialization
	void Start () {
		RenderSettings.fog = true;
		v_norm = Vector3.forward;
		if (target) {
			v_norm = target.transform.forward;
			look_pos = target.transform.position;
			if (target.audio)target.audio.dopplerLevel = 0;
		}
	}
	
	void FixedUpdate () {
		if (!target) return;

		look_vel += (target.velocity - look_vel)*camera_speed_kof*Time.deltaTime;
		look_pos += (target.transform.position - look_pos)*camera_speed_kof*Time.deltaTime;

		v_norm = look_vel.normalized;

		// With dist 13 the camera sits 13 units back along travel and 10 up the car's up axis.
		// When the eased velocity is zero, its normalized form is also zero, so the back offset
		// disappears.
		transform.position = look_pos + look_vel/camera_speed_kof - v_norm* dist + target.transform.up*dist/1.3f;

		transform.LookAt(look_pos +  look_vel*4,target.transform.up);
	
	}
	
}
