using UnityEngine;

/// <summary>
/// Plays Unity's part: launches, builds level 1 and plays a short session as a player's touches
/// would, printing what the scripts computed.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Debug.Log("Level 1 loaded: " + Scenes.Launch());
		Scenes s = Scenes.BuildLevel();

		Debug.Log("Main menu interstitial:");
		AdsController.instance.ShowAd(AdsController.main_menu);

		s.carButton.gameObject.SendMessage("OnPress", true);
		Debug.Log("Car " + s.game.selectedCar + " selected, mode panel shown: " + s.gui.modePanel.activeSelf);

		s.game.StartGame();
		for(int i = 0; i < 10; i++)
		{
			PlayerLoop.Frame(0.5f);
		}
		Debug.Log("Game started, timer " + s.timer.timerMesh.text + ", steering on: " + s.steering.enabled);

		Collision crash = new Collision();
		crash.gameObject = new GameObject("Mountain");
		crash.gameObject.AddComponent<CollisionRespawn>();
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
