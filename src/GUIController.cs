using UnityEngine;

/// <summary>
/// Holds the level's timer and switches the menu panels.
/// </summary>
public class GUIController : SingletonBehaviour<GUIController>
{
	public Timer timer;
	public GameObject carPanel;
	public GameObject modePanel;

	public void EnterChooseMode()
	{
		carPanel.SetActive(false);
		modePanel.SetActive(true);
	}
}
