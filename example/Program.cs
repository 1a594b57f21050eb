/*
 * Drives a play session by hand: Scenes.Launch runs the ads launcher until level 1 loads,
 * Scenes.BuildLevel wires the level, and Main then picks a car, starts, steers by touch, crashes,
 * continues and wins, logging what the scripts computed. Launch must come first, because loading
 * level 1 destroys every object not kept by DontDestroyOnLoad.
 */
using UnityEngine;

/// <summary>
/// Plays Unity's part: launches, builds level 1 and plays a short session as a player's touches
/// would, printing what the scripts computed.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Debug.Log("Level 1 loaded: " + Scenes.Launch() + ", ad controller kept: " + (AdsController.instance != null));
		Scenes s = Scenes.BuildLevel();

		Debug.Log("Main menu interstitial:");
		AdsController.instance.ShowAd(AdsController.main_menu);

		s.carButton.gameObject.SendMessage("OnPress", true);
		Debug.Log("Car " + s.game.selectedCar + " selected, mode panel shown: " + s.gui.modePanel.activeSelf);

		s.game.StartGame();
		// Ten frames of 0.5 s advance five seconds of game time.
		for(int i = 0; i < 10; i++)
		{
			PlayerLoop.Frame(0.5f);
		}
		Debug.Log("Game started, timer " + s.timer.timerMesh.text + ", steering on: " + s.steering.enabled);

		// A thumb pushes the throttle lever up, another drags the joystick, then a camera button is held.
		Transform hud = s.guiCamera.transform.Find("GUI");
		Vector2 lever = s.ScreenPoint(hud.GetChild(0).Find("MotorLever"));
		Scenes.Touch(0, lever, TouchPhase.Began, 0.1f);
		// Finger 0 holds 80 pixels above its start for 20 frames of 0.1 s, two seconds in all.
		for(int i = 0; i < 20; i++)
		{
			Scenes.Touch(0, new Vector2(lever.x, lever.y + 80), TouchPhase.Moved, 0.1f);
		}
		Scenes.Touch(0, new Vector2(lever.x, lever.y + 80), TouchPhase.Ended, 0.1f);
		// Finger 1 starts only once finger 0 has lifted, as Scenes.Touch reports one finger per
		// frame.
		Scenes.Touch(1, new Vector2(300, 300), TouchPhase.Began, 0.1f);
		Scenes.Touch(1, new Vector2(364, 300), TouchPhase.Moved, 0.1f);
		Debug.Log("motorValue " + s.steering.motorValue + ", throttle " + s.plane.throtle + ", heading offset " + s.steering.headingPointOffset);
		Scenes.Touch(1, new Vector2(364, 300), TouchPhase.Ended, 0.1f);
		s.steering.TurnCameraRight(true);
		PlayerLoop.Frame(0.5f);
		s.steering.TurnCameraRight(false);
		Transform clocks = hud.GetChild(2);
		Debug.Log("cameraRotation " + s.steering.cameraRotation + "; needles: gyroscope " + clocks.Find("GyroscopeBackground").localRotation
			+ ", fuel " + clocks.Find("FuelArrow").localRotation + ", speed " + clocks.Find("SpeedArrow").localRotation);

		// PlaneControl reacts only to an object carrying CollisionRespawn, and then has
		// GameManager raise OnShowContinue.
		Collision crash = new Collision();
		crash.gameObject = new GameObject("Mountain");
		crash.gameObject.AddComponent<CollisionRespawn>();
		// The plane is moved off its spawn point first, so the height logged after continuing
		// shows where the respawn put it.
		s.plane.transform.position = new Vector3(20, 10, 0);
		s.plane.gameObject.SendMessage("OnCollisionEnter", crash);
		Debug.Log("Crashed, steering on: " + s.steering.enabled);
		s.game.ResumeFromContinue();
		Debug.Log("Continued at " + s.plane.transform.position.y + " m, steering on: " + s.steering.enabled);
		PlayerLoop.Frame(30);
		s.game.EndGame(true);
		// Back at the car menu.
		s.gui.carPanel.SetActive(true);
		Debug.Log("Won at " + s.timer.timerMesh.text + " with " + s.timer.score + " stars; car button reads " + s.carButton.stars.text);
	}
}
