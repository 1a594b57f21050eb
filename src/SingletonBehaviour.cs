using UnityEngine;

/// <summary>
/// Gives a behaviour a static instance: the live one in the scene, found again when the held one is
/// gone.
/// </summary>
public class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	static T held;

	public static T instance
	{
		get
		{
			if(held == null)
			{
				held = FindObjectOfType(typeof(T)) as T;
			}
			return held;
		}
	}
}
