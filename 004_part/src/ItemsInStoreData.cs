/*
 * Caches store catalogues by store ID and notifies Unity objects when a store's data is ready,
 * alongside the serializable classes that make up a catalogue: the store's items with their
 * textures, categories, relationships and attributes, and its sales. Load either answers from the
 * static cache or creates a loading entry. The byte overload then deserializes a catalogue, hands
 * it to the entry's SetStoreData and notifies, while WsGetEventHandler does the same with a
 * completed GET_ITEMS_IN_STORE web-service result. GetItems reads the items of a cached store, and
 * RemoveStoreData and RemoveAllStoreData drop entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System;

[System.Serializable()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class ItemsInStoreData
{
    public const int STORE_TYPE_HOUSE = 1;
    public const int STORE_TYPE_AVATAR = 2;
    public const int STORE_TYPE_ITEM = 3;
    public const int STORE_TYPE_HOUSE_DEFAULT = 4;
    public const int STORE_TYPE_SEA_CREATURES = 5;
    public const int STORE_TYPE_AVATAR_DEFAULT = 6;

    /// <summary>
    /// Shared by every caller for as long as the class is loaded; entries are found by a linear
    /// scan, so lookups grow with the number of cached stores.
    /// </summary>
    static List<StoreData> mStores = new List<StoreData>();

    private ItemsInStoreDataItemsAtStore itemsAtStoreField;

    private ItemsInStoreDataSale[] salesAtStoreField;

    public ItemsInStoreDataItemsAtStore ItemsAtStore
    {
        get
        {
            return this.itemsAtStoreField;
        }
        set
        {
            this.itemsAtStoreField = value;
        }
    }

    public ItemsInStoreDataSale[] SalesAtStore
    {
        get
        {
            return this.salesAtStoreField;
        }
        set
        {
            this.salesAtStoreField = value;
        }
    }



    /// <summary>
    /// Returns the first entry with a matching mID, or null; with duplicate IDs the later entries
    /// are never returned.
    /// </summary>
    public static StoreData FindStore(int storeID)
    {
        foreach (StoreData sd in mStores)
        {
            if (sd.mID == storeID)
            {
                return sd;
            }
        }

        return null;
    }

    /// <summary>
    /// Delivers the store through Unity's SendMessage, so a script method named OnStoreLoaded on
    /// msgobj's components receives it; a null msgobj skips notification silently.
    /// </summary>
    public static void OnStoreLoaded(GameObject msgobj, StoreData sd)
    {
        if (msgobj != null)
        {
            msgobj.SendMessage("OnStoreLoaded", sd);
        }
    }


    /// <summary>
    /// A cached store whose mIsLoading is false is answered at once, synchronously, before Load
    /// returns.
    /// </summary>
    public static void Load(int storeID, GameObject msgobj)
    {
        StoreData sd = FindStore(storeID);
        if (sd != null && sd.mIsLoading == false)
        {
            ItemsInStoreData.OnStoreLoaded(msgobj, sd);
            return;
        }

        // A new entry starts with no items and mIsLoading set, so GetItems returns null for it
        // until its data is set.
        if (sd == null)
        {
            sd = new StoreData();
            sd.mID = storeID;
            sd.mItems = null;
            sd.mIsLoading = true;
        }

        // ItemStoreEventData pairs the store with the object to notify, the same pair
        // WsGetEventHandler expects as its user data.
        ItemStoreEventData isd = new ItemStoreEventData();
        isd.mStore = sd;
        isd.mMsgObject = msgobj;
        mStores.Add(sd);
    }

    /// <summary>
    /// Follows the same caching steps as the other Load, then fills the entry from an in-memory
    /// serialized catalogue and notifies straight away, so the whole load completes within this
    /// call.
    /// </summary>
    public static void Load(int storeID, byte[] inBytes, GameObject msgobj)
    {
        StoreData sd = FindStore(storeID);
        if (sd != null && sd.mIsLoading == false)
        {
            ItemsInStoreData.OnStoreLoaded(msgobj, sd);
            return;
        }

        if (sd == null)
        {
            sd = new StoreData();
            sd.mID = storeID;
            sd.mItems = null;
            sd.mIsLoading = true;
        }

        ItemStoreEventData isd = new ItemStoreEventData();
        isd.mStore = sd;
        isd.mMsgObject = msgobj;
        // The entry is cached before deserializing, so if ReadStoreData throws, the entry stays in
        // the cache without data and no notification is sent.
        mStores.Add(sd);

        ItemsInStoreData structData = ReadStoreData(inBytes);
        isd.mStore.SetStoreData(structData);
        Debug.Log("Store data" + storeID + " loaded from byte stream");

        // Notifies through isd, so the same store and target reach OnStoreLoaded as in the
        // web-service path.
        OnStoreLoaded(isd.mMsgObject, isd.mStore);
    }

    /// <summary>
    /// Removes only the first entry with that ID.
    /// </summary>
    public static void RemoveStoreData(int storeID)
    { 
        foreach (StoreData sd in mStores)
        {
            if (sd.mID == storeID)
            {
                // Returning right after Remove is required: changing a List<T> during foreach
                // makes the enumerator throw InvalidOperationException on its next step.
                mStores.Remove(sd);
                return;
            }
        }
    }

    /// <summary>
    /// Logs the entry count before clearing, so the log shows how many stores were dropped.
    /// </summary>
    public static void RemoveAllStoreData()
    {
        Debug.Log("STORE DATA COUNT: " + mStores.Count + ", REMOVING ALL STORE DATA!!");
        mStores.Clear();
    }

    /// <summary>
    /// Delegates binary deserialization to UtSerialization; with no catch here, any exception it
    /// throws reaches the caller of Load.
    /// </summary>
    public static ItemsInStoreData ReadStoreData(byte[] inBytes)
    {
        return UtSerialization.DeserializeBinary<ItemsInStoreData>(inBytes);

    }

    /// <summary>
    /// Callback for web-service events: ERROR, any other event, and COMPLETE for other service
    /// types do nothing; only a completed GET_ITEMS_IN_STORE request updates a store.
    /// </summary>
    public static void WsGetEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
    {
        switch (inEvent)
        {
            case WsServiceEvent.ERROR:

                break;

            case WsServiceEvent.COMPLETE:
                switch (inType)
                {
                    case WsServiceType.GET_ITEMS_IN_STORE:
                        // A null result is logged but still passed on: SetStoreData receives null
                        // and the listener is still notified.
                        if (inObject == null)
                        {
                            Debug.LogError("Store Data is empty");
                        }
                        // inUserData must be the ItemStoreEventData for the request and inObject
                        // an ItemsInStoreData, or the cast throws InvalidCastException.
                        ItemStoreEventData isd = (ItemStoreEventData)inUserData;
                        ItemsInStoreData structData = (ItemsInStoreData)inObject;
                        isd.mStore.SetStoreData(structData);

                        ItemsInStoreData.OnStoreLoaded(isd.mMsgObject, isd.mStore);
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Returns the cached store's mItems, which is null for a new entry whose data has not been
    /// set, and returns null when no store with that ID is cached.
    /// </summary>
    public static ItemsInStoreDataItemsAtStoreItem[] GetItems(int storeID)
    {
        StoreData sd = FindStore(storeID);
        if (sd != null)
        {            
            return sd.mItems;
        }
        return null;
    }

}


/// <summary>
/// Top of a store catalogue: its name, description and item list.
/// </summary>
[System.Serializable()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class ItemsInStoreDataItemsAtStore
{

    private string storeNameField;

    private string descriptionField;

    private ItemsInStoreDataItemsAtStoreItem[] itemField;

    public string StoreName
    {
        get
        {
            return this.storeNameField;
        }
        set
        {
            this.storeNameField = value;
        }
    }

    public string Description
    {
        get
        {
            return this.descriptionField;
        }
        set
        {
            this.descriptionField = value;
        }
    }

    /// <summary>
    /// XmlElement makes the items serialize as repeated Item elements directly under the store
    /// element, without a wrapping array element.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("Item")]
    public ItemsInStoreDataItemsAtStoreItem[] Item
    {
        get
        {
            return this.itemField;
        }
        set
        {
            this.itemField = value;
        }
    }
}


/// <summary>
/// Describes one store item with its presentation data, pricing fields and related records; apart
/// from the texture lookups at the end, it only stores values.
/// </summary>
[System.Serializable()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class ItemsInStoreDataItemsAtStoreItem
{

    private int itemIdField;

    private string itemNameField;

    private string assetNameField;

    private string iconNameField;

    private ItemsInStoreDataItemsAtStoreItemRollover rolloverField;

    private string descriptionField;

    private ItemsInStoreDataItemsAtStoreItemPart partField;

    private ItemsInStoreDataItemsAtStoreItemTexture[] textureField;

    private ItemsInStoreDataItemsAtStoreItemCategory[] categoryField;

    private ItemsInStoreDataItemsAtStoreItemRelationship[] relationshipField;

    /// <summary>
    /// Nullable: null means no rank ID was given, which differs from a rank of 0.
    /// </summary>
    private int? rankIdField;

    private bool lockedField;

    private float costField;

    private int usesField;

    private int inventoryMaxField;

    private int creativePointsField;

    private ItemAttribute[] attributeField;


    public int ItemId
    {
        get
        {
            return this.itemIdField;
        }
        set
        {
            this.itemIdField = value;
        }
    }

    public string ItemName
    {
        get
        {
            return this.itemNameField;
        }
        set
        {
            this.itemNameField = value;
        }
    }

    public string AssetName
    {
        get
        {
            return this.assetNameField;
        }
        set
        {
            this.assetNameField = value;
        }
    }

    public string IconName
    {
        get
        {
            return this.iconNameField;
        }
        set
        {
            this.iconNameField = value;
        }
    }

    public ItemsInStoreDataItemsAtStoreItemRollover Rollover
    {
        get
        {
            return this.rolloverField;
        }
        set
        {
            this.rolloverField = value;
        }
    }

    public string Description
    {
        get
        {
            return this.descriptionField;
        }
        set
        {
            this.descriptionField = value;
        }
    }

    public ItemsInStoreDataItemsAtStoreItemPart Part
    {
        get
        {
            return this.partField;
        }
        set
        {
            this.partField = value;
        }
    }

    /// <summary>
    /// Each texture is a repeated Texture element; FindTextureByTypeName searches this array, so it
    /// must not be null when those helpers run.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("Texture")]
    public ItemsInStoreDataItemsAtStoreItemTexture[] Texture
    {
        get
        {
            return this.textureField;
        }
        set
        {
            this.textureField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("Category")]
    public ItemsInStoreDataItemsAtStoreItemCategory[] Category
    {
        get
        {
            return this.categoryField;
        }
        set
        {
            this.categoryField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("Relationship")]
    public ItemsInStoreDataItemsAtStoreItemRelationship[] Relationship
    {
        get
        {
            return this.relationshipField;
        }
        set
        {
            this.relationshipField = value;
        }
    }

    public int? RankId
    {
        get
        {
            return this.rankIdField;
        }
        set
        {
            this.rankIdField = value;
        }
    }

    public bool Locked
    {
        get
        {
            return this.lockedField;
        }
        set
        {
            this.lockedField = value;
        }
    }

    public float Cost
    {
        get
        {
            return this.costField;
        }
        set
        {
            this.costField = value;
        }
    }

    public int Uses
    {
        get
        {
            return this.usesField;
        }
        set
        {
            this.usesField = value;
        }
    }

    public int InventoryMax
    {
        get
        {
            return this.inventoryMaxField;
        }
        set
        {
            this.inventoryMaxField = value;
        }
    }

    public int CreativePoints
    {
        get
        {
            return this.creativePointsField;
        }
        set
        {
            this.creativePointsField = value;
        }
    }
    /// <summary>
    /// Uses the shared ItemAttribute type, serialized as repeated Attribute elements.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("Attribute")]
    public ItemAttribute[] Attribute
    {
        get
        {
            return this.attributeField;
        }
        set
        {
            this.attributeField = value;
        }
    }



    /// <summary>
    /// Returns the first texture whose TextureTypeName equals typeName exactly, or null; a null
    /// Texture array makes the foreach throw NullReferenceException.
    /// </summary>
    public ItemsInStoreDataItemsAtStoreItemTexture FindTextureByTypeName(string typeName)
    {
        foreach (ItemsInStoreDataItemsAtStoreItemTexture tex in Texture)
        {
            if (typeName == tex.TextureTypeName)
            {
                return tex;
            }
        }

        return null;
    }

    /// <summary>
    /// Keeps the last two parts of a three-part slash path: "a/b/c" splits into three pieces and
    /// returns "b/c", while "b/c" or "x/a/b/c" returns an empty string.
    /// </summary>
    public string GetTextureNameNoPath(string typeName)
    {
        ItemsInStoreDataItemsAtStoreItemTexture tex = FindTextureByTypeName(typeName); 

        // A missing texture and a path of the wrong shape both return "", so callers cannot tell
        // them apart.
        if (tex == null)
        {
            return "";
        }
        else
        {
            string[] ss = tex.TextureName.Split('/');
            if (ss.Length == 3)
                return ss[1] + "/" + ss[2];
            else
                return "";
        }
    }

    /// <summary>
    /// Returns the full stored texture name, or an empty string rather than null when no texture
    /// has that type.
    /// </summary>
    public string GetTextureName(string typeName)
    {
        ItemsInStoreDataItemsAtStoreItemTexture tex = FindTextureByTypeName(typeName); 

        if (tex == null)
        {
            return "";
        }
        else
        {
            return tex.TextureName;
        }
    }
}




/// <summary>
/// Holds the DialogName and Bundle strings attached to an item's Rollover property.
/// </summary>
[System.Serializable()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class ItemsInStoreDataItemsAtStoreItemRollover
{

    private string dialogNameField;

    private string bundleField;

    public string DialogName
    {
        get
        {
            return this.dialogNameField;
        }
        set
        {
            this.dialogNameField = value;
        }
    }

    public string Bundle
    {
        get
        {
            return this.bundleField;
        }
        set
        {
            this.bundleField = value;
        }
    }
}

/// <summary>
/// Holds an item's part name, icon name and Geometry2 string.
/// </summary>
[System.Serializable()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class ItemsInStoreDataItemsAtStoreItemPart
{

    private string partNameField;

    private string iconNameField;

    private string geometry2Field;

    public string PartName
    {
        get
        {
            return this.partNameField;
        }
        set
        {
            this.partNameField = value;
        }
    }

    public string IconName
    {
        get
        {
            return this.iconNameField;
        }
        set
        {
            this.iconNameField = value;
        }
    }

    public string Geometry2
    {
        get
        {
            return this.geometry2Field;
        }
        set
        {
            this.geometry2Field = value;
        }
    }
}

/// <summary>
/// One texture entry of an item; TextureTypeName is the key that FindTextureByTypeName matches on.
/// </summary>
[System.Serializable()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class ItemsInStoreDataItemsAtStoreItemTexture
{

    private string textureNameField;

    private string textureTypeNameField;

    /// <summary>
    /// Offsets are nullable so an entry without them stays null instead of reading as 0.
    /// </summary>
    private float? offsetXField;

    private float? offsetYField;

    public string TextureName
    {
        get
        {
            return this.textureNameField;
        }
        set
        {
            this.textureNameField = value;
        }
    }

    public string TextureTypeName
    {
        get
        {
            return this.textureTypeNameField;
        }
        set
        {
            this.textureTypeNameField = value;
        }
    }

    public float? OffsetX
    {
        get
        {
                return this.offsetXField;
        }
        set
        {
            this.offsetXField = value;
        }
    }

    public float? OffsetY
    {
        get
        {
            return this.offsetYField;
        }
        set
        {
            this.offsetYField = value;
        }
    }
}

/// <summary>
/// One category entry of an item: its ID, name and icon name.
/// </summary>
[System.Serializable()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class ItemsInStoreDataItemsAtStoreItemCategory
{

    private int categoryIdField;

    private string categoryNameField;

    private string iconNameField;

    public int CategoryId
    {
        get
        {
            return this.categoryIdField;
        }
        set
        {
            this.categoryIdField = value;
        }
    }

    public string CategoryName
    {
        get
        {
            return this.categoryNameField;
        }
        set
        {
            this.categoryNameField = value;
        }
    }

    public string IconName
    {
        get
        {
            return this.iconNameField;
        }
        set
        {
            this.iconNameField = value;
        }
    }
}

/// <summary>
/// Links an item to another item by ID, with a Type string that nothing here interprets.
/// </summary>
[System.Serializable()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class ItemsInStoreDataItemsAtStoreItemRelationship
{

    private string typeField;

    private int itemIdField;

    public string Type
    {
        get
        {
            return this.typeField;
        }
        set
        {
            this.typeField = value;
        }
    }

    public int ItemId
    {
        get
        {
            return this.itemIdField;
        }
        set
        {
            this.itemIdField = value;
        }
    }
}

/// <summary>
/// One sale entry for the store, with a price-change ID, a float Modifier, an icon, an optional
/// rank, and the items and categories it lists.
/// </summary>
[System.Serializable()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class ItemsInStoreDataSale
{

    private int priceChangeIdField;

    private float modifierField;

    private string iconField;

    private int? rankIdField;

    private ItemsInStoreDataSaleItem[] itemField;

    private ItemsInStoreDataSaleCategory[] categoryField;

    public int PriceChangeId
    {
        get
        {
            return this.priceChangeIdField;
        }
        set
        {
            this.priceChangeIdField = value;
        }
    }

    public float Modifier
    {
        get
        {
            return this.modifierField;
        }
        set
        {
            this.modifierField = value;
        }
    }

    public string Icon
    {
        get
        {
            return this.iconField;
        }
        set
        {
            this.iconField = value;
        }
    }

    public int? RankId
    {
        get
        {
            return this.rankIdField;
        }
        set
        {
            this.rankIdField = value;
        }
    }

    /// <summary>
    /// Item and Category both serialize as repeated elements directly inside the sale element.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("Item")]
    public ItemsInStoreDataSaleItem[] Item
    {
        get
        {
            return this.itemField;
        }
        set
        {
            this.itemField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("Category")]
    public ItemsInStoreDataSaleCategory[] Category
    {
        get
        {
            return this.categoryField;
        }
        set
        {
            this.categoryField = value;
        }
    }
}

/// <summary>
/// Refers to a store item by ItemId only.
/// </summary>
[System.Serializable()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class ItemsInStoreDataSaleItem
{

    private int itemIdField;

    public int ItemId
    {
        get
        {
            return this.itemIdField;
        }
        set
        {
            this.itemIdField = value;
        }
    }
}

/// <summary>
/// Refers to a category by CategoryId only.
/// </summary>
[System.Serializable()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class ItemsInStoreDataSaleCategory
{

    private int categoryIdField;

    public int CategoryId
    {
        get
        {
            return this.categoryIdField;
        }
        set
        {
            this.categoryIdField = value;
        }
    }
}
