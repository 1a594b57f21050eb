/*
 * Builds the two scenes by hand and feeds input. Launch starts scene 0 with only an AdsController
 * and runs frames until something loads level 1. BuildLevel creates level 1 inactive, sets the
 * components' fields as the editor would, then activates it and runs one frame. The public fields
 * hand Program the components it drives, and Touch and ScreenPoint turn a HUD object's place into
 * a one-frame finger on the screen.
 */
using System.Threading;
using UnityEngine;

/// <summary>
/// The host's part: builds the scenes as the editor saved them, with blank placeholders for the
/// HUD art, and feeds touches.
/// </summary>
public class Scenes
{
	public GameManager game;
	public PlaneControl plane;
	public GUIController gui;
	public CamSmoothFollow vehicleCamera;
	public Camera guiCamera;
	public TouchSteering steering;
	public Timer timer;
	public SelectCarButton carButton;

	/// <summary>
	/// Scene 0, the ads launcher; runs frames until it has loaded level 1.
	/// </summary>
	public static bool Launch()
	{
		PlayerLoop.Clear();
		Application.loadedLevel = 0;
		new GameObject("Ads").AddComponent<AdsController>();
		// Game time is simulated, but a WWW download finishes in real time, so each frame also
		// sleeps 10 ms. The 500-frame cap bounds the wait at about five seconds, after which
		// Launch reports false.
		for(int frame = 0; frame < 500 && Application.loadedLevel != 1; frame++)
		{
			PlayerLoop.Frame(0.02f);
			Thread.Sleep(10);
		}
		return Application.loadedLevel == 1;
	}

	/// <summary>
	/// Level 1, built inactive and then woken, as Unity loads a scene; runs its first frame.
	/// </summary>
	public static Scenes BuildLevel()
	{
		Scenes s = new Scenes();
		GameObject level = new GameObject("Level");
		// Kept inactive until every field is set: GameManager.Awake sizes levelStars from
		// carsCount and targetTimes, so here 2 cars get 10 slots each.
		level.SetActive(false);

		GameObject managers = Make("Managers", level);
		s.game = managers.AddComponent<GameManager>();
		s.game.carsCount = 2;
		s.game.targetTimes = new float[] { 60, 70, 80, 90, 100, 110, 120, 130, 140, 150 };
		s.game.settings.rightHanded = true;

		VehicleManager vehicles = managers.AddComponent<VehicleManager>();
		vehicles.vehicleType = VehicleManager.VehicleTypes.planes;
		vehicles.spawnPoint = Make("SpawnPoint", level).transform;
		vehicles.spawnPoint.position = new Vector3(0, 50, 0);
		GameObject planeGO = Make("Plane", level);
		planeGO.transform.position = vehicles.spawnPoint.position;
		planeGO.AddComponent<Rigidbody>();
		s.plane = planeGO.AddComponent<PlaneControl>();
		s.plane.engineSound = planeGO.AddComponent<AudioSource>();
		s.plane.crashSound = planeGO.AddComponent<AudioSource>();
		// PlaneControl.Update overwrites this: with min 0 and max 10 the middle is 5, the value
		// for motorValue 0.
		s.plane.throtle = 5;
		// CamSmoothFollow reads the current vehicle in every LateUpdate, so it must be set before
		// the first frame.
		vehicles.currentVehicle = s.plane;

		s.gui = managers.AddComponent<GUIController>();
		s.gui.carPanel = Make("CarPanel", level);
		s.gui.modePanel = Make("ModePanel", level);
		s.gui.modePanel.SetActive(false);

		GameObject mainCamera = Make("MainCamera", level);
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		s.vehicleCamera = mainCamera.AddComponent<CamSmoothFollow>();

		GameObject guiCameraGO = Make("GUICamera", level);
		guiCameraGO.transform.position = new Vector3(0, -100, 0);
		s.guiCamera = guiCameraGO.AddComponent<Camera>();
		Make("GUI", guiCameraGO);

		GameObject timerGO = Make("Timer", level);
		s.timer = timerGO.AddComponent<Timer>();
		s.timer.timerMesh = timerGO.AddComponent<UILabel>();
		s.timer.star1 = timerGO.AddComponent<UISprite>();
		s.timer.star2 = timerGO.AddComponent<UISprite>();
		s.timer.star3 = timerGO.AddComponent<UISprite>();

		s.steering = Make("TouchSteering", level).AddComponent<TouchSteering>();
		s.steering.guiCamera = s.guiCamera;
		s.steering.motorGearMinPosition = -0.1f;
		s.steering.motorGearMaxPosition = 0.1f;
		s.steering.motorPrefab = Prefab("Motor", HudElementController.BorderPart.RightBottom, new Vector3(-0.1f, 0.3f, 0), "MotorPower", "MotorLever", "Brake");
		Transform lever = s.steering.motorPrefab.transform.Find("MotorLever");
		lever.gameObject.tag = "gasPedal";
		// Physics.Raycast tests only box colliders on active objects, so touches reach the lever
		// and brake through these boxes; the lever's box is tall along y.
		lever.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.05f, 0.5f, 0.05f);
		GameObject brake = s.steering.motorPrefab.transform.Find("Brake").gameObject;
		brake.tag = "breakPedal";
		brake.AddComponent<BoxCollider>().size = new Vector3(0.05f, 0.05f, 0.05f);
		MotorElementSetup brakeSetup = brake.AddComponent<MotorElementSetup>();
		brakeSetup.rightSetup = new Vector3(-0.08f, -0.15f, 0);
		brakeSetup.leftSetup = new Vector3(0.08f, -0.15f, 0);
		s.steering.joystickPrefab = Prefab("Joystick", HudElementController.BorderPart.LeftBottom, Vector3.zero);
		// Both parts are made as inactive prefabs, then parented under the joystick template and
		// switched on, so they become active in the hierarchy together with the joystick.
		foreach(string part in new string[] { "JoystickCenter", "JoystickFinger" })
		{
			GameObject stick = Prefab(part, HudElementController.BorderPart.LeftBottom, Vector3.zero, "Visual");
			stick.transform.parent = s.steering.joystickPrefab.transform;
			stick.SetActive(true);
		}
		s.steering.planeClocksPrefab = Prefab("PlaneClocks", HudElementController.BorderPart.LeftTop, new Vector3(0.1f, -0.1f, 0), "GyroscopeBackground", "FuelArrow", "SpeedArrow");

		GameObject button = Make("CarButton", s.gui.carPanel);
		// UIPlaySound plays through the AudioSource on its own object, so the source is added
		// beside it.
		button.AddComponent<AudioSource>();
		button.AddComponent<UIPlaySound>();
		s.carButton = button.AddComponent<SelectCarButton>();
		s.carButton.carIndex = 1;
		s.carButton.stars = Make("Stars", button).AddComponent<UILabel>();

		level.SetActive(true);
		PlayerLoop.Frame(0);
		return s;
	}

	static GameObject Make(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// An inactive HUD prefab aligned to a screen corner, with blank children.
	/// </summary>
	static GameObject Prefab(string name, HudElementController.BorderPart corner, Vector3 offset, params string[] children)
	{
		GameObject go = new GameObject(name);
		// Left inactive, the prefab and its children are inactive in the hierarchy, so
		// Physics.Raycast and Camera.main skip them.
		go.SetActive(false);
		HudElementController hud = go.AddComponent<HudElementController>();
		hud.IsScreenAligned = true;
		hud.AlignPosition = corner;
		hud.ScreenPositionOffset = offset;
		hud.ZdistanceOffset = 0.5f;
		foreach(string child in children)
		{
			Make(child, go);
		}
		return go;
	}

	/// <summary>
	/// Where an object of the HUD shows on the screen.
	/// </summary>
	public Vector2 ScreenPoint(Transform t)
	{
		// The GUI camera's projection gives viewport fractions from 0 to 1, which are scaled by
		// the screen size: viewport (0.5, 0.5) on the 1024 by 768 screen gives (512, 384). Depth
		// is dropped.
		Vector3 v = guiCamera.WorldToViewportPoint(t.position);
		return new Vector2(v.x * Screen.width, v.y * Screen.height);
	}

	/// <summary>
	/// One frame with a finger at a screen point in the given phase.
	/// </summary>
	public static void Touch(int finger, Vector2 position, TouchPhase phase, float deltaTime)
	{
		UnityEngine.Touch touch = new UnityEngine.Touch();
		touch.fingerId = finger;
		touch.position = position;
		touch.phase = phase;
		// The touch is visible for exactly one frame; clearing it afterwards keeps later frames
		// from seeing a stale finger.
		Input.touches = new UnityEngine.Touch[] { touch };
		PlayerLoop.Frame(deltaTime);
		Input.touches = new UnityEngine.Touch[0];
	}
}
