using UnityEngine;

/// <summary>
/// Where a chopper may land.
/// </summary>
public class ParkingArea : MonoBehaviour
{
	public enum ParkingAreaTypes
	{
		ground,
		roof
	}
}
