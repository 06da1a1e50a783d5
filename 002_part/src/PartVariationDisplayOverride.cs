/*
 * Stores a display adjustment, a position offset and a rotation offset, for one named part
 * variation, and writes it into an override array at that variation's index. SetNewOverride
 * resolves the index through NS_Robot.part_info, so the part table must already be filled. A name
 * that is not found, or an index past the array's end, is logged and the override is dropped.
 */
using System;
using UnityEngine;

[Serializable]
public class PartVariationDisplayOverride
{
    public string part_name;
    public Vector3 position_offset;
    public Vector3 rotation_offset;

    public PartVariationDisplayOverride(string name, Vector3 positionOffset, Vector3 rotationOffset)
    {
        this.part_name = string.Empty;
        this.position_offset = new Vector3(0f, 0f, 0f);
        this.rotation_offset = new Vector3(0f, 0f, 0f);
        this.part_name = name;
        this.position_offset = positionOffset;
        this.rotation_offset = rotationOffset;
    }

    public static void SetNewOverride(int partType, string name, Vector3 positionOffset, Vector3 rotationOffset, PartVariationDisplayOverride[] variationOverrides)
    {
        PartVariationDisplayOverride displayOverride = new PartVariationDisplayOverride(name, positionOffset, rotationOffset);
        // The array is never resized, so an index at or past variationOverrides.Length is logged
        // instead of throwing.
        int idx = NS_Robot.part_info[partType].GetVariationFromName(name);
        if (idx != NS_Robot.part_variation_invalid)
        {
            if (idx < variationOverrides.Length)
                variationOverrides[idx] = displayOverride;
            else
                Debug.Log("ERROR: SetNewOverride - index " + idx + " for variation " + name + "  - OUT OF RANGE!");
        }
        else
            Debug.Log("ERROR: SetNewOverride - variation " + name + "  - NOT FOUND!");
    }
}
