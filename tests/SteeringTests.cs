/*
 * Drives touch steering on a started level. The constructor clears the scene, builds and starts a
 * level, runs one frame so that every behaviour's Start has run, and finds the GUI root that the
 * HUD parts hang under. Touches go through Scenes.Touch with a finger id, a screen point, a phase
 * and a time value, and At turns screen fractions into pixels. The tests check the throttle lever,
 * the joystick zone, the camera buttons, handedness and the plane's gauges.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class SteeringTests
{
	readonly Scenes s;
	readonly Transform gui;

	public SteeringTests()
	{
		PlayerLoop.Clear();
		s = Scenes.BuildLevel();
		s.game.StartGame();
		// Start runs only inside Frame, so without this frame the steering would not yet be set
		// up.
		PlayerLoop.Frame(0.2f);
		gui = s.guiCamera.transform.Find("GUI");
	}

	Vector2 At(float x, float y)
	{
		// For example, At(0.5, 0.5) is the centre of the screen.
		return new Vector2(x * Screen.width, y * Screen.height);
	}

	[Fact]
	public void ThrottleLever_FollowsItsFinger_BrakeAndPlaneSync()
	{
		Transform lever = gui.GetChild(0).Find("MotorLever");
		Vector2 start = s.ScreenPoint(lever);
		Vector2 up = new Vector2(start.x, start.y + 0.1f * Screen.height);
		// Finger 0 begins on the lever and then drags 0.1 of the screen height upward twenty
		// times; the lever is expected to rise but stay within its maximum.
		Scenes.Touch(0, start, TouchPhase.Began, 0.1f);
		for(int i = 0; i < 20; i++)
		{
			Scenes.Touch(0, up, TouchPhase.Moved, 0.1f);
		}
		float raised = lever.localPosition.y;
		Assert.InRange(raised, 0.05f, s.steering.motorGearMaxPosition);
		Assert.Equal(raised / s.steering.motorGearMaxPosition, s.steering.motorValue, 4);
		PlayerLoop.Frame(0.1f);
		// The throttle maps the lever to 5 + 5 * motorValue: 5 at the middle, 10 at the top.
		Assert.Equal(5 + 5 * s.steering.motorValue, s.plane.throtle, 3);

		// Once its finger lifts, the lever no longer follows it.
		Scenes.Touch(0, up, TouchPhase.Ended, 0.1f);
		Scenes.Touch(0, start, TouchPhase.Moved, 0.1f);
		Assert.Equal(raised, lever.localPosition.y);

		Scenes.Touch(1, s.ScreenPoint(gui.GetChild(0).Find("Brake")), TouchPhase.Began, 0.1f);
		// A touch on the brake with another finger zeroes the private motorPosition, which is read
		// by reflection.
		Assert.Equal(0f, typeof(TouchSteering).GetField("motorPosition", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(s.steering));

		s.plane.throtle = 5;
		// Throttle 5 is the middle, so the lever returns to 0.
		s.steering.SetMotorPositionToPlane();
		Assert.Equal(0, lever.localPosition.y, 4);
		// Below the middle the lever scales by its own limit.
		s.steering.motorGearMinPosition = -0.2f;
		s.plane.throtle = 2.5f;
		s.steering.SetMotorPositionToPlane();
		// Throttle 2.5 is halfway from 5 down to 0, so the lever goes to 0.5 * -0.2 = -0.1.
		Assert.Equal(-0.1f, lever.localPosition.y, 4);
	}

	[Fact]
	public void Joystick_StartsInZone_SetsOffset_EndsAndDecays()
	{
		GameObject centre = gui.GetChild(1).Find("JoystickCenter").GetChild(0).gameObject;
		// The throttle strip and the top tenth start nothing.
		Scenes.Touch(0, At(0.8f, 0.4f), TouchPhase.Began, 0.1f);
		Scenes.Touch(1, At(0.3f, 0.95f), TouchPhase.Began, 0.1f);
		Assert.False(centre.activeSelf);

		Scenes.Touch(2, At(0.3f, 0.4f), TouchPhase.Began, 0.1f);
		Assert.True(centre.activeSelf);
		// A move of 0.125 of the screen width gives full deflection; the move to x 0.05 is 0.25 to
		// the left and is held at -1.
		Scenes.Touch(2, At(0.3f + 0.125f, 0.4f), TouchPhase.Moved, 0.1f);
		Assert.Equal(1, s.steering.headingPointOffset.x, 4);
		Scenes.Touch(2, At(0.05f, 0.4f), TouchPhase.Moved, 0.1f);
		Assert.Equal(-1, s.steering.headingPointOffset.x, 4);
		// Sliding out of the zone ends steering as lifting does.
		Scenes.Touch(2, At(0.8f, 0.4f), TouchPhase.Moved, 0.1f);
		Assert.False(centre.activeSelf);
		// Once steering ends, the offset is no longer held but is expected to shrink toward zero,
		// both here and over the next frame.
		Assert.Equal(-0.8f, s.steering.headingPointOffset.x, 4);
		PlayerLoop.Frame(0.25f);
		Assert.Equal(-0.4f, s.steering.headingPointOffset.x, 4);

		Scenes.Touch(3, At(0.3f, 0.4f), TouchPhase.Began, 0.1f);
		// A tap that begins and ends in the same place leaves the centre hidden.
		Scenes.Touch(3, At(0.3f, 0.4f), TouchPhase.Ended, 0.1f);
		Assert.False(centre.activeSelf);
	}

	[Fact]
	public void CameraButtons_TurnWhileHeld_AndSetTheCameraMode()
	{
		// Holding the left button for one 1 s frame turns the camera 90 degrees and stops
		// auto-rotation; after the release, a further frame adds nothing.
		s.steering.TurnCameraLeft(true);
		Assert.False(s.vehicleCamera.autoRotate);
		PlayerLoop.Frame(1);
		s.steering.TurnCameraLeft(false);
		PlayerLoop.Frame(1);
		Assert.Equal(90, s.steering.cameraRotation, 3);
		Assert.Equal(1, s.vehicleCamera.transform.forward.x, 3);

		s.steering.TopCamera();
		// A zero-length frame applies the new camera mode without moving time: the top camera
		// looks straight down and the front camera looks along -x.
		PlayerLoop.Frame(0);
		Assert.True(s.vehicleCamera.topCarCamera);
		Assert.Equal(-1, s.vehicleCamera.transform.forward.y, 3);
		s.steering.CarFrontCamera();
		PlayerLoop.Frame(0);
		Assert.True(s.vehicleCamera.frontCarCamera);
		Assert.Equal(-1, s.vehicleCamera.transform.forward.x, 3);
		s.steering.TurnCameraAuto();
		PlayerLoop.Frame(0);
		Assert.False(s.vehicleCamera.frontCarCamera);
		Assert.Equal(0, s.vehicleCamera.wantedRotationAngle, 3);
	}

	[Fact]
	public void Handedness_MovesTheMotorHudToThatCorner()
	{
		HudElementController motor = gui.GetChild(0).GetComponent<HudElementController>();
		MotorElementSetup brake = gui.GetChild(0).Find("Brake").GetComponent<MotorElementSetup>();
		// The default is right-handed: right-bottom corner, x offset -0.1, and the brake at its
		// right position.
		Assert.Equal(HudElementController.BorderPart.RightBottom, motor.AlignPosition);
		Assert.Equal(-0.1f, motor.ScreenPositionOffset.x);
		Assert.Equal(brake.rightSetup.x, brake.transform.localPosition.x);

		s.game.settings.rightHanded = false;
		// Left-handed mirrors this: left-bottom corner, offset +0.1 (viewport x 0.1), and the
		// brake at its left position.
		s.steering.ChangeToLeftHanded();
		Assert.Equal(HudElementController.BorderPart.LeftBottom, motor.AlignPosition);
		Assert.Equal(0.1f, motor.ScreenPositionOffset.x);
		Assert.Equal(0.1f, s.guiCamera.WorldToViewportPoint(motor.transform.position).x, 3);
		Assert.Equal(brake.leftSetup.x, brake.transform.localPosition.x);
	}

	[Fact]
	public void PlaneGauges_FollowThePlane()
	{
		Transform clocks = gui.GetChild(2);
		AssertRotation(Quaternion.Euler(90, 90, 90), clocks.Find("GyroscopeBackground"));
		s.plane.fuel = 0;
		PlayerLoop.Frame(0);
		// The fuel needle's first angle runs from 30 at empty to 150 at fuel 1.
		AssertRotation(Quaternion.Euler(30, -90, -90), clocks.Find("FuelArrow"));
		s.plane.fuel = 1;
		s.plane.throtle = 10;
		s.plane.fallingSpeed = 2;
		s.steering.SetMotorPositionToPlane();
		PlayerLoop.Frame(0);
		AssertRotation(Quaternion.Euler(150, -90, -90), clocks.Find("FuelArrow"));
		// SetMotorPositionToPlane syncs the lever with the new throttle before the frame reads the
		// gauges.
		AssertRotation(Quaternion.Euler(190, -90, -90), clocks.Find("SpeedArrow"));
	}

	static void AssertRotation(Quaternion expected, Transform needle)
	{
		Quaternion q = needle.localRotation;
		// Components are compared with a 0.001 tolerance, so the expected Euler angles must
		// produce a quaternion of the same sign as the needle's, even though q and -q are the same
		// rotation.
		Assert.Equal(new float[] { expected.x, expected.y, expected.z, expected.w }, new float[] { q.x, q.y, q.z, q.w }, (a, b) => Mathf.Abs(a - b) < 0.001f);
	}
}
