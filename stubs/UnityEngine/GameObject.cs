// Plain stand-in for the engine: the scene's game objects, their components, lookups and messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>An object of the scene: a transform, components, a tag, and the active switch.</summary>
	public class GameObject : Object
	{
		private static readonly List<GameObject> mAll = new List<GameObject>();
		internal readonly List<Component> mComponents = new List<Component>();
		internal bool mActiveSelf = true;
		internal bool mKeepOnLoad;
		internal bool mIsPrefab;
		internal bool mAwake;

		/// <summary>The object's tag.</summary>
		public string tag = "Untagged";
		/// <summary>The object's layer.</summary>
		public int layer;

		/// <summary>A new active object with a transform, in the scene.</summary>
		public GameObject() : this("New Game Object") { }

		/// <summary>A new active object of that name, in the scene.</summary>
		public GameObject(string inName) : this(inName, false) { }

		/// <summary>A new object with its components.</summary>
		public GameObject(string inName, params Type[] inComponents) : this(inName, false)
		{
			foreach (Type t in inComponents) AddComponent(t);
		}

		internal GameObject(string inName, bool inPrefab)
		{
			name = inName;
			mIsPrefab = inPrefab;
			mAwake = !inPrefab;
			Transform t = new Transform();
			t.mGameObject = this;
			mComponents.Add(t);
			mAll.Add(this);
		}

		/// <summary>Every live game object, prefabs only when asked.</summary>
		internal static List<GameObject> AllObjects(bool inWithPrefabs)
		{
			return mAll.Where(g => g && (inWithPrefabs || !g.mIsPrefab)).ToList();
		}

		/// <summary>This object.</summary>
		public GameObject gameObject { get { return this; } }
		/// <summary>The object's transform.</summary>
		public Transform transform { get { return (Transform)mComponents[0]; } }

		/// <summary>Whether the object is switched on (the 3.x name).</summary>
		public bool active { get { return mActiveSelf; } set { SetActive(value); } }
		/// <summary>Whether the object itself is switched on.</summary>
		public bool activeSelf { get { return mActiveSelf; } }
		/// <summary>Whether it and all its parents are switched on.</summary>
		public bool activeInHierarchy
		{
			get
			{
				if (mIsPrefab) return false;
				for (Transform t = transform; t != null; t = t.parent) if (!t.gameObject.mActiveSelf) return false;
				return true;
			}
		}

		/// <summary>Switches the object on or off, waking its components the first time it is on.</summary>
		public void SetActive(bool inActive)
		{
			if (mActiveSelf == inActive) return;
			bool was = activeInHierarchy;
			mActiveSelf = inActive;
			bool now = activeInHierarchy;
			if (was != now) transform.NotifyActive(now);
		}

		/// <summary>Switches the object and all its children on or off.</summary>
		public void SetActiveRecursively(bool inActive)
		{
			List<Transform> tree = transform.AllInTree();
			List<bool> before = tree.Select(t => t.gameObject.activeInHierarchy).ToList();
			foreach (Transform t in tree) t.gameObject.mActiveSelf = inActive;
			for (int i = 0; i < tree.Count; i++)
				if (before[i] != tree[i].gameObject.activeInHierarchy) tree[i].gameObject.ChangeActive(!before[i]);
		}

		/// <summary>Wakes or re-enables the components when the object becomes active; disables them when it stops.</summary>
		internal void ChangeActive(bool inActive)
		{
			if (!mAwake || mIsPrefab) return;
			foreach (Component c in mComponents.ToArray())
			{
				if (inActive) { if (!c.mAwoken) c.Wake(); else if (c is MonoBehaviour mb && mb.mEnabled) Driver.Message(c, "OnEnable"); }
				else if (c.mAwoken && c is MonoBehaviour mb && mb.mEnabled)
				{
					Driver.Message(c, "OnDisable");
					mb.StopAllCoroutines();
				}
			}
		}

		/// <summary>Whether the object's tag is that one.</summary>
		public bool CompareTag(string inTag) { return tag == inTag; }

		/// <summary>Adds a component of the type, woken at once when the object is active.</summary>
		public Component AddComponent(Type inType)
		{
			if (inType == typeof(Transform)) return transform;
			Component c = (Component)Activator.CreateInstance(inType, true);
			c.mGameObject = this;
			c.name = name;
			mComponents.Add(c);
			if (mAwake && activeInHierarchy) c.Wake();
			return c;
		}

		/// <summary>Adds a component by class name.</summary>
		public Component AddComponent(string inClassName)
		{
			Type t = Driver.FindType(inClassName);
			if (t == null) { Debug.LogError("AddComponent: no class named " + inClassName); return null; }
			return AddComponent(t);
		}

		/// <summary>Adds a component of the type.</summary>
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>The first component of the type, or of a type derived from it.</summary>
		public Component GetComponent(Type inType)
		{
			foreach (Component c in mComponents) if (c && inType.IsInstanceOfType(c)) return c;
			return null;
		}

		/// <summary>The first component whose class has that name, or a base class of that name.</summary>
		public Component GetComponent(string inClassName)
		{
			foreach (Component c in mComponents)
				for (Type t = c.GetType(); t != null; t = t.BaseType)
					if (c && t.Name == inClassName) return c;
			return null;
		}

		/// <summary>The first component of the type.</summary>
		public T GetComponent<T>() where T : class
		{
			foreach (Component c in mComponents) if (c && c is T found) return found;
			return null;
		}

		/// <summary>All components of the type on this object.</summary>
		public Component[] GetComponents(Type inType) { return mComponents.Where(c => c && inType.IsInstanceOfType(c)).ToArray(); }

		/// <summary>All components of the type on this object.</summary>
		public T[] GetComponents<T>() where T : class { return mComponents.Where(c => c).OfType<T>().ToArray(); }

		/// <summary>The first component of the type on this object or an active child.</summary>
		public Component GetComponentInChildren(Type inType)
		{
			foreach (Transform t in transform.AllInTree())
			{
				if (t.gameObject != this && !t.gameObject.activeInHierarchy) continue;
				Component c = t.gameObject.GetComponent(inType);
				if (c != null) return c;
			}
			return null;
		}

		/// <summary>The first component of the type on this object or an active child.</summary>
		public T GetComponentInChildren<T>() where T : class { return GetComponentInChildren(typeof(T)) as T; }

		/// <summary>All components of the type on this object and its children.</summary>
		public Component[] GetComponentsInChildren(Type inType) { return GetComponentsInChildren(inType, false); }

		/// <summary>All components of the type on this object and its children, inactive ones when asked.</summary>
		public Component[] GetComponentsInChildren(Type inType, bool inIncludeInactive)
		{
			List<Component> list = new List<Component>();
			foreach (Transform t in transform.AllInTree())
				if (inIncludeInactive || t.gameObject.activeInHierarchy || mIsPrefab) list.AddRange(t.gameObject.GetComponents(inType));
			return list.ToArray();
		}

		/// <summary>All components of the type on this object and its children.</summary>
		public T[] GetComponentsInChildren<T>() where T : class { return GetComponentsInChildren(typeof(T)).OfType<T>().ToArray(); }

		/// <summary>Calls the method of that name on every script of the object.</summary>
		public void SendMessage(string inMethod) { SendMessage(inMethod, null, SendMessageOptions.RequireReceiver); }
		/// <summary>Calls the method of that name on every script of the object.</summary>
		public void SendMessage(string inMethod, SendMessageOptions inOptions) { SendMessage(inMethod, null, inOptions); }
		/// <summary>Calls the method of that name with the value on every script of the object.</summary>
		public void SendMessage(string inMethod, object inValue) { SendMessage(inMethod, inValue, SendMessageOptions.RequireReceiver); }

		/// <summary>Calls the method of that name (public or not, on the most derived type) on every script; a missing receiver is an error unless the options say otherwise.</summary>
		public void SendMessage(string inMethod, object inValue, SendMessageOptions inOptions)
		{
			if (!Deliver(inMethod, inValue) && inOptions == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + inMethod + " has no receiver! (" + name + ")");
		}

		/// <summary>Sends the message to this object and all its children.</summary>
		public void BroadcastMessage(string inMethod) { BroadcastMessage(inMethod, null, SendMessageOptions.RequireReceiver); }
		/// <summary>Sends the message to this object and all its children.</summary>
		public void BroadcastMessage(string inMethod, object inValue) { BroadcastMessage(inMethod, inValue, SendMessageOptions.RequireReceiver); }

		/// <summary>Sends the message to this object and all its active children.</summary>
		public void BroadcastMessage(string inMethod, object inValue, SendMessageOptions inOptions)
		{
			bool any = false;
			foreach (Transform t in transform.AllInTree())
				if (t.gameObject == this || t.gameObject.activeInHierarchy) any |= t.gameObject.Deliver(inMethod, inValue);
			if (!any && inOptions == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + inMethod + " has no receiver! (" + name + ")");
		}

		/// <summary>Sends the message to this object and all its parents.</summary>
		public void SendMessageUpwards(string inMethod, object inValue, SendMessageOptions inOptions)
		{
			bool any = false;
			for (Transform t = transform; t != null; t = t.parent) any |= t.gameObject.Deliver(inMethod, inValue);
			if (!any && inOptions == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessageUpwards " + inMethod + " has no receiver! (" + name + ")");
		}

		internal bool Deliver(string inMethod, object inValue)
		{
			bool found = false;
			foreach (Component c in mComponents.ToArray())
			{
				if (!(c is MonoBehaviour mb) || !c) continue;
				MethodInfo m = Driver.FindMessage(c.GetType(), inMethod, inValue);
				if (m == null) continue;
				found = true;
				object[] args = m.GetParameters().Length == 0 ? null : new[] { inValue };
				object result = Driver.Call(c, m, args);
				if (result is System.Collections.IEnumerator routine) mb.StartCoroutine(routine);
			}
			return found;
		}

		/// <summary>The active object of that name, or of that path from a root ("Parent/Child").</summary>
		public static GameObject Find(string inName)
		{
			if (string.IsNullOrEmpty(inName)) return null;
			string path = inName.TrimStart('/');
			int slash = path.IndexOf('/');
			foreach (GameObject go in mAll.ToArray())
			{
				if (!go || go.mIsPrefab || !go.activeInHierarchy) continue;
				if (slash < 0) { if (go.name == path) return go; }
				else if (go.transform.parent == null && go.name == path.Substring(0, slash))
				{
					Transform t = go.transform.Find(path.Substring(slash + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
			}
			return null;
		}

		/// <summary>The first active object with the tag.</summary>
		public static GameObject FindWithTag(string inTag)
		{
			return mAll.FirstOrDefault(g => g && !g.mIsPrefab && g.tag == inTag && g.activeInHierarchy);
		}

		/// <summary>The first active object with the tag.</summary>
		public static GameObject FindGameObjectWithTag(string inTag) { return FindWithTag(inTag); }

		/// <summary>All active objects with the tag.</summary>
		public static GameObject[] FindGameObjectsWithTag(string inTag)
		{
			return mAll.Where(g => g && !g.mIsPrefab && g.tag == inTag && g.activeInHierarchy).ToArray();
		}

		/// <summary>Shortcut to a component of the type.</summary>
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		/// <summary>Shortcut to a component of the type.</summary>
		public Camera camera { get { return GetComponent<Camera>(); } }
		/// <summary>Shortcut to a component of the type.</summary>
		public Light light { get { return GetComponent<Light>(); } }
		/// <summary>Shortcut to a component of the type.</summary>
		public Animation animation { get { return GetComponent<Animation>(); } }
		/// <summary>Shortcut to a component of the type.</summary>
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		/// <summary>Shortcut to a component of the type.</summary>
		public Collider collider { get { return GetComponent<Collider>(); } }
		/// <summary>Shortcut to a component of the type.</summary>
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		/// <summary>Shortcut to a component of the type.</summary>
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		/// <summary>Shortcut to a component of the type.</summary>
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		/// <summary>Shortcut to a component of the type.</summary>
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		/// <summary>Wakes the object's tree: Awake and OnEnable of each component of the active objects.</summary>
		internal void WakeTree()
		{
			foreach (Transform t in transform.AllInTree())
			{
				GameObject go = t.gameObject;
				go.mIsPrefab = false;
				go.mAwake = true;
			}
			foreach (Transform t in transform.AllInTree())
				if (t.gameObject.activeInHierarchy)
					foreach (Component c in t.gameObject.mComponents.ToArray()) c.Wake();
		}

		/// <summary>A copy of this object and its children, not yet woken, recording each original against its copy.</summary>
		internal GameObject CloneTree(Transform inParent, Dictionary<Object, Object> inMap)
		{
			GameObject copy = new GameObject(name, true);
			copy.tag = tag;
			copy.layer = layer;
			copy.mActiveSelf = mActiveSelf;
			inMap[this] = copy;
			Transform t = transform, ct = copy.transform;
			ct.SetParent(inParent);
			ct.localPosition = t.localPosition;
			ct.localRotation = t.localRotation;
			ct.localScale = t.localScale;
			inMap[t] = ct;
			foreach (Component c in mComponents)
			{
				if (c is Transform || !c) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.mGameObject = copy;
				cc.name = copy.name;
				if (c is Behaviour b) ((Behaviour)cc).mEnabled = b.mEnabled;
				copy.mComponents.Add(cc);
				inMap[c] = cc;
			}
			foreach (Transform child in t.Children) child.gameObject.CloneTree(ct, inMap);
			return copy;
		}

		/// <summary>Destroys the object with its children and components.</summary>
		internal override void DestroyNow()
		{
			if (mDestroyed) return;
			foreach (Transform child in transform.Children) child.gameObject.DestroyNow();
			bool wasActive = activeInHierarchy;
			foreach (Component c in mComponents.ToArray()) c.Dispose(wasActive);
			transform.SetParent(null);
			mDestroyed = true;
			mAll.Remove(this);
		}

		/// <summary>Forgets every object (a new run).</summary>
		internal static void ClearAll()
		{
			foreach (GameObject go in mAll.ToArray()) go.mDestroyed = true;
			mAll.Clear();
		}
	}
}
