using UnityEngine;

/// <summary>
/// Follows the current vehicle from behind, from above or from its front.
/// </summary>
public class CamSmoothFollow : MonoBehaviour
{
	public float distance = 10.0f;
	public float height = 3.0f;
	public bool autoRotate = true;
	public bool topCarCamera;
	public bool frontCarCamera;
	public float wantedRotationAngle;

	void LateUpdate()
	{
		Transform target = VehicleManager.instance.currentVehicle.transform;
		if(autoRotate)
		{
			Vector3 heading = target.forward;
			wantedRotationAngle = Mathf.Atan2(heading.x, heading.z) * Mathf.Rad2Deg;
		}
		else
		{
			wantedRotationAngle = TouchSteering.instance.cameraRotation;
		}

		if(topCarCamera)
		{
			transform.rotation = Quaternion.Euler(90, wantedRotationAngle, 0);
			transform.position = target.position + Vector3.up * distance;
		}
		else
		{
			// The front camera stands ahead of the vehicle and looks back at it.
			transform.rotation = Quaternion.Euler(0, wantedRotationAngle + (frontCarCamera ? 180 : 0), 0);
			transform.position = target.position - transform.forward * distance + Vector3.up * height;
		}
	}
}
