/*
 * Drives the save code on the save test levels and checks what reaches disk and what is read back.
 * One test checks the icon file and three new-game slot files that a first start makes. One writes
 * a slot to NAND and reads it back after the assembly name inside the record is altered. One
 * checks that a dancer built after AvatarData is set wears those parts and textures. One checks
 * that store catalogues reach the object that asked for them. RecordAsker stands in for the
 * objects that receive house and store data.
 */
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>Asks for the house and a store catalogue, as MyHouse and its menu do, and keeps what it is told.</summary>
public class RecordAsker : MonoBehaviour
{
	/// <summary>
	/// Set by OnHouseDataReady; the round-trip test reads it directly after HouseData.Init returns.
	/// </summary>
	public HouseData mHouse;
	public StoreData mStore;
	private void OnHouseDataReady(HouseData inHouse) { mHouse = inHouse; }
	private void OnStoreLoaded(StoreData inStore) { mStore = inStore; }
}

public class SaveTests
{
	/// <summary>Runs the save level until WiiFrameUpdate has made or read its NAND files.</summary>
	private static string StartNand()
	{
		string save = TestGame.Start("SaveNand");
		// Waits at most ten frames for WiiFrameUpdate to finish its start; the assert after the
		// loop turns a timeout into a failure.
		for (int i = 0; i < 10 && !WiiFrameUpdate.pStartComplete; i++) Driver.Step(1);
		Assert.True(WiiFrameUpdate.pStartComplete);
		return save;
	}

	[Fact]
	public void FirstStartMakesIconFileAndThreeNewGameSlots()
	{
		string save = StartNand();

		Assert.True(File.Exists(Path.Combine(save, "Icondata.bin")));
		for (int slot = 1; slot <= 3; slot++)
		{
			// A fresh slot has no avatar parts and resumes in AvatarCreator.
			NewGameSaveData game = (NewGameSaveData)new NewGameSaveData().LoadGameSaveData(File.ReadAllBytes(Path.Combine(save, "S" + slot + "data.bin")));
			Assert.Null(game.pAvatarData.Part);
			Assert.Equal("AvatarCreator", game.pProductData.LastScene);
		}
	}

	[Fact]
	public void SlotWrittenToNandIsReadBackWithItsRecords()
	{
		string save = StartNand();
		AvatarData.Init();
		AvatarData.SetGeometry("Top", "AvTops/HawaiianShirt", 0);
		AvatarData.SetStyleOffset("Head", new Vector3(0.25f, 0.5f, 0f), 1);
		AvatarData.Save();
		RecordAsker asker = (RecordAsker)new GameObject("Asker").AddComponent(typeof(RecordAsker));
		// HouseData.Init is given the asker's object, so OnHouseDataReady fills mHouse, which the
		// next line edits before saving.
		HouseData.Init(asker.gameObject);
		asker.mHouse.Part = new HouseDataPart[] { new HouseDataPart { PartTypes = "Roof_GEO", PartNames = "ver01/RS_HOUSE/RoofStraw" } };
		HouseData.Save();
		ProductData.pInstance.LastScene = "TreeHouse";
		ProductData.Save();
		// Slot index 2 makes the forced save write S2data.bin, the file altered below; two steps
		// let the save reach disk.
		WiiFrameUpdate.pSlotIndex = 2;
		WiiFrameUpdate.ForcedSaveRecord3();
		Driver.Step(2);

		// Another build of the game wrote it: its assembly has another name.
		string slot = Path.Combine(save, "S2data.bin");
		// Latin1 maps each byte to one char and back, so only those bytes change. The file length
		// stays the same because both names are four letters.
		File.WriteAllBytes(slot, Encoding.Latin1.GetBytes(Encoding.Latin1.GetString(File.ReadAllBytes(slot)).Replace("Game, Version=", "Gxme, Version=")));
		WsWebService.InitGameSaveData();
		// The load must still succeed after the assembly name was changed, and it ends in the
		// READY state.
		WiiFrameUpdate.LoadUserDataBySlot(2, true);
		for (int i = 0; i < 10 && !WiiFrameUpdate.pIsLoaded; i++) Driver.Step(1);

		Assert.True(WiiFrameUpdate.pIsLoaded);
		NewGameSaveData game = WsWebService.mWiiSaveGame;
		Assert.Equal("AvTops/HawaiianShirt", game.pAvatarData.Part[0].Geometries[0]);
		// The Head offset was saved with index 1, so its Y of 0.5 is read at Offsets[1].
		Assert.Equal(0.5f, game.pAvatarData.Part[1].Offsets[1].Y);
		Assert.Equal("ver01/RS_HOUSE/RoofStraw", game.pHouseData.FindPart("Roof_GEO", "N/A"));
		Assert.Equal("TreeHouse", game.pProductData.LastScene);
		Assert.Equal(WiiState.READY, WiiFrameUpdate.pWiiState);
	}

	[Fact]
	public void DancerWearsTheSavedAvatar()
	{
		TestGame.Start(null);
		// Uses no NAND: the save record is set up in memory, and the level loaded afterwards
		// dresses the avatar from AvatarData.
		WsWebService.InitGameSaveData();
		AvatarData.Init();
		AvatarData.SetGeometry("Top", "SaveTops/Shirt", 0);
		AvatarData.SetStyleTexture("Top", "SaveTops/ShirtRed", 0);
		AvatarData.SetStyleTexture("Eyes", "SaveFace/EyesBlue", 0);
		AvatarData.SetStyleOffset("Head", new Vector3(0.25f, 0.5f, 0f), 0);
		Driver.LoadLevel("SaveDancer");
		Driver.Step(2);

		Transform top = GameObject.Find("PfAvatar").transform.Find("Legs/Root_J/Top");
		Assert.Equal("Shirt", ((MeshFilter)top.GetComponent(typeof(MeshFilter))).sharedMesh.name);
		Assert.Equal("ShirtCloth (Instance)", top.renderer.material.name);
		// Textures come back under their RS_SHARED bundle path.
		Assert.Equal("RS_SHARED/SaveTops/ShirtRed", top.renderer.material.mainTexture.name);
		Material face = GameObject.Find("PfAvatar").transform.Find("Legs/Root_J/Top/Head").renderer.material;
		Assert.Equal("RS_SHARED/SaveFace/EyesBlue", face.GetTexture("_MainTex2").name);
		Assert.Equal(0.5f, face.GetTextureOffset("_MainTex2").y);
	}

	[Fact]
	public void StoreCatalogueReachesTheObjectThatAsked()
	{
		TestGame.Start(null, TestGame.pRepo);
		RecordAsker asker = (RecordAsker)new GameObject("Asker").AddComponent(typeof(RecordAsker));
		// Catalogue 4 is parsed from the StoreHouse text asset, and OnStoreLoaded hands the result
		// to the asker.
		ItemsInStoreData.Load(4, ((TextAsset)Resources.Load("StoreHouse", typeof(TextAsset))).bytes, asker.gameObject);

		Assert.Equal(4, asker.mStore.mID);
		Assert.False(asker.mStore.mIsLoading);
		Assert.Equal("ver01/RS_HOUSE/WallLog", asker.mStore.FindCategoryData(29).mItems[0].AssetName);
		// FindStore returns the same instance by its id.
		Assert.Same(asker.mStore, ItemsInStoreData.FindStore(4));
		// The fashion show finds each part's clothes by the category AvatarData gives it.
		ItemsInStoreData.Load(9, ((TextAsset)Resources.Load("StoreFashion", typeof(TextAsset))).bytes, asker.gameObject);
		Assert.Equal("ver01/AvTops/TuxedoJacket", asker.mStore.FindCategoryData(AvatarData.GetCategoryID("Top")).mItems[1].AssetName);
		// Leaves no stores registered for FindStore.
		ItemsInStoreData.RemoveAllStoreData();
	}
}
