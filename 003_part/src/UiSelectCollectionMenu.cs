/*
 * Holds the collection list for UiSelectCollection: it registers itself with that parent during
 * Initialize and passes selections on. Members-only entries are blocked unless gUnlockAll is set.
 * ClearItems can keep the vertical scroll position.
 */
using UnityEngine;

public class UiSelectCollectionMenu : UiMenu 
{

    private UiSelectCollection parentInterface;
    public static bool gUnlockAll = false;
    
	public bool _PreserveSliderPos = false;
	
	public override void Initialize(UiInterface parentInt) 
	{
        parentInterface = (UiSelectCollection)parentInt;
        // Registers this menu so that the parent's AddToCollectionsMenu can fill it.
        parentInterface.mCollectionMenu = this;
        base.Initialize(parentInterface);
        parentInterface.SelectMenu(this);
	}

    public override void ProcessSelected(UiItem item, int idx) 
    {
		if(FashionShowData.pInstance.isMembersOnly(item.GetName()) && !gUnlockAll)
		{
			parentInterface.SelectedLockedMenu();
		}
		else
		{
    	    base.ProcessSelected(item, idx);
        	parentInterface.SelectedMenu(item, idx);
		}
    }
	
	public override void ClearItems()
	{
		if (_PreserveSliderPos == true)
		{
			// Keeps the vertical scroll value, because base.ClearItems may change it.
			float sliderPosY = mScrollPos.y;
			
			base.ClearItems();
				
			mScrollPos.y = sliderPosY; 
		}
		else
		{
			base.ClearItems();
		}
	}
}
