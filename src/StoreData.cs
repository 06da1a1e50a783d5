using System.Collections.Generic;

/// <summary>
/// One store's catalogue as ItemsInStoreData caches it: all its items, and the items of each
/// category (an item in several categories is in each of them).
/// </summary>
public class StoreData
{
	public int mID = 0;
	public bool mIsLoading = false;
	public ItemsInStoreDataItemsAtStoreItem[] mItems = null;

	private List<StoreCategoryData> mCategories = new List<StoreCategoryData>();
	private Dictionary<int, StoreCategoryData> mCategoryIDs = new Dictionary<int, StoreCategoryData>();

	/// <summary>
	/// Takes the catalogue's items and sorts them into their categories; the store is then loaded.
	/// No data leaves the store empty.
	/// </summary>
	public void SetStoreData(ItemsInStoreData inData)
	{
		mItems = (inData != null && inData.ItemsAtStore != null) ? inData.ItemsAtStore.Item : null;
		mCategories.Clear();
		mCategoryIDs.Clear();

		if (mItems != null)
		{
			foreach (ItemsInStoreDataItemsAtStoreItem item in mItems)
			{
				if (item.Category == null)
				{
					continue;
				}

				foreach (ItemsInStoreDataItemsAtStoreItemCategory category in item.Category)
				{
					StoreCategoryData cData = FindCategoryData(category.CategoryName);
					if (cData == null)
					{
						cData = new StoreCategoryData();
						cData.mCategoryName = category.CategoryName;
						mCategories.Add(cData);
						mCategoryIDs[category.CategoryId] = cData;
					}

					cData.mItems.Add(item);
				}
			}
		}

		mIsLoading = false;
	}

	/// <summary>
	/// The category of that id, or null.
	/// </summary>
	public StoreCategoryData FindCategoryData(int inID)
	{
		StoreCategoryData cData;
		return mCategoryIDs.TryGetValue(inID, out cData) ? cData : null;
	}

	/// <summary>
	/// The category of that name, or null.
	/// </summary>
	public StoreCategoryData FindCategoryData(string inName)
	{
		foreach (StoreCategoryData cData in mCategories)
		{
			if (cData.mCategoryName == inName)
			{
				return cData;
			}
		}

		return null;
	}
}
