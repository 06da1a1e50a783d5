/*
 * Groups a category name with its store items. Both fields start empty, not null.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;

public class StoreCategoryData
{
    public string mCategoryName = "";
    public List<ItemsInStoreDataItemsAtStoreItem> mItems = new List<ItemsInStoreDataItemsAtStoreItem>();
}
