using UnityEngine;

public class MoveCar : MonoBehaviour {
	public float horizontal_axis;
	public float vertical_axis;

	private float max_speed = 30;
	private float turn_speed = 90;
	private float speed;
	private int next_mark;
	// The first mark reached only opens the first lap.
	private int laps = -1;
	private Transform marks;

	public Transform GetNextMark () {
		if (!marks) marks = FindObjectOfType<Track>().transform.parent;
		return marks.GetChild(next_mark);
	}

	void FixedUpdate () {
		if (!InitCars.is_start || laps >= Track.loop_count) {
			speed = 0;
			rigidbody.velocity = Vector3.zero;
			return;
		}

		speed += (vertical_axis * max_speed - speed) * Time.deltaTime;
		// Turns in the sense of the signed speed, so a reversing car swings its nose the other way.
		transform.rotation *= Quaternion.AngleAxis(horizontal_axis * turn_speed * speed / max_speed * Time.deltaTime, Vector3.up);
		rigidbody.velocity = transform.forward * speed;

		if ((GetNextMark().position - transform.position).magnitude < 8) {
			if (next_mark == 0) laps++;
			next_mark = (next_mark + 1) % marks.childCount;
		}
	}
}
