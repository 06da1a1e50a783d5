/*
 * Runs the TreeHouse level through the test driver and checks the MyHouse component, the drawn
 * screen and the slot's house data. Most tests call Enter first, which starts from Startup, makes
 * the save data, sets ObHouseClickable._PropToRoot and loads TreeHouse. The helpers then read
 * parts from House().mUserParts, pick them by their transform names, click screen coordinates and
 * read material textures. Saved reads the slot with "N/A" as the value for a missing part, so a
 * change not yet saved by Back reads as "N/A". The last test loads through
 * RsResourceManager.LoadLevel instead, so the loading screen is part of the path.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>My House on the repo's TreeHouse level: the house built from the slot (else the default
/// table), its decorating screen with the store's menus, the saved house and the way back.</summary>
public class HouseTests
{
	/// <summary>The save files made by the repo's Startup, a new game's slot, then the tree house.</summary>
	private static void Enter()
	{
		TestGame.Start("Startup", TestGame.pRepo);
		Driver.Run(1f);
		WsWebService.InitGameSaveData();
		// Set before LoadLevel so it already holds when the level's objects start.
		ObHouseClickable._PropToRoot = true;
		Application.LoadLevel("TreeHouse");
		Driver.Step(2);
	}

	private static MyHouse House() { return GameObject.Find("pfMyHouse").GetComponent<MyHouse>(); }

	/// <summary>
	/// Indexes mUserParts by the enum's integer value, so each HousePartType value must match its
	/// slot in the array.
	/// </summary>
	private static Transform Part(HousePartType inType) { return House().mUserParts[(int)inType].mPart; }

	/// <summary>The pointer picks the house part by its name (a resource name, with slashes).</summary>
	private static void Pick(HousePartType inType)
	{
		Driver.SetPointer(300, 300);
		// The transform's name is a resource path, such as RS_SHARED/RS_HOUSE/FoundationCoral, and
		// Driver.Pick takes that name.
		Driver.Pick(Part(inType).name);
		Driver.Step(2);
	}

	private static void Click(float inX, float inY)
	{
		TestGame.Click(inX, inY);
		Driver.Step(1);
	}

	private static bool Drawn(string inTexture) { return Driver.pScreen.Any(d => d.mTexture == inTexture); }

	private static string Saved(string inPartType) { return WsWebService.mWiiSaveGame.pHouseData.FindPart(inPartType, "N/A"); }

	/// <summary>The texture names of every material of the house whose name holds the text.</summary>
	private static string[] Textures(string inMaterial)
	{
		// Gathers every Renderer under pfMyHouse, flattens their shared materials and keeps those
		// whose name contains the text. Each match maps to its main texture's name, or to an empty
		// string when it has none. Two window materials therefore give two entries.
		return GameObject.Find("pfMyHouse").GetComponentsInChildren(typeof(Renderer)).Cast<Renderer>()
			.SelectMany(r => r.sharedMaterials).Where(m => m.name.Contains(inMaterial))
			.Select(m => m.mainTexture != null ? m.mainTexture.name : "").ToArray();
	}

	private static string Wallpaper()
	{
		// GetGlobalTexture is looked up with public and non-public static flags, then invoked with
		// no target because it is static, to read the global _HouseMultiLayerGlobal texture.
		MethodInfo get = typeof(Shader).GetMethod("GetGlobalTexture", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
		return ((Texture)get.Invoke(null, new object[] { "_HouseMultiLayerGlobal" })).name;
	}

	[Fact]
	public void AnEmptySlotGetsTheDefaultHouseWithEachPartOnItsBoneAndAWindowOnEachWindowBone()
	{
		Enter();
		// The log line shows the default table filled the empty slot.
		Assert.True(TestGame.Logged("Default Part 6 set to RS_SHARED/RS_HOUSE/ChimneyStone"));
		Assert.Equal("pfMyHouse", Part(HousePartType.Fundation).parent.name);
		Assert.Equal("RS_SHARED/RS_HOUSE/FoundationCoral", Part(HousePartType.Fundation).name);
		Assert.Equal("BnStairs", Part(HousePartType.Stairs).parent.name);
		Assert.Equal("BnWall", Part(HousePartType.Wall).parent.name);
		Assert.Equal("BnRoof", Part(HousePartType.Roof).parent.name);
		Assert.Equal("BnDoor", Part(HousePartType.Door).parent.name);
		// The chimney hangs on the BnChimney bone inside the roof part, so a roof swap has to
		// re-parent it.
		Assert.Equal(Part(HousePartType.Roof).Find("BnChimney"), Part(HousePartType.Chimney).parent);
		Transform[] windows = House().mUserParts[(int)HousePartType.Window].mWidnowList;
		// mWidnowList can hold null slots; filtering them out leaves only the two filled window
		// bones.
		Assert.Equal(new[] { "BnWindow01", "BnWindow02" }, windows.Where(w => w != null).Select(w => w.parent.name).ToArray());
		Assert.Equal(new[] { "GlassSeaTex", "GlassSeaTex" }, Textures("glasstex"));
		Assert.Equal("SkinShellTex", Wallpaper());
		Assert.False(GameObject.Find("pfMyHouse").transform.Find("PfUiMyHouse").gameObject.active);
	}

	[Fact]
	public void APickOnThePartsOpensTheScreenAndThenSelectsThePickedPartsTab()
	{
		Enter();
		Pick(HousePartType.Wall);
		Assert.True(GameObject.Find("pfMyHouse").transform.Find("PfUiMyHouse").gameObject.active);
		Assert.True(Drawn("IcoFoundationCoral"));
		Assert.False(Drawn("BackBtn"));

		Pick(HousePartType.Door);
		// A second pick while the screen is open switches the tab instead of reopening, so door
		// icons replace the foundation icons.
		Assert.Equal(HousePartType.Door, House().mUI.mSelectedType);
		Assert.True(Drawn("IcoDoorPlank"));
		Assert.False(Drawn("IcoFoundationCoral"));
	}

	[Fact]
	public void AFormSwapsTheRoofAndMovesTheChimneyAndBackSavesItForTheNextVisit()
	{
		Enter();
		Pick(HousePartType.Wall);
		Click(250, 40);
		Assert.True(Drawn("IcoRoofStraw") && Drawn("IcoRoofShingle"));
		Click(500, 160);
		Transform roof = Part(HousePartType.Roof);
		Assert.Equal("ver01/RS_HOUSE/RoofShingle", roof.name);
		Assert.Equal("BnRoof", roof.parent.name);
		Assert.Equal(roof.Find("BnChimney"), Part(HousePartType.Chimney).parent);
		// Choosing a part only changes the scene; until Back the slot still gives the "N/A"
		// fallback.
		Assert.Equal("N/A", Saved("Roof_GEO"));

		Click(60, 430);
		Assert.Equal("ver01/RS_HOUSE/RoofShingle", Saved("Roof_GEO"));
		// Back writes every part, including the untouched default wall, not only the changed roof.
		Assert.Equal("RS_SHARED/RS_HOUSE/WallLog", Saved("Wall_GEO"));
		Assert.True(Drawn("BackBtn"));

		// If the log count of "default table loaded" stays the same across the reload, the second
		// visit was built from the slot.
		int defaults = Driver.pLog.Count(l => l.Contains("default table loaded"));
		Application.LoadLevel("TreeHouse");
		Driver.Step(2);
		Assert.Equal(defaults, Driver.pLog.Count(l => l.Contains("default table loaded")));
		roof = Part(HousePartType.Roof);
		Assert.Equal("ver01/RS_HOUSE/RoofShingle", roof.name);
		Assert.Equal(roof.Find("BnChimney"), Part(HousePartType.Chimney).parent);
	}

	[Fact]
	public void AStyleChangeAloneIsSavedByBack()
	{
		Enter();
		Pick(HousePartType.Wall);
		Click(250, 40);
		Click(420, 160);
		Click(405, 90);
		Assert.True(Drawn("IcoRoofStrawRed"));
		Click(500, 160);
		Click(60, 430);
		Assert.Equal("ver01/RS_HOUSE/RoofStrawRedTex", Saved("Roof_STL"));

		// On the saved red straw roof the straw form changes only the style: Back saves it.
		Application.LoadLevel("TreeHouse");
		Driver.Step(2);
		// After the reload the red style comes back from the slot.
		Assert.Equal(new[] { "RoofStrawRedTex" }, Textures("RoofStraw_skintex"));
		Pick(HousePartType.Wall);
		Click(250, 40);
		Click(420, 160);
		// Choosing the same straw form again resets the style to plain straw; Back must still save
		// that style-only change.
		Assert.Equal(new[] { "RoofStrawTex" }, Textures("RoofStraw_skintex"));
		Click(60, 430);
		Assert.Equal("ver01/RS_HOUSE/RoofStrawTex", Saved("Roof_STL"));
	}

	[Fact]
	public void WallpaperIsSetForAllAndTrimOnEveryTrimMaterialButALockedItemChangesNothing()
	{
		Enter();
		Pick(HousePartType.Wall);
		Click(460, 90);
		Click(500, 160);
		Assert.Equal("SkinCoralTex", Wallpaper());

		Click(520, 90);
		Assert.True(Drawn("IcoTrimDriftwood") && Drawn("IcoLock") && Drawn("IcoTrimBamboo"));
		string[] trims = Textures("trimtex");
		// Clicking the locked item leaves every trim texture and mGlobalTrim as they were.
		Click(420, 160);
		Assert.Equal(trims, Textures("trimtex"));
		Assert.Equal("", House().mGlobalTrim);

		Click(500, 160);
		// All five trim materials of the house take the bamboo texture.
		Assert.Equal(Enumerable.Repeat("TrimBambooTex", 5), Textures("trimtex"));
	}

	[Fact]
	public void ArrivingThroughTheLoadingScreenItIsTakenDownAndBackAsksForTheIslandHubAtTheTreeHouseExit()
	{
		TestGame.Start("Startup", TestGame.pRepo);
		Driver.Run(1f);
		WsWebService.InitGameSaveData();
		RsResourceManager.LoadLevel("TreeHouse");
		// Three seconds lets the loading screen finish; FadeBlack no longer being drawn shows it
		// was taken down.
		Driver.Run(3f);
		Assert.Equal("TreeHouse", Application.loadedLevelName);
		Assert.False(Drawn("FadeBlack"));

		Click(60, 430);
		// No "already active" log means Back did not start a second transition.
		Assert.False(TestGame.Logged("already active"));
		Assert.Equal("IslandHub", WiiLoadTransition.mNextLevel);
		Assert.Equal("PfMarker_IhTreeHouseExit", AvAvatar.pStartLocation);
	}
}
