/*
 * Adds a "House" console command when the component starts. The command switches the house store
 * ID, which drives the part menu's store data, or resets saved house data, and it reports each
 * outcome to the console.
 */
using UnityEngine;

public class MhConsoleCommand : MonoBehaviour
{ 
	void Start()
	{
		UiConsole.AddCommand(new House());
	}

	class House : UiConsole.Command
	{
		public House() : base("House") {}
		
		public override string Help()
		{
			return "House <all/default/reset>";
		}
		
		public override void Execute(string[] args)
 		{
			if (args != null && args.Length > 0)
			{
				GameObject go = GameObject.Find("pfMyHouse");
				// If pfMyHouse is missing the command ends with no message, even for "reset",
				// which does not use the object.
				if (go == null)
					return;
				
				MyHouse myHouse = (MyHouse)go.GetComponent("MyHouse");
				
				if (args[0] == "all")
				{			
					myHouse._StoreID = 1;
					if (myHouse.mUI != null && myHouse.mUI.mPartMenu != null)
					{
						// Both flags are cleared so the part menu no longer treats store data as
						// loaded or loading after the ID changes.
						myHouse.mUI.mPartMenu.mStoreDataLoaded = false;
						myHouse.mUI.mPartMenu.mStoreDataLoading = false;
					}
					UiConsole.WriteLine("- my house menu set to all.");
					return;
				}
				else if (args[0] == "default")
				{
					myHouse._StoreID = 4;
					if (myHouse.mUI != null && myHouse.mUI.mPartMenu != null)
					{
						myHouse.mUI.mPartMenu.mStoreDataLoaded = false;
						myHouse.mUI.mPartMenu.mStoreDataLoading = false;
					}
					UiConsole.WriteLine("- my house menu set to default.");
					return;		
				}
				else if (args[0] == "reset")
				{
					HouseData.ResetData();
					UiConsole.WriteLine("- my house data reset.");
					return;
				}
			}
			
			UiConsole.WriteLine("- House failed.");
		}
	}

}
