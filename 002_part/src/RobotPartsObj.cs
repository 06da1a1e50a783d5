/*
 * Drives a part-selection display. For each robot part type it builds a holder transform placed
 * from screen-space layout values, shows the chosen variation under it, and keeps it placed, shown
 * or hidden, and spinning every frame. Start must run first: it finds the cameras and robot
 * scripts, initializes the global part data, builds per-type display overrides, picks starting
 * variations, creates the holders and fills them through SetPart. The Increment and Decrement
 * methods step a type's variation through the enabled ones and call SetPart, which swaps the mesh
 * in place or replaces the instance. The eye and mouth methods forward range-checked offsets to
 * the robot's script. The part_variation array is the state shared by selection, SetPart,
 * SelectPart and Update's override lookup.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class RobotPartsObj : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Variation index given to every part type in Start when variations are not taken from the
    /// robot script, either because prop_start_from_robot is false or because there is no robot
    /// script.
    /// </summary>
    public int prop_start_variation = 1;
    public bool prop_start_from_robot = true;

    /// <summary>
    /// Step and limit for eye offsets. The limit is checked before stepping, so the value can end
    /// one step past it: with a max of 0.1, 0.095 + 0.01 = 0.105.
    /// </summary>
    public float prop_eye_increment = 0.01f;
    public float prop_eye_max_offset = 0.1f;
    /// <summary>
    /// Mouth step and limit, checked the same way as the eye values.
    /// </summary>
    public float prop_mouth_increment = 0.01f;
    public float prop_mouth_max_offset = 0.06f;
    /// <summary>
    /// Degrees per second about world Y for types whose part_spin entry is true. Update scales it
    /// by Time.deltaTime, so 50 at 60 frames per second turns about 0.83 degrees a frame.
    /// </summary>
    public int prop_part_rotation_speed = 50;

    /// <summary>
    /// Reference screen size in which part_position is authored. GetWorldPosition scales x and y by
    /// the ratio of the actual screen size to these values.
    /// </summary>
    public float prop_native_width = 800f;
    public float prop_native_height = 600f;

    /// <summary>
    /// This and the next two arrays are indexed by part type and hold 13 entries each; Start and
    /// Update index them for every type below NS_Robot.part_type_count. An empty animation name
    /// makes SetPart skip the Play call.
    /// </summary>
    public string[] part_display_anim = new string[]{"Display", "Display", "Display", "Display", string.Empty, string.Empty, "Display", "Display", "Display", "Display", string.Empty, string.Empty, string.Empty};
    /// <summary>
    /// Bone path written into an AttachBone component's attach_to_bone on a new instance; an empty
    /// entry leaves the component untouched.
    /// </summary>
    public string[] part_display_bone = new string[]{string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "Foot01_R/Foot02_R/Ball_R", "Foot01_L/Foot02_L/Ball_L", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty};
    /// <summary>
    /// True makes Update rotate the holder every frame; false lets a display override's rotation be
    /// applied instead.
    /// </summary>
    public bool[] part_spin = new bool[]{true, true, true, true, false, false, true, true, true, true, false, false, true};
    /// <summary>
    /// -1 means the type has no display override. Other values index partVariationOverride, which
    /// Start fills in ascending type order, so 0, 1 and 2 must match the order in which the non -1
    /// types are pushed.
    /// </summary>
    private int[] partVariationOverrideIdx = new int[]{-1, -1, -1, -1, -1, -1, -1, -1, -1, -1, 0, 1, 2};
    /// <summary>
    /// Per-type lists of prefab names allowed during selection. A null array, or a type at or
    /// beyond its length, makes IsVariationEnabled return false for every variation of that type.
    /// </summary>
    public NameList[] part_variations_enabled;
    /// <summary>
    /// Inspector arrays indexed by part type. Start uses part_scale as a uniform scale and
    /// part_rotation as Euler angles for each holder; part_position holds native-resolution screen
    /// coordinates.
    /// </summary>
    public float[] part_scale;
    public Vector3[] part_rotation;
    public Vector3[] part_position;
    /// <summary>
    /// Copied into NS_Robot.part_info by index at the end of Start, so entry i goes to part type i.
    /// </summary>
    public AudioClip[] part_select_sfx;
    /// <summary>
    /// Current variation index per part type. Start may replace it with the array returned by the
    /// robot script's GetPartVariations.
    /// </summary>
    public Array part_variation = new Array(NS_Robot.part_type_count);
    /// <summary>
    /// Per-type holder transforms created in Start; the displayed instance is their child named
    /// partInst, which SetPart looks up.
    /// </summary>
    private Array partView = new Array(NS_Robot.part_type_count);
    /// <summary>
    /// One PartVariationDisplayOverride array per type that has an override index, in the order
    /// Start pushes them. Start clears it first so its indexes begin at 0.
    /// </summary>
    private Array partVariationOverride = new Array();
    private object mainCamera;
    private object accCamera;
    private object robotObjScript;
    private object accCameraScript;

    /// <summary>
    /// Maps the variation index to its prefab's name through NS_Robot.part_info and does an exact
    /// string match against that type's enabled names. Example: if variation 2 of type 0 is a
    /// prefab named A and type 0's names are {B, A}, the loop matches at i = 1 and returns true.
    /// partVariation must be a valid index into the type's prefab_variations.
    /// </summary>
    public bool IsVariationEnabled(object partType, object partVariation)
    {
        if (!RuntimeServices.EqualityOperator(part_variations_enabled, null) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", partType, ((System.Array) part_variations_enabled).Length)))
        {
            RobotPart[] partInfo = NS_Robot.part_info;
            Transform[] prefabVariations = partInfo[RuntimeServices.NormalizeArrayIndex(partInfo, RuntimeServices.UnboxInt32(partType))].prefab_variations;
            string variationName = prefabVariations[RuntimeServices.NormalizeArrayIndex(prefabVariations, RuntimeServices.UnboxInt32(partVariation))].name;
            int i = 0;
            NameList[] enabledLists = part_variations_enabled;
            string[] enabledNames = enabledLists[RuntimeServices.NormalizeArrayIndex(enabledLists, RuntimeServices.UnboxInt32(partType))].names;
           
            // Linear search; an empty names list falls through to false.
            for (int count = ((System.Array) enabledNames).Length; i < count; i++)
            {
                if (enabledNames[i] == variationName)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Steps the type's variation forward, wrapping around, until an enabled one is found, then
    /// shows it with SetPart. With 4 variations, a start of 2 and only variation 0 enabled: 2 → 3
    /// (skipped) → 0, then SetPart(type, 0). If nothing is enabled, the loop ends after one full
    /// lap with the index back at its start, and the display does not change.
    /// </summary>
    public void IncrementPart(object partType)
    {
        // Remembered so the loop stops after one lap instead of running forever when no variation
        // is enabled.
        object startVariation = this.part_variation[RuntimeServices.UnboxInt32(partType)];
        while (true)
        {
            RobotPart[] partInfo = NS_Robot.part_info;
            // Wraps from the last index, VariationCount() - 1, back to 0.
            if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", this.part_variation[RuntimeServices.UnboxInt32(partType)], partInfo[RuntimeServices.NormalizeArrayIndex(partInfo, RuntimeServices.UnboxInt32(partType))].VariationCount() - 1)))
            {
                this.part_variation[RuntimeServices.UnboxInt32(partType)] = RuntimeServices.InvokeBinaryOperator("op_Addition", this.part_variation[RuntimeServices.UnboxInt32(partType)], 1);
            }
            else
            {
                this.part_variation[RuntimeServices.UnboxInt32(partType)] = 0;
            }
            Debug.Log("IncrementPart -- iteration variation: " + this.part_variation[RuntimeServices.UnboxInt32(partType)].ToString());
            // The enabled check comes before the lap check. So when the lap comes back to the
            // starting variation and that variation is enabled, SetPart is called for it again.
            if (this.IsVariationEnabled(partType, this.part_variation[RuntimeServices.UnboxInt32(partType)]))
            {
                Debug.Log(string.Concat(new string[]
                {
                    "IncrementPart -- type: ",
                    partType.ToString(),
                    " variation: ",
                    this.part_variation[RuntimeServices.UnboxInt32(partType)].ToString()
                }));
                this.SetPart(partType, this.part_variation[RuntimeServices.UnboxInt32(partType)]);
                break;
            }
            if (RuntimeServices.EqualityOperator(this.part_variation[RuntimeServices.UnboxInt32(partType)], startVariation))
            {
                break;
            }
        }
        return;
    }

    /// <summary>
    /// Mirror of IncrementPart that walks backwards: from 0 it wraps to VariationCount() - 1, so
    /// with 4 variations 0 → 3. It stops at the first enabled variation and calls SetPart, or after
    /// a full lap back at the start.
    /// </summary>
    public void DecrementPart(object partType)
    {
        object startVariation = this.part_variation[RuntimeServices.UnboxInt32(partType)];
        while (true)
        {
            if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", this.part_variation[RuntimeServices.UnboxInt32(partType)], 0)))
            {
                this.part_variation[RuntimeServices.UnboxInt32(partType)] = RuntimeServices.InvokeBinaryOperator("op_Subtraction", this.part_variation[RuntimeServices.UnboxInt32(partType)], 1);
            }
            else
            {
                int index = RuntimeServices.UnboxInt32(partType);
                RobotPart[] partInfo = NS_Robot.part_info;
                this.part_variation[index] = partInfo[RuntimeServices.NormalizeArrayIndex(partInfo, RuntimeServices.UnboxInt32(partType))].VariationCount() - 1;
            }
            Debug.Log("DecrementPart -- iteration variation: " + this.part_variation[RuntimeServices.UnboxInt32(partType)].ToString());
            if (this.IsVariationEnabled(partType, this.part_variation[RuntimeServices.UnboxInt32(partType)]))
            {
                Debug.Log(string.Concat(new string[]
                {
                    "DecrementPart -- type: ",
                    partType.ToString(),
                    " variation: ",
                    this.part_variation[RuntimeServices.UnboxInt32(partType)].ToString()
                }));
                this.SetPart(partType, this.part_variation[RuntimeServices.UnboxInt32(partType)]);
                break;
            }
            if (RuntimeServices.EqualityOperator(this.part_variation[RuntimeServices.UnboxInt32(partType)], startVariation))
            {
                break;
            }
        }
        return;
    }

    /// <summary>
    /// Reads the robot script's current eye offset and raises it by prop_eye_increment only while
    /// it is below prop_eye_max_offset. The calls are late-bound by name, so the robot script must
    /// expose GetEyePosition and SetEyePosition.
    /// </summary>
    public void IncrementEyePosition()
    {
        object obj = UnityRuntimeServices.Invoke(robotObjScript, "GetEyePosition", new object[]{}, typeof(MonoBehaviour));
        if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", obj, prop_eye_max_offset)))
        {
            UnityRuntimeServices.Invoke(robotObjScript, "SetEyePosition", new object[]{RuntimeServices.InvokeBinaryOperator("op_Addition", obj, prop_eye_increment)}, typeof(MonoBehaviour));
        }
    }

    /// <summary>
    /// The lower bound is the negated maximum, giving a range of about ±prop_eye_max_offset.
    /// </summary>
    public void DecrementEyePosition()
    {
        object obj = UnityRuntimeServices.Invoke(robotObjScript, "GetEyePosition", new object[]{}, typeof(MonoBehaviour));
        if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", obj, prop_eye_max_offset * -1)))
        {
            UnityRuntimeServices.Invoke(robotObjScript, "SetEyePosition", new object[]{RuntimeServices.InvokeBinaryOperator("op_Subtraction", obj, prop_eye_increment)}, typeof(MonoBehaviour));
        }
    }

    /// <summary>
    /// Passes the value straight through, without the range check the step methods apply.
    /// </summary>
    public void SetEyePosition(object partPos)
    {
        UnityRuntimeServices.Invoke(robotObjScript, "SetEyePosition", new object[]{partPos}, typeof(MonoBehaviour));
    }

    /// <summary>
    /// Same scheme as the eye steps, using the mouth increment and limit.
    /// </summary>
    public void IncrementMouthPosition()
    {
        object obj = UnityRuntimeServices.Invoke(robotObjScript, "GetMouthPosition", new object[]{}, typeof(MonoBehaviour));
        if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", obj, prop_mouth_max_offset)))
        {
            UnityRuntimeServices.Invoke(robotObjScript, "SetMouthPosition", new object[]{RuntimeServices.InvokeBinaryOperator("op_Addition", obj, prop_mouth_increment)}, typeof(MonoBehaviour));
        }
    }

    /// <summary>
    /// Lower bound is -prop_mouth_max_offset, as with the eye.
    /// </summary>
    public void DecrementMouthPosition()
    {
        object obj = UnityRuntimeServices.Invoke(robotObjScript, "GetMouthPosition", new object[]{}, typeof(MonoBehaviour));
        if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", obj, prop_mouth_max_offset * -1)))
        {
            UnityRuntimeServices.Invoke(robotObjScript, "SetMouthPosition", new object[]{RuntimeServices.InvokeBinaryOperator("op_Subtraction", obj, prop_mouth_increment)}, typeof(MonoBehaviour));
        }
    }

    public void SetMouthPosition(object partPos)
    {
        UnityRuntimeServices.Invoke(robotObjScript, "SetMouthPosition", new object[]{partPos}, typeof(MonoBehaviour));
    }

    /// <summary>
    /// Asks the robot script to set this type to the currently selected variation; the third
    /// argument is passed as true.
    /// </summary>
    public void SelectPart(object partType)
    {
        UnityRuntimeServices.Invoke(robotObjScript, "SetPart", new object[]{partType, this.part_variation[RuntimeServices.UnboxInt32(partType)], true}, typeof(MonoBehaviour));
    }

    /// <summary>
    /// Depth-first: sets the layer on obj, then recurses into each child transform, so the whole
    /// hierarchy below obj ends up on newLayer.
    /// </summary>
    public void SetLayerRecursively(GameObject obj, int newLayer)
    {
        obj.layer = newLayer;
        Transform child = null;
        System.Collections.IEnumerator enumerator;
        
        for (enumerator = UnityRuntimeServices.GetEnumerator(obj.transform); enumerator.MoveNext(); UnityRuntimeServices.Update(enumerator, child))
        {
            child = (Transform)RuntimeServices.Coerce(enumerator.Current, typeof(Transform));
            this.SetLayerRecursively(child.gameObject, newLayer);
        }
    }

    /// <summary>
    /// Shows variation partVariation in the type's holder. If a partInst child exists, SwapMesh is
    /// tried on it first, and on success that instance is kept. Otherwise the old instance is
    /// removed and a fresh one is instantiated, configured and parented under the holder. It is
    /// named partInst so the next call finds it.
    /// </summary>
    public void SetPart(object partType, object partVariation)
    {
        // Find looks only at direct children of the holder; when no child is found, the method
        // goes straight to instantiation.
        Transform partInst = (Transform)RuntimeServices.Coerce(UnityRuntimeServices.Invoke(this.partView[RuntimeServices.UnboxInt32(partType)], "Find", new object[]{"partInst"}, typeof(MonoBehaviour)), typeof(Transform));
        if (partInst)
        {
            // For the head type, mesh_swap_enabled is switched on just before this SwapMesh call
            // and switched off again when the swap succeeds.
            if (RuntimeServices.EqualityOperator(partType, NS_Robot.part_type_head))
            {
                RobotPart[] headInfo = NS_Robot.part_info;
                headInfo[RuntimeServices.NormalizeArrayIndex(headInfo, RuntimeServices.UnboxInt32(partType))].mesh_swap_enabled = true;
            }
            RobotPart[] partInfo = NS_Robot.part_info;
            if (partInfo[RuntimeServices.NormalizeArrayIndex(partInfo, RuntimeServices.UnboxInt32(partType))].SwapMesh(partInst, partVariation))
            {
                if (RuntimeServices.EqualityOperator(partType, NS_Robot.part_type_head))
                {
                    RobotPart[] headInfoAfterSwap = NS_Robot.part_info;
                    headInfoAfterSwap[RuntimeServices.NormalizeArrayIndex(headInfoAfterSwap, RuntimeServices.UnboxInt32(partType))].mesh_swap_enabled = false;
                }
                return;
            }
            // Destroy takes effect at the end of the frame, so the instance is detached first.
            // Otherwise a Find for partInst later in the same frame could still return the old
            // object.
            partInst.parent = null;
            UnityEngine.Object.Destroy(partInst.gameObject);
        }
        RobotPart[] variationInfo = NS_Robot.part_info;
        // A false result, such as null, leaves the holder empty.
        object obj = variationInfo[RuntimeServices.NormalizeArrayIndex(variationInfo, RuntimeServices.UnboxInt32(partType))].InstantiateVariation(RuntimeServices.UnboxInt32(partVariation));
        if (RuntimeServices.ToBool(obj))
        {
            // Plays the display clip only when the instance's animation has clips and the type has
            // a non-empty clip name.
            if (RuntimeServices.ToBool(RuntimeServices.Invoke(RuntimeServices.GetProperty(obj, "animation"), "GetClipCount", new object[0])))
            {
                if (this.part_display_anim[RuntimeServices.NormalizeArrayIndex(this.part_display_anim, RuntimeServices.UnboxInt32(partType))] != string.Empty)
                {
                    object animation = RuntimeServices.GetProperty(obj, "animation");
                    object[] args = new object[1];
                    args[0] = this.part_display_anim[RuntimeServices.NormalizeArrayIndex(this.part_display_anim, RuntimeServices.UnboxInt32(partType))];
                    UnityRuntimeServices.Invoke(animation, "Play", args, typeof(MonoBehaviour));
                }
            }
            if (this.part_display_bone[RuntimeServices.NormalizeArrayIndex(this.part_display_bone, RuntimeServices.UnboxInt32(partType))] != string.Empty)
            {
                object attachBone = UnityRuntimeServices.Invoke(obj, "GetComponent", new object[]{"AttachBone"}, typeof(MonoBehaviour));
                if (RuntimeServices.ToBool(attachBone))
                {
                    RuntimeServices.SetProperty(attachBone, "attach_to_bone", this.part_display_bone[RuntimeServices.NormalizeArrayIndex(this.part_display_bone, RuntimeServices.UnboxInt32(partType))]);
                }
            }
            // Types 10 and above go on layer 10, the same layer Start gives their holders.
            if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", partType, 10)))
            {
                this.SetLayerRecursively((GameObject)RuntimeServices.Coerce(RuntimeServices.GetProperty(obj, "gameObject"), typeof(GameObject)), 10);
            }
            // Name, parent and local transform are set last. A zero local position and unit local
            // scale make the instance sit at the holder's origin and take on its rotation and
            // scale.
            RuntimeServices.SetProperty(obj, "name", "partInst");
            RuntimeServices.SetProperty(obj, "parent", this.partView[RuntimeServices.UnboxInt32(partType)]);
            RuntimeServices.SetProperty(obj, "localPosition", new Vector3(0, 0, 0));
            RuntimeServices.SetProperty(obj, "localScale", new Vector3(1, 1, 1));
        }
    }

    /// <summary>
    /// Converts the type's native-resolution screen position to a world point through the main
    /// camera; for types 10 and up, the accessory UI's offset2D is added to x first. Example: x =
    /// 400 with offset2D = 0, on a 1600-wide screen with a native width of 800, gives x = 800. z is
    /// left unscaled and serves as ScreenToWorldPoint's distance from the camera.
    /// </summary>
    public Vector3 GetWorldPosition(object partType)
    {
        Vector3[] positions = this.part_position;
        // Vector3 is a struct, so the edits below change a local copy and part_position keeps its
        // authored values.
        Vector3 vector = positions[RuntimeServices.NormalizeArrayIndex(positions, RuntimeServices.UnboxInt32(partType))];
        if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", partType, 10)))
        {
            vector.x = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", vector.x, RuntimeServices.GetProperty(accCameraScript, "offset2D")));
        }
        vector.x *= (float) Screen.width / prop_native_width;
        vector.y *= (float) Screen.height / prop_native_height;
        return (Vector3)RuntimeServices.Invoke(RuntimeServices.GetProperty(this.mainCamera, "camera"), "ScreenToWorldPoint", new object[]{vector});
    }

    /// <summary>
    /// Order matters. The camera and script lookups must come before GetWorldPosition and the robot
    /// calls. Global parts must be initialized before part_info counts are read. Holders must exist
    /// before SetPart can find or parent instances.
    /// </summary>
    public void Start()
    {
        object partType = null;
        // Scene objects are looked up by exact name. A missing RobotAssets or Robot object makes
        // the GetComponent calls below throw on null.
        mainCamera = GameObject.Find("Main Camera");
        accCamera = GameObject.Find("AccessoryCamera");
        accCameraScript = UnityRuntimeServices.Invoke(accCamera, "GetComponent", new object[]{"BuilderAccUi"}, typeof(MonoBehaviour));
        GameObject robotAssets = GameObject.Find("RobotAssets");
        object partsGlobal = robotAssets.GetComponent("RobotPartsGlobal");
        UnityRuntimeServices.Invoke(partsGlobal, "InitializeParts", new object[]{}, typeof(MonoBehaviour));
        GameObject robot = GameObject.Find("Robot");
        robotObjScript = robot.GetComponent("RobotObj");
        UnityRuntimeServices.Invoke(robotObjScript, "Initialize", new object[]{null}, typeof(MonoBehaviour));
        ((System.Collections.CollectionBase)this.partVariationOverride).Clear();
        for (partType = 0; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", partType, NS_Robot.part_type_count)); partType = RuntimeServices.InvokeBinaryOperator("op_Addition", partType, 1))
        {
            // Builds an override array with one slot per variation for each type that has an
            // override index. Types other than part_type_earr, part_type_earl and part_type_hat
            // push an array that this code does not fill.
            int overrideIdx = this.partVariationOverrideIdx[RuntimeServices.NormalizeArrayIndex(this.partVariationOverrideIdx, RuntimeServices.UnboxInt32(partType))];
            if (overrideIdx != -1)
            {
                RobotPart[] partInfo = NS_Robot.part_info;
                int variationCount = partInfo[RuntimeServices.NormalizeArrayIndex(partInfo, RuntimeServices.UnboxInt32(partType))].VariationCount();
                PartVariationDisplayOverride[] array = new PartVariationDisplayOverride[variationCount];
                object currentType = partType;
                if (RuntimeServices.EqualityOperator(currentType, NS_Robot.part_type_earr))
                {
                    // Each call passes a variation name, a position offset that Update adds to the
                    // holder's world position, and Euler angles that Update uses when the type
                    // does not spin.
                    PartVariationDisplayOverride.SetNewOverride(RuntimeServices.UnboxInt32(partType), "EarRAntSquiggle", new Vector3(0.7f, 0.1f, 0f), new Vector3(0f, 190f, 0f), array);
                    PartVariationDisplayOverride.SetNewOverride(RuntimeServices.UnboxInt32(partType), "EarRAntStraight", new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, -90f), array);
                    PartVariationDisplayOverride.SetNewOverride(RuntimeServices.UnboxInt32(partType), "EarRHornMetal", new Vector3(0.35f, 0f, 0f), new Vector3(90f, 180f, 0f), array);
                    PartVariationDisplayOverride.SetNewOverride(RuntimeServices.UnboxInt32(partType), "EarRHose", new Vector3(0.35f, 0.3f, 0f), new Vector3(270f, 180f, 0f), array);
                    PartVariationDisplayOverride.SetNewOverride(RuntimeServices.UnboxInt32(partType), "EarRPigtail", new Vector3(0.4f, 0.2f, 0f), new Vector3(260f, 90f, 130f), array);
                }
                else
                {
                    if (RuntimeServices.EqualityOperator(currentType, NS_Robot.part_type_earl))
                    {
                        PartVariationDisplayOverride.SetNewOverride(RuntimeServices.UnboxInt32(partType), "EarLAntSquiggle", new Vector3(0f, 0f, 0f), new Vector3(180f, 0f, 180f), array);
                        PartVariationDisplayOverride.SetNewOverride(RuntimeServices.UnboxInt32(partType), "EarLAntStraight", new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, -90f), array);
                        PartVariationDisplayOverride.SetNewOverride(RuntimeServices.UnboxInt32(partType), "EarLHornMetal", new Vector3(0.25f, 0.1f * -1f, 0f), new Vector3(90f, 220f, 0f), array);
                        PartVariationDisplayOverride.SetNewOverride(RuntimeServices.UnboxInt32(partType), "EarLHose", new Vector3(0.25f, 0.2f, 0f), new Vector3(270f, 220f, 0f), array);
                        PartVariationDisplayOverride.SetNewOverride(RuntimeServices.UnboxInt32(partType), "EarLPigtail", new Vector3(0.2f, 0.1f, 0f), new Vector3(260f, 0f, 190f), array);
                    }
                    else
                    {
                        if (RuntimeServices.EqualityOperator(currentType, NS_Robot.part_type_hat))
                        {
                            PartVariationDisplayOverride.SetNewOverride(RuntimeServices.UnboxInt32(partType), "HatAntenna", new Vector3(0.025f * -1f, 0.2f, 0.15f), new Vector3(0f, 0f, 0f), array);
                            PartVariationDisplayOverride.SetNewOverride(RuntimeServices.UnboxInt32(partType), "HatBalloonFlower", new Vector3(0.015f * -1f, 0f, 0f), new Vector3(0f, 0f, 0f), array);
                            PartVariationDisplayOverride.SetNewOverride(RuntimeServices.UnboxInt32(partType), "HatBaseballCap", new Vector3(0.02f * -1f, 0.25f, 0.1f), new Vector3(0f, 0f, 0f), array);
                            PartVariationDisplayOverride.SetNewOverride(RuntimeServices.UnboxInt32(partType), "HatFishing", new Vector3(0.02f * -1f, 0.25f, 0.1f), new Vector3(0f, 0f, 0f), array);
                            PartVariationDisplayOverride.SetNewOverride(RuntimeServices.UnboxInt32(partType), "HatJester", new Vector3(0.02f * -1f, 0.25f, 0.1f), new Vector3(0f, 0f, 0f), array);
                            PartVariationDisplayOverride.SetNewOverride(RuntimeServices.UnboxInt32(partType), "HatPlant", new Vector3(0.02f * -1f, 0.25f, 0.1f), new Vector3(0f, 0f, 0f), array);
                            PartVariationDisplayOverride.SetNewOverride(RuntimeServices.UnboxInt32(partType), "HatTiara", new Vector3(0.02f * -1f, 0.25f, 0.1f), new Vector3(0f, 0f, 0f), array);
                            PartVariationDisplayOverride.SetNewOverride(RuntimeServices.UnboxInt32(partType), "HatBugAntenna", new Vector3(0.02f * -1f, 0.25f, 0.1f), new Vector3(0f, 0f, 0f), array);
                        }
                    }
                }
                // Push order defines which index in partVariationOverrideIdx refers to this array.
                this.partVariationOverride.Push(array);
            }
        }
        // A missing robot script falls back to prop_start_variation for all types.
        if (prop_start_from_robot && RuntimeServices.ToBool(robotObjScript))
        {
            this.part_variation = (Array)RuntimeServices.Coerce(UnityRuntimeServices.Invoke(robotObjScript, "GetPartVariations", new object[]{}, typeof(MonoBehaviour)), typeof(Array));
        }
        else
        {
            for (partType = 0; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", partType, NS_Robot.part_type_count)); partType = RuntimeServices.InvokeBinaryOperator("op_Addition", partType, 1))
            {
                this.part_variation[RuntimeServices.UnboxInt32(partType)] = prop_start_variation;
            }
        }
        for (partType = 0; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", partType, NS_Robot.part_type_count)); partType = RuntimeServices.InvokeBinaryOperator("op_Addition", partType, 1))
        {
            string str = RuntimeServices.op_Addition("Part", partType.ToString());
            // Each holder is a new empty GameObject named Part followed by the type number, e.g.
            // Part3.
            this.partView[RuntimeServices.UnboxInt32(partType)] = new GameObject(str).transform;
            RuntimeServices.SetProperty(this.partView[RuntimeServices.UnboxInt32(partType)], "position", this.GetWorldPosition(partType));
            object rotatedView = this.partView[RuntimeServices.UnboxInt32(partType)];
            RuntimeServices.SetProperty(rotatedView, "eulerAngles", this.part_rotation[RuntimeServices.NormalizeArrayIndex(this.part_rotation, RuntimeServices.UnboxInt32(partType))]);
            object scaledView = this.partView[RuntimeServices.UnboxInt32(partType)];
            // part_scale holds one value per type, applied to all three axes.
            float scaleX = this.part_scale[RuntimeServices.NormalizeArrayIndex(this.part_scale, RuntimeServices.UnboxInt32(partType))];
            float scaleY = this.part_scale[RuntimeServices.NormalizeArrayIndex(this.part_scale, RuntimeServices.UnboxInt32(partType))];
            RuntimeServices.SetProperty(scaledView, "localScale", new Vector3(scaleX, scaleY, this.part_scale[RuntimeServices.NormalizeArrayIndex(this.part_scale, RuntimeServices.UnboxInt32(partType))]));
            // Holders for types 10 and up go on layer 10, matching the layer SetPart gives their
            // instances.
            if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", partType, 10)))
            {
                int layer = 10;
                object view = this.partView[RuntimeServices.UnboxInt32(partType)];
                object viewObject = RuntimeServices.GetProperty(view, "gameObject");
                RuntimeServices.SetProperty(viewObject, "layer", layer);
                UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[]{new UnityRuntimeServices.MemberValueTypeChange(view, "gameObject", viewObject)});
            }
        }
        // Runs only after every holder exists, because SetPart finds and parents instances through
        // partView.
        for (partType = 0; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", partType, NS_Robot.part_type_count)); partType = RuntimeServices.InvokeBinaryOperator("op_Addition", partType, 1))
        {
            this.SetPart(partType, this.part_variation[RuntimeServices.UnboxInt32(partType)]);
        }
        // Bounded by part_select_sfx's length rather than the type count; each clip is stored on
        // the matching NS_Robot.part_info entry.
        for (partType = 0; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", partType, ((System.Array) this.part_select_sfx).Length)); partType = RuntimeServices.InvokeBinaryOperator("op_Addition", partType, 1))
        {
            RobotPart[] partInfo = NS_Robot.part_info;
            RobotPart part = partInfo[RuntimeServices.NormalizeArrayIndex(partInfo, RuntimeServices.UnboxInt32(partType))];
            part.select_sfx = this.part_select_sfx[RuntimeServices.NormalizeArrayIndex(this.part_select_sfx, RuntimeServices.UnboxInt32(partType))];
        }
    }

    /// <summary>
    /// Runs every frame for each type. A disabled part has its holder deactivated. An enabled one
    /// is reactivated if needed, snapped to GetWorldPosition so it tracks screen size and offset2D
    /// changes, shifted by its variation's display override, and spun when part_spin is set.
    /// </summary>
    public void Update()
    {
        object partType = null;
        for (partType = 0; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", partType, NS_Robot.part_type_count)); partType = RuntimeServices.InvokeBinaryOperator("op_Addition", partType, 1))
        {
            RobotPart[] partInfo = NS_Robot.part_info;
            if (partInfo[RuntimeServices.NormalizeArrayIndex(partInfo, RuntimeServices.UnboxInt32(partType))].disabled)
            {
                // Activation changes only when the state differs, so SetActiveRecursively is not
                // called on every frame.
                if (RuntimeServices.ToBool(RuntimeServices.GetProperty(RuntimeServices.GetProperty(this.partView[RuntimeServices.UnboxInt32(partType)], "gameObject"), "active")))
                {
                    UnityRuntimeServices.Invoke(RuntimeServices.GetProperty(this.partView[RuntimeServices.UnboxInt32(partType)], "gameObject"), "SetActiveRecursively", new object[]{false}, typeof(MonoBehaviour));
                }
            }
            else
            {
                if (!RuntimeServices.ToBool(RuntimeServices.GetProperty(RuntimeServices.GetProperty(this.partView[RuntimeServices.UnboxInt32(partType)], "gameObject"), "active")))
                {
                    UnityRuntimeServices.Invoke(RuntimeServices.GetProperty(this.partView[RuntimeServices.UnboxInt32(partType)], "gameObject"), "SetActiveRecursively", new object[]{true}, typeof(MonoBehaviour));
                }
                // Resetting to the base position each frame keeps the override offset below from
                // piling up: the offset is added once to a fresh position, not to last frame's
                // result.
                Vector3 worldPosition = this.GetWorldPosition(partType);
                object view = this.partView[RuntimeServices.UnboxInt32(partType)];
                object viewTransform = RuntimeServices.GetProperty(view, "transform");
                RuntimeServices.SetProperty(viewTransform, "position", worldPosition);
                UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[]{new UnityRuntimeServices.MemberValueTypeChange(view, "transform", viewTransform)});
                if (!(this.partVariationOverrideIdx[RuntimeServices.NormalizeArrayIndex(this.partVariationOverrideIdx, RuntimeServices.UnboxInt32(partType))] == -1))
                {
                    int overrideIdx = this.partVariationOverrideIdx[RuntimeServices.NormalizeArrayIndex(this.partVariationOverrideIdx, RuntimeServices.UnboxInt32(partType))];
                    PartVariationDisplayOverride[] array = (PartVariationDisplayOverride[])RuntimeServices.Coerce(this.partVariationOverride[overrideIdx], typeof(PartVariationDisplayOverride[]));
                    // The override applies only when the current variation index falls within the
                    // array; a null slot means that variation has no override.
                    if (array != null && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", this.part_variation[RuntimeServices.UnboxInt32(partType)], ((System.Array) array).Length)))
                    {
                        PartVariationDisplayOverride partVariationDisplayOverride = array[RuntimeServices.NormalizeArrayIndex(array, RuntimeServices.UnboxInt32(this.part_variation[RuntimeServices.UnboxInt32(partType)]))];
                        if (partVariationDisplayOverride != null)
                        {
                            Vector3 position_offset = partVariationDisplayOverride.position_offset;
                            // Each axis is read, offset and written back on its own; for example,
                            // a base x of 1.0 with an offset of 0.35 gives 1.35 this frame.
                            object newX = RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(this.partView[RuntimeServices.UnboxInt32(partType)], "transform"), "position"), "x"), position_offset.x);
                            object viewX = this.partView[RuntimeServices.UnboxInt32(partType)];
                            object transformX = RuntimeServices.GetProperty(viewX, "transform");
                            object positionX = RuntimeServices.GetProperty(transformX, "position");
                            RuntimeServices.SetProperty(positionX, "x", newX);
                            UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[]{new UnityRuntimeServices.MemberValueTypeChange(transformX, "position", positionX), new UnityRuntimeServices.MemberValueTypeChange(viewX, "transform", transformX)});
                            object newY = RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(this.partView[RuntimeServices.UnboxInt32(partType)], "transform"), "position"), "y"), position_offset.y);
                            object viewY = this.partView[RuntimeServices.UnboxInt32(partType)];
                            object transformY = RuntimeServices.GetProperty(viewY, "transform");
                            object positionY = RuntimeServices.GetProperty(transformY, "position");
                            RuntimeServices.SetProperty(positionY, "y", newY);
                            UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[]{new UnityRuntimeServices.MemberValueTypeChange(transformY, "position", positionY), new UnityRuntimeServices.MemberValueTypeChange(viewY, "transform", transformY)});
                            object newZ = RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(this.partView[RuntimeServices.UnboxInt32(partType)], "transform"), "position"), "z"), position_offset.z);
                            object viewZ = this.partView[RuntimeServices.UnboxInt32(partType)];
                            object transformZ = RuntimeServices.GetProperty(viewZ, "transform");
                            object positionZ = RuntimeServices.GetProperty(transformZ, "position");
                            RuntimeServices.SetProperty(positionZ, "z", newZ);
                            UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[]{new UnityRuntimeServices.MemberValueTypeChange(transformZ, "position", positionZ), new UnityRuntimeServices.MemberValueTypeChange(viewZ, "transform", transformZ)});
                            // Spinning types keep their accumulated rotation; the others get the
                            // override's Euler angles set again every frame.
                            if (!this.part_spin[RuntimeServices.NormalizeArrayIndex(this.part_spin, RuntimeServices.UnboxInt32(partType))])
                            {
                                RuntimeServices.SetProperty(this.partView[RuntimeServices.UnboxInt32(partType)], "eulerAngles", partVariationDisplayOverride.rotation_offset);
                            }
                        }
                    }
                }
                // Rotates about world Y by deltaTime × prop_part_rotation_speed degrees, so the
                // speed is per second at any frame rate.
                if (this.part_spin[RuntimeServices.NormalizeArrayIndex(this.part_spin, RuntimeServices.UnboxInt32(partType))])
                {
                    UnityRuntimeServices.Invoke(RuntimeServices.GetProperty(this.partView[RuntimeServices.UnboxInt32(partType)], "transform"), "Rotate", new object[]{0, UnityEngine.Time.deltaTime * prop_part_rotation_speed, 0, Space.World}, typeof(MonoBehaviour));
                }
            }
        }
        return;
    }
}
