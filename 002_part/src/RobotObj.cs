/*
 * Builds and drives a modular robot character out of separate part objects, one per part type,
 * each spawned from a variation in NS_Robot.part_info. Initialize picks the starting look from a
 * saved name, a passed list or a built-in preset. SetPart either swaps a mesh in place or queues a
 * re-spawn that LateUpdate carries out, and InstantiatePart parents the new part, copies the old
 * one's pose and animation state, and re-links dependent parts. Save and Load keep variation names
 * plus eye and mouth offsets in one comma-separated PlayerPrefs string, and every animation call
 * fans out to all spawned parts so they play in step.
 */
using UnityEngine;

[System.Serializable]
public class RobotObj : MonoBehaviour
{
	/// <summary>
	/// Preset row used by Initialize when no saved robot or list is given, and by Load as the
	/// fallback for any entry it cannot read.
	/// </summary>
	public int prop_start_variation = 0;
	/// <summary>
	/// Clip played looping after a robot is built by LoadDefaultRobot, Initialize or Load.
	/// </summary>
	public string prop_start_anim = "Idle";
	/// <summary>
	/// Looping base clip set on layer -2 of a part spawned with no predecessor; when empty, that
	/// setup is skipped and key "1" only stops animation.
	/// </summary>
	public string prop_default_anim = "Idle";
	/// <summary>
	/// Optional looping clip set on layer -1, one above the default clip, on a part spawned with no
	/// predecessor; empty skips it.
	/// </summary>
	public string prop_default_override_anim = "";
	/// <summary>
	/// When non-empty, Initialize loads this saved robot instead of a preset, though Load swaps the
	/// name for NS_App.user_id unless that id is "_DEFAULT".
	/// </summary>
	public string prop_start_robot = "";

	/// <summary>
	/// Each row gives one variation name per part type, and SetPartVariations maps column index
	/// straight to part type index, so column order must follow the part type order.
	/// </summary>
	public string[][] default_robot_part_list = new string[][]
	{
		new string[]{"Torso01", "Arms01", "Legs01", "Head01", "EyesSunGlasses", "MouthSmiley", "FootR01", "FootL01", "HandR01", "HandL01", "EarRAntSquiggle", "EarLAntSquiggle","HatFishing"},
	    new string[]{"Torso02", "Arms02", "Legs02", "Head02", "EyesAnnoyed", "MouthAnime", "FootR02", "FootL02", "HandR02", "HandL02", "EarRAntStraight", "EarLAntStraight","HatBalloonFlower"},
		new string[]{"Torso03", "Arms03", "Legs03", "Head03",  "EyesAnime", "MouthCat", "FootR03", "FootL03", "HandR03", "HandL03", "EarRHornMetal", "EarLHornMetal","HatTiara"},
		new string[]{"Torso04", "Arms04", "Legs04", "Head04",  "EyesSuave", "MouthAnimeMad", "FootR04", "FootL04", "HandR04", "HandL04", "EarRHose", "EarLHose","HatPlant"}
	};
	
	// DEBUGGING --------------------------------
	public static string input_default_anim = "1";		
	/// <summary>
	/// Run and walk keys only log a message in Update.
	/// </summary>
	public static string input_run_anim = "2";		
	public static string input_walk_anim = "3";		
	public static string input_dance_anim = "4";		
	
	/// <summary>
	/// Each part key advances that part type's variation by one, wrapping to 0 after the last
	/// prefab.
	/// </summary>
	public static string input_set_torso = "q";
	public static string input_set_arms = "w";
	public static string input_set_legs = "e";
	public static string input_set_head = "r";
	
	public static string input_set_footr = "t";
	public static string input_set_footl = "y";
	public static string input_set_handr = "u";
	public static string input_set_handl = "i";
	
	public static string input_set_eyes = "o";
	public static string input_set_mouth = "p";
	
	public static string input_set_earr = "a";
	public static string input_set_earl = "b";
	public static string input_set_hat= "c";
	
	/// <summary>
	/// Save and load use the fixed name "_TEST", which Save and Load replace with the user id when
	/// one is set.
	/// </summary>
	public static string input_save_robot = "s";
	public static string input_load_robot = "l";
	/// <summary>
	/// Steps through default_robot_part_list rows, wrapping after the last.
	/// </summary>
	public static string input_next_default_robot = "z";		

	/// <summary>
	/// Resync copies the torso's Idle time onto other parts; display logs each part's Idle time, or
	/// its difference from the torso as ERR.
	/// </summary>
	public static string input_resync_anim = "x";		
	public static string input_display_anim_time = "d";		
	
	/// <summary>
	/// Played in order after key 4; Update cross-fades to the next entry once the torso's current
	/// entry passes 90% of its length.
	/// </summary>
	public static string[] dance_anim_seq = new string[]	{
		"DanceIdle01", 
		"DanceIdle02", 
		"DanceAchyBreakyHeart", 
		"DanceAirGuitar",
		"DanceBoyBand01", 
		"DanceBoyBand02",
		"DanceBreakDance",
		"DanceCabbagePatch",
		"DanceCharleston01",
		"DanceCharleston02",
		"DanceChickenDance",
		"DanceCountryElvis",
		"DanceHeadBang01",
		"DanceJazzHands",
		"DanceMessUp01",
		"DanceMessUp02",
		"DanceMoonWalk",
		"DanceRunningMan",
		"DanceStumble01",
		"DanceStumble02"			
	};
	// DEBUGGING --------------------------------


	private Transform[] partObject = new Transform[NS_Robot.part_type_count];	
	/// <summary>
	/// Variation index shown per part type, or part_variation_invalid before the part exists;
	/// indexed like partObject.
	/// </summary>
	private int[] partVariation = new int[NS_Robot.part_type_count];
	
	/// <summary>
	/// A valid entry means SetPart could not swap the mesh in place and LateUpdate must spawn this
	/// variation for that part type.
	/// </summary>
	private int[] nextPartVariation = new int[NS_Robot.part_type_count];
	/// <summary>
	/// Part type whose select clip and sound wait for its postponed spawn; only one is held, so a
	/// later postponed selection replaces it.
	/// </summary>
	private int nextPartAnimateSelection = NS_Robot.part_type_none;
	
	private string lastAnimName = "";
	
	/// <summary>
	/// Index into dance_anim_seq; any value at or past its length means no dance sequence runs.
	/// </summary>
	private int currDanceMove;
	
	private int currDefaultRobot;

	/// <summary>
	/// Makes Initialize run only once, whether the first call comes from Start or from outside.
	/// </summary>
	private bool initialized;	
	
	void Start()
	{
		// A null list lets Initialize choose between prop_start_robot and the preset; if an
		// outside call already initialized the robot, this does nothing.
		Initialize( null );			
	}
	
	void Update()
	{
		if( NS_App.debug_robot_animation )
		{
			if( Input.GetKeyDown( input_default_anim ) )
			{			
				StopAnimation();
				if( prop_default_anim != "" )
				{
					PlayAnimation( prop_default_anim, WrapMode.Loop );						
				}
			}
			else if( Input.GetKeyDown( input_run_anim ) )
			{
				Debug.Log("NO RUN ANIMATION");			
			}			
			else if( Input.GetKeyDown( input_walk_anim ) )
			{
				Debug.Log("NO WALK ANIMATION");			
			}
			else if( Input.GetKeyDown( input_dance_anim ) )
			{
				// Resetting to 0 also re-enables the advance branch below on later frames.
				currDanceMove = 0;
				PlayAnimation( dance_anim_seq[currDanceMove], WrapMode.Once );											
			}
			else if( currDanceMove < dance_anim_seq.Length )
			{
				// Only the torso's state is checked; with no torso the state is null and the
				// sequence does not advance.
				AnimationState state = GetAnimationState( dance_anim_seq[currDanceMove] );
				// Advancing at 0.9 starts the cross-fade before the Once clip ends; for a 2 s clip
				// the next move begins blending at about 1.8 s.
				if( state != null && state.normalizedTime > 0.9f )
				{
					currDanceMove++;
					// After the last move currDanceMove equals the length, so this branch stops
					// running.
					if( currDanceMove < dance_anim_seq.Length )
					{
						CrossFadeAnimation( dance_anim_seq[currDanceMove], WrapMode.Once );											
					}
				}			
			}			
		}

		if( NS_App.debug_robot_parts )
		{
			int setPartType = NS_Robot.part_type_none;
			if( Input.GetKeyDown( input_set_torso ) )
			{
				setPartType = NS_Robot.part_type_torso;		
			}
			else if( Input.GetKeyDown( input_set_legs ) )
			{
				setPartType = NS_Robot.part_type_legs;		
			}
			else if( Input.GetKeyDown( input_set_arms ) )
			{
				setPartType = NS_Robot.part_type_arms;		
			}
			else if( Input.GetKeyDown( input_set_head ) )
			{
				setPartType = NS_Robot.part_type_head;		
			}
			else if( Input.GetKeyDown( input_set_footr ) )
			{
				setPartType = NS_Robot.part_type_footr;		
			}
			else if( Input.GetKeyDown( input_set_footl ) )
			{
				setPartType = NS_Robot.part_type_footl;		
			}
			else if( Input.GetKeyDown( input_set_handr ) )
			{
				setPartType = NS_Robot.part_type_handr;		
			}
			else if( Input.GetKeyDown( input_set_handl ) )
			{
				setPartType = NS_Robot.part_type_handl;		
			}
			else if( Input.GetKeyDown( input_set_eyes ) )
			{
				setPartType = NS_Robot.part_type_eyes;		
			}
			else if( Input.GetKeyDown( input_set_mouth ) )
			{
				setPartType = NS_Robot.part_type_mouth;		
			}
			else if( Input.GetKeyDown( input_set_earr ) )
			{
				setPartType = NS_Robot.part_type_earr;		
			}
			else if( Input.GetKeyDown( input_set_earl ) )
			{
				setPartType = NS_Robot.part_type_earl;		
			}
			else if( Input.GetKeyDown( input_set_hat ) )
			{
				setPartType = NS_Robot.part_type_hat;		
			}
			else if( Input.GetKeyDown( input_save_robot ) )
			{
				Save( "_TEST" );
			}
			else if( Input.GetKeyDown( input_load_robot ) )
			{
				Load( "_TEST" );
			}
			else if( Input.GetKeyDown( input_next_default_robot ) )
			{
				// Pre-increment then wrap: with 4 presets, index 3 becomes 4 and resets to 0.
				if( ++currDefaultRobot >= GetDefaultRobotCount() )
				{
					currDefaultRobot = 0;					
				}

				LoadDefaultRobot( currDefaultRobot );							
			}
			else if( Input.GetKeyDown( input_display_anim_time ) )
			{
				string text = "AnimTimes:";
				float torsoAnimTime = 0.0f;
				// Parts visited before the torso in partObject order compare against a torso time
				// of 0.
				foreach( var part in partObject )
				{
					if( part && part.animation.GetClipCount() > 0 )
					{
						if( part.name == NS_Robot.part_info[NS_Robot.part_type_torso].name )
						{
							// Reads the Idle state's time whatever clip is actually playing.
							torsoAnimTime = part.animation["Idle"].time;
							text += " " + torsoAnimTime.ToString();						
						}
						else
						{
							var animTime = part.animation["Idle"].time;
							if( animTime != torsoAnimTime )
							{
								text += " ERR=" + (animTime - torsoAnimTime).ToString();								
							}
							else
							{
								text += " " + animTime.ToString();															
							}
						}
					}						
				}
		
				Debug.Log( text );
			}	
			else if( Input.GetKeyDown( input_resync_anim ) )
			{
				float torsoAnimTime = 0.0f;					
				foreach( var part in partObject )
				{
					if( part && part.animation.GetClipCount() > 0 )
					{
						if( part.name == NS_Robot.part_info[NS_Robot.part_type_torso].name )
						{
							// Parts visited before the torso are set to time 0 rather than the
							// torso's time.
							torsoAnimTime = part.animation["Idle"].time;
						}
						else if( part.animation["Idle"].time != torsoAnimTime )
						{
							part.animation["Idle"].time = torsoAnimTime;
						}
					}						
				}					

				Debug.Log( "Anim times resync!" );
			}

			if( setPartType != NS_Robot.part_type_none )
			{			
				// With 3 prefab variations, a part at 2 goes to 3, fails the length check and
				// wraps to 0.
				int setPartVar = partVariation[setPartType] + 1;
				if( setPartVar < NS_Robot.part_info[setPartType].prefab_variations.Length )
				{
					SetPart( setPartType, setPartVar, true );
				}
				else
				{
					SetPart( setPartType, 0, true );												
				}
			}	
		}
	}

	void LateUpdate()
	{
		// Runs after every Update of the frame, so SetPart requests made this frame are spawned
		// together; Load also calls it directly to finish swaps at once.
		for( int index = 0; index < nextPartVariation.Length; ++index )
		{
			if( nextPartVariation[index] != NS_Robot.part_variation_invalid )
			{
				InstantiatePart( index, nextPartVariation[index] );			
				if( nextPartAnimateSelection == index )
				{
					// The selection effect runs only after the new object exists, so its clip
					// reaches the spawned part.
					AnimateSelection( index );				
					nextPartAnimateSelection = NS_Robot.part_type_none;
				}
				
				// Clearing the slot stops the same variation being spawned again next frame.
				nextPartVariation[index] = NS_Robot.part_variation_invalid;
			}	
		}
	}	
	
	public int GetDefaultRobotCount()
	{
		return default_robot_part_list.Length;
	}
	
	public void LoadDefaultRobot( int index )
	{
		// index must be a valid row; an out-of-range index throws IndexOutOfRangeException.
		SetPartVariations( default_robot_part_list[index] );
		
		// Plays on parts present now; parts whose swap was postponed are spawned later by
		// LateUpdate.
		PlayAnimation( prop_start_anim, WrapMode.Loop );									
	}
	
	public void Initialize( int[] partList )
	{
		if( !initialized )
		{
			initialized = true;
		
			// Needs a scene object named RobotAssets with a RobotPartsGlobal component, whose
			// InitializeParts runs before any part is spawned.
			var partAssetObj = GameObject.Find( "RobotAssets" );
			var partInitObject = (RobotPartsGlobal)partAssetObj.GetComponent( "RobotPartsGlobal" );
			partInitObject.InitializeParts();			
								
			currDanceMove = dance_anim_seq.Length;
						
			for( int i = 0; i < NS_Robot.part_type_count; ++i )
			{
				partObject[i] = null;
	
				// With partObject null, the first SetPart for each type spawns a new object rather
				// than swapping a mesh.
				partVariation[i] = NS_Robot.part_variation_invalid;
				nextPartVariation[i] = NS_Robot.part_variation_invalid;
			}

			// Priority: saved robot name, then the passed list, then the preset at
			// prop_start_variation.
			if( prop_start_robot != "" )
			{
				Load( prop_start_robot );
			}
			else if( partList != null )
			{
				SetPartVariations( partList );				
				
				PlayAnimation( prop_start_anim, WrapMode.Loop );									
			}						
			else
			{
				LoadDefaultRobot( prop_start_variation );			
			}
		}
	}
	
	public void SetEyePosition( float partPos )
	{
		// The explicit bool cast uses Unity's object test, which is also false for a destroyed
		// part.
		if( (bool)partObject[NS_Robot.part_type_eyes] )
		{
			Debug.Log( "SetEyePosition to: " + partPos.ToString() );						

			var attachBone = (AttachBone)partObject[NS_Robot.part_type_eyes].GetComponent( "AttachBone" );
			// Moves the eyes along their attach bone; with no eyes part the call does nothing.
			attachBone.vertical_offset = partPos;						
		}			
	}
	
	public void SetMouthPosition( float partPos )
	{
		if( (bool)partObject[NS_Robot.part_type_mouth] )
		{
			Debug.Log( "SetMouthPosition to: " + partPos.ToString() );				
					
			var attachBone = (AttachBone)partObject[NS_Robot.part_type_mouth].GetComponent( "AttachBone" );
			attachBone.vertical_offset = partPos;						
		}			
	}
	
	public float GetEyePosition()
	{
		// Returns 0 with no eyes part, which Save then stores as the offset.
		if( (bool)partObject[NS_Robot.part_type_eyes] )
		{
			var attachBone = (AttachBone)partObject[NS_Robot.part_type_eyes].GetComponent( "AttachBone" );
			return attachBone.vertical_offset;
		}

		return 0;			
	}
	
	public float GetMouthPosition()
	{
		if( (bool)partObject[NS_Robot.part_type_mouth] )
		{
			var attachBone = (AttachBone)partObject[NS_Robot.part_type_mouth].GetComponent( "AttachBone" );
			return attachBone.vertical_offset;			
		}

		return 0;			
	}

	/// <summary>
	/// With no object the part spawns now; the same variation returns early; otherwise SwapMesh
	/// changes it in place or, when it returns false, the spawn is queued for LateUpdate and the
	/// selection effect deferred.
	/// </summary>
	public void SetPart( int partType, int partVar, bool animateSelection )
	{
		Debug.Log(">>>>>>>>>>>>>>SetPart " + NS_Robot.part_info[partType].VariationPartName( partVar ));
	
		if( partObject[partType] )
		{
			// swap if already instantiated
			if( partVariation[partType] == partVar )
			{
				Debug.Log( "SetPart no change: " + partType.ToString() + " var: " + partVar.ToString() );				
				return;
			}
		
			if( NS_Robot.part_info[partType].SwapMesh( partObject[partType], partVar  ) )
			{
				partVariation[partType] = partVar;
				Debug.Log( "SetPart swapped: " + partType.ToString() + " var: " + partVar.ToString() );
			}
			else
			{			
				// partVariation keeps the old index until LateUpdate spawns, so a later request
				// for the old index returns early without cancelling this pending spawn.
				nextPartVariation[partType] = partVar;
				if( animateSelection )
				{
					nextPartAnimateSelection = partType;
				}
				Debug.Log( "SetPart postponed: " + partType.ToString() + " var: " + partVar.ToString() );
				return;
			}
		}
		else
		{
			InstantiatePart( partType, partVar );
		}			
		
		if( animateSelection )
		{
			AnimateSelection( partType );
		}
	}
	
	/// <summary>
	/// Cross-fades the part's select clip once on all parts and plays its sound, each only when
	/// set.
	/// </summary>
	private void AnimateSelection( int partType )
	{
		if( NS_Robot.part_info[partType].select_anim != "" )
		{
			CrossFadeAnimation( NS_Robot.part_info[partType].select_anim, WrapMode.Once );							
		}
		if( NS_Robot.part_info[partType].select_sfx )
		{			
			NS_Sound.PlayFX( NS_Robot.part_info[partType].select_sfx );
		}
	}
	
	private void InstantiatePart( int partType, int partVar )
	{		
		var partInfo = NS_Robot.part_info[partType];
		var spawnObject = ((Transform)partInfo.InstantiateVariation( partVar )).gameObject;
		if( spawnObject )
		{			
			// get old object so we can gather its posture to arrange new object
			Transform oldObject = partObject[partType];
					
			// The slot points at the new object from here on; oldObject keeps the previous one for
			// pose and animation copying.
			partObject[partType] = spawnObject.transform;
			partVariation[partType] = partVar;							
			
			if( oldObject )
			{
				// The _old suffix leaves partInfo.name on the new object alone, which the debug
				// torso-name checks rely on.
				oldObject.name = partInfo.name + "_old";
			}
			partObject[partType].name = partInfo.name;
			
			// transfer animation from old part
			if( (bool)partObject[partType].animation && partObject[partType].animation.GetClipCount() > 0 )
			{
				// Stops anything the prefab started before state is copied or set.
				partObject[partType].animation.Stop();				
			
				if( oldObject )
				{				
					// Copies layer, wrap mode, weight, time and enabled flag per clip name, so the
					// new part joins the others mid-clip.
					SyncAnimations( oldObject.animation, partObject[partType].animation );											
				}
				else
				{
					if( prop_default_anim != "" )
					{
						// Layers -2 and -1 sit below clips left on the default layer 0.
						partObject[partType].animation[prop_default_anim].wrapMode = WrapMode.Loop;
						partObject[partType].animation[prop_default_anim].layer = -2;						
					}
					if( prop_default_override_anim != "" )
					{
						partObject[partType].animation[prop_default_override_anim].wrapMode = WrapMode.Loop;
						partObject[partType].animation[prop_default_override_anim].layer = -1;						
					}
				}
			}
			
			// position new object based on old one
			if( oldObject && oldObject.parent )
			{
				partObject[partType].parent = oldObject.parent;						
				partObject[partType].localPosition = oldObject.localPosition;
				partObject[partType].localEulerAngles = oldObject.localEulerAngles;
				partObject[partType].localScale = oldObject.localScale;			
			}			
			else
			{			
				// An empty parent_bone attaches the part to the robot root; the shared disabled
				// flag records whether an attach point was found.
				if( partInfo.parent_bone == "" )
				{
					partObject[partType].parent = this.transform;
					NS_Robot.part_info[partType].disabled = false;					
				}			
				else
				{
					var parentObj = this.transform.Find( partInfo.parent_bone );
					if( parentObj )			
					{
						partObject[partType].parent = parentObj;
						NS_Robot.part_info[partType].disabled = false;
					}
					else
					{
						// The bone path was not found under the robot, so the part is marked
						// disabled and left without a bone parent.
						NS_Robot.part_info[partType].disabled = true;					
						Debug.Log( "Part type: " + NS_Robot.part_info[partType].name + "disabled!" ); 					
					}
				}
			
				// A fresh part starts at its parent's origin with no rotation and unit scale.
				partObject[partType].localPosition = new Vector3(0, 0, 0);
				partObject[partType].localEulerAngles = new Vector3(0, 0, 0);
				partObject[partType].localScale = new Vector3(1, 1, 1);			
			}
			
			// if new object is a limb, re'link all limbs that reference this new object as their parent
			// also next time a part is instantiated it will check to see if it needs to hook limbs to it
			for( var childIndex = partType+1; childIndex < NS_Robot.part_type_count; ++childIndex )
			{
				if( partObject[childIndex] != null )
				{
					if( NS_Robot.part_info[childIndex].parent_type == partType )
					{
						// The bone is found by path under the robot root, which now includes the
						// newly parented part.
						Transform parentObj = this.transform.Find( NS_Robot.part_info[childIndex].parent_bone );
							
						if( parentObj )			
						{
							// re'link limb preserving its posture
							var partPosition = new Vector3(0, 0, 0);
							var partEulerAngles = new Vector3(0, 0, 0);
							var partScale = new Vector3(1, 1, 1);												
						
							// A child that already had a parent keeps its local pose; a detached
							// one gets an identity pose.
							if( partObject[childIndex].parent )
							{
								partPosition = partObject[childIndex].localPosition;
								partEulerAngles = partObject[childIndex].localEulerAngles;
								partScale = partObject[childIndex].localScale;
							}
						
							partObject[childIndex].parent = parentObj;
							partObject[childIndex].localPosition = partPosition;
							partObject[childIndex].localEulerAngles = partEulerAngles;
							partObject[childIndex].localScale = partScale;				
							NS_Robot.part_info[childIndex].disabled = false;																	
						}
						else
						{
							// Detaches the child and marks it disabled when its bone is not found.
							partObject[childIndex].parent = null;
							NS_Robot.part_info[childIndex].disabled = true;					
							Debug.Log( "Part type: " + NS_Robot.part_info[childIndex].name + "disabled!" ); 					
						}
					}
				}			
			}
			
			if( oldObject )
			{
				// Unparenting first removes the old object from the hierarchy at once, since
				// Destroy takes effect only at the end of the frame.
				oldObject.parent = null;
				Destroy( oldObject.gameObject );
			}
		}
	}
	
	public int[] GetPartVariations()
	{
		// Returns the live array, so changes made by the caller alter this robot's recorded
		// variations.
		return partVariation;
	}

	public void SetPartVariations( string[] partNameList )
	{				
		// Sets only as many part types as names given; a name not found logs an error and falls
		// back to variation 0.
		for( var partType = 0; partType < partNameList.Length; ++partType )
		{
			int partVar = NS_Robot.part_info[partType].GetVariationFromName( partNameList[partType] );
			if( partVar == NS_Robot.part_variation_invalid )
			{
				Debug.LogError( "ERROR: SetPartVariations - part " + partNameList[partType] + " - NOT FOUND!" );				
				partVar = 0;
			}
			SetPart( partType, partVar, false );
		}		
	}

	public void SetPartVariations( int[] partList )
	{				
		for( var partType = 0; partType < partList.Length; ++partType )
		{
			// Values are used unchanged as variation indices.
			SetPart( partType, partList[partType], false );
		}
	}

	public void Save( string robotName )
	{
		// Any user id other than "_DEFAULT" replaces the given name, so each user has one saved
		// slot per format.
		if( NS_App.user_id != "_DEFAULT" )
		{
			robotName = NS_App.user_id;
		}
		
		Debug.Log( "Saving robot: " + robotName );
		int format = 2;
		
		// For name _TEST with format 2 the key is _TEST_Parts_2.
		var key = robotName + "_" + "Parts_" + format.ToString();
				
		// build string		
		var partString = "";
		var partName = "";	

		// Writes each part type's name followed by a comma, then the eye and mouth offsets, e.g.
		// Torso01,Arms01,...,HatFishing,0,0.
		for( var partType = 0; partType < NS_Robot.part_type_count; ++partType )
		{
			switch( format )
			{
			case 1:		// GENERATIONAL format: T1A2L1H2 - type - variation
				partString += partVariation[partType].ToString();
				break;
			case 2:		// PART_NAME format: Torso1Arms2Leg1Head2 - partname - variation	
				partName = NS_Robot.part_info[partType].VariationPartName( partVariation[partType] ); 			
				Debug.Log(">>>>>>>>>>>>>Save part " + partName);
				partString += partName;
				break;			
			}

			partString += ",";		
		}
		
		// save face adjustment
		partString += GetEyePosition().ToString( System.Globalization.CultureInfo.InvariantCulture );		
		partString += ",";		
		
		partString += GetMouthPosition().ToString( System.Globalization.CultureInfo.InvariantCulture );		
		
		Debug.Log( "Saved part list: " + partString );									

		// write string			
		PlayerPrefs.SetString( key, partString );
	}	
	
	public void Load( string robotName )
	{
		if( NS_App.user_id != "_DEFAULT" )
		{
			robotName = NS_App.user_id;
		}
		
		Debug.Log( "Loading robot: " + robotName );			
		int format = 2;
		
		var key = robotName + "_" + "Parts_" + format.ToString();
		
		// read string						
		var partString = PlayerPrefs.GetString( key );
		
		// A missing key yields an empty string, which splits into one empty entry; types past the
		// list length use the preset fallback below.
		var partStringList = partString.Split(","[0]);
		
		var scale = 1.0f;
		// Saved offsets are used as stored in BuilderScene and multiplied by 50 in any other
		// level.
		if( Application.loadedLevelName != "BuilderScene" )
		{
			scale = 50.0f;
		}
		
		Debug.Log( "Loaded part list: " + partString );															
		Debug.Log( "Loaded part list count: " + partStringList.Length.ToString() );															
		
		for( var k = 0; k < NS_Robot.part_type_count; ++k )
		{
			int partVar = NS_Robot.part_variation_invalid;
			
			if( k < partStringList.Length )
			{
				switch( format )
				{
				case 1:		// GENERATIONAL format: T1A2L1H2 - type - variation
					try 
					{
						partVar = System.Convert.ToInt32( partStringList[k] );
					} 
					catch( System.Exception )
					{
					
					}					
					break;
				case 2:		// PART_NAME format: Torso1Arms2Leg1Head2 - partname - variation							
					partVar = NS_Robot.part_info[k].GetVariationFromName( partStringList[k] );
					break;			
				}
			}
	
			if( partVar == NS_Robot.part_variation_invalid )
			{
				// Unreadable or missing entries take the name from the preset row at
				// prop_start_variation.
				partVar = NS_Robot.part_info[k].GetVariationFromName( default_robot_part_list[prop_start_variation][k] );
			}

			SetPart( k, partVar, false );		
		}
		
		// Runs postponed swaps now so the offsets below reach the final eyes and mouth parts.
		LateUpdate();
		
		// Keeps the current offset when the saved field is missing or does not parse.
		var part_offset = GetEyePosition();
		if( NS_Robot.part_type_count < partStringList.Length )
		{
			try 
			{
				// With N part types, entry N holds the eye offset and entry N+1 the mouth offset.
				part_offset = System.Convert.ToSingle( partStringList[NS_Robot.part_type_count], System.Globalization.CultureInfo.InvariantCulture );
			} 
			catch( System.Exception )
			{
			
			}					
		}
		// The scale applies to the fallback too: a current offset of 0.2 becomes 10 outside
		// BuilderScene.
		SetEyePosition( part_offset * scale );						
		
		part_offset = GetMouthPosition();
		if( NS_Robot.part_type_count + 1 < partStringList.Length )
		{
			try 
			{
				part_offset = System.Convert.ToSingle( partStringList[NS_Robot.part_type_count+1], System.Globalization.CultureInfo.InvariantCulture );
			} 
			catch( System.Exception )
			{
			
			}					
		}		
		SetMouthPosition( part_offset * scale );						
		
		PlayAnimation( prop_start_anim, WrapMode.Loop );			
	}

	public bool IsAnimating()
	{
		foreach( var part in partObject )
		{
			// True as soon as any spawned part has any clip playing.
			if( part && part.animation != null && part.animation.isPlaying )
			{
				return true;
			}
		}
		
		return false;		
	}

	public bool IsAnimationPlaying( string animName )
	{
		foreach( var part in partObject )
		{
			// True if any part plays the named clip, even when others do not.
			if( part && part.animation != null && part.animation.IsPlaying( animName ) )
			{
				return true;
			}
		}
		
		return false;		
	}

	public string GetLastAnimation()
	{
		return lastAnimName;
	}

	public AnimationState GetAnimationState( string animName )
	{
		// The torso's state stands in for all parts; returns null with no torso, or when the torso
		// lacks the clip.
		if( partObject[NS_Robot.part_type_torso] )
		{
			return partObject[NS_Robot.part_type_torso].animation[animName];		
		}
		
		return null;
	}
	
	public void SyncAnimations( Animation srcAnim, Animation destAnim )
	{			
		// States are matched by clip name; clips missing on the destination are only logged.
		foreach( AnimationState a in srcAnim )
		{
			var state = destAnim[a.name];
			if( state != null )
			{
				Debug.Log( "Sync Anim: " + a.name + " en: " + a.enabled + " wt: " + a.weight + " tm: " + a.time );															
				state.layer = a.layer;
				state.wrapMode = a.wrapMode;							
				state.weight = a.weight;			
				state.time = a.time;							
				state.enabled = a.enabled;			
			}
			else
			{
				Debug.Log( "Can't Sync Anim: " + a.name + " en: " + a.enabled + " wt: " + a.weight + " tm: " + a.time );															
			}
		}						
	}
	
	public void PlayAnimation( string animName, WrapMode animWrap )
	{
		// Recorded even when no part has clips to play.
		lastAnimName = animName;
	
		foreach( var part in partObject )
		{
			// Parts with no clips are skipped; animName must exist on every other part, since its
			// state is indexed directly.
			if( part && part.animation.GetClipCount() > 0 )
			{ 
				part.animation[animName].wrapMode = animWrap;		
				part.animation.Play( animName );
			}
		}		
	}

	public void CrossFadeAnimation( string animName, WrapMode animWrap )
	{
		lastAnimName = animName;
	
		foreach( var part in partObject )
		{
			if( part && part.animation.GetClipCount() > 0 )
			{ 
				part.animation[animName].wrapMode = animWrap;		
				// CrossFade blends from current clips over Unity's default fade length instead of
				// cutting.
				part.animation.CrossFade( animName );
			}
		}		
	}

	public void CrossFadeQueuedAnimation( string animName, WrapMode animWrap )
	{
		lastAnimName = animName;
	
		foreach( var part in partObject )
		{
			if( part && part.animation.GetClipCount() > 0 )
			{ 
				part.animation[animName].wrapMode = animWrap;		
				// CrossFadeQueued starts the clip only after the clips currently playing finish.
				part.animation.CrossFadeQueued( animName );
			}
		}		
	}
	
	public void StopAnimation()
	{
		foreach( var part in partObject )
		{
			if( part && part.animation != null )
			{
				// Stops every clip on every spawned part, including layered default clips.
				part.animation.Stop();
			}
		}		
	}
}
