/*
 * Holds an Inspector-chosen direction from which a panel animates.
 */
using UnityEngine;

public class PanelAnimation : MonoBehaviour
{
	public enum AnimationDirections
	{
		top,
		down,
		left,
		right
	}
	public AnimationDirections animationDirection = AnimationDirections.left;
}
