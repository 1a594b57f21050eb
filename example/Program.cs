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
	}
}
