// Plain stand-in for the engine: builds a level's objects from Levels/<name>.xml (scenes are not shipped).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace UnityEngine
{
	/// <summary>Reads the level format: objects with their components, inspector values and children, and prefabs.</summary>
	internal sealed class LevelReader
	{
		/// <summary>
		/// Builds game objects from an XML level file, where Prefab elements are stored by name in
		/// Driver.mPrefabs and Object elements are returned to the caller. Create makes each object
		/// and its children recursively and records the first object seen under each name. It
		/// attaches the component elements, reusing the object's existing Transform, and queues
		/// each component with its element. ApplyAll then sets member values only after every
		/// object in the file exists, so a reference by name can point to any object, including one
		/// defined later. Apply converts attribute text to the member's type, builds arrays and
		/// lists from child elements, and fills nested objects in place.
		/// </summary>
		private readonly Dictionary<string, GameObject> mNamed = new Dictionary<string, GameObject>();
		private readonly Dictionary<string, GameObject> mTopLevel = new Dictionary<string, GameObject>();
		private readonly List<KeyValuePair<object, XElement>> mPending = new List<KeyValuePair<object, XElement>>();

		/// <summary>Builds a level file: its prefabs are kept by name, its objects are returned not yet woken.</summary>
		internal static List<GameObject> Build(string inFile)
		{
			LevelReader reader = new LevelReader();
			List<GameObject> made = new List<GameObject>();
			foreach (XElement e in XDocument.Load(inFile).Root.Elements())
			{
				if (e.Name.LocalName == "Prefab") Driver.mPrefabs[(string)e.Attribute("name") ?? ""] = reader.Create(e, null);
				else if (e.Name.LocalName == "Object") made.Add(reader.Create(e, null));
				else Debug.LogError("Level " + inFile + ": unknown element " + e.Name);
			}
			reader.ApplyAll();
			return made;
		}

		/// <summary>Builds one prefab (an object kept out of the scene, for Instantiate).</summary>
		internal static GameObject BuildPrefab(XElement inElement)
		{
			LevelReader reader = new LevelReader();
			GameObject go = reader.Create(inElement, null);
			reader.ApplyAll();
			return go;
		}

		private GameObject Create(XElement inElement, Transform inParent)
		{
			GameObject go = new GameObject((string)inElement.Attribute("name") ?? "GameObject", true);
			if (!mNamed.ContainsKey(go.name)) mNamed[go.name] = go;
			if (inParent == null && !mTopLevel.ContainsKey(go.name)) mTopLevel[go.name] = go;
			go.transform.SetParent(inParent);
			if (inElement.Attribute("tag") != null) go.tag = (string)inElement.Attribute("tag");
			if (inElement.Attribute("layer") != null) go.layer = (int)inElement.Attribute("layer");
			if (inElement.Attribute("active") != null) go.mActiveSelf = (bool)inElement.Attribute("active");
			foreach (XElement e in inElement.Elements())
			{
				if (e.Name.LocalName == "Object") { Create(e, go.transform); continue; }
				Type type = Driver.FindType(e.Name.LocalName);
				if (type == null || !typeof(Component).IsAssignableFrom(type)) { Debug.LogError("Level: no component class " + e.Name + " (on " + go.name + ")"); continue; }
				Component c = go.GetComponent(type) is Transform t ? t : null;
				if (c == null)
				{
					c = (Component)Activator.CreateInstance(type, true);
					c.mGameObject = go;
					go.mComponents.Add(c);
					EmptyArrays(c);
				}
				mPending.Add(new KeyValuePair<object, XElement>(c, e));
			}
			return go;
		}

		private void ApplyAll()
		{
			foreach (KeyValuePair<object, XElement> p in mPending) Apply(p.Key, p.Value);
		}

		/// <summary>Sets the target's members from the element: attributes are values, child elements fill lists or nested objects.</summary>
		private void Apply(object inTarget, XElement inElement)
		{
			foreach (XAttribute a in inElement.Attributes())
			{
				if (inTarget is Behaviour b && a.Name.LocalName == "enabled") { b.mEnabled = bool.Parse(a.Value); continue; }
				MemberInfo m = FindMember(inTarget.GetType(), a.Name.LocalName);
				if (m == null) { Debug.LogError("Level: " + inTarget.GetType().Name + " has no field " + a.Name); continue; }
				SetValue(inTarget, m, Convert(a.Value, MemberType(m)));
			}
			foreach (XElement e in inElement.Elements())
			{
				MemberInfo m = FindMember(inTarget.GetType(), e.Name.LocalName);
				if (m == null) { Debug.LogError("Level: " + inTarget.GetType().Name + " has no field " + e.Name); continue; }
				Type type = MemberType(m);
				Type item = ElementType(type);
				if (item != null)
				{
					List<object> items = e.Elements().Select(x => MakeItem(x, item)).ToList();
					if (type.IsArray)
					{
						Array arr = Array.CreateInstance(item, items.Count);
						for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
						SetValue(inTarget, m, arr);
					}
					else
					{
						IList list = (IList)Activator.CreateInstance(type);
						foreach (object o in items) list.Add(o);
						SetValue(inTarget, m, list);
					}
				}
				else
				{
					object nested = GetValue(inTarget, m);
					if (nested == null) { nested = Activator.CreateInstance(type, true); EmptyArrays(nested); }
					Apply(nested, e);
					SetValue(inTarget, m, nested);
				}
			}
		}

		private object MakeItem(XElement inElement, Type inItemType)
		{
			if (IsSimple(inItemType)) return Convert((string)inElement.Attribute("value") ?? inElement.Value, inItemType);
			Type type = Driver.FindType(inElement.Name.LocalName);
			if (type == null || !inItemType.IsAssignableFrom(type)) type = inItemType;
			object o = Activator.CreateInstance(type, true);
			EmptyArrays(o);
			Apply(o, inElement);
			return o;
		}

		/// <summary>Gives each serialized array or list field that is still null an empty one, as the engine
		/// serializes a field that the level leaves out.</summary>
		private static void EmptyArrays(object inTarget)
		{
			for (Type t = inTarget.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				{
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsNotSerialized || f.IsInitOnly) continue;
					Type item = ElementType(f.FieldType);
					if (item == null || f.GetValue(inTarget) != null) continue;
					f.SetValue(inTarget, f.FieldType.IsArray ? Array.CreateInstance(item, 0) : Activator.CreateInstance(f.FieldType));
				}
		}

		private static bool IsSimple(Type inType)
		{
			return inType.IsPrimitive || inType.IsEnum || inType == typeof(string) || typeof(Object).IsAssignableFrom(inType)
				|| inType == typeof(Vector2) || inType == typeof(Vector3) || inType == typeof(Quaternion) || inType == typeof(Rect) || inType == typeof(Color);
		}

		private static Type ElementType(Type inType)
		{
			if (inType.IsArray) return inType.GetElementType();
			if (inType.IsGenericType && typeof(IList).IsAssignableFrom(inType)) return inType.GetGenericArguments()[0];
			return null;
		}

		private static MemberInfo FindMember(Type inType, string inName)
		{
			for (Type t = inType; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(inName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				if (f != null) return f;
				PropertyInfo p = t.GetProperty(inName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				if (p != null && p.CanWrite) return p;
			}
			return null;
		}

		private static Type MemberType(MemberInfo inMember) { return inMember is FieldInfo f ? f.FieldType : ((PropertyInfo)inMember).PropertyType; }
		private static object GetValue(object inTarget, MemberInfo inMember) { return inMember is FieldInfo f ? f.GetValue(inTarget) : ((PropertyInfo)inMember).GetValue(inTarget); }
		private static void SetValue(object inTarget, MemberInfo inMember, object inValue)
		{
			if (inMember is FieldInfo f) f.SetValue(inTarget, inValue); else ((PropertyInfo)inMember).SetValue(inTarget, inValue);
		}

		private static float[] Numbers(string inText)
		{
			return inText.Split(',').Select(s => float.Parse(s.Trim(), CultureInfo.InvariantCulture)).ToArray();
		}

		/// <summary>A value of the type from its text: numbers, bools, enums, vectors, rects, colours, objects by name, art by name.</summary>
		private object Convert(string inText, Type inType)
		{
			if (inType == typeof(string)) return inText;
			if (inType == typeof(bool)) return bool.Parse(inText);
			if (inType.IsEnum) return Enum.Parse(inType, inText.Replace('|', ','), true);
			if (inType.IsPrimitive) return System.Convert.ChangeType(inText, inType, CultureInfo.InvariantCulture);
			if (inType == typeof(Vector2)) { float[] n = Numbers(inText); return new Vector2(n[0], n[1]); }
			if (inType == typeof(Vector3)) { float[] n = Numbers(inText); return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0f); }
			if (inType == typeof(Quaternion)) { float[] n = Numbers(inText); return Quaternion.Euler(n[0], n[1], n[2]); }
			if (inType == typeof(Rect)) { float[] n = Numbers(inText); return new Rect(n[0], n[1], n[2], n[3]); }
			if (inType == typeof(Color)) { float[] n = Numbers(inText); return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f); }
			Type item = ElementType(inType);
			if (item != null)
			{
				object[] values = inText.Length == 0 ? new object[0] : inText.Split(';').Select(s => Convert(s.Trim(), item)).ToArray();
				if (inType.IsArray) { Array arr = Array.CreateInstance(item, values.Length); values.CopyTo(arr, 0); return arr; }
				IList list = (IList)Activator.CreateInstance(inType);
				foreach (object v in values) list.Add(v);
				return list;
			}
			if (inText.Length == 0) return null;
			if (inType == typeof(GameObject)) return Lookup(inText);
			if (typeof(Component).IsAssignableFrom(inType))
			{
				GameObject go = Lookup(inText);
				Component c = go != null ? go.GetComponent(inType) : null;
				if (c == null) Debug.LogError("Level: no " + inType.Name + " on an object named " + inText);
				return c;
			}
			if (typeof(Object).IsAssignableFrom(inType)) return Resources.Load(inText, inType) ?? Resources.Placeholder(inType, inText);
			throw new FormatException("Level: can't set a " + inType.Name + " from '" + inText + "'");
		}

		/// <summary>An object by name: a top-level one of this file, a prefab, a nested one of this file, an object
		/// in the scene, or a prefab in Resources.</summary>
		private GameObject Lookup(string inName)
		{
			if (mTopLevel.TryGetValue(inName, out GameObject go)) return go;
			if (Driver.mPrefabs.TryGetValue(inName, out go) && go) return go;
			if (mNamed.TryGetValue(inName, out go)) return go;
			go = GameObject.Find(inName) ?? Resources.Load(inName, typeof(GameObject)) as GameObject;
			if (go == null) Debug.LogError("Level: no object named " + inName);
			return go;
		}
	}
}
