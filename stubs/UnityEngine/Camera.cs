// Plain stand-in for the engine: a camera with its projection; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A camera: its projection values and screen-to-world maths; nothing is drawn.</summary>
	public class Camera : Behaviour
	{
		/// <summary>The vertical field of view in degrees.</summary>
		public float fieldOfView = 60f;
		/// <summary>The near clipping distance.</summary>
		public float nearClipPlane = 0.3f;
		/// <summary>The far clipping distance.</summary>
		public float farClipPlane = 1000f;
		/// <summary>The drawing order among cameras (higher is drawn later).</summary>
		public float depth;
		/// <summary>The colour the view is cleared to.</summary>
		public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 1f);
		/// <summary>Whether the projection is orthographic rather than perspective.</summary>
		public bool orthographic;
		/// <summary>Half the view's height in world units, when orthographic.</summary>
		public float orthographicSize = 5f;
		/// <summary>The texture drawn into instead of the screen, or null.</summary>
		public RenderTexture targetTexture;

		/// <summary>The first enabled camera on an active object tagged MainCamera, or null.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
					foreach (Component c in go.GetComponents(typeof(Camera)))
						if (((Camera)c).mEnabled) return (Camera)c;
				return null;
			}
		}

		/// <summary>The camera rendering right now: none, as nothing is drawn, so null.</summary>
		public static Camera current { get { return null; } }

		/// <summary>The enabled cameras on active objects, by depth.</summary>
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Object o in FindObjectsOfType(typeof(Camera))) if (((Camera)o).mEnabled) list.Add((Camera)o);
				list.Sort((inA, inB) => inA.depth.CompareTo(inB.depth));
				return list.ToArray();
			}
		}

		/// <summary>Width of the view in pixels: the target texture's, else the screen's.</summary>
		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		/// <summary>Height of the view in pixels: the target texture's, else the screen's.</summary>
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
		/// <summary>Width over height of the view.</summary>
		public float aspect { get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; } }

		/// <summary>The world point at the screen pixel (x right, y up from the bottom) and z world units in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 inPosition)
		{
			float nx = inPosition.x / pixelWidth * 2f - 1f;
			float ny = inPosition.y / pixelHeight * 2f - 1f;
			float halfHeight = orthographic ? orthographicSize : inPosition.z * (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float halfWidth = halfHeight * aspect;
			Vector3 local = new Vector3(nx * halfWidth, ny * halfHeight, inPosition.z);
			return transform.position + transform.rotation * local;
		}

		/// <summary>Renders the camera now: nothing is drawn.</summary>
		public void Render() { }
	}
}
