/*
 * Provides debug hotkeys on controller 0 that work only while mEnabled is set. L, or 2 in the
 * editor, writes memory allocation info. B, or c, adds 5 Gold when product data is ready and then
 * calls ForcedSaveRecord3. Minus, or i, adds 5 Dollars. Only the first matching key acts in a
 * frame.
 */
using UnityEngine;

public class WiiMemoryStatus : MonoBehaviour
{
	public static bool mEnabled = false;
	
	
	private void Update()
	{
		if (mEnabled == true)
		{
			WiiRemote wii = WiiInput.GetControllerState(0);
		
			if (wii.GetButtonUp(WiiButton.PAD_L)
			|| (Application.isEditor == true && Input.GetKeyUp("2")))
			{
				WiiPerf.WriteMemoryAllocationInfo();
			}
			else if (wii.GetButtonUp(WiiButton.PAD_B)
			|| (Application.isEditor == true && Input.GetKeyUp("c")))
			{
				if (ProductData.pIsReady == true)
				{
					ProductData.pInstance.Gold += 5;
				}
			
				WiiFrameUpdate.ForcedSaveRecord3();
			}
			else if (wii.GetButtonUp(WiiButton.PAD_MINUS)
			|| (Application.isEditor == true && Input.GetKeyUp("i")))
			{
				if (ProductData.pIsReady == true)
				{
					ProductData.pInstance.Dollars += 5;
				}
			}
		}
	}
}
