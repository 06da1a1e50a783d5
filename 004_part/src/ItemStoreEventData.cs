/*
 * Pairs a store record with a Unity GameObject; both fields start null.
 */
using UnityEngine;

public class ItemStoreEventData 
{
    public StoreData mStore = null;
    public GameObject mMsgObject = null;
}
