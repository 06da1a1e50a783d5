using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class AvatarTests
{
	/// <summary>A run of the test level with the repository's resources (the avatar prefab, the parts
	/// table and the geometry), on a new game's save slot.</summary>
	private static void Start(string inLevel)
	{
		TestGame.Start(null);
		Driver.Setup(Path.Combine(TestGame.pData, "Levels"), Path.Combine(TestGame.pRepo, "Resources"), Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N")));
		WsWebService.InitGameSaveData();
		Driver.LoadLevel(inLevel);
		Driver.Step(1);
	}

	private static SkinnedMeshRenderer Top()
	{
		return GameObject.Find("PfAvatar").transform.Find("Legs/Root_J/Top").GetComponent<SkinnedMeshRenderer>();
	}

	/// <summary>The part of that type in the save slot's avatar record.</summary>
	private static AvatarDataPart Saved(string inPartType)
	{
		return WsWebService.mWiiSaveGame.pAvatarData.Part.First(p => p.PartType == inPartType);
	}

	[Fact]
	public void TheAvatarIsMadeAtTheStartMarkerAndTheCrossPadWalksItWhileInputIsOn()
	{
		Start("AvWalk");
		AvAvatar.pStartLocation = "PfMarker_Start";
		AvAvatar.Init();
		GameObject avatar = AvAvatar.pObject;
		Assert.Equal("PfAvatar", avatar.name);
		Assert.Equal(new Vector3(5f, 0f, 2f), avatar.transform.position);
		Assert.Null(AvAvatar.pStartLocation);

		Driver.SetButton("UP", true);
		Driver.Step(60);
		Assert.Equal(AvAvatarState.MOVING, AvAvatar.pState);
		Assert.InRange(avatar.transform.position.z, 4.9f, 5.1f);
		Assert.True(avatar.transform.Find("Legs").animation.IsPlaying("Walk"));

		AvAvatar.pInputEnabled = false;
		Driver.Step(30);
		Assert.Equal(AvAvatarState.IDLE, AvAvatar.pState);
		Assert.InRange(avatar.transform.position.z, 4.9f, 5.1f);
		Assert.True(avatar.transform.Find("Legs").animation.IsPlaying("Idle"));
	}

	[Fact]
	public void ChoosingATopPutsItsGeometryAndDefaultStyleOnTheAvatarAndIntoTheSavedRecord()
	{
		Start("AvCreator");
		TestGame.Click(40, 25);
		TestGame.Click(130, 100);
		Assert.Equal("TuxedoJacket", Top().sharedMesh.name);
		Assert.Equal("RS_SHARED/AvTops/TopRed", Top().material.mainTexture.name);
		Assert.Equal("AvTops/TuxedoJacket", Saved("Top").Geometries[0]);
		Assert.Equal("AvTops/TopRed", Saved("Top").Textures[0]);
	}

	[Fact]
	public void ChoosingAStyleRetexturesTheWornTopAndTheSavedRecord()
	{
		Start("AvCreator");
		TestGame.Click(40, 25);
		TestGame.Click(130, 100);
		TestGame.Click(180, 25);
		TestGame.Click(130, 100);
		Assert.Equal("RS_SHARED/AvTops/TopBlue", Top().material.mainTexture.name);
		Assert.Equal("AvTops/TopBlue", Saved("Top").Textures[0]);
	}

	[Fact]
	public void AHatIsPutUnderItsBoneWhenTheAvatarWearsNone()
	{
		Start("AvCreator");
		TestGame.Click(110, 25);
		TestGame.Click(50, 100);
		Transform hat = GameObject.Find("PfAvatar").transform.Find("Legs/Root_J/Top/Head_Con/Hat");
		Assert.Equal("SunHat", hat.GetComponent<SkinnedMeshRenderer>().sharedMesh.name);
		Assert.Equal("AvHats/SunHat", Saved("Hat").Geometries[0]);
	}

	[Fact]
	public void TheCutScenePutsTheAvatarOnItsBoatAndLoadsTheNextLevelWhenItsTakeHasPlayed()
	{
		Start("AvCutScene");
		Driver.Step(1);
		Assert.Equal(GameObject.Find("Boat").transform, AvAvatar.pObject.transform.parent);
		Assert.Equal(AvAvatarState.LIMBO, AvAvatar.pState);
		Assert.True(GameObject.Find("CutScene").animation.IsPlaying("Take"));
		Driver.Run(1.5f);
		Assert.Equal("AvCutScene", Application.loadedLevelName);
		Driver.Run(1f);
		Assert.Equal("AvWalk", Application.loadedLevelName);
		Assert.Equal("AvCutScene", RsResourceManager.pLastLevel);
	}
}
