// Plain stand-in for the engine: a component that can be switched on and off.
namespace UnityEngine
{
	/// <summary>A component with an enabled switch.</summary>
	public class Behaviour : Component
	{
		internal bool mEnabled = true;

		/// <summary>Whether the component is on; scripts get OnEnable and OnDisable when it changes.</summary>
		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				if (this is MonoBehaviour && mAwoken && mGameObject.activeInHierarchy)
					Driver.Message(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}
}
