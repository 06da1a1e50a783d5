using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class FashionTests
{
	private readonly ITestOutputHelper mOut;
	public FashionTests(ITestOutputHelper o) { mOut = o; }

	private void Dump(string inWhat)
	{
		mOut.WriteLine("=== " + inWhat);
		mOut.WriteLine(Driver.DescribeScreen());
	}

	[Fact]
	public void Explore()
	{
		TestGame.Start(null, TestGame.pRepo);
		WsWebService.InitGameSaveData();
		AvatarData.Init();
		AvatarData.MakeDefault(AvatarData.pInstance);
		Driver.LoadLevel("FashionShow");
		Driver.Run(2);
		Dump("menu");
		TestGame.Click(480, 400);
		TestGame.Click(300, 100);
		TestGame.Click(480, 400);
		Driver.Run(3);
		Dump("dressing");
		TestGame.Click(485, 180);
		Dump("tux");
		mOut.WriteLine("TOP " + GameObject.Find("PfAvatar").transform.Find("Legs/Root_J/Top").GetComponent<SkinnedMeshRenderer>().sharedMesh.name + " rec " + string.Join(",", AvatarData.pInstance.Part.First(p => p.PartType == "Top").Geometries));
		TestGame.Click(570, 422);
		Driver.Run(1);
		Dump("tutorial");
		Driver.SetButton("A", true); Driver.Step(1); Driver.SetButton("A", false); Driver.Step(1);
		Driver.Run(3);
		GameObject.Find("PfFsMarker").SendMessage("OnTriggerEnter", GameObject.Find("PfAvatar").collider);
		for (int i = 0; i < 3; i++)
		{
			Driver.Run(0.6f);
			Dump("arrow " + i);
			string arrow = Driver.pScreen.Select(d => d.ToString()).FirstOrDefault(s => s.Contains("FsArrow")) ?? "";
			Vector3 tilt = arrow.Contains("Right") ? new Vector3(3, 0, 0) : arrow.Contains("Left") ? new Vector3(-3, 0, 0) : arrow.Contains("Up") ? new Vector3(0, 2, 0) : new Vector3(0, -3, 0);
			Driver.SetAcceleration(tilt); Driver.Step(1); Driver.SetAcceleration(Vector3.zero);
		}
		Driver.Run(30);
		Dump("judges");
		for (int r = 0; r < 2; r++)
		{
			Driver.SetButton("A", true); Driver.Step(1); Driver.SetButton("A", false); Driver.Step(2);
			Dump("round " + r);
			TestGame.Click(570, 422);
			Driver.Run(30);
			Dump("judges " + r);
		}
		Driver.SetButton("A", true); Driver.Step(1); Driver.SetButton("A", false); Driver.Step(1);
		Dump("results");
		Driver.SetButton("A", true); Driver.Step(1); Driver.SetButton("A", false); Driver.Step(1);
		Dump("menu again");
		mOut.WriteLine("TOP " + GameObject.Find("PfAvatar").transform.Find("Legs/Root_J/Top").GetComponent<SkinnedMeshRenderer>().sharedMesh.name + " rec " + string.Join(",", AvatarData.pInstance.Part.First(p => p.PartType == "Top").Geometries));
		Driver.SetPointer(160, 400); Driver.Step(1);
		var over = UiInterface.GetGlobalMouseOverItem();
		mOut.WriteLine("OVER " + (over == null ? "null" : over.GetName()));
		foreach (UiInterface ui in UnityEngine.Object.FindObjectsOfType(typeof(UiInterface))) mOut.WriteLine("UI " + ui.GetType().Name + " en " + ui.enabled + " vis " + ui._Visible + " dis " + ui._Disabled + " pri " + ui._Priority);
		TestGame.Click(160, 400);
		Driver.Run(3);
		Dump("hub");
		foreach (string l in Driver.pLog.Where(l => !l.Contains("LOAD SCREEN"))) mOut.WriteLine("LOG " + l);
		foreach (string l in Driver.pLog.Where(l => l.Contains("xception") || l.Contains("rror"))) mOut.WriteLine(l);
	}
}
