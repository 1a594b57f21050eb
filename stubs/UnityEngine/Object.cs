// Stand-in for the Unity engine's object model and player loop, which cannot run here: only the
// members the scripts call, plus the host's part (PlayerLoop).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Base of scene objects; a destroyed one compares equal to null, as in Unity.
	/// </summary>
	public class Object
	{
		public string name;
		internal bool destroyed;

		internal virtual bool dead
		{
			get { return destroyed; }
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.dead;
			bool bNull = ReferenceEquals(b, null) || b.dead;
			return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return this == other as Object;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Clones a GameObject with its children and components; the clone wakes if active.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject clone = ((GameObject)original).Clone(null);
			if(clone.activeInHierarchy)
			{
				clone.Activate(true);
			}
			return clone;
		}

		public static void Destroy(Object obj)
		{
			((GameObject)obj).Kill();
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).kept = true;
		}

		/// <summary>
		/// The first component of the type on an active object, or null.
		/// </summary>
		public static Object FindObjectOfType(Type type)
		{
			foreach(GameObject go in GameObject.scene)
			{
				if(go.activeInHierarchy && !go.destroyed)
				{
					foreach(Component c in go.components)
					{
						if(type.IsInstanceOfType(c))
						{
							return c;
						}
					}
				}
			}
			return null;
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		bool active = true;
		public string tag = "Untagged";
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if(was != activeInHierarchy)
			{
				Activate(!was);
			}
		}

		/// <summary>
		/// Wakes or enables (or disables) the components of this object and its active children.
		/// </summary>
		internal void Activate(bool on)
		{
			foreach(Component c in components.ToArray())
			{
				if(on)
				{
					c.Wake();
				}
				else
				{
					c.Deactivate();
				}
			}
			foreach(Transform child in transform.children.ToArray())
			{
				if(child.gameObject.active)
				{
					child.gameObject.Activate(on);
				}
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if(transform != null && activeInHierarchy)
			{
				c.Wake();
			}
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach(Component c in components)
			{
				if(c is T)
				{
					return (T)c;
				}
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		void Collect<T>(List<T> found) where T : Component
		{
			foreach(Component c in components)
			{
				if(c is T)
				{
					found.Add((T)c);
				}
			}
			foreach(Transform child in transform.children)
			{
				child.gameObject.Collect(found);
			}
		}

		/// <summary>
		/// Calls the named method, private ones too, on every component that has it.
		/// </summary>
		public void SendMessage(string methodName, params object[] args)
		{
			foreach(Component c in components.ToArray())
			{
				c.Call(methodName, args);
			}
		}

		internal GameObject Clone(Transform parent)
		{
			GameObject go = new GameObject(name);
			go.active = active;
			go.tag = tag;
			go.transform.parent = parent;
			go.transform.localPosition = transform.localPosition;
			go.transform.localRotation = transform.localRotation;
			go.transform.localScale = transform.localScale;
			foreach(Component c in components)
			{
				if(c != transform)
				{
					go.components.Add(c.CloneTo(go));
				}
			}
			foreach(Transform child in transform.children)
			{
				child.gameObject.Clone(go.transform);
			}
			return go;
		}

		/// <summary>
		/// Destroys this object and its children: OnDisable, then OnDestroy.
		/// </summary>
		internal void Kill()
		{
			if(!scene.Remove(this))
			{
				return;
			}
			destroyed = true;
			foreach(Component c in components.ToArray())
			{
				c.Deactivate();
				c.destroyed = true;
				c.Call("OnDestroy");
			}
			foreach(Transform child in transform.children.ToArray())
			{
				child.gameObject.Kill();
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken;
		internal bool started;

		internal override bool dead
		{
			get { return destroyed || gameObject.destroyed; }
		}

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public string tag
		{
			get { return gameObject.tag; }
		}

		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		internal virtual bool isEnabled
		{
			get { return true; }
		}

		internal void Wake()
		{
			if(!awoken)
			{
				awoken = true;
				Call("Awake");
			}
			if(isEnabled && !destroyed && gameObject.activeInHierarchy)
			{
				Call("OnEnable");
			}
		}

		internal void Deactivate()
		{
			if(awoken && isEnabled && !destroyed)
			{
				Call("OnDisable");
			}
		}

		internal Component CloneTo(GameObject go)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = go;
			c.awoken = false;
			c.started = false;
			return c;
		}

		/// <summary>
		/// Invokes the method of that name and argument count, if the class or a base declares it.
		/// </summary>
		internal void Call(string method, params object[] args)
		{
			for(Type t = GetType(); t != null; t = t.BaseType)
			{
				foreach(MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if(m.Name == method && m.GetParameters().Length == args.Length)
					{
						m.Invoke(this, args);
						return;
					}
				}
			}
		}
	}

	public class Behaviour : Component
	{
		bool on = true;

		public bool enabled
		{
			get { return on; }
			set
			{
				if(on == value)
				{
					return;
				}
				bool live = awoken && gameObject.activeInHierarchy;
				if(live && !value)
				{
					Deactivate();
				}
				on = value;
				if(live && value)
				{
					Call("OnEnable");
				}
			}
		}

		internal override bool isEnabled
		{
			get { return on; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message)
		{
			Debug.Log(message);
		}

		public void StartCoroutine(string methodName)
		{
			StartCoroutine((IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null));
		}

		/// <summary>
		/// Runs the routine to its first yield now; the player loop resumes it after Update.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			PlayerLoop.Coroutine c = new PlayerLoop.Coroutine();
			c.owner = this;
			c.routine = routine;
			if(c.Step())
			{
				PlayerLoop.coroutines.Add(c);
			}
		}
	}

	/// <summary>
	/// The host's part of Unity's player loop: runs frames and clears the scene.
	/// </summary>
	public static class PlayerLoop
	{
		internal class Coroutine
		{
			public MonoBehaviour owner;
			public IEnumerator routine;
			object wait;
			float until;
			int frame;

			/// <summary>
			/// Resumes the routine once what it waits on is over; false when it has finished.
			/// </summary>
			public bool Step()
			{
				WWW www = wait as WWW;
				if(Time.frameCount < frame || Time.time < until || (www != null && !www.isDone))
				{
					return true;
				}
				if(!routine.MoveNext())
				{
					return false;
				}
				wait = routine.Current;
				WaitForSeconds seconds = wait as WaitForSeconds;
				until = seconds != null ? Time.time + seconds.seconds : 0;
				frame = Time.frameCount + 1;
				return true;
			}
		}

		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

		/// <summary>
		/// One frame: Start for new behaviours, Update, coroutines, then LateUpdate.
		/// </summary>
		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.frameCount++;
			// Behaviours added during the frame wait for the next one, as their Start does.
			List<MonoBehaviour> live = Live();
			foreach(MonoBehaviour b in live)
			{
				if(!b.started && Runs(b))
				{
					b.started = true;
					b.Call("Start");
				}
			}
			Run(live, "Update");
			foreach(Coroutine c in coroutines.ToArray())
			{
				if(c.owner == null || !c.owner.gameObject.activeInHierarchy || !c.Step())
				{
					coroutines.Remove(c);
				}
			}
			Run(live, "LateUpdate");
		}

		/// <summary>
		/// Destroys every object, kept ones too.
		/// </summary>
		public static void Clear()
		{
			Unload(true);
			coroutines.Clear();
		}

		static void Run(List<MonoBehaviour> live, string method)
		{
			foreach(MonoBehaviour b in live)
			{
				if(b.started && Runs(b))
				{
					b.Call(method);
				}
			}
		}

		static bool Runs(MonoBehaviour b)
		{
			return b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;
		}

		static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach(GameObject go in GameObject.scene)
			{
				foreach(Component c in go.components)
				{
					if(c is MonoBehaviour)
					{
						live.Add((MonoBehaviour)c);
					}
				}
			}
			return live;
		}

		/// <summary>
		/// Marks the doomed objects first, so none of their callbacks finds another one alive.
		/// </summary>
		internal static void Unload(bool all)
		{
			List<GameObject> doomed = GameObject.scene.FindAll(go => all || !go.transform.root.gameObject.kept);
			foreach(GameObject go in doomed)
			{
				go.destroyed = true;
			}
			foreach(GameObject go in doomed)
			{
				go.Kill();
			}
		}
	}
}
