/*
 * Describes customizable robot parts and holds one static part description per part type.
 * RobotPart keeps parallel arrays of prefabs, meshes and material lists, all indexed by the same
 * variation number. Init fills a part; GetVariationFromName maps a prefab name back to that
 * number. InstantiateVariation clones the chosen prefab, and SwapMesh changes the mesh and
 * materials of an existing instance instead. NS_Robot.part_info is indexed by the part_type
 * constants and its entries start null until assigned.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class NameList
{
	public string[] names;
	public NameList() {
	}
}

[Serializable]
public class MaterialList
{
	public Material[] materials;
	public MaterialList() {
	}
}

/// <summary>
/// Variation index i selects prefab_variations[i], mesh_variations[i] and material_variations[i]
/// together, so the arrays must line up.
/// </summary>
[Serializable]
public class RobotPart
{
	public Transform[] prefab_variations;
	public SkinnedMeshRenderer[] mesh_variations;
	public MaterialList[] material_variations;
	public string name;
	public string parent_bone;
	public int parent_type;
	public bool mesh_swap_enabled;
	public string select_anim;
	public AudioClip select_sfx;
	public bool disabled;
	public RobotPart() {
		prefab_variations = (Transform[])null;
		mesh_variations = (SkinnedMeshRenderer[])null;
		material_variations = (MaterialList[])null;
		name = string.Empty;
		parent_bone = string.Empty;
		// Uses NS_Robot.part_type_none (13) as "no parent type".
		parent_type = NS_Robot.part_type_none;
		mesh_swap_enabled = false;
		select_anim = string.Empty;
		select_sfx = (AudioClip)null;
		disabled = false;
	}
	public void Init(string partName, Transform[] partPrefabs, SkinnedMeshRenderer[] partMeshes, MaterialList[] partMaterials, bool swapMesh, string parentBone, int parentType, string selectAnim) {
		prefab_variations = partPrefabs;
		mesh_variations = partMeshes;
		material_variations = partMaterials;
		name = partName;
		parent_bone = parentBone;
		parent_type = parentType;
		mesh_swap_enabled = swapMesh;
		select_anim = selectAnim;
	}
	/// <summary>
	/// The count comes from prefab_variations alone, so the other arrays need at least as many
	/// entries for SwapMesh to use the same index.
	/// </summary>
	public int VariationCount() {
		return prefab_variations.Length;
	}
	public string VariationPartName(int partVariation) {
		Transform[] prefabs = prefab_variations;
		return prefabs[RuntimeServices.NormalizeArrayIndex(prefabs, partVariation)].name;
	}
	/// <summary>
	/// Matches the prefab's object name, returns the first hit, or part_variation_invalid (-1) when
	/// no prefab matches.
	/// </summary>
	public int GetVariationFromName(string partName) {
		for (int i = 0; i < prefab_variations.Length; i++) {
			Transform[] prefabs = prefab_variations;
			if (prefabs[RuntimeServices.NormalizeArrayIndex(prefabs, i)].name == partName) return i;
		}
		return NS_Robot.part_variation_invalid;
	}
	public object InstantiateVariation(int partVariation) {
		Transform[] prefabs = prefab_variations;
		return UnityEngine.Object.Instantiate(prefabs[RuntimeServices.NormalizeArrayIndex(prefabs, partVariation)]);
	}
	/// <summary>
	/// True only when swapping is enabled and both mesh_variations and material_variations are
	/// non-null; array lengths are not checked.
	/// </summary>
	public bool ValidateMeshSwap() {
		bool res = mesh_swap_enabled;
		if (res) {
			res = !RuntimeServices.EqualityOperator(mesh_variations, null);
		}
		if (res) {
			res = !RuntimeServices.EqualityOperator(material_variations, null);
		}
		return res;
	}
	/// <summary>
	/// Returns false without touching the instance when ValidateMeshSwap fails. Otherwise it uses
	/// the first SkinnedMeshRenderer found on the instance or its children. partVariation must hold
	/// a boxed int, because it is unboxed as Int32.
	/// </summary>
	public bool SwapMesh(Transform partInstance, object partVariation) {
		if (!this.ValidateMeshSwap()) return false;
		SkinnedMeshRenderer robotSMR = (SkinnedMeshRenderer)partInstance.GetComponentInChildren(typeof(SkinnedMeshRenderer));
		SkinnedMeshRenderer meshTarget = robotSMR;
		SkinnedMeshRenderer[] meshes = mesh_variations;
		meshTarget.sharedMesh = meshes[RuntimeServices.NormalizeArrayIndex(meshes, RuntimeServices.UnboxInt32(partVariation))].sharedMesh;
		SkinnedMeshRenderer materialTarget = robotSMR;
		MaterialList[] materialLists = material_variations;
		materialTarget.materials = materialLists[RuntimeServices.NormalizeArrayIndex(materialLists, RuntimeServices.UnboxInt32(partVariation))].materials;
		return true;
	}
}

[Serializable]
public class NS_Robot : MonoBehaviour
{
	public NS_Robot() {
	}
	/// <summary>
	/// Part type ids 0 to 12 index part_info; part_type_none equals part_type_count, 13.
	/// </summary>
	public static int part_type_torso = 0;
	public static int part_type_arms = 1;
	public static int part_type_legs = 2;
	public static int part_type_head = 3;
	public static int part_type_eyes = 4;
	public static int part_type_mouth = 5;
	public static int part_type_footr = 6;
	public static int part_type_footl = 7;
	public static int part_type_handr = 8;
	public static int part_type_handl = 9;
	public static int part_type_earr = 10;
	public static int part_type_earl = 11;
	public static int part_type_hat = 12;
	public static int part_type_count = 13;
	public static int part_type_none = part_type_count;
	/// <summary>
	/// Static initializers run in textual order, so part_type_count is already 13 here and the
	/// array has one slot per part type.
	/// </summary>
	public static RobotPart[] part_info = new RobotPart[part_type_count];
	public static int part_variation_invalid = -1;
	public void Main() {
	}
}
