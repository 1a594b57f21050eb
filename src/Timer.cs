/*
 * Counts the level time and shows it as minutes and seconds. Stars drop from three to zero as the
 * time passes the level's target plus a bonus for the selected mode. GameManager events drive the
 * timer: a game start resets and re-enables it, and a game end disables it.
 */
using UnityEngine;

public class Timer : SingletonBehaviour<Timer> 
{
	public UILabel timerMesh;
	public UISprite star1;
	public UISprite star2;
	public UISprite star3;
	public float guiTime;
	int roundedSeconds = 0;

	public int score = 3;

	public int displaySeconds;
	public int displayMinutes;

	public float funAddTime = 30.0f;
	public float kidsAddTime = 60.0f;
	public float babyAddTime = 1000.0f;

	float _additionalTime = 0.0f;

	public float twoStarsOffset = 45.0f;
	public float oneStarOffset = 90.0f;

	float targetTime = 0.0f;
	/// <summary>
	/// Reset reads GameManager.instance, so that instance must exist before this Awake runs.
	/// </summary>
	void Awake()
	{
		GameManager.OnGameStart += Reset;
		GameManager.OnGameEnd += OnGameEnd;
		GUIController.instance.timer = this;
		Reset();
	}
	void Start () 
	{
		guiTime = 0;
	}
	void OnGameEnd(bool win)
	{
		enabled = false;
	}
	void OnDestroy()
	{
		GameManager.OnGameStart -= Reset;
		GameManager.OnGameEnd -= OnGameEnd;
	}
	void Update () 
	{
		if(GameManager.instance.gameEnded)
		{
			return;
		}
		guiTime += Time.deltaTime;

		// The int cast truncates before rounding, so the result is the number of whole seconds
		// elapsed. For example, 75.8 becomes 75, which is shown as 01:15.
		roundedSeconds = Mathf.CeilToInt((int)guiTime);

		displaySeconds = roundedSeconds % 60;
		displayMinutes = roundedSeconds / 60;

		// The target is recomputed every frame. A target of 60 in fun mode (+30) gives 90, so with
		// the default offsets the timer drops to two stars at 90 s, one at 135 s and none at 180
		// s.
		targetTime = GameManager.instance.targetTimes[GameManager.instance.currentLevel] + _additionalTime;
		// These checks are not exclusive, so once a later threshold passes, the earlier ones run
		// too and the score ends at the lowest value reached.
		if(guiTime >= targetTime)
		{
			star3.enabled = false;
			score = 2;
		}
		if(guiTime >= targetTime+twoStarsOffset)
		{
			star2.enabled = false;
			score = 1;
		}
		if(guiTime >= targetTime+oneStarOffset)
		{
			star1.enabled = false;
			score = 0;
		}
		timerMesh.text = string.Format("{0:00}:{1:00}", displayMinutes, displaySeconds)+" SEC";
	}

	void Reset()
	{
		guiTime = 0.0f;
		star1.enabled = true;
		star2.enabled = true;
		star3.enabled = true;
		score = 3;

		// Any mode not listed here keeps the _additionalTime left by the previous reset.
		switch(GameManager.instance.selectedMode)
		{
			case GameManager.GameModes.normal:
				_additionalTime = 0f;
			break;
			case GameManager.GameModes.fun:
				_additionalTime = funAddTime;
			break;
			case GameManager.GameModes.kids:
				_additionalTime = kidsAddTime;
			break;
			case GameManager.GameModes.baby:
				_additionalTime = babyAddTime;
			break;
		}
		enabled = true;
	}
}
