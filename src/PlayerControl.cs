/*
 * Each frame, maps the arrow flags of a CarUI, which is added to the car at Start, onto the car's
 * MoveCar axes. When control_by_wheel is set, the DzJoystick's horizontal axis replaces the
 * arrows.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour {
	private CarUI ui;

	// Use this for initialization
	void Start () {
		ui = gameObject.AddComponent<CarUI>();
	}

	// Update is called once per frame
	void Update () {
		MoveCar car = GetComponent<MoveCar>();
		if (ui.is_btn_forward_pressed) car.vertical_axis = 1;
		if (ui.is_btn_back_pressed) car.vertical_axis = -1;

		// This is reset each frame, so steering stops when no arrow is held. With both arrows
		// held, left wins.
		car.horizontal_axis = 0;
		if (ui.is_btn_right_pressed) car.horizontal_axis = 1;
		if (ui.is_btn_left_pressed) car.horizontal_axis = -1;
		if (ControlSetting.control_by_wheel) car.horizontal_axis = FindObjectOfType<DzJoystick>().GetHorizontalAxis();
	}
}
