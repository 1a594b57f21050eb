using System;
using UnityEngine;

/// <summary>
/// Holds the settings, the selection and the stars, and raises the game's state events.
/// </summary>
public class GameManager : SingletonBehaviour<GameManager>
{
	public enum GameModes
	{
		normal,
		fun,
		kids,
		baby
	}

	[Serializable]
	public class Settings
	{
		public bool muteFX;
		public bool wheelSteering;
		public bool buttonSteering;
		public bool tiltSteering;
		public bool rightHanded;
	}

	public delegate void GameEvent();
	public delegate void GameEndEvent(bool win);

	public static event GameEvent OnGameStart;
	public static event GameEvent OnResume;
	public static event GameEvent OnPause;
	public static event GameEvent OnShowContinue;
	public static event GameEvent OnResumeFromContinue;
	public static event GameEndEvent OnGameEnd;

	public Settings settings = new Settings();
	public bool removeAds = false;
	[HideInInspector]
	public bool everythingSet = false;

	public int carsCount = 1;
	/// <summary>
	/// Stars per car, then per level.
	/// </summary>
	public int[][] levelStars;
	public float[] targetTimes = new float[10];
	public int selectedCar;
	public GameModes selectedMode;
	public int currentLevel;
	public bool gameEnded;

	void Awake()
	{
		levelStars = new int[carsCount][];
		for(int i = 0; i < carsCount; i++)
		{
			levelStars[i] = new int[targetTimes.Length];
		}
	}

	void Start()
	{
		everythingSet = true;
	}

	public void StartGame()
	{
		gameEnded = false;
		Raise(OnGameStart);
	}

	public void PauseGame()
	{
		Raise(OnPause);
	}

	public void ResumeGame()
	{
		Raise(OnResume);
	}

	public void ShowContinue()
	{
		Raise(OnShowContinue);
	}

	public void ResumeFromContinue()
	{
		BaseVehicle vehicle = VehicleManager.instance.currentVehicle;
		vehicle.RespawnAfterContinue();
		vehicle.ResumeFromContinue();
		Raise(OnResumeFromContinue);
	}

	/// <summary>
	/// A win keeps the better of the stored stars and the timer's score for this car and level.
	/// </summary>
	public void EndGame(bool win)
	{
		gameEnded = true;
		if(win)
		{
			int[] stars = levelStars[selectedCar];
			stars[currentLevel] = Mathf.Max(stars[currentLevel], GUIController.instance.timer.score);
		}
		if(OnGameEnd != null)
		{
			OnGameEnd(win);
		}
	}

	void Raise(GameEvent gameEvent)
	{
		if(gameEvent != null)
		{
			gameEvent();
		}
	}
}
