using UnityEngine;

/// <summary>
/// Holds the level's vehicle type, spawn point and current vehicle.
/// </summary>
public class VehicleManager : SingletonBehaviour<VehicleManager>
{
	public enum VehicleTypes
	{
		cars,
		planes,
		choppers
	}

	public VehicleTypes vehicleType;
	public Transform spawnPoint;
	public BaseVehicle currentVehicle;
}
