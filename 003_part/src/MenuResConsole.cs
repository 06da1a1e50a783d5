/*
 * Registers a console command at startup that sets the loader's force-unlock flag and prints a
 * confirmation line.
 */
using UnityEngine;

public class MenuResConsole : MonoBehaviour {
	
	void Start() {
		UiConsole.AddCommand(new MenuUnlock());
	}
	
	class MenuUnlock : UiConsole.Command {
		public MenuUnlock():base("Unlock Menu") {
		}

		public override string Help() {
			return "Unlock Menu";
		}

		public override void Execute(string[] args) {
			CoBundleLoader._ForceUnlockAll = true;
			
			UiConsole.WriteLine("- Menu Res UnLocked.");
		}
	}
}
