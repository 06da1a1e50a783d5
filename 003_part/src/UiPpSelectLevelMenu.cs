using UnityEngine;

/// <summary>
/// Menu of the level selection screen.
/// </summary>
public class UiPpSelectLevelMenu : UiMenu
{	 
    public int GetItemCount()
    {
        return mItems.Count;
    }
    public override void Start()
    {
        base.Start();
        
        // Menu items are built only after the base menu has started.
        UiPpSelectLevel.pInstance.InitializeMenuItems();
    }
}
