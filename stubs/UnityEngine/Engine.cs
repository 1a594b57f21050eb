// Stand-in for Unity's input, time, screen, application, download and attribute classes. The
// host sets Screen and Input.touches; Application.LoadLevel unloads what was not kept.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time;
		public static int frameCount;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Application
	{
		public static int loadedLevel;

		public static bool isPlaying
		{
			get { return true; }
		}

		/// <summary>
		/// Destroys every object that DontDestroyOnLoad did not keep; the host builds the level.
		/// </summary>
		public static void LoadLevel(int index)
		{
			loadedLevel = index;
			PlayerLoop.Unload(false);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// Downloads its URL with HttpClient, which takes the machine's proxy setting.
	/// </summary>
	public class WWW
	{
		readonly Task<string> download;

		public WWW(string url)
		{
			download = new HttpClient().GetStringAsync(url);
		}

		public bool isDone
		{
			get { return download.IsCompleted; }
		}

		public string text
		{
			get { return download.IsCompletedSuccessfully ? download.Result : ""; }
		}

		public string error
		{
			get { return download.IsFaulted ? download.Exception.InnerException.Message : null; }
		}
	}

	public class ExecuteInEditMode : Attribute
	{
	}

	public class HideInInspector : Attribute
	{
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	public class ContextMenu : Attribute
	{
		public ContextMenu(string itemName)
		{
		}
	}
}
