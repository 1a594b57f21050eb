/*
 * Checks HUD placement against the GUI camera's viewport and the saving and restoring of
 * MotorElementSetup's left and right positions, each test on a freshly cleared scene.
 */
using UnityEngine;
using Xunit;

// The engine stand-in is one static world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class HudTests
{
	public HudTests()
	{
		PlayerLoop.Clear();
	}

	[Fact]
	public void HudElement_AlignsToCornerPlusOffset_OrPinsToObjectBounds()
	{
		Scenes s = Scenes.BuildLevel();
		s.game.StartGame();
		Transform motor = s.guiCamera.transform.Find("GUI").GetChild(0);
		// The motor HUD is aligned to the right-bottom corner with an x offset of -0.1, so it sits
		// at viewport x 1 - 0.1 = 0.9.
		Vector3 viewport = s.guiCamera.WorldToViewportPoint(motor.position);
		Assert.Equal(0.9f, viewport.x, 3);
		Assert.Equal(0.3f, viewport.y, 3);
		Assert.Equal(0.8f, viewport.z, 3);

		GameObject parent = new GameObject("Parent");
		parent.transform.position = new Vector3(1, 2, 3);
		HudElementController pinned = new GameObject("Pinned").AddComponent<HudElementController>();
		pinned.guiCamera = s.guiCamera;
		pinned.ParentObject = parent.transform;
		pinned.ObjectRelativeOffset = new Vector3(0, 0, 1);
		pinned.IsWidthRelative = true;
		pinned.WidthScale = 0.5f;
		pinned.UpdateElement();
		// Without a renderer only the offset counts.
		Assert.Equal(1, pinned.transform.position.z);
		Assert.Equal(0, pinned.transform.position.x);

		parent.AddComponent<Renderer>().bounds.size = new Vector3(4, 1, 1);
		// The result (3, 2, 4) is the parent's (1, 2, 3), plus the (0, 0, 1) offset, plus half of
		// the width of 4 along x.
		pinned.UpdateElement();
		Assert.Equal(3, pinned.transform.position.x, 3);
		Assert.Equal(2, pinned.transform.position.y, 3);
		Assert.Equal(4, pinned.transform.position.z, 3);
	}

	[Fact]
	public void MotorElementSetup_MovesToAndSavesItsPositions()
	{
		MotorElementSetup setup = new GameObject("Part").AddComponent<MotorElementSetup>();
		setup.transform.localPosition = new Vector3(1, 0, 0);
		setup.gameObject.SendMessage("SaveLeftPosition");
		setup.transform.localPosition = new Vector3(-1, 0, 0);
		setup.gameObject.SendMessage("SaveRightPosition");

		setup.ChangeToLeft();
		Assert.Equal(1, setup.transform.localPosition.x);
		setup.ChangeToRight();
		Assert.Equal(-1, setup.transform.localPosition.x);
	}
}
