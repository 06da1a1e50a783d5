using UnityEngine;


/// <summary>
/// Handle the tree house ui
/// </summary>
public class UiTreeHouseMain : UiInterface
{
	///	<summary>
	/// Process any clicks
	/// </summary>
	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);

        if (item.GetName() == "BackBtn")
        {
			// Set before LoadLevel so the next scene can read the spawn marker.
			AvAvatar.pStartLocation = "PfMarker_IhTreeHouseExit";
			
            RsResourceManager.LoadLevel("IslandHub");
        }
	}
}
