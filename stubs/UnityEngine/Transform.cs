// Plain stand-in for the engine: position, rotation and scale in a hierarchy of objects.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>An object's place: local position, rotation and scale under its parent.</summary>
	public class Transform : Component, IEnumerable
	{
		private Transform mParent;
		private readonly List<Transform> mChildren = new List<Transform>();
		private Vector3 mLocalPosition = Vector3.zero;
		private Quaternion mLocalRotation = Quaternion.identity;
		private Vector3 mLocalScale = Vector3.one;

		/// <summary>The parent, or null at the root; setting it keeps the world place.</summary>
		public Transform parent { get { return mParent; } set { SetParent(value, true); } }

		/// <summary>The topmost parent.</summary>
		public Transform root { get { Transform t = this; while (t.mParent != null) t = t.mParent; return t; } }

		/// <summary>The number of children.</summary>
		public int childCount { get { return mChildren.Count; } }

		/// <summary>The child at the index.</summary>
		public Transform GetChild(int inIndex) { return mChildren[inIndex]; }

		internal List<Transform> Children { get { return new List<Transform>(mChildren); } }

		/// <summary>Puts the transform under a parent, keeping its local values.</summary>
		public void SetParent(Transform inParent) { SetParent(inParent, false); }

		/// <summary>Puts the transform under a parent, keeping its world place when asked.</summary>
		public void SetParent(Transform inParent, bool inKeepWorld)
		{
			if (inParent == mParent) return;
			Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
			bool wasActive = mGameObject != null && mGameObject.activeInHierarchy;
			mParent?.mChildren.Remove(this);
			mParent = inParent;
			mParent?.mChildren.Add(this);
			if (inKeepWorld)
			{
				position = pos; rotation = rot;
				Vector3 ps = mParent != null ? mParent.lossyScale : Vector3.one;
				mLocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (mGameObject != null && !mGameObject.mIsPrefab && wasActive != mGameObject.activeInHierarchy) NotifyActive(!wasActive);
		}

		private static float Div(float a, float b) { return b == 0f ? a : a / b; }

		/// <summary>Position under the parent.</summary>
		public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
		/// <summary>Rotation under the parent.</summary>
		public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; } }
		/// <summary>Scale under the parent.</summary>
		public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }
		/// <summary>Rotation under the parent in Euler degrees.</summary>
		public Vector3 localEulerAngles { get { return mLocalRotation.eulerAngles; } set { mLocalRotation = Quaternion.Euler(value); } }

		/// <summary>From local space to world space.</summary>
		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(mLocalPosition, mLocalRotation, mLocalScale);
				return mParent != null ? mParent.localToWorldMatrix * m : m;
			}
		}

		/// <summary>From world space to local space.</summary>
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		/// <summary>World position.</summary>
		public Vector3 position
		{
			get { return mParent != null ? mParent.TransformPoint(mLocalPosition) : mLocalPosition; }
			set { mLocalPosition = mParent != null ? mParent.InverseTransformPoint(value) : value; }
		}

		/// <summary>World rotation.</summary>
		public Quaternion rotation
		{
			get { return mParent != null ? mParent.rotation * mLocalRotation : mLocalRotation; }
			set { mLocalRotation = mParent != null ? Quaternion.Inverse(mParent.rotation) * value : value; }
		}

		/// <summary>World rotation in Euler degrees.</summary>
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		/// <summary>World scale (approximate under rotated parents).</summary>
		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = mLocalScale;
				for (Transform p = mParent; p != null; p = p.mParent) s = Vector3.Scale(s, p.mLocalScale);
				return s;
			}
		}

		/// <summary>The local forward axis in world space.</summary>
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		/// <summary>The local up axis in world space.</summary>
		public Vector3 up { get { return rotation * Vector3.up; } }
		/// <summary>The local right axis in world space.</summary>
		public Vector3 right { get { return rotation * Vector3.right; } }

		/// <summary>A local point in world space.</summary>
		public Vector3 TransformPoint(Vector3 inPoint) { return localToWorldMatrix.MultiplyPoint3x4(inPoint); }
		/// <summary>A world point in local space.</summary>
		public Vector3 InverseTransformPoint(Vector3 inPoint) { return worldToLocalMatrix.MultiplyPoint3x4(inPoint); }
		/// <summary>A local direction in world space (rotation only).</summary>
		public Vector3 TransformDirection(Vector3 inDirection) { return rotation * inDirection; }
		/// <summary>A world direction in local space (rotation only).</summary>
		public Vector3 InverseTransformDirection(Vector3 inDirection) { return Quaternion.Inverse(rotation) * inDirection; }

		/// <summary>Moves by the offset, in local axes or world axes.</summary>
		public void Translate(Vector3 inOffset, Space inSpace)
		{
			position += inSpace == Space.World ? inOffset : TransformDirection(inOffset);
		}

		/// <summary>Moves by the offset in local axes.</summary>
		public void Translate(Vector3 inOffset) { Translate(inOffset, Space.Self); }

		/// <summary>Rotates by Euler degrees, in local axes or world axes.</summary>
		public void Rotate(Vector3 inEuler, Space inSpace)
		{
			Quaternion q = Quaternion.Euler(inEuler);
			if (inSpace == Space.Self) mLocalRotation = mLocalRotation * q;
			else rotation = q * rotation;
		}

		/// <summary>Rotates by Euler degrees.</summary>
		public void Rotate(float inX, float inY, float inZ, Space inSpace) { Rotate(new Vector3(inX, inY, inZ), inSpace); }
		/// <summary>Rotates by Euler degrees in local axes.</summary>
		public void Rotate(float inX, float inY, float inZ) { Rotate(new Vector3(inX, inY, inZ), Space.Self); }
		/// <summary>Rotates by Euler degrees in local axes.</summary>
		public void Rotate(Vector3 inEuler) { Rotate(inEuler, Space.Self); }

		/// <summary>Rotates about an axis through a point, in world space.</summary>
		public void RotateAround(Vector3 inPoint, Vector3 inAxis, float inAngle)
		{
			Quaternion q = Quaternion.AngleAxis(inAngle, inAxis);
			position = inPoint + q * (position - inPoint);
			rotation = q * rotation;
		}

		/// <summary>Turns the forward axis to the target.</summary>
		public void LookAt(Transform inTarget) { LookAt(inTarget.position); }
		/// <summary>Turns the forward axis to the point.</summary>
		public void LookAt(Vector3 inPoint) { LookAt(inPoint, Vector3.up); }
		/// <summary>Turns the forward axis to the point with the given up.</summary>
		public void LookAt(Vector3 inPoint, Vector3 inUp)
		{
			Vector3 dir = inPoint - position;
			if (dir.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(dir, inUp);
		}

		/// <summary>The child of that name, or of that path ("A/B").</summary>
		public Transform Find(string inPath)
		{
			Transform t = this;
			foreach (string part in inPath.Split('/'))
			{
				if (part.Length == 0) continue;
				t = t.mChildren.Find(c => c.mGameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}

		/// <summary>The child of that name.</summary>
		public Transform FindChild(string inName) { return Find(inName); }

		/// <summary>Whether this is the parent or an ancestor.</summary>
		public bool IsChildOf(Transform inParent)
		{
			for (Transform t = this; t != null; t = t.mParent) if (t == inParent) return true;
			return false;
		}

		/// <summary>Walks the children.</summary>
		public IEnumerator GetEnumerator() { return Children.GetEnumerator(); }

		/// <summary>This transform and every one below it, depth first.</summary>
		internal List<Transform> AllInTree()
		{
			List<Transform> list = new List<Transform> { this };
			for (int i = 0; i < list.Count; i++) list.AddRange(list[i].mChildren);
			return list;
		}

		/// <summary>Tells the tree under this transform that it became active or inactive; children switched off themselves are not changed.</summary>
		internal void NotifyActive(bool inActive)
		{
			mGameObject.ChangeActive(inActive);
			foreach (Transform child in Children) if (child.mGameObject.mActiveSelf) child.NotifyActive(inActive);
		}
	}
}
