/*
 * Level selection scene. Two level buttons write Track.lvl_name, and each highlights itself by
 * greying the other and showing only its own child marker. The arrow buttons step the player and
 * lap counts, which are held as text in LabelUpUi labels. Play copies those counts into Track and
 * loads the Game scene.
 */
using UnityEngine;

public class LevelSettings : MScene {
	/// <summary>
	/// Grey value per channel used to dim the unselected level button.
	/// </summary>
	private const float c_v = 0.7f;

	// Use this for initialization
	void Start () {
		// Only Level_Hell is kept as is; any other stored name is replaced by Level_2 before the
		// buttons are drawn.
		if (Track.lvl_name.Equals("Level_Hell")){
			GameObject.Find("Lvl2Btn").GetComponent<Renderer>().material.color = new Color(c_v,c_v,c_v,1);
			GameObject.Find("Lvl1Btn").GetComponent<Renderer>().material.color = Color.white;
			GameObject.Find("Lvl1Btn").transform.GetChild(0).GetComponent<Renderer>().enabled = true;
			GameObject.Find("Lvl2Btn").transform.GetChild(0).GetComponent<Renderer>().enabled = false;
		}else{
			Track.lvl_name = "Level_2";
			GameObject.Find("Lvl2Btn").GetComponent<Renderer>().material.color = Color.white;
			GameObject.Find("Lvl1Btn").GetComponent<Renderer>().material.color = new Color(c_v,c_v,c_v,1);
			GameObject.Find("Lvl1Btn").transform.GetChild(0).GetComponent<Renderer>().enabled = false;
			GameObject.Find("Lvl2Btn").transform.GetChild(0).GetComponent<Renderer>().enabled = true;
		}

		// The two level handlers repeat the startup highlighting, so the visible selection always
		// matches Track.lvl_name.
		getButton("Lvl1Btn").onDown = delegate(MButton a) {
			Track.lvl_name = "Level_Hell";
			GameObject.Find("Lvl2Btn").GetComponent<Renderer>().material.color = new Color(c_v,c_v,c_v,1);
			GameObject.Find("Lvl1Btn").GetComponent<Renderer>().material.color = Color.white;
			GameObject.Find("Lvl1Btn").transform.GetChild(0).GetComponent<Renderer>().enabled = true;
			GameObject.Find("Lvl2Btn").transform.GetChild(0).GetComponent<Renderer>().enabled = false;
		};

		getButton("Lvl2Btn").onDown = delegate(MButton a) {
			Track.lvl_name = "Level_2";
			GameObject.Find("Lvl2Btn").GetComponent<Renderer>().material.color = Color.white;
			GameObject.Find("Lvl1Btn").GetComponent<Renderer>().material.color = new Color(c_v,c_v,c_v,1);
			GameObject.Find("Lvl1Btn").transform.GetChild(0).GetComponent<Renderer>().enabled = false;
			GameObject.Find("Lvl2Btn").transform.GetChild(0).GetComponent<Renderer>().enabled = true;
		};


		getButton("PlayBtn").onDown = delegate(MButton a) {
			// The labels hold the only copy of the counts, so they are parsed back from their text
			// here and on every arrow press.
			Track.loop_count = System.Convert.ToInt32(GameObject.Find("LapsText").GetComponent<LabelUpUi>().text);
			Track.bots_type.Clear();
			// The player count includes the human driver, so bots_type gets one entry per
			// opponent. For example, 8 players gives 7 entries, each 1.
			for (int i = 0;i<System.Convert.ToInt32(GameObject.Find("PlayersText").GetComponent<LabelUpUi>().text) - 1;i++)Track.bots_type.Add(1);
			Application.LoadLevel("Game");
		};

		getButton("Up1Btn").onDown = delegate(MButton a) {
			// Each arrow steps only while its value is inside its bound: players stay within 2..40
			// and laps within 1..100.
			if (System.Convert.ToInt32(GameObject.Find("PlayersText").GetComponent<LabelUpUi>().text) < 40)GameObject.Find("PlayersText").GetComponent<LabelUpUi>().text = "" + (System.Convert.ToInt32(GameObject.Find("PlayersText").GetComponent<LabelUpUi>().text) + 1);
		};

		getButton("Up2Btn").onDown = delegate(MButton a) {
			if (System.Convert.ToInt32(GameObject.Find("LapsText").GetComponent<LabelUpUi>().text) < 100)GameObject.Find("LapsText").GetComponent<LabelUpUi>().text = "" + (System.Convert.ToInt32(GameObject.Find("LapsText").GetComponent<LabelUpUi>().text) + 1);
		};

		getButton("Dwn1Btn").onDown = delegate(MButton a) {
			if (System.Convert.ToInt32(GameObject.Find("PlayersText").GetComponent<LabelUpUi>().text) > 2)GameObject.Find("PlayersText").GetComponent<LabelUpUi>().text = "" + (System.Convert.ToInt32(GameObject.Find("PlayersText").GetComponent<LabelUpUi>().text) - 1);
		};

		getButton("Dwn2Btn").onDown = delegate(MButton a) {
			if (System.Convert.ToInt32(GameObject.Find("LapsText").GetComponent<LabelUpUi>().text) > 1)GameObject.Find("LapsText").GetComponent<LabelUpUi>().text = "" + (System.Convert.ToInt32(GameObject.Find("LapsText").GetComponent<LabelUpUi>().text) - 1);
		};
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
