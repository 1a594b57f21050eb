/*
 * Stores two local positions for a HUD part, one for the right-handed layout and one for the left,
 * and switches between them. Editor context menus save the current position into either slot.
 */
using UnityEngine;

public class MotorElementSetup : MonoBehaviour
{	
	public Vector3 rightSetup;
	public Vector3 leftSetup;

	[ContextMenu("Change To Left")]
	public void ChangeToLeft()
	{
		transform.localPosition = leftSetup;
	}

	[ContextMenu("Change To Right")]
	public void ChangeToRight()
	{
		transform.localPosition = rightSetup;
	}

	[ContextMenu("Save Left Position")]
	void SaveLeftPosition()
	{
		leftSetup = transform.localPosition;
	}

	[ContextMenu("Save Right Position")]
	void SaveRightPosition()
	{
		rightSetup = transform.localPosition;
	}
}
