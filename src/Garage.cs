/*
 * Car selection scene. The model and color arrows cycle two indexes over three prefab arrays and
 * rebuild a slowly spinning preview car. The chosen prefab is stored in a static field that
 * InitCars reads when setting up the race. Play loads the Levels scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class Garage : MScene {
	private const int car_clr_yellow = 0;
	private const int car_clr_blue = 1;
	private const int car_clr_orange = 2;
	private const int car_clr_violet = 3;

	public static Transform selected_car;

	public Transform[] car1_colors;
	public Transform[] car2_colors;
	public Transform[] car3_colors;

	private int cur_color = 0;
	private int cur_model;

	public List<Transform[]> cars = new List<Transform[]>();

	// Use this for initialization
	void Start () {
		QualitySettings.shadowDistance = 20;
		transform.FindChild("car").GetComponent<Rigidbody>().useGravity = false;
		BuildCar();

		getButton("PlayBtn").onDown = delegate(MButton a) {
			Application.LoadLevel("Levels");
		};

		getButton("Up1Btn").onDown = delegate(MButton a) {
			cur_color ++;
			// Colors wrap by car1_colors.Length for every model, so the other two color arrays
			// need at least as many entries.
			if (cur_color >= car1_colors.Length) cur_color = 0;
			BuildCar();
		};

		getButton("Up2Btn").onDown = delegate(MButton a) {
			cur_model ++;
			if (cur_model >= 3) cur_model = 0;
			BuildCar();
		};

		getButton("Dwn1Btn").onDown = delegate(MButton a) {
			cur_color--;
			if (cur_color < 0) cur_color = car1_colors.Length-1;
			BuildCar();
		};

		getButton("Dwn2Btn").onDown = delegate(MButton a) {
			cur_model --;
			if (cur_model < 0) cur_model = 2;
			BuildCar();
		};
	}

	// Update is called once per frame
	void Update () {
		if (transform.FindChild("car"))transform.FindChild("car").localRotation *= Quaternion.AngleAxis(Time.deltaTime * 5,transform.FindChild("car").up);
		if (transform.FindChild("garage"))transform.FindChild("garage").localRotation *= Quaternion.AngleAxis(Time.deltaTime * 5,transform.FindChild("car").up);
	}

	/// <summary>
	/// Swaps the child named car for a fresh instance of the selected prefab at the same pose.
	/// Every collider under this object is disabled first, because Destroy only takes effect at
	/// frame end. The copy is renamed car so later FindChild calls find it, and its driving scripts
	/// and gravity are turned off for display.
	/// </summary>
	private Transform BuildCar(){
		Vector3 t_pos = transform.FindChild("car").position;
		Quaternion t_rot = transform.FindChild("car").rotation;

		foreach(Collider c in transform.GetComponentsInChildren<Collider>()) c.enabled = false;
		Destroy(transform.FindChild("car").gameObject);
		Transform tmp = null;

		if (cur_model == 2) {
			tmp = (Transform)Instantiate(car3_colors[cur_color]);
			selected_car = car3_colors[cur_color];
		}

		if (cur_model == 1){
			tmp = (Transform)Instantiate(car2_colors[cur_color]);selected_car = car2_colors[cur_color];
		}

		// Model 0, and any index the two checks above miss, falls back to the first array.
		if (!tmp){
			tmp = (Transform)Instantiate(car1_colors[cur_color]);selected_car = car1_colors[cur_color];
		}

		if (tmp){
			tmp.name = "car";
			tmp.GetComponent<PlayerControl>().enabled = false;
			tmp.GetComponent<CarBotAI>().enabled = false;
			tmp.position = t_pos;
			tmp.rotation = t_rot;
			tmp.rigidbody.useGravity = false;
			tmp.parent = transform;
		}

		return tmp;
	}

}
