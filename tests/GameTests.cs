using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests {
	public GameTests () {
		// A new folder per test keeps one test's saved control choice from reaching the others.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		Garage.selected_car = null;
		InitCars.is_start = false;
		Track.lvl_name = "Level_2";
		Track.bots_type.Clear();
		Input.axes.Clear();
		Input.fingers.Clear();
		Scenes.Register();
		Load("Garage");
	}

	static void Load (string scene) {
		Application.LoadLevel(scene);
		Engine.Run(0.1f);
	}

	static void Play (params string[] commands) {
		foreach (string command in commands) Scenes.Do(command);
	}

	static T Find<T> (string name) => GameObject.Find(name).GetComponent<T>();
	static bool Shown (string name) => GameObject.Find(name);
	/// <summary>
	/// Lists every car with a MoveCar, in Engine.objects order. The cast to bool drops objects
	/// without one.
	/// </summary>
	static List<MoveCar> Cars => Engine.objects.Select(g => g.GetComponent<MoveCar>()).Where(c => c).ToList();
	/// <summary>
	/// The player car is read off the camera's target, since its name follows the garage choice.
	/// </summary>
	static Transform Player => Find<CameraFollowCar>("Main Camera").target.transform;

	/// <summary>
	/// Collects what is written to standard error, such as exceptions that Engine.Send catches or
	/// the missing-level message.
	/// </summary>
	static string Errors (Action action) {
		TextWriter error = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetError(log);
		action();
		Console.SetError(error);
		return log.ToString();
	}

	[Fact]
	public void GarageShowsTheChosenCarAndOpensLevels () {
		// From car1_yellow, one step up on each control is expected to give car2_blue.
		Play("tap Up2Btn", "tap Up1Btn");
		Transform car = GameObject.Find("Garage").transform.FindChild("car");
		Assert.Equal("car2_blue", Garage.selected_car.name);
		Assert.Equal("body_car2", car.GetChild(0).name);
		Assert.Equal(Garage.selected_car.GetChild(0).renderer.material.color, car.GetChild(0).renderer.material.color);
		Vector3 forward = car.forward;
		Play("wait 1");
		Assert.NotEqual(forward, car.forward);
		Play("tap PlayBtn");
		Assert.Equal("Levels", Application.loadedLevelName);
	}

	[Fact]
	public void ModelAndColourWrapBothWays () {
		// From the first model and colour, one step down on each is expected to wrap to the last
		// ones, car3_violet.
		Play("tap Dwn2Btn", "tap Dwn1Btn");
		Assert.Equal("car3_violet", Garage.selected_car.name);
		Play("tap Up2Btn", "tap Up1Btn");
		Assert.Equal("car1_yellow", Garage.selected_car.name);
	}

	[Fact]
	public void LevelMenuSetsLevelPlayersAndLaps () {
		// Lvl1Btn selects the hell level. Laps are expected to step down from 3 to 2, with four
		// bot entries.
		Play("tap PlayBtn", "tap Lvl1Btn", "tap Up1Btn", "tap Dwn2Btn");
		Assert.Equal("Level_Hell", Track.lvl_name);
		Assert.Equal(Color.white, Find<Renderer>("Lvl1Btn").material.color);
		Assert.Equal(new Color(0.7f, 0.7f, 0.7f, 1), Find<Renderer>("Lvl2Btn").material.color);
		Assert.True(GameObject.Find("Lvl1Btn").transform.GetChild(0).renderer.enabled);
		Assert.False(GameObject.Find("Lvl2Btn").transform.GetChild(0).renderer.enabled);
		Play("tap PlayBtn");
		Assert.Equal(2, Track.loop_count);
		Assert.Equal(4, Track.bots_type.Count);
		Assert.Equal("Game", Application.loadedLevelName);
	}

	[Fact]
	public void PlayersAndLapsStopAtTheirEnds () {
		Play("tap PlayBtn");
		// A hundred taps each way reach the limits: 40 players and 100 laps at the top, 2 and 1 at
		// the bottom.
		for (int i = 0; i < 100; i++) Play("tap Up1Btn", "tap Up2Btn");
		Assert.Equal("40", Find<LabelUpUi>("PlayersText").text);
		Assert.Equal("100", Find<LabelUpUi>("LapsText").text);
		for (int i = 0; i < 100; i++) Play("tap Dwn1Btn", "tap Dwn2Btn");
		Assert.Equal("2", Find<LabelUpUi>("PlayersText").text);
		Assert.Equal("1", Find<LabelUpUi>("LapsText").text);
	}

	[Fact]
	public void ControlChoiceTogglesAndOutlivesTheRun () {
		Play("tap CtrlBtn");
		Assert.Equal(1, PlayerPrefs.GetInt("control_by_wheel"));
		// Clearing the static shows that reloading the Garage restores the choice from the stored
		// setting.
		ControlSetting.control_by_wheel = false;
		Load("Garage");
		Assert.True(ControlSetting.control_by_wheel);
		Assert.False(GameObject.Find("CtrlArrBtn").transform.GetChild(0).renderer.enabled);
		Assert.True(GameObject.Find("CtrlRulBtn").transform.GetChild(0).renderer.enabled);
		Play("tap CtrlBtn");
		Assert.Equal(0, PlayerPrefs.GetInt("control_by_wheel"));
		Assert.True(GameObject.Find("CtrlArrBtn").transform.GetChild(0).renderer.enabled);
	}

	[Fact]
	public void RaceStartsWithTheGarageCarBotsMusicAndCountdown () {
		// Up1Btn changes the colour to blue, and Dwn1Btn in the level menu cuts the field, so
		// three cars are expected in all.
		Play("tap Up1Btn", "tap PlayBtn", "tap Dwn1Btn", "tap PlayBtn");
		Assert.Equal("car1_blue", Player.name);
		Assert.Equal(Vector3.zero, Player.position);
		Assert.True(Shown("Marks"));
		Assert.Equal(3, Cars.Count);
		Assert.True(Find<AudioSource>("Music").isPlaying);
		Assert.Equal("Track 5", Find<AudioSource>("Music").clip.name);
		List<string> texts = new List<string>();
		// The 400 frames are eight seconds. Only changes of the centre text are recorded, so the
		// countdown must read 3, 2, 1, GO! and then clear.
		for (int i = 0; i < 400; i++) {
			if (texts.LastOrDefault() != Find<TextMesh>("CenterText").text) texts.Add(Find<TextMesh>("CenterText").text);
			Engine.Frame();
		}
		Assert.Equal(new[] { "3", "2", "1", "GO!", "" }, texts);
		Assert.NotEqual(Vector3.zero, Cars[1].rigidbody.velocity);
	}

	[Fact]
	public void BotDrivesAroundTheMarksAndStopsAfterItsLaps () {
		// With one lap, the bot must pass all eight marks and stop near Mark0. Its first arrival
		// at Mark0 lifts laps from -1 to 0, and the next lifts it to 1, which meets loop_count.
		// The 8 matches MoveCar's arrival distance.
		Track.loop_count = 1;
		Track.bots_type.Add(1);
		Load("Game");
		MoveCar bot = Cars[1];
		HashSet<string> marks = new HashSet<string>();
		for (int i = 0; i < 3000; i++) {
			marks.Add(bot.GetNextMark().name);
			Engine.Frame();
		}
		Assert.Equal(8, marks.Count);
		Assert.Equal(Vector3.zero, bot.rigidbody.velocity);
		Assert.InRange((bot.transform.position - GameObject.Find("Mark0").transform.position).magnitude, 0, 8);
	}

	[Fact]
	public void CameraStaysBehindAndAboveThePlayer () {
		Load("Game");
		// The 4.2 s wait passes the countdown; the car then drives forward for 3 s and turns right
		// for 1 s.
		Play("wait 4.2", "down MoveForward", "wait 3", "down MoveRight", "wait 1");
		Vector3 camera = Player.InverseTransformPoint(GameObject.Find("Main Camera").transform.position);
		Assert.True(Player.forward.x > 0.5f);
		Assert.True(camera.z < -5 && camera.y > 5);
		// A follow camera with no target must run a frame without logging an exception.
		Assert.Equal("", Errors(() => {
			new GameObject("Spare Camera").AddComponent<CameraFollowCar>();
			Engine.Frame();
		}));
	}

	[Fact]
	public void HellLightsFlickerAndFireBallsFlyOff () {
		Load("Level_Hell");
		Light light = Find<Light>("Light0");
		Transform ball = GameObject.Find("FireBall1").transform;
		// The velocity is taken in the ball's own frame, so 50 along its forward axis means
		// straight ahead, whatever its yaw.
		Vector3 velocity = ball.InverseTransformPoint(ball.position + ball.rigidbody.velocity);
		Assert.Equal(50, velocity.z, 3);
		Assert.InRange(velocity.x, -25, 25);
		Assert.InRange(velocity.y, -25, 25);
		float min = 1;
		bool recovered = false;
		for (int i = 0; i < 300; i++) {
			Engine.Frame();
			min = Math.Min(min, light.intensity);
			recovered |= min < 0.21f && light.intensity >= 1;
		}
		Assert.InRange(min, 0.1f, 0.2f);
		Assert.True(recovered);
		// The ball is expected to live through these 42 s and be gone within the next 2 s.
		Engine.Run(42);
		Assert.True(Shown("FireBall1"));
		Engine.Run(2);
		Assert.False(Shown("FireBall1"));
	}

	[Fact]
	public void LoadLvlAsksForAShooterLevelThisGameLacks () {
		string log = Errors(() => {
			// The loader asks for a scene not in Engine.scenes, so Engine.Load only logs it and
			// the Garage stays.
			new GameObject("Loader").AddComponent<LOADLvl>();
			Engine.Run(0.04f);
		});
		Assert.Contains("shooter_level", log);
		Assert.Equal("Garage", Application.loadedLevelName);
		Assert.True(Shown("Loader"));
	}

	[Fact]
	public void ArrowButtonsDriveThePlayerCarOnlyAfterGo () {
		Load("Game");
		Assert.True(Shown("MoveLeft") && Shown("MoveRight") && !Shown("MoveWheel"));
		MoveCar car = Player.GetComponent<MoveCar>();
		// Before GO the car must not move at all; 4.5 s in, it must have gone forward.
		Play("down MoveForward", "wait 1");
		Assert.Equal(Vector3.zero, Player.position);
		Play("wait 3.5");
		Assert.True(Player.position.z > 2);
		Play("down MoveRight", "wait 0.5");
		Assert.True(Player.forward.x > 0.1f);
		Play("up MoveRight", "down MoveLeft", "wait 0.1");
		Assert.Equal(-1, car.horizontal_axis);
		Play("up MoveLeft", "up MoveForward", "down MoveBack", "wait 3");
		Assert.True(Player.InverseTransformPoint(Player.position + car.rigidbody.velocity).z < 0);
		Play("up MoveBack");
		Assert.Equal(0, car.vertical_axis);
	}

	[Fact]
	public void WheelSteersThePlayerCar () {
		PlayerPrefs.SetInt("control_by_wheel", 1);
		Load("Game");
		Assert.True(Shown("MoveWheel") && !Shown("MoveLeft") && !Shown("MoveRight"));
		MoveCar car = Player.GetComponent<MoveCar>();
		// The stick sits at viewport (0.15, 0.25), which is pixel (192, 180) on the stub's 1280 by
		// 720 screen. A finger 50 px to its right is expected to give 0.5.
		Play("touch 1 242 180", "wait 0.1");
		Assert.Equal(0.5f, car.horizontal_axis, 3);
		Play("lift 1", "wait 0.1");
		Assert.Equal(0, car.horizontal_axis, 3);
		Play("key Horizontal -1", "wait 0.1");
		Assert.Equal(-1, car.horizontal_axis, 3);
	}

	[Fact]
	public void TouchButtonsSetTheirFlagsWhilePressed () {
		Load("Game");
		CarUI ui = Player.GetComponent<CarUI>();
		Play("down MoveForward", "down MoveBack", "down MoveLeft", "down MoveRight");
		Assert.True(ui.is_btn_forward_pressed && ui.is_btn_back_pressed && ui.is_btn_left_pressed && ui.is_btn_right_pressed);
		Play("up MoveForward", "up MoveBack", "up MoveLeft", "up MoveRight");
		Assert.False(ui.is_btn_forward_pressed || ui.is_btn_back_pressed || ui.is_btn_left_pressed || ui.is_btn_right_pressed);
	}

	[Fact]
	public void StickTakesKeysFirstAndANearFingerWithinItsRadius () {
		PlayerPrefs.SetInt("control_by_wheel", 1);
		Load("Game");
		DzJoystick wheel = Find<DzJoystick>("MoveWheel");
		Play("touch 1 500 180");
		// At 308 px right of the stick the finger is expected to be ignored; at 150 px right the
		// axis clamps at 1.
		Assert.Equal(0, wheel.GetHorizontalAxis(), 3);
		Play("touch 1 342 180");
		Assert.Equal(1, wheel.GetHorizontalAxis(), 3);
		Play("key Horizontal -0.5");
		Assert.Equal(-0.5f, wheel.GetHorizontalAxis(), 3);
		Play("key Horizontal 0", "touch 2 900 600", "lift 1");
		Assert.Equal(0, wheel.GetHorizontalAxis(), 3);
	}

	[Fact]
	public void MarksAdvanceAndTheLapsEndTheRace () {
		Track.loop_count = 2;
		Load("Game");
		Play("down MoveForward", "wait 4.1");
		MoveCar car = Player.GetComponent<MoveCar>();
		Transform marks = GameObject.Find("Marks").transform;
		// Teleporting onto each mark for one frame walks two loops of eight, leaving laps at 1, so
		// the car still moves until one more arrival at Mark0.
		for (int i = 0; i < 16; i++) {
			Assert.Equal(marks.GetChild(i % 8), car.GetNextMark());
			Player.position = marks.GetChild(i % 8).position;
			Engine.Frame();
		}
		Assert.NotEqual(Vector3.zero, car.rigidbody.velocity);
		Player.position = marks.GetChild(0).position;
		Play("wait 0.1");
		Assert.Equal(Vector3.zero, car.rigidbody.velocity);
	}

	[Fact]
	public void BotReversesTowardAMarkBehindIt () {
		Track.bots_type.Add(1);
		Load("Game");
		Play("wait 4.1");
		Transform bot = Cars[1].transform;
		// Set 60 beyond Mark0 and 20 to one side, the bot is expected to back up at full lock with
		// its nose swinging away from that side. The mirrored spot flips the steering.
		bot.position = GameObject.Find("Mark0").transform.position + new Vector3(-20, 0, 60);
		Play("wait 1");
		Assert.Equal(-1, Cars[1].vertical_axis);
		Assert.Equal(-1, Cars[1].horizontal_axis);
		Assert.True(bot.forward.x > 0.05f);
		bot.rotation = Quaternion.identity;
		bot.position = GameObject.Find("Mark0").transform.position + new Vector3(20, 0, 60);
		Play("wait 1");
		Assert.Equal(1, Cars[1].horizontal_axis);
		Assert.True(bot.forward.x < -0.05f);
	}

	[Theory]
	[InlineData(2, 0, 15)]
	[InlineData(8, 16, 0)]
	[InlineData(12, 6, 0)]
	public void BotsLineUpByTheirCount (int bots, float x, float z) {
		// The number of bots changes where the third listed car lines up.
		for (int i = 0; i < bots; i++) Track.bots_type.Add(1);
		Load("Game");
		Assert.Equal(x, Cars[2].transform.position.x, 3);
		Assert.Equal(z, Cars[2].transform.position.z, 3);
	}
}
