using UnityEngine;

/// <summary>
/// The pointer's cursor. This screen holds the cursor items (Arrow, Loading …) as hidden templates that
/// screens may also duplicate; the current cursor is drawn at the pointer, in front of the screens that
/// have a higher _Priority. It is kept across levels, and each level starts with the default cursor
/// (_DefaultCursor). With auto-hide on, the cursor hides once the pointer has been still for
/// _AutoHideTime seconds.
/// </summary>
public class UiCursorManager : UiInterface
{
	public string _DefaultCursor = "Arrow";
	public float _AutoHideTime = 3f;

	private static UiCursorManager mInstance;

	private UiItem mCursor;
	private bool mShown = true;
	private bool mAutoHide;
	private bool mHidden;
	private float mLastMoveTime;
	private Vector3 mLastPointer;

	/// <summary>The cursor manager, or null when none has woken.</summary>
	public static UiCursorManager pCursorManager { get { return mInstance; } }

	public override void Awake()
	{
		// A level that holds a cursor manager while one is kept from an earlier level keeps the old one.
		if (mInstance != null && mInstance != this)
		{
			Destroy(gameObject);
			return;
		}
		base.Awake();
		mInstance = this;
		DontDestroyOnLoad(gameObject);
		// The cursor never takes the pointer itself.
		SetInteractive(false);
		SetCursor(_DefaultCursor, true);
	}

	private void OnLevelWasLoaded(int inLevel)
	{
		SetCursor(_DefaultCursor, true);
	}

	/// <summary>Makes the named cursor the current one, shown or hidden.</summary>
	public static void SetCursor(string inName, bool inShow)
	{
		if (mInstance == null)
			return;
		UiItem cursor = mInstance.FindItem(inName);
		if (cursor == null)
		{
			Debug.LogError("UiCursorManager has no cursor " + inName);
			return;
		}
		mInstance.mCursor = cursor;
		mInstance.mShown = inShow;
	}

	/// <summary>Makes the named cursor the one each level starts with, and the current one.</summary>
	public static void SetDefaultCursor(string inName, bool inShow)
	{
		if (mInstance == null)
			return;
		mInstance._DefaultCursor = inName;
		SetCursor(inName, inShow);
	}

	public static void SetAutoHide(bool inAutoHide)
	{
		if (mInstance != null)
			mInstance.mAutoHide = inAutoHide;
	}

	public static bool IsCursorHidden()
	{
		return mInstance != null && (mInstance.mHidden || !mInstance.mShown);
	}

	/// <summary>Follows the pointer and hides the cursor when auto-hide is on and the pointer has been still long enough.</summary>
	public override void Update()
	{
		base.Update();
		Vector3 pointer = Input.mousePosition;
		if (pointer != mLastPointer || !mAutoHide)
		{
			mLastPointer = pointer;
			mLastMoveTime = Time.realtimeSinceStartup;
		}
		mHidden = mAutoHide && Time.realtimeSinceStartup - mLastMoveTime > _AutoHideTime;
	}

	/// <summary>Draws the current cursor at the pointer.</summary>
	public override void OnGUI()
	{
		if (mCursor == null || !mShown || mHidden)
			return;
		GUI.depth = _Priority;
		Vector3 pointer = Input.mousePosition;
		mCursor.SetPosition(pointer.x - _Pos.x, Screen.height - pointer.y - _Pos.y);
		mCursor.Draw();
	}
}
