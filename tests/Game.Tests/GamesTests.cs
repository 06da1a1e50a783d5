using UnityEngine;
using Xunit;

/// <summary>A bundle loader that counts the times all its menu's resources came in.</summary>
public class GamesMenuLoader : CoBundleLoader
{
	public int mAllLoaded;
	public override void OnAllBundlesLoaded() { mAllLoaded++; }
}

public class GamesTests
{
	private static void Near(Vector3 inExpected, Vector3 inActual)
	{
		Assert.True((inExpected - inActual).magnitude < 0.05f, "expected " + inExpected + ", got " + inActual.ToString("F3"));
	}

	[Fact]
	public void SplineControlMovesItsObjectAlongThePathAndStopsAtTheEnd()
	{
		TestGame.Start("GamesSpline");
		SplineControl walker = GameObject.Find("Walker").GetComponent<SplineControl>();
		Driver.Run(2.5f);
		// 5 units along: past the 3-unit first leg, 2 units into the second, facing along it.
		Near(new Vector3(2f, 0f, 3f), walker.transform.position);
		Near(new Vector3(1f, 0f, 0f), walker.transform.forward);
		Assert.False(walker.mEndReached);
		Driver.Run(2f);
		Near(new Vector3(4f, 0f, 3f), walker.transform.position);
		Assert.True(walker.mEndReached);
		Assert.Equal(7f, walker.CurrentPos);
	}

	[Fact]
	public void CoBundleLoaderFillsItsMenuFromItsTableAndLoadsTheItemsInView()
	{
		CoBundleLoader._ForceUnlockAll = false;
		TestGame.Start("GamesMenu");
		Driver.Step(1);
		try
		{
			UiMenu menu = GameObject.Find("PfMenu").GetComponent<UiMenu>();
			GamesMenuLoader loader = new GamesMenuLoader();
			loader.mMenu = menu;
			loader.SetLocked(true);
			loader.LoadMainTable("RS_SHARED/GamesIcons/TbGamesMenu.xml", "tnGamesMenu");
			// The locked record is left out; the one item a page shows has its icon, the next still loads.
			Assert.Equal(2, menu.GetNumItems());
			Assert.Equal("RS_SHARED/GamesIcons/IcoShell", menu.FindItemAt(0).GetTexture().name);
			Assert.Equal("Loading", menu.FindItemAt(1).GetTexture().name);
			Assert.Equal(0, loader.mAllLoaded);
			Driver.Step(1);
			Assert.Contains(Driver.pScreen, d => d.mTexture == "RS_SHARED/GamesIcons/IcoShell" && d.mRect.x == 100 && d.mRect.y == 100);
			loader.SetVisibleRange(menu, 1, 1);
			Assert.Equal("RS_SHARED/GamesIcons/IcoFish", menu.FindItemAt(1).GetTexture().name);
			Assert.Equal(1, loader.mAllLoaded);

			// The console's Unlock Menu is also the switch that unlocks the house items.
			Driver.SetKey("`", true);
			Driver.Step(1);
			Driver.SetKey("`", false);
			Driver.TypeText("Unlock Menu\n");
			Driver.Step(1);
			Assert.True(HouseItemData._UnlockAll);
			menu.ClearItems();
			loader.CreateAndLoadBundleList();
			Assert.Equal(3, menu.GetNumItems());
		}
		finally
		{
			CoBundleLoader._ForceUnlockAll = false;
		}
	}
}
