using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>Asks for a store catalogue and keeps what it is told.</summary>
public class RecordAsker : MonoBehaviour
{
	public StoreData mStore;
	private void OnStoreLoaded(StoreData inStore) { mStore = inStore; }
}

public class SaveTests
{
	[Fact]
	public void StoreCatalogueReachesTheObjectThatAsked()
	{
		TestGame.Start(null, TestGame.pRepo);
		RecordAsker asker = (RecordAsker)new GameObject("Asker").AddComponent(typeof(RecordAsker));
		ItemsInStoreData.Load(4, ((TextAsset)Resources.Load("StoreHouse", typeof(TextAsset))).bytes, asker.gameObject);

		Assert.Equal(4, asker.mStore.mID);
		Assert.False(asker.mStore.mIsLoading);
		Assert.Equal("ver01/RS_HOUSE/WallLog", asker.mStore.FindCategoryData(29).mItems[0].AssetName);
		Assert.Same(asker.mStore, ItemsInStoreData.FindStore(4));
		ItemsInStoreData.RemoveAllStoreData();
	}
}
