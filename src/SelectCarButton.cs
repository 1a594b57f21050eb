/*
 * Shows one car's star total when enabled; pressing it plays a sound, selects that car and enters
 * choose mode.
 */
using UnityEngine;
using System.Linq;

public class SelectCarButton : MonoBehaviour {
	
	public int carIndex;
	public UILabel stars;

	void OnEnable () {
		// Skipped in edit mode or before GameManager has everything set.
		if (Application.isPlaying && GameManager.instance.everythingSet) {
			stars.text = GameManager.instance.levelStars[carIndex].Sum() + "/30";
		}
	}

	void OnPress (bool pressed) {

        if (pressed)
        {
			GetComponent<UIPlaySound>().Play();
			GameManager.instance.selectedCar = carIndex;
			GUIController.instance.EnterChooseMode();
        }
	}
}
