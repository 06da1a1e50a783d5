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
}
