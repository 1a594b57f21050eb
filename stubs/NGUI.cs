// Stand-in for the NGUI widgets the scripts use; NGUI's OnPress is sent by the host.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}

public class UISprite : MonoBehaviour
{
}

/// <summary>
/// Plays the button's sound through the AudioSource beside it.
/// </summary>
public class UIPlaySound : MonoBehaviour
{
	public void Play()
	{
		GetComponent<AudioSource>().Play();
	}
}
