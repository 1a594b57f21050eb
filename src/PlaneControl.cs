using UnityEngine;

/// <summary>
/// A plane: its throttle follows the touch lever, and a crash into a marked collider asks to
/// continue.
/// </summary>
public class PlaneControl : BaseVehicle
{
	public float fuel = 1.0f;
	public float throtle;
	public float minThrotle = 0.0f;
	public float maxThrotle = 10.0f;
	public float fallingSpeed;

	void Update()
	{
		// The inverse of TouchSteering.SetMotorPositionToPlane: motorValue -1..1 to min..max.
		float middle = (minThrotle + maxThrotle) / 2.0f;
		throtle = middle + TouchSteering.instance.motorValue * (middle - minThrotle);
	}

	void OnCollisionEnter(Collision collision)
	{
		CollisionRespawn respawn = collision.gameObject.GetComponent<CollisionRespawn>();
		if(respawn != null)
		{
			respawnPlace = respawn.respawnType;
			respawnAfterContinue = true;
			crashSound.Play();
			GameManager.instance.ShowContinue();
		}
	}
}
