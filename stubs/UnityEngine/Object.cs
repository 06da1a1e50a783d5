// Plain stand-in for the engine: the base of every engine object, with destroy, keep-on-load and copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Base of every engine object: a name, a life that ends with Destroy, and copying.</summary>
	public class Object
	{
		private static int mNextID = 1;
		private readonly int mID = mNextID++;
		private string mName = "";
		internal bool mDestroyed;
		internal bool mDestroyPending;

		/// <summary>The object's name.</summary>
		public virtual string name { get { return mName; } set { mName = value ?? ""; } }

		/// <summary>The object's id, unique in this run.</summary>
		public int GetInstanceID() { return mID; }

		/// <summary>False for null and for a destroyed object, as the engine's objects test.</summary>
		public static implicit operator bool(Object inObject) { return !ReferenceEquals(inObject, null) && !inObject.mDestroyed; }

		/// <summary>A destroyed object equals null, as in the engine.</summary>
		public static bool operator ==(Object inA, Object inB)
		{
			bool aNull = !inA, bNull = !inB;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(inA, inB);
		}

		/// <summary>The opposite of ==.</summary>
		public static bool operator !=(Object inA, Object inB) { return !(inA == inB); }

		/// <summary>Equality by reference, destroyed objects being equal to null.</summary>
		public override bool Equals(object inOther) { return inOther is Object o ? this == o : inOther == null && !this; }

		/// <summary>The id as hash.</summary>
		public override int GetHashCode() { return mID; }

		/// <summary>The name and the type.</summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// <summary>Destroys the object at the end of this frame.</summary>
		public static void Destroy(Object inObject) { Destroy(inObject, 0f); }

		/// <summary>Destroys the object after a delay in game time (at the end of that frame).</summary>
		public static void Destroy(Object inObject, float inDelay)
		{
			if (!inObject || inObject.mDestroyPending) return;
			if (inDelay <= 0f) { inObject.mDestroyPending = true; Driver.mDestroyQueue.Add(inObject); }
			else Driver.mDelayedDestroys.Add(new KeyValuePair<float, Object>(Time.time + inDelay, inObject));
		}

		/// <summary>Destroys the object now.</summary>
		public static void DestroyImmediate(Object inObject) { if (inObject) inObject.DestroyNow(); }

		/// <summary>What the object does when it is destroyed; game objects and components override.</summary>
		internal virtual void DestroyNow() { mDestroyed = true; }

		/// <summary>Keeps the object (a game object with its children, or a component's object) when a level loads.</summary>
		public static void DontDestroyOnLoad(Object inObject)
		{
			GameObject go = inObject as GameObject ?? (inObject as Component)?.gameObject;
			if (go) go.transform.root.gameObject.mKeepOnLoad = true;
		}

		/// <summary>Every live object of the type: scene objects, prefabs and loaded assets.</summary>
		public static Object[] FindObjectsOfTypeAll(Type inType)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in GameObject.AllObjects(true))
			{
				if (inType.IsInstanceOfType(go)) list.Add(go);
				foreach (Component c in go.mComponents) if (inType.IsInstanceOfType(c)) list.Add(c);
			}
			foreach (Object o in Resources.mLoaded.Values) if (o && inType.IsInstanceOfType(o)) list.Add(o);
			return list.ToArray();
		}

		/// <summary>Active scene objects and enabled components of the type.</summary>
		public static Object[] FindObjectsOfType(Type inType)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in GameObject.AllObjects(false))
			{
				if (!go.activeInHierarchy) continue;
				if (inType.IsInstanceOfType(go)) list.Add(go);
				foreach (Component c in go.mComponents) if (inType.IsInstanceOfType(c)) list.Add(c);
			}
			return list.ToArray();
		}

		/// <summary>The first active scene object or component of the type.</summary>
		public static Object FindObjectOfType(Type inType)
		{
			Object[] all = FindObjectsOfType(inType);
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>A copy of the object; a game object is copied with its children and components, inner references pointing at the copies.</summary>
		public static Object Instantiate(Object inOriginal)
		{
			if (!inOriginal) throw new ArgumentException("The thing you want to instantiate is null.");
			GameObject go = inOriginal as GameObject ?? (inOriginal as Component)?.gameObject;
			if (go == null)
			{
				Object copy = (Object)inOriginal.MemberwiseClone();
				typeof(Object).GetField("mID", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(copy, mNextID++);
				copy.name = inOriginal.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone = go.CloneTree(null, map);
			clone.name = go.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component src && !(src is Transform)) CopyFields(src, pair.Value, map);
			clone.WakeTree();
			return map[inOriginal];
		}

		/// <summary>A copy placed at a position and rotation.</summary>
		public static Object Instantiate(Object inOriginal, Vector3 inPosition, Quaternion inRotation)
		{
			Object copy = Instantiate(inOriginal);
			Transform t = (copy as GameObject)?.transform ?? (copy as Component)?.transform;
			if (t != null) { t.position = inPosition; t.rotation = inRotation; }
			return copy;
		}

		/// <summary>Copies the fields the engine keeps for a component (public or SerializeField ones), deep for lists and serializable classes.</summary>
		internal static void CopyFields(object inSource, object inTarget, Dictionary<Object, Object> inMap)
		{
			for (Type t = inSource.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(f)) continue;
					f.SetValue(inTarget, CopyValue(f.GetValue(inSource), inMap));
				}
			}
		}

		/// <summary>Whether the engine keeps the field in a copy: public or SerializeField, and not NonSerialized.</summary>
		internal static bool IsSerialized(FieldInfo inField)
		{
			if (inField.IsInitOnly || inField.IsLiteral || inField.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			return inField.IsPublic || inField.IsDefined(typeof(SerializeField), true);
		}

		private static object CopyValue(object inValue, Dictionary<Object, Object> inMap)
		{
			if (inValue == null || inValue is string || inValue.GetType().IsPrimitive || inValue.GetType().IsEnum) return inValue;
			if (inValue is Object obj) return inMap.TryGetValue(obj, out Object mapped) ? mapped : obj;
			if (inValue is Array arr)
			{
				Array copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), inMap), i);
				return copy;
			}
			Type type = inValue.GetType();
			if (inValue is IList list && type.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list) copy.Add(CopyValue(item, inMap));
				return copy;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsValueType && type.GetConstructor(Type.EmptyTypes) != null)
			{
				object copy = Activator.CreateInstance(type);
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
						if (IsSerialized(f)) f.SetValue(copy, CopyValue(f.GetValue(inValue), inMap));
				return copy;
			}
			return inValue;
		}
	}
}
