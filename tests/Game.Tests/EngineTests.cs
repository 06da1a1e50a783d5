using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>A script whose base has its own Update: the engine must call only the most derived one.</summary>
public class CountingBase : MonoBehaviour
{
	public int mBaseUpdates;
	protected void Update() { mBaseUpdates++; }
}

/// <summary>Hides its base's Update without override, as the game's screens do.</summary>
public class CountingDerived : CountingBase
{
	public int mUpdates;
	public string mLastMessage;
	private new void Update() { mUpdates++; }
	private void OnPing(string inText) { mLastMessage = inText; }
}

/// <summary>Waits in a coroutine, then marks when it woke.</summary>
public class Waiter : MonoBehaviour
{
	public float mWokeAt = -1f;
	private IEnumerator Start()
	{
		yield return new WaitForSeconds(0.5f);
		mWokeAt = Time.time;
	}
}

/// <summary>Kept across levels; counts level loads.</summary>
public class LevelWatcher : MonoBehaviour
{
	public int mLoads;
	private void Awake() { DontDestroyOnLoad(gameObject); }
	private void OnLevelWasLoaded(int inLevel) { mLoads++; }
}

[Serializable]
public class LinkedPart
{
	public string _Name;
	public Transform _Target;
}

/// <summary>Holds references inside and outside its own object.</summary>
public class Linked : MonoBehaviour
{
	public Transform _Child;
	public GameObject _Outside;
	public GameObject _Self;
	public LinkedPart[] _Parts;
}

/// <summary>Logs the contact messages it gets.</summary>
public class ContactLog : MonoBehaviour
{
	public List<string> mGot = new List<string>();
	private void OnTriggerEnter(Collider inOther) { mGot.Add("enter " + inOther.name); }
	private void OnTriggerExit(Collider inOther) { mGot.Add("exit " + inOther.name); }
}

/// <summary>Asks to be activated once its level has loaded, as JetpackGame does, and counts OnActivate.</summary>
public class ArrivalGame : MonoBehaviour
{
	public int mActivations;
	private void Awake() { CoCommonLevel._ActivateObjectOnLoad = "PfGame"; }
	private void OnActivate() { mActivations++; }
}

/// <summary>Draws at 0.8 scale, as DanceUi does.</summary>
public class ScaledGui : MonoBehaviour
{
	private void OnGUI() { GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(0.8f, 0.8f, 1f)); GUI.Label(new Rect(100, 100, 50, 20), "scaled"); }
}

/// <summary>Draws with no matrix of its own and counts its physics steps.</summary>
public class PlainGui : MonoBehaviour
{
	public int mFixedSteps;
	public float mFixedDelta;
	private void FixedUpdate() { mFixedSteps++; mFixedDelta = Time.deltaTime; }
	private void OnGUI() { GUI.Label(new Rect(100, 100, 50, 20), "plain"); }
}

public class EngineTests
{
	[Fact]
	public void LightStrobeStepsItsColoursWithGameTime()
	{
		TestGame.Start("Strobe");
		Light light = GameObject.Find("DiscoLight").light;
		Driver.Step(29);
		Assert.Equal(Color.white, light.color);
		Driver.Step(2);
		Assert.Equal(Color.red, light.color);
		Driver.Step(31);
		Assert.Equal(Color.green, light.color);
	}

	[Fact]
	public void MessagesReachTheMostDerivedMethodAndMissingReceiversAreReported()
	{
		TestGame.Start(null);
		GameObject go = new GameObject("Counter");
		CountingDerived script = go.AddComponent<CountingDerived>();
		Driver.Step(3);
		Assert.Equal(3, script.mUpdates);
		Assert.Equal(0, script.mBaseUpdates);
		go.SendMessage("OnPing", "hello");
		Assert.Equal("hello", script.mLastMessage);
		go.SendMessage("NoSuchMessage", null, SendMessageOptions.DontRequireReceiver);
		Assert.False(TestGame.Logged("NoSuchMessage"));
		go.SendMessage("NoSuchMessage");
		Assert.True(TestGame.Logged("SendMessage NoSuchMessage has no receiver"));
	}

	[Fact]
	public void CoroutineWaitsInGameTime()
	{
		TestGame.Start(null);
		Waiter w = new GameObject("Waiter").AddComponent<Waiter>();
		Time.timeScale = 0.5f;
		Driver.Step(59);
		Assert.Equal(-1f, w.mWokeAt);
		Driver.Step(3);
		Assert.True(w.mWokeAt >= 0.5f);
	}

	[Fact]
	public void LevelLoadKeepsOnlyObjectsKeptOnLoad()
	{
		TestGame.Start("KeepA");
		LevelWatcher watcher = GameObject.Find("Kept").GetComponent<LevelWatcher>();
		int loads = watcher.mLoads;
		Application.LoadLevel("KeepB");
		Assert.NotNull(GameObject.Find("Dropped"));
		Driver.Step(1);
		Assert.Equal("KeepB", Application.loadedLevelName);
		Assert.True(GameObject.Find("Kept") == watcher.gameObject);
		Assert.Null(GameObject.Find("Dropped"));
		Assert.Null(GameObject.Find("DroppedChild"));
		Assert.NotNull(GameObject.Find("OnlyInB"));
		Assert.Equal(loads + 1, watcher.mLoads);
		Application.LoadLevel("NoSuchLevel");
		Driver.Step(1);
		Assert.True(TestGame.Logged("NoSuchLevel"));
		Assert.Equal("KeepB", Application.loadedLevelName);
	}

	[Fact]
	public void InstantiateRemapsInnerReferences()
	{
		TestGame.Start("Copies");
		GameObject prefab = Driver.Prefab("PfLinked");
		Assert.Null(GameObject.Find("PfLinked"));
		GameObject copy = (GameObject)UnityEngine.Object.Instantiate(prefab);
		Linked linked = copy.GetComponent<Linked>();
		Assert.Equal("PfLinked(Clone)", copy.name);
		Assert.True(linked._Child == copy.transform.Find("Hand"));
		Assert.True(linked._Self == copy);
		Assert.True(linked._Outside == GameObject.Find("Outside"));
		Assert.True(linked._Parts[0]._Target == copy.transform.Find("Hand"));
		Assert.NotSame(prefab.GetComponent<Linked>()._Parts, linked._Parts);
		UnityEngine.Object.Destroy(copy);
		Assert.True(copy);
		Driver.Step(1);
		Assert.False(copy);
		Assert.True(linked == null);
	}

	[Fact]
	public void RemoteButtonReadsDownOnlyInTheFrameItWentDown()
	{
		TestGame.Start(null);
		Driver.SetButton("HOME", true);
		Driver.Step(1);
		WiiMote.GetWiiRemoteInput();
		Assert.True(WiiMote.WiiRemoteCheckForHomeButton());
		Driver.Step(1);
		WiiMote.GetWiiRemoteInput();
		Assert.False(WiiMote.WiiRemoteCheckForHomeButton());
		Driver.SetButton("HOME", false);
		Driver.SetPointer(10f, 20f);
		Driver.SetPointerButton(true);
		Driver.Step(1);
		Assert.True(Input.GetMouseButtonDown(0));
		Assert.Equal(460f, Input.mousePosition.y);
	}

	[Fact]
	public void TouchUntouchAndPickDeliverTheContactAndMouseMessagesAsTheEngineDoes()
	{
		TestGame.Start("Contact");
		Driver.Step(1);
		// The avatar's controller runs into a kinematic box: ThirdPersonPushBodies (its particle array
		// left out of the level, so empty) makes the box dynamic and pushes it along the move.
		Driver.Touch("PfAvatar", "Box");
		Rigidbody box = GameObject.Find("Box").rigidbody;
		Assert.False(box.isKinematic);
		Assert.Equal(0.5f, box.velocity.x, 3);
		Assert.Empty(GameObject.Find("PfAvatar").GetComponent<ThirdPersonPushBodies>().particle);
		// A trigger gets the enter and the exit, naming the other collider.
		Driver.Touch("PfAvatar", "Pad");
		Driver.Untouch("Pad", "PfAvatar");
		Assert.Equal(new[] { "enter PfAvatar", "exit PfAvatar" }, GameObject.Find("Pad").GetComponent<ContactLog>().mGot);
		// A pick reaches ObClickable's OnMouseUp, which opens its screen.
		Driver.Pick("Telescope");
		Assert.NotNull(GameObject.Find("Screen"));
		// A name takes the top-level object before a bone of the same name inside another.
		Assert.Null(GameObject.Find("Links").GetComponent<Linked>()._Outside.transform.parent);
	}

	[Fact]
	public void CommonLevelArrivalActivatesItsObjectAndEachOnGuiStartsAtTheIdentity()
	{
		TestGame.Start("Arrival");
		Driver.Run(1f);
		Assert.Equal(1, GameObject.Find("PfGame").GetComponent<ArrivalGame>().mActivations);
		Assert.True(GameObject.Find("PfUiToolbar").GetComponent<UiToolbar>().enabled);
		Assert.Equal(AvAvatarState.IDLE, AvAvatar.pState);
		Assert.Same(GameObject.Find("PfAvatar"), AvAvatar.pObject);
		Assert.Equal("Arrival", ProductData.pInstance.LastScene);
		// The scaled script's matrix does not carry into the next script's screen.
		Assert.Contains(Driver.pScreen, d => d.mText == "scaled" && d.mRect.x == 80f);
		Assert.Contains(Driver.pScreen, d => d.mText == "plain" && d.mRect.x == 100f);
		// FixedUpdate runs 50 times a second of game time, with the step as deltaTime.
		PlainGui plain = GameObject.Find("PfGui").GetComponent<PlainGui>();
		Assert.InRange(plain.mFixedSteps, 49, 50);
		Assert.Equal(0.02f, plain.mFixedDelta, 4);
	}

	[Fact]
	public void APlayNowCrossFadeDropsTheCopiesWaitingInItsLayerAndKeepsThoseOfAnother()
	{
		TestGame.Start(null);
		Animation anim = new GameObject("Model").AddComponent<Animation>();
		foreach (string clip in new[] { "Walk", "Idle", "Pose", "Wave" }) anim.AddClip(new AnimationClip { name = clip }, clip);
		anim["Walk"].wrapMode = WrapMode.Loop;
		anim["Wave"].layer = 1;
		anim.Play("Walk");
		// Both copies wait behind the looping walk; the pose, cross-faded in at once, drops the idle of its layer.
		anim.CrossFadeQueued("Idle", 0.1f, QueueMode.CompleteOthers);
		anim.CrossFadeQueued("Wave", 0.1f, QueueMode.CompleteOthers);
		anim.CrossFadeQueued("Pose", 0.2f, QueueMode.PlayNow);
		Driver.Run(1.5f);
		Assert.False(anim.IsPlaying("Idle"));
		Assert.True(anim.IsPlaying("Wave"));
	}
}
