// Plain stand-in for the engine: a part attached to a game object, with shortcuts to its neighbours.
using System;

namespace UnityEngine
{
	/// <summary>A part of a game object.</summary>
	public class Component : Object
	{
		internal GameObject mGameObject;
		internal bool mAwoken;

		/// <summary>The object's name.</summary>
		public override string name { get { return mGameObject != null ? mGameObject.name : base.name; } set { if (mGameObject != null) mGameObject.name = value; else base.name = value; } }
		/// <summary>The object this component is on.</summary>
		public GameObject gameObject { get { return mGameObject; } }
		/// <summary>The object's transform.</summary>
		public Transform transform { get { return mGameObject?.transform; } }
		/// <summary>The object's tag.</summary>
		public string tag { get { return mGameObject.tag; } set { mGameObject.tag = value; } }

		/// <summary>Whether the object's tag is that one.</summary>
		public bool CompareTag(string inTag) { return mGameObject.tag == inTag; }

		/// <summary>A component of the type on the same object.</summary>
		public Component GetComponent(Type inType) { return mGameObject.GetComponent(inType); }
		/// <summary>A component of that class name on the same object.</summary>
		public Component GetComponent(string inClassName) { return mGameObject.GetComponent(inClassName); }
		/// <summary>A component of the type on the same object.</summary>
		public T GetComponent<T>() where T : class { return mGameObject.GetComponent<T>(); }
		/// <summary>All components of the type on the same object.</summary>
		public Component[] GetComponents(Type inType) { return mGameObject.GetComponents(inType); }
		/// <summary>A component of the type on the object or an active child.</summary>
		public Component GetComponentInChildren(Type inType) { return mGameObject.GetComponentInChildren(inType); }
		/// <summary>A component of the type on the object or an active child.</summary>
		public T GetComponentInChildren<T>() where T : class { return mGameObject.GetComponentInChildren<T>(); }
		/// <summary>All components of the type on the object and its children.</summary>
		public Component[] GetComponentsInChildren(Type inType) { return mGameObject.GetComponentsInChildren(inType); }
		/// <summary>All components of the type on the object and its children.</summary>
		public Component[] GetComponentsInChildren(Type inType, bool inIncludeInactive) { return mGameObject.GetComponentsInChildren(inType, inIncludeInactive); }
		/// <summary>All components of the type on the object and its children.</summary>
		public T[] GetComponentsInChildren<T>() where T : class { return mGameObject.GetComponentsInChildren<T>(); }

		/// <summary>Sends a message to the object's scripts.</summary>
		public void SendMessage(string inMethod) { mGameObject.SendMessage(inMethod); }
		/// <summary>Sends a message to the object's scripts.</summary>
		public void SendMessage(string inMethod, object inValue) { mGameObject.SendMessage(inMethod, inValue); }
		/// <summary>Sends a message to the object's scripts.</summary>
		public void SendMessage(string inMethod, object inValue, SendMessageOptions inOptions) { mGameObject.SendMessage(inMethod, inValue, inOptions); }
		/// <summary>Sends a message to the object and its children.</summary>
		public void BroadcastMessage(string inMethod) { mGameObject.BroadcastMessage(inMethod); }
		/// <summary>Sends a message to the object and its children.</summary>
		public void BroadcastMessage(string inMethod, object inValue) { mGameObject.BroadcastMessage(inMethod, inValue); }
		/// <summary>Sends a message to the object and its children.</summary>
		public void BroadcastMessage(string inMethod, object inValue, SendMessageOptions inOptions) { mGameObject.BroadcastMessage(inMethod, inValue, inOptions); }
		/// <summary>Sends a message to the object and its parents.</summary>
		public void SendMessageUpwards(string inMethod, object inValue, SendMessageOptions inOptions) { mGameObject.SendMessageUpwards(inMethod, inValue, inOptions); }

		/// <summary>Shortcut to a component of the type.</summary>
		public Renderer renderer { get { return mGameObject.renderer; } }
		/// <summary>Shortcut to a component of the type.</summary>
		public Camera camera { get { return mGameObject.camera; } }
		/// <summary>Shortcut to a component of the type.</summary>
		public Light light { get { return mGameObject.light; } }
		/// <summary>Shortcut to a component of the type.</summary>
		public Animation animation { get { return mGameObject.animation; } }
		/// <summary>Shortcut to a component of the type.</summary>
		public AudioSource audio { get { return mGameObject.audio; } }
		/// <summary>Shortcut to a component of the type.</summary>
		public Collider collider { get { return mGameObject.collider; } }
		/// <summary>Shortcut to a component of the type.</summary>
		public Rigidbody rigidbody { get { return mGameObject.rigidbody; } }
		/// <summary>Shortcut to a component of the type.</summary>
		public ParticleEmitter particleEmitter { get { return mGameObject.particleEmitter; } }
		/// <summary>Shortcut to a component of the type.</summary>
		public GUIText guiText { get { return mGameObject.guiText; } }
		/// <summary>Shortcut to a component of the type.</summary>
		public GUITexture guiTexture { get { return mGameObject.guiTexture; } }

		/// <summary>Awake and, when enabled, OnEnable: once, when the object is first active in the scene.</summary>
		internal void Wake()
		{
			if (mAwoken || mDestroyed) return;
			mAwoken = true;
			if (this is MonoBehaviour)
			{
				Driver.Message(this, "Awake");
				if (this is Behaviour b && b.mEnabled && !mDestroyed) Driver.Message(this, "OnEnable");
				Driver.mNewComponents.Add(this);
			}
		}

		/// <summary>Ends the component: OnDisable and OnDestroy when it was woken.</summary>
		internal void Dispose(bool inWasActive)
		{
			if (mDestroyed) return;
			if (mAwoken && this is MonoBehaviour mb)
			{
				if (inWasActive && mb.mEnabled) Driver.Message(this, "OnDisable");
				Driver.Message(this, "OnDestroy");
				mb.StopAllCoroutines();
			}
			mDestroyed = true;
		}

		/// <summary>Removes the component from its object.</summary>
		internal override void DestroyNow()
		{
			if (this is Transform) { mGameObject.DestroyNow(); return; }
			Dispose(mGameObject.activeInHierarchy);
			mGameObject.mComponents.Remove(this);
		}
	}
}
