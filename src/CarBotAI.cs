/*
 * Steers a car toward its next track marker every 0.2 s by writing MoveCar's two axes. When the
 * marker lies ahead, throttle comes from the marker's recommended speed; otherwise the car
 * reverses with full steering.
 */
using UnityEngine;

public class CarBotAI : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	private float ai_interval = 0.2f;
	/// <summary>
	/// Starts above ai_interval, so the first decision is made on the first physics step.
	/// </summary>
	private float t_ai = 1.4f;
	
	void FixedUpdate () {
	
		t_ai += Time.fixedDeltaTime;
		if (t_ai > ai_interval){

			Vector3 p = transform.InverseTransformPoint(GetComponent<MoveCar>().GetNextMark().position);

			GetComponent<MoveCar>().horizontal_axis = 0;
			GetComponent<MoveCar>().vertical_axis = 0;

			if (p.z>0){
				GetComponent<MoveCar>().vertical_axis = (GetComponent<MoveCar>().GetNextMark().GetComponent<Track>().recomended_speed);
				if (p.normalized.x > 0) GetComponent<MoveCar>().horizontal_axis = p.normalized.x;
				if (p.normalized.x < 0) GetComponent<MoveCar>().horizontal_axis = p.normalized.x;
			}else{
				GetComponent<MoveCar>().vertical_axis = -1;
				if (p.normalized.x<1.1f && p.normalized.x > -0.1f) GetComponent<MoveCar>().horizontal_axis = -1;else GetComponent<MoveCar>().horizontal_axis = 1;
			}
			
			t_ai = 0;
		}
			
	}
	
}
