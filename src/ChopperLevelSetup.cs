/*
 * Holds a parking area type that is chosen for a chopper level in the Inspector.
 */
using UnityEngine;

public class ChopperLevelSetup : MonoBehaviour 
{
	public ParkingArea.ParkingAreaTypes parkingAreaType;
}
