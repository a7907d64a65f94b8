/*
 * Maps four on-screen driving buttons to pressed flags that other components can poll. Each
 * button's onDown sets its flag and its onClick clears it, so a flag stays true between the two
 * events.
 */
using UnityEngine;

public class CarUI : MScene {
	public bool is_btn_right_pressed;
	public bool is_btn_left_pressed;

	public bool is_btn_forward_pressed;
	public bool is_btn_back_pressed;


	// Use this for initialization
	void Start () {
		getButton("MoveForward").onDown = delegate(MButton a) {
			is_btn_forward_pressed = true;
		};


		getButton("MoveForward").onClick = delegate(MButton a) {
			is_btn_forward_pressed = false;
		};

		getButton("MoveBack").onDown = delegate(MButton a) {
			is_btn_back_pressed = true;
		};


		getButton("MoveBack").onClick = delegate(MButton a) {
			is_btn_back_pressed = false;
			// Only the back button also zeroes the MoveCar throttle on this object when it clicks.
			transform.GetComponent<MoveCar>().vertical_axis = 0;
		};


		getButton("MoveRight").onDown = delegate(MButton a) {
			is_btn_right_pressed = true;
		};

		getButton("MoveRight").onClick = delegate(MButton a) {
			is_btn_right_pressed = false;
		};

		getButton("MoveLeft").onDown = delegate(MButton a) {
			is_btn_left_pressed = true;
		};

		getButton("MoveLeft").onClick = delegate(MButton a) {
			is_btn_left_pressed = false;
		};
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
