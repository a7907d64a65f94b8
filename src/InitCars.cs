/*
 * Sets up a race. It swaps the scene's MoveCar car for the garage choice when one exists and
 * spawns one bot per Track.bots_type entry around the player. It then counts down on CenterText.
 * When the countdown ends, the static is_start flag is set, and player control and every bot's
 * CarBotAI are enabled.
 */
using UnityEngine;

public class InitCars : MonoBehaviour {

	private Transform player;
	private Transform[] bots;
	private float start_t = 4f;
	private float t1;
	public static bool is_start = false;

	public Transform[] bot_car_types = new Transform[]{};

	private void screenShoote(){
		Application.CaptureScreenshot(Application.persistentDataPath+"/screen"+ Random.Range(0,11111).ToString() + ".png");
		Invoke("screenShoote",5.0f);
	}

	// Use this for initialization
	void Start () {
		is_start = false;

		FindObjectOfType<MyMusic>().Reload("Track 5");

		bots = new Transform[Track.bots_type.Count];
		if (Garage.selected_car){
			print(Random.value);

			// Colliders are disabled before the deferred Destroy so that the new car, spawned at
			// the same pose, does not hit the old one.
			foreach (Collider c in FindObjectOfType<MoveCar>().transform.GetComponentsInChildren<Collider>()) c.enabled = false;
			Vector3 t_pos = FindObjectOfType<MoveCar>().transform.position;
			Quaternion t_rot = FindObjectOfType<MoveCar>().transform.rotation;
			Destroy(FindObjectOfType<MoveCar>().transform.gameObject);
			player = (Transform)Instantiate(Garage.selected_car,t_pos,t_rot);
			player.rigidbody.useGravity = true;
			FindObjectOfType<CameraFollowCar>().target = player.rigidbody;

		}else{
			player = FindObjectOfType<MoveCar>().transform;
		}

		player.GetComponent<PlayerControl>().enabled = true;
		player.GetComponent<CarBotAI>().enabled = false;

	

		Vector3 vec = Vector3.zero;

		for (int i = 0;i<Track.bots_type.Count;i++){

			// Grid offsets. Under 7 bots: i=0 goes 15 right, i=1 resets to 15 forward, i=2 goes 15
			// forward plus 15 right, i=3 goes 30 forward. For 7 to 9 bots, cars are 8 apart in
			// rows of three, 15 forward. For 10 or more, cars are 3 apart in rows of five, 10
			// forward.
			if (Track.bots_type.Count < 7){
				vec += player.right * 15;
				if ((i+1) % 2 == 0) vec = player.forward*15*(i+1)/2;
			}else if (Track.bots_type.Count < 10){
				vec += player.right * 8;
				if ((i+1) % 3 == 0) vec = player.forward*15*(i+1)/3;
			}else{
				vec += player.right * 3;
				if ((i+1) % 5 == 0) vec = player.forward*10*(i+1)/5;
			}

			if (bot_car_types.Length == 0){
				// With no bot prefabs assigned, bots are copies of the player car itself. They
				// stay inert until the countdown enables their CarBotAI.
				bots[i] = (Transform)Instantiate(player,player.position + vec,player.rotation);
			}else{
				bots[i] = (Transform)Instantiate(bot_car_types[Random.Range(0,bot_car_types.Length)],player.position + vec,player.rotation);
			}

			bots[i].GetComponent<PlayerControl>().enabled = false;
			bots[i].GetComponent<CarBotAI>().enabled = false;
		}



		GameObject.Find("CenterText").GetComponent<TextMesh>().text = "" + start_t;
	}

	private void SetRandomColor(Transform car){
		Material mat = new Material(car.FindChild("adskaya_tachila").FindChild("Line005").renderer.material);
		switch (Random.Range(0,3)){
			case 0: mat.color = new Color(Random.Range(0.8f,1.0f),Random.Range(0.0f,0.2f),Random.Range(0.0f,0.2f),mat.color.a); break;
			case 1: mat.color = new Color(Random.Range(0.0f,0.2f),Random.Range(0.0f,0.2f),Random.Range(0.8f,1.0f),mat.color.a); break;
			default: mat.color = new Color(Random.Range(0.0f,0.2f),Random.Range(0.8f,1.0f),Random.Range(0.0f,0.2f),mat.color.a); break;
		}
		
		car.FindChild("adskaya_tachila").FindChild("Line005").renderer.material = mat;
		car.FindChild("adskaya_tachila").FindChild("Line004").renderer.material = mat;
		car.FindChild("adskaya_tachila").FindChild("Box015").renderer.material = mat;
		
		car.FindChild("wheelBR").FindChild("wheel").FindChild("wheel").FindChild("Cylinder04").renderer.material = mat;
		car.FindChild("wheelFR").FindChild("wheel").FindChild("wheel").FindChild("Cylinder07").renderer.material = mat; 
		car.FindChild("wheelBL").FindChild("wheel").FindChild("wheel").FindChild("Cylinder05").renderer.material = mat; 
		car.FindChild("wheelFL").FindChild("wheel").FindChild("wheel").FindChild("Cylinder06").renderer.material = mat; 
	}
	// Update is called once per frame
	void Update () {
	
		t1+=Time.deltaTime;
		if (t1 > start_t + 3 && GameObject.Find("CenterText"))GameObject.Find("CenterText").GetComponent<TextMesh>().text = "";

		if (is_start)return;

		// The int cast truncates, so with start_t 4 the text reads 3, 2, 1 and becomes GO! once t1
		// passes 3. It is cleared above when t1 passes 7.
		if ((int)(start_t - t1) == 0){
			GameObject.Find("CenterText").GetComponent<TextMesh>().text = "GO!";
		}else{
			if (GameObject.Find("CenterText")){
				GameObject.Find("CenterText").GetComponent<TextMesh>().text = "" + (int)(start_t - t1);
			}else t1 = start_t + 1;
		}

		if (t1 > start_t){
			is_start = true;player.GetComponent<PlayerControl>().enabled = true;
			foreach(Transform t in bots){
				t.GetComponent<CarBotAI>().enabled = true;
			}
		}
	
	}
}
