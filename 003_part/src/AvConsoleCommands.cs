using UnityEngine;

/// <summary>
/// Handles Avatar related console commands.
/// </summary>
public class AvConsoleCommands : MonoBehaviour
{
	/// <summary>
	/// Initialization
	/// </summary>
	void Start ()
	{
		// Add commands with UiConsole
		UiConsole.AddCommand (new TeleportAvatarToNPC ());
		// Each command object carries its own name through its base constructor, so the order of
		// registration carries no meaning here.
		UiConsole.AddCommand (new TeleportAvatarToObject ());
		UiConsole.AddCommand (new TeleportAvatarToPosition ());
		UiConsole.AddCommand (new GetAvatarPosition ());
		UiConsole.AddCommand (new SaveAvatarData ());
		UiConsole.AddCommand (new ClearAvatarParts ());
	}
	
	/// <summary>
	/// Tries to teleport the avatar to the named NPC. Arg should be the name of the NPC. Teleport command may fail
	/// if the NPC is not currently spawned.
	/// </summary>
	private class TeleportAvatarToNPC:UiConsole.Command
	{
		public TeleportAvatarToNPC():base("Teleport Avatar To NPC")
		{
		}
		
		// Returns a string describing the command's syntax.
		public override string Help()
		{
			return "Teleport Avatar To NPC <npc object name>";
		}
		
		// Execute the command.
		public override void Execute(string[] args)
		{
			// Check argument.
			if (args != null)
			{
				// Only args[0] is read; any further arguments are ignored.
				if (args.Length > 0)
				{
					// Check for avatar data.
					if (AvAvatar.pObject != null)
					{
						// Find NPC
						GameObject objNPC = NPCManager.FindNPC (args [0]);
						
						// A null result means no NPC with that name was found, for example one
						// that is not currently spawned.
						if (objNPC != null)
						{
							// Teleport avatar to NPC.
							if (AvAvatar.TeleportToNPC (objNPC, true))
							{
								// Reports where the avatar actually ended up, which is not the
								// NPC's own position.
								UiConsole.WriteLine ("Avatar teleported to " + AvAvatar.GetPosition ().ToString ());
							}
							else
							{
								UiConsole.WriteLine ("ERROR: Can't find valid position near " + args [0]);
							}
						}
						else
						{
							UiConsole.WriteLine ("ERROR: Can't find " + args [0]);
						}
					}
					else
					{
						UiConsole.WriteLine ("ERROR: Avatar not found");
					}
				}
				else
				{
					UiConsole.WriteLine ("ERROR: NPC name arg is missing");
				}
			}
			else
			{
				UiConsole.WriteLine ("ERROR: No agruments");
			}
		}
	}
	
	/// <summary>
	/// Tries to teleport the avatar near the given object. Args should be the name of the object followed by an
	/// optional distance, which defaults to zero.
	/// </summary>
	private class TeleportAvatarToObject:UiConsole.Command
	{
		public TeleportAvatarToObject():base("Teleport Avatar To Object")
		{
		}
		
		// Returns a string describing the command's syntax.
		public override string Help()
		{
			return "Teleport Avatar To Object <object name> [<distance>]";
		}
		
		// Execute the command.
		public override void Execute(string[] args)
		{
			// Check argument.
			if (args != null)
			{
				if (args.Length > 0)
				{
					// Check for avatar data.
					if (AvAvatar.pObject != null)
					{
						// Grab object
						GameObject obj = GameObject.Find (args [0]);
						
						// Check for object.
						if (obj != null)
						{
							// Get distance.
							float fDistance = 0.0f;
							
							// The distance is optional. Text that does not parse falls back to
							// 0.0f, so "abc" teleports at zero distance instead of reporting an
							// error.
							if (args.Length > 1)
							{
							 	fDistance = UtStringUtil.ParseForNumber<float> (args [1], 0.0f);
							}

							// Find valid position, if any.
							Vector3 vCandidatePos = Vector3.zero;

							// vCandidatePos is used only when this returns true; the zero start
							// value just satisfies the ref parameter.
							if (UtUtilities.FindPosNextToObject (ref vCandidatePos, obj, fDistance))
							{
								// Teleport avatar to position.
								AvAvatar.TeleportTo (vCandidatePos);
								// Must follow TeleportTo so the facing is computed from the new
								// position.
								AvAvatar.pObject.transform.LookAt (obj.transform);

								UiConsole.WriteLine ("Avatar teleported to " + vCandidatePos.ToString ());
							}
							else
							{
								UiConsole.WriteLine ("ERROR: Can't find valid position near " + args [0]);
							}
						}
						else
						{
							UiConsole.WriteLine ("ERROR: Can't find " + args [0]);
						}
					}
					else
					{
						UiConsole.WriteLine ("ERROR: Avatar not found");
					}
				}
				else
				{
					UiConsole.WriteLine ("ERROR: No agruments");
				}
			}
			else
			{
				UiConsole.WriteLine ("ERROR: No agruments");
			}
		}
	}

	/// <summary>
	/// Tries to teleport the avatar the given position. Arg should be <x>,<y>,<z> e.g. 100,0,100 (no spaces).
	/// </summary>
	private class TeleportAvatarToPosition:UiConsole.Command
	{
		public TeleportAvatarToPosition():base("Teleport Avatar To Position")
		{
		}
		
		// Returns a string describing the command's syntax.
		public override string Help()
		{
			return "Teleport Avatar To Position <float>,<float>,<float>";
		}
		
		// Execute the command.
		public override void Execute(string[] args)
		{
			// Check argument.
			if (args != null)
			{
				if (args.Length > 0)
				{
					// Check for avatar data.
					if (AvAvatar.pObject != null)
					{
						// Split string into three floats.
						string[] strFloats = args [0].Split (',');
						
						// Exactly three parts are required, so "1,2" and "1,2,3,4" are both
						// rejected. A part that fails to parse becomes 0, e.g. "10,abc,5" gives
						// (10, 0, 5).
						if (strFloats.Length == 3)
						{
							// Grab values.
							Vector3 vCandidatePos = new Vector3 (UtStringUtil.ParseForNumber<float> (strFloats [0], 0.0f),
							                                    UtStringUtil.ParseForNumber<float> (strFloats [1], 0.0f),
							                                    UtStringUtil.ParseForNumber<float> (strFloats [2], 0.0f));
							
							// Teleport avatar to position.
							AvAvatar.TeleportTo (vCandidatePos);
							
							UiConsole.WriteLine ("Avatar teleported to " + vCandidatePos.ToString ());
						}
						else
						{
							UiConsole.WriteLine ("ERROR: Position must be defined as <float>,<float>,<float> with no spaces");
						}
					}
					else
					{
						UiConsole.WriteLine ("ERROR: Avatar not found");
					}
				}
				else
				{
					UiConsole.WriteLine ("ERROR: No agruments");
				}
			}
			else
			{
				UiConsole.WriteLine ("ERROR: No agruments");
			}
		}
	}
	
	/// <summary>
	/// Gets the position of the avatar.
	/// </summary>
	private class GetAvatarPosition:UiConsole.Command
	{
		public GetAvatarPosition():base("Get Avatar Position")
		{
		}
		
		// Execute the command.
		public override void Execute(string[] args)
		{
			// Check for avatar data.
			if (AvAvatar.pObject != null)
			{
				// This command takes no arguments; anything passed is ignored.
				UiConsole.WriteLine ("Avatar position " + AvAvatar.GetPosition ().ToString ());
			}
			else
			{
				UiConsole.WriteLine ("ERROR: Avatar not found");
			}
		}
	}

	/// <summary>
	/// Clears the avatar parts in memory.
	/// </summary>
	private class ClearAvatarParts:UiConsole.Command
	{
		public ClearAvatarParts():base("Clear Avatar Parts")
		{
		}
		
		// Execute the command.
		public override void Execute(string[] args)
		{
			// Needs no avatar object, so it runs even when the avatar is not found.
			AvatarData.Clear();
			UiConsole.WriteLine ("Avatar parts cleared");
		}
	}

	/// <summary>
	/// Requests to save the avatar data to persistance. 
	/// </summary>
	/// <remarks>
	/// This is an asynchronous call.
	/// </remarks>
	private class SaveAvatarData:UiConsole.Command
	{
		public SaveAvatarData():base("Save Avatar Data")
		{
		}
		
		// Execute the command.
		public override void Execute(string[] args)
		{
			AvatarData.Save();
			// The message confirms only that the request was made. It does not confirm that the
			// save finished.
			UiConsole.WriteLine ("Save avatar data request posted.");
		}
	}
}
