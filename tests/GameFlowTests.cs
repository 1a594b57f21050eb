/*
 * Runs the game flow on a freshly built level. The constructor clears the shared scene and builds
 * a new one; each test then drives GameManager's start, pause, continue and end calls and advances
 * time with PlayerLoop.Frame, whose deltaTime feeds the timer, so one large frame jumps time
 * directly. The tests read back timer text and stars, saved level stars, the car button, steering
 * enablement, plane sound and respawn, and the plugin tables.
 */
using UnityEngine;
using Xunit;

public class GameFlowTests
{
	readonly Scenes s;

	public GameFlowTests()
	{
		PlayerLoop.Clear();
		s = Scenes.BuildLevel();
	}

	[Fact]
	public void Timer_CountsAndTakesStarsAtTargetPlusModeBonus()
	{
		s.game.StartGame();
		// At 59.9 s the timer shows whole seconds (00:59) and keeps three stars; 60.1 s has lost
		// the third star, 105.1 s the second, and 150.1 s the last.
		PlayerLoop.Frame(59.9f);
		Assert.Equal("00:59 SEC", s.timer.timerMesh.text);
		Assert.Equal(3, s.timer.score);
		PlayerLoop.Frame(0.2f);
		Assert.Equal(2, s.timer.score);
		Assert.False(s.timer.star3.enabled);
		PlayerLoop.Frame(45);
		Assert.Equal(1, s.timer.score);
		Assert.False(s.timer.star2.enabled);
		PlayerLoop.Frame(45);
		Assert.Equal(0, s.timer.score);
		Assert.False(s.timer.star1.enabled);

		// Kids mode adds 60 s to level 2's target of 70 s; a start restores the stars.
		s.game.selectedMode = GameManager.GameModes.kids;
		s.game.currentLevel = 1;
		s.game.StartGame();
		Assert.True(s.timer.star1.enabled);
		// The kids target for level index 1 is 70 + 60 = 130 s: 129.9 s keeps three stars and
		// 130.1 s has two, so StartGame is expected to reset the time.
		PlayerLoop.Frame(129.9f);
		Assert.Equal(3, s.timer.score);
		PlayerLoop.Frame(0.2f);
		Assert.Equal(2, s.timer.score);

		// A lost game disables the timer, so 100 more seconds leave guiTime at 130.1, which shows
		// as 02:10.
		s.game.EndGame(false);
		Assert.False(s.timer.enabled);
		PlayerLoop.Frame(100);
		Assert.Equal(130.1f, s.timer.guiTime, 3);
		Assert.Equal("02:10 SEC", s.timer.timerMesh.text);
	}

	[Fact]
	public void EndGame_WinKeepsTheBetterStarsForTheCarAndLevel()
	{
		// levelStars is indexed by car, then level.
		s.game.selectedCar = 1;
		s.game.currentLevel = 2;
		s.game.StartGame();
		PlayerLoop.Frame(81);
		s.game.EndGame(true);
		Assert.Equal(2, s.game.levelStars[1][2]);

		s.game.StartGame();
		// 130 s on the same level earns fewer stars, yet the stored count stays 2, and car 0's
		// entry for the level is untouched.
		PlayerLoop.Frame(130);
		s.game.EndGame(true);
		Assert.Equal(2, s.game.levelStars[1][2]);
		Assert.Equal(0, s.game.levelStars[0][2]);
	}

	[Fact]
	public void CarButton_ShowsStars_PressSelectsCarAndOpensModeChoice()
	{
		s.game.levelStars[1][0] = 3;
		s.game.levelStars[1][4] = 2;
		s.carButton.gameObject.SetActive(false);
		s.carButton.gameObject.SetActive(true);
		Assert.Equal("5/30", s.carButton.stars.text);

		AudioSource click = s.carButton.GetComponent<AudioSource>();
		// OnPress(false) is a release: it plays no click and selects nothing. Only OnPress(true)
		// selects the car and switches panels.
		s.carButton.gameObject.SendMessage("OnPress", false);
		Assert.False(click.isPlaying);
		Assert.Equal(0, s.game.selectedCar);
		s.carButton.gameObject.SendMessage("OnPress", true);
		Assert.True(click.isPlaying);
		Assert.Equal(1, s.game.selectedCar);
		Assert.True(s.gui.modePanel.activeSelf);
		Assert.False(s.gui.carPanel.activeSelf);
	}

	[Fact]
	public void GameState_TurnsSteeringOnAndOff()
	{
		GameObject motorHud = s.guiCamera.transform.Find("GUI").GetChild(0).gameObject;
		Assert.False(s.steering.enabled);
		s.game.StartGame();
		Assert.True(s.steering.enabled);
		Assert.True(motorHud.activeSelf);
		s.game.PauseGame();
		Assert.False(s.steering.enabled);
		s.game.ResumeGame();
		Assert.True(s.steering.enabled);
		s.game.ShowContinue();
		Assert.False(s.steering.enabled);
		Assert.False(motorHud.activeSelf);
		// ResumeFromContinue is expected to reset the joystick offset to zero.
		s.steering.headingPointOffset = Vector3.right;
		s.game.ResumeFromContinue();
		Assert.True(s.steering.enabled);
		Assert.Equal(0, s.steering.headingPointOffset.x);
		s.game.EndGame(false);
		Assert.False(s.steering.enabled);
		Assert.False(motorHud.activeSelf);

		// A destroyed timer or steering is no longer reached by a new game.
		Object.Destroy(s.timer.gameObject);
		Object.Destroy(s.steering.gameObject);
		// The destroyed components now compare equal to null, but the fields still hold them; both
		// stay disabled, as EndGame left them.
		s.game.StartGame();
		Assert.False(s.timer.enabled);
		Assert.False(s.steering.enabled);

		// A reloaded level's start reaches none of the old level's listeners.
		PlayerLoop.Clear();
		// Clear destroyed the old level, so the new level's start must leave the old steering
		// disabled.
		Scenes.BuildLevel().game.StartGame();
		Assert.False(s.steering.enabled);
	}

	[Fact]
	public void Vehicle_SoundFollowsMute_CrashThenContinueRespawns()
	{
		s.plane.SoundOn();
		Assert.False(s.plane.engineSound.mute);
		s.plane.SoundOff();
		Assert.True(s.plane.engineSound.mute);
		// The mute setting wins over SoundOn.
		s.game.settings.muteFX = true;
		s.plane.SoundOn();
		Assert.True(s.plane.engineSound.mute);

		foreach(CollisionRespawn.RespawnTypes type in new CollisionRespawn.RespawnTypes[] { CollisionRespawn.RespawnTypes.checkpoint, CollisionRespawn.RespawnTypes.spawnPoint })
		{
			s.game.StartGame();
			s.plane.transform.position = new Vector3(30, 40, 0);
			s.plane.rigidbody.velocity = new Vector3(5, 0, 0);
			// The wall's CollisionRespawn type chooses how the crash is undone; the checkpoint
			// case runs first, on the same plane.
			Collision collision = new Collision();
			collision.gameObject = new GameObject("Wall");
			collision.gameObject.AddComponent<CollisionRespawn>().respawnType = type;
			// SendMessage calls OnCollisionEnter by reflection on every component of the plane
			// that declares it.
			s.plane.gameObject.SendMessage("OnCollisionEnter", collision);
			Assert.True(s.plane.crashSound.isPlaying);
			Assert.False(s.steering.enabled);
			s.game.ResumeFromContinue();
			// A checkpoint leaves the plane where it was; the spawn point puts it back, stopped.
			bool respawned = type == CollisionRespawn.RespawnTypes.spawnPoint;
			Assert.Equal(respawned ? 0 : 30, s.plane.transform.position.x);
			Assert.Equal(respawned ? 50 : 40, s.plane.transform.position.y);
			Assert.Equal(respawned ? 0 : 5, s.plane.rigidbody.velocity.x);
		}
	}

	[Fact]
	public void PluginsConfiguration_HasEveryProductAndLeaderboard()
	{
		// Each enum value must have an entry in both stores' product tables and both leaderboard
		// tables.
		foreach(PluginsConfiguration.ShopItems item in System.Enum.GetValues(typeof(PluginsConfiguration.ShopItems)))
		{
			Assert.True(PluginsConfiguration.shopProductsIOS.ContainsKey(item));
			Assert.True(PluginsConfiguration.shopProductsAndroid.ContainsKey(item));
		}
		foreach(GameManager.GameModes mode in System.Enum.GetValues(typeof(GameManager.GameModes)))
		{
			Assert.True(PluginsConfiguration.googlePlayLeaderboards.ContainsKey(mode));
			Assert.True(PluginsConfiguration.gameCenterLeaderboards.ContainsKey(mode));
		}
	}
}
