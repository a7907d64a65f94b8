// Does the Unity player's part for this game and no more: builds its scenes, runs the frames,
// takes typed touches and keys, and prints what the screen would show.
using System;
using System.Linq;
using UnityEngine;

// Scene builders and car templates must exist before any load, because loading only queues a name
// that is looked up in Engine.scenes.
Scenes.Register();
// Loading is only queued. Of the two frames run next (0.04 / 0.02), the first builds the Garage at
// its end and the second runs its scripts' Start.
Application.LoadLevel("Garage");
Engine.Run(0.04f);
Console.WriteLine(Scenes.help);
string line;
while ((line = Console.ReadLine()) != null) Scenes.Do(line);

public static class Scenes {
	public const string help = "commands: tap NAME, down NAME, up NAME, key AXIS VALUE, touch ID X Y, lift ID, wait SECONDS, show";
	/// <summary>
	/// These are paired by index with colors, so index 1 is blue, (0, 0.3, 1, 1).
	/// </summary>
	static string[] color_names = { "yellow", "blue", "orange", "violet" };
	static Color[] colors = { new Color(1, 0.9f, 0, 1), new Color(0, 0.3f, 1, 1), new Color(1, 0.5f, 0, 1), new Color(0.5f, 0, 1, 1) };

	/// <summary>
	/// The parent is set before the position, so position is a world position. With the defaults
	/// the object is a root at the origin.
	/// </summary>
	static GameObject Obj (string name, GameObject parent = null, Vector3 position = default) {
		GameObject g = new GameObject(name);
		if (parent) g.transform.parent = parent.transform;
		g.transform.position = position;
		return g;
	}

	static GameObject Button (string name, GameObject parent = null) {
		GameObject g = Obj(name, parent);
		g.AddComponent<MButton>();
		g.AddComponent<Collider>();
		return g;
	}

	/// <summary>
	/// Each car carries both the player's scripts and the bot's scripts. The Game scene turns off
	/// CarBotAI on the player's car.
	/// </summary>
	static Transform Car (string name, int model, Color color) {
		GameObject g = Obj(name);
		g.AddComponent<Rigidbody>();
		g.AddComponent<Collider>();
		g.AddComponent<AudioSource>();
		g.AddComponent<MoveCar>();
		g.AddComponent<PlayerControl>();
		g.AddComponent<CarBotAI>();
		Obj("body_car" + model, g).AddComponent<Renderer>().material.color = color;
		return g.transform;
	}

	/// <summary>
	/// Makes four coloured copies of one model and drops each from the live object list. They then
	/// run no frames, outlast scene loads and serve as templates. For example, model 2 with i = 1
	/// gives car2_blue.
	/// </summary>
	static Transform[] Models (int model) {
		return Enumerable.Range(0, 4).Select(i => {
			Transform t = Car("car" + model + "_" + color_names[i], model, colors[i]);
			Engine.Prefab(t.gameObject);
			return t;
		}).ToArray();
	}

	// A closed loop of marks around the start, driven away from the grid; side -1 mirrors it.
	static void Level (float side) {
		GameObject marks = Obj("Marks");
		float[] xzs = { 5, 150, 1, -20, 230, 0.7f, -100, 250, 0.7f, -170, 200, 0.7f, -180, 50, 1, -150, -40, 0.7f, -70, -70, 0.7f, 0, -40, 0.7f };
		// The values are triples of x, z and recommended speed, giving eight marks, Mark0 to
		// Mark7. side scales only x, so Mark0 is at (5, 0, 150), or at (-5, 0, 150) when mirrored.
		for (int i = 0; i < xzs.Length; i += 3) Obj("Mark" + i / 3, marks, new Vector3(xzs[i] * side, 0, xzs[i + 1])).AddComponent<Track>().recomended_speed = xzs[i + 2];
	}

	public static void Register () {
		// The templates are built once per call and shared by every later load of the Garage.
		Transform[][] cars = { Models(1), Models(2), Models(3) };
		Engine.scenes["Garage"] = () => {
			Garage garage = Obj("Garage").AddComponent<Garage>();
			garage.car1_colors = cars[0];
			garage.car2_colors = cars[1];
			garage.car3_colors = cars[2];
			GameObject car = Obj("car", garage.gameObject, new Vector3(0, 0, 10));
			car.AddComponent<Rigidbody>();
			Obj("garage", garage.gameObject);
			foreach (string name in new[] { "PlayBtn", "Up1Btn", "Dwn1Btn", "Up2Btn", "Dwn2Btn" }) Button(name);
			GameObject ctrl = Button("CtrlBtn");
			ctrl.AddComponent<ControlSetting>();
			// Each control option gets a child named indicator with its own renderer.
			foreach (string name in new[] { "CtrlArrBtn", "CtrlRulBtn" }) Obj("indicator", Obj(name, ctrl)).AddComponent<Renderer>();
			Obj("Main Camera").AddComponent<Camera>();
		};
		Engine.scenes["Levels"] = () => {
			Obj("Levels").AddComponent<LevelSettings>();
			foreach (string name in new[] { "Lvl1Btn", "Lvl2Btn" }) {
				GameObject b = Button(name);
				b.AddComponent<Renderer>();
				Obj("tick", b).AddComponent<Renderer>();
			}
			foreach (string name in new[] { "PlayersText", "LapsText" }) {
				GameObject label = Obj(name);
				label.AddComponent<TextMesh>();
				// TextMesh is added first because LabelUpUi's setter writes through it. Players
				// start at 4 and laps at 3.
				label.AddComponent<LabelUpUi>().text = name == "PlayersText" ? "4" : "3";
			}
			foreach (string name in new[] { "PlayBtn", "Up1Btn", "Dwn1Btn", "Up2Btn", "Dwn2Btn" }) Button(name);
		};
		Engine.scenes["Game"] = () => {
			Obj("InitCars").AddComponent<InitCars>();
			Transform player = Car("car", 1, colors[0]);
			// Engine.Frame skips disabled scripts, so the player's car runs no bot logic.
			player.GetComponent<CarBotAI>().enabled = false;
			GameObject camera = Obj("Main Camera", null, new Vector3(0, 10, -13));
			camera.AddComponent<Camera>();
			camera.AddComponent<CameraFollowCar>().target = player.rigidbody;
			Obj("CenterText").AddComponent<TextMesh>();
			GameObject music = Obj("Music");
			music.AddComponent<AudioSource>();
			music.AddComponent<MyMusic>();
			Obj("Level").AddComponent<InitLevel>();
			GameObject controls = Obj("Controls");
			controls.AddComponent<InitControl>();
			foreach (string name in new[] { "MoveLeft", "MoveRight", "MoveForward", "MoveBack" }) Button(name, controls);
			GameObject wheel = Obj("MoveWheel", controls);
			wheel.AddComponent<DzJoystick>();
			Obj("Stick", wheel, new Vector3(0.15f, 0.25f, 0));
		};
		// The two track scenes are loaded additively, on top of Game, by InitLevel from
		// Track.lvl_name.
		Engine.scenes["Level_2"] = () => Level(1);
		Engine.scenes["Level_Hell"] = () => {
			Level(-1);
			for (int i = 0; i < 3; i++) {
				GameObject light = Obj("Light" + i, null, new Vector3(-60 * i, 20, 100));
				light.AddComponent<Light>();
				light.AddComponent<LightMercanie>();
				GameObject ball = Obj("FireBall" + i, null, new Vector3(40, 5, 40 * i));
				// The three balls face 0, 120 and 240 degrees about the vertical.
				ball.transform.rotation = Quaternion.AngleAxis(120 * i, Vector3.up);
				ball.AddComponent<Rigidbody>();
				ball.AddComponent<FireBall>();
			}
		};
	}

	public static void Do (string line) {
		// An empty line leaves no words, so a[0] throws IndexOutOfRangeException and the help is
		// printed.
		string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (a[0]) {
				case "tap": Press(a[1], "OnMouseDown", "OnMouseUp"); break;
				case "down": Press(a[1], "OnMouseDown"); break;
				case "up": Press(a[1], "OnMouseUp"); break;
				case "key": Input.axes[a[1]] = float.Parse(a[2]); Engine.Frame(); break;
				case "touch":
					// A finger with an existing id is replaced, so touch moves that finger rather
					// than adding a second one.
					Input.fingers.RemoveAll(t => t.fingerId == int.Parse(a[1]));
					Input.fingers.Add(new Touch { fingerId = int.Parse(a[1]), position = new Vector2(float.Parse(a[2]), float.Parse(a[3])) });
					Engine.Frame();
					break;
				case "lift": Input.fingers.RemoveAll(t => t.fingerId == int.Parse(a[1])); Engine.Frame(); break;
				case "wait": Engine.Run(float.Parse(a[1])); break;
				case "show":
					Console.WriteLine("scene " + Application.loadedLevelName);
					// Engine.objects holds children too, so only roots start the recursion;
					// otherwise children would print twice.
					foreach (GameObject g in Engine.objects.Where(g => g.transform.parent == null)) Show(g.transform, "  ");
					break;
				default: Console.WriteLine(help); break;
			}
		} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
			Console.WriteLine(help);
		}
	}

	/// <summary>
	/// A frame runs after each message, so a tap is down, frame, up, frame. A missing name still
	/// spends the frames.
	/// </summary>
	static void Press (string name, params string[] messages) {
		GameObject g = GameObject.Find(name);
		if (!g) Console.WriteLine("no " + name + " on the screen");
		foreach (string message in messages) {
			if (g) g.SendMessage(message);
			Engine.Frame();
		}
	}

	static void Show (Transform t, string indent) {
		// An inactive object hides its whole subtree.
		if (!t.gameObject.activeSelf) return;
		string s = indent + t.name + " " + t.position;
		if (t.GetComponent<TextMesh>()) s += " text '" + t.GetComponent<TextMesh>().text + "'";
		if (t.renderer) s += " renderer " + (t.renderer.enabled ? "on " : "off ") + t.renderer.material.color;
		if (t.rigidbody) s += " velocity " + t.rigidbody.velocity;
		if (t.light) s += " light " + t.light.intensity.ToString("F2");
		if (t.audio && t.audio.isPlaying) s += " playing " + t.audio.clip.name;
		Console.WriteLine(s);
		for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), indent + "  ");
	}
}
