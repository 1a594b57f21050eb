/*
 * Holds what vehicles share: engine and crash audio, a physics stop, and a one-shot respawn driven
 * by the protected respawn fields. Derived vehicles can override the stopped check and the
 * continue hook.
 */
using UnityEngine;

public class BaseVehicle : MonoBehaviour 
{
	public float speed;
	public AudioSource engineSound;
	public AudioSource crashSound;
	public float minParkingSpeed = 1.0f;

	//respawn
	protected bool respawnAfterContinue = false;
	protected CollisionRespawn.RespawnTypes respawnPlace;
	
	public void SoundOff()
	{
		engineSound.mute = true;
	}
	public void SoundOn()
	{
		// Mute is restored from the FX setting rather than always cleared, and playback then
		// restarts.
		engineSound.mute = GameManager.instance.settings.muteFX;
		engineSound.Play();
	}

	public void RespawnAfterContinue()
	{
		// The request is used only once: the flag clears whether or not the place was the spawn
		// point, so a checkpoint request is simply dropped here.
		if(respawnAfterContinue) 
		{
			if(respawnPlace == CollisionRespawn.RespawnTypes.spawnPoint) 
			{
				Stop();
				// The body moves through the rigidbody while the transform is also set directly,
				// so position and rotation match the spawn point at once.
				rigidbody.MovePosition(VehicleManager.instance.spawnPoint.position);
				transform.position = VehicleManager.instance.spawnPoint.position;
				transform.rotation = VehicleManager.instance.spawnPoint.rotation;
			}
			respawnAfterContinue = false;
		}
	}

	public void Stop()
	{
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
	}

	/// <summary>
	/// The base answer is always false, and derived vehicles override it.
	/// </summary>
	public virtual bool MostlyStopped()
	{
		return false;
	}

	public virtual void ResumeFromContinue()
	{

	}
}
