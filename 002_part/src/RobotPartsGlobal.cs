/*
 * Unity component that holds, for each of thirteen part types, the inspector-assigned prefab,
 * skinned mesh and material arrays, and on Start fills the shared NS_Robot.part_info table with
 * one RobotPart per type. Each Init call receives the part's name, its three arrays, a flag, a
 * transform path, a parent part type and a string. The parents form a tree with torso as the root.
 * Arms, legs and head hang off torso, feet off legs, hands off arms, and eyes, mouth, ears and hat
 * off head. Because other code such as SetNewOverride reads part_info, InitializeParts must run
 * before that code, and the parts_initialized guard keeps repeated calls from rebuilding the
 * table.
 */
using System;
using UnityEngine;

[Serializable]
public class RobotPartsGlobal : MonoBehaviour
{
    /// <summary>
    /// Becomes true only after every Init call below has run, so later calls to InitializeParts
    /// leave part_info untouched.
    /// </summary>
    public bool parts_initialized;
    /// <summary>
    /// Public fields of a MonoBehaviour are serialized and set in the Unity inspector; each part
    /// type has a matching prefab, mesh and material array.
    /// </summary>
    public Transform[] torso_prefab;
    public Transform[] legs_prefab;
    public Transform[] arms_prefab;
    public Transform[] head_prefab;
    public Transform[] eyes_prefab;
    public Transform[] mouth_prefab;
    public Transform[] footr_prefab;
    public Transform[] footl_prefab;
    public Transform[] handr_prefab;
    public Transform[] handl_prefab;
    public Transform[] earr_prefab;
    public Transform[] earl_prefab;
    public Transform[] hat_prefab;
    public SkinnedMeshRenderer[] torso_mesh;
    public SkinnedMeshRenderer[] legs_mesh;
    public SkinnedMeshRenderer[] arms_mesh;
    public SkinnedMeshRenderer[] head_mesh;
    public SkinnedMeshRenderer[] eyes_mesh;
    public SkinnedMeshRenderer[] mouth_mesh;
    public SkinnedMeshRenderer[] footr_mesh;
    public SkinnedMeshRenderer[] footl_mesh;
    public SkinnedMeshRenderer[] handr_mesh;
    public SkinnedMeshRenderer[] handl_mesh;
    public SkinnedMeshRenderer[] earr_mesh;
    public SkinnedMeshRenderer[] earl_mesh;
    public SkinnedMeshRenderer[] hat_mesh;
    public MaterialList[] torso_materials;
    public MaterialList[] legs_materials;
    public MaterialList[] arms_materials;
    public MaterialList[] head_materials;
    public MaterialList[] eyes_materials;
    public MaterialList[] mouth_materials;
    public MaterialList[] footr_materials;
    public MaterialList[] footl_materials;
    public MaterialList[] handr_materials;
    public MaterialList[] handl_materials;
    public MaterialList[] earr_materials;
    public MaterialList[] earl_materials;
    public MaterialList[] hat_materials;

    public RobotPartsGlobal()
    {
        this.parts_initialized = false;
    }

    public void Start()
    {
        // Unity calls Start once, before the object's first Update.
        this.InitializeParts();
    }

    public void InitializeParts()
    {
        if (!this.parts_initialized)
        {
            // Every slot is replaced first, so a slot with no Init call below still holds a fresh
            // RobotPart rather than null, and data from earlier entries is discarded.
            for (int i = 0; i < NS_Robot.part_info.Length; i++)
                NS_Robot.part_info[i] = new RobotPart();
            // Torso is the root: it has an empty path and part_type_none as its parent.
            NS_Robot.part_info[NS_Robot.part_type_torso].Init("torso", this.torso_prefab, this.torso_mesh, this.torso_materials, true, string.Empty, NS_Robot.part_type_none, "PickTorso");
            NS_Robot.part_info[NS_Robot.part_type_arms].Init("arms", this.arms_prefab, this.arms_mesh, this.arms_materials, true, "torso/Root/Spine01/Spine02/Spine03", NS_Robot.part_type_torso, "PickArms");
            NS_Robot.part_info[NS_Robot.part_type_legs].Init("legs", this.legs_prefab, this.legs_mesh, this.legs_materials, true, "torso/Root", NS_Robot.part_type_torso, "PickLegs");
            NS_Robot.part_info[NS_Robot.part_type_head].Init("head", this.head_prefab, this.head_mesh, this.head_materials, false, "torso/Root/Spine01/Spine02/Spine03/Neck01/Neck02", NS_Robot.part_type_torso, "PickHead");
            // Path segments repeat the parent part's name, such as "head" here, "legs" for the
            // feet and "arms" for the hands. Head and its children pass false and, except head, an
            // empty string, while torso, limbs, feet and hands pass true and a "Pick" name.
            NS_Robot.part_info[NS_Robot.part_type_eyes].Init("eyes", this.eyes_prefab, this.eyes_mesh, this.eyes_materials, false, "torso/Root/Spine01/Spine02/Spine03/Neck01/Neck02/head/Head01/Head02/EyesPm/Eyes01Pm/Eyes02Pm", NS_Robot.part_type_head, string.Empty);
            NS_Robot.part_info[NS_Robot.part_type_mouth].Init("mouth", this.mouth_prefab, this.mouth_mesh, this.mouth_materials, false, "torso/Root/Spine01/Spine02/Spine03/Neck01/Neck02/head/Head01/Head02/MouthPm/Mouth01Pm/Mouth02Pm", NS_Robot.part_type_head, string.Empty);
            NS_Robot.part_info[NS_Robot.part_type_footr].Init("footr", this.footr_prefab, this.footr_mesh, this.footr_materials, true, "torso/Root/legs/Hips01/Hips02/Thgh_R/Knee_R/Ankl_R", NS_Robot.part_type_legs, "PickFootR");
            NS_Robot.part_info[NS_Robot.part_type_footl].Init("footl", this.footl_prefab, this.footl_mesh, this.footl_materials, true, "torso/Root/legs/Hips01/Hips02/Thgh_L/Knee_L/Ankl_L", NS_Robot.part_type_legs, "PickFootL");
            NS_Robot.part_info[NS_Robot.part_type_handr].Init("handr", this.handr_prefab, this.handr_mesh, this.handr_materials, true, "torso/Root/Spine01/Spine02/Spine03/arms/Arms01/Arms02/Clav_R/Bic_R/Elb_R/Wrst_R", NS_Robot.part_type_arms, "PickHandR");
            NS_Robot.part_info[NS_Robot.part_type_handl].Init("handl", this.handl_prefab, this.handl_mesh, this.handl_materials, true, "torso/Root/Spine01/Spine02/Spine03/arms/Arms01/Arms02/Clav_L/Bic_L/Elb_L/Wrst_L", NS_Robot.part_type_arms, "PickHandL");
            NS_Robot.part_info[NS_Robot.part_type_earr].Init("earr", this.earr_prefab, this.earr_mesh, this.earr_materials, false, "torso/Root/Spine01/Spine02/Spine03/Neck01/Neck02/head/Head01/Head02/HeadTopScale/EarRPm/Ear01Pm_R/Ear02Pm_R", NS_Robot.part_type_head, string.Empty);
            NS_Robot.part_info[NS_Robot.part_type_earl].Init("earl", this.earl_prefab, this.earl_mesh, this.earl_materials, false, "torso/Root/Spine01/Spine02/Spine03/Neck01/Neck02/head/Head01/Head02/HeadTopScale/EarLPm/Ear01Pm_L/Ear02Pm_L", NS_Robot.part_type_head, string.Empty);
            NS_Robot.part_info[NS_Robot.part_type_hat].Init("hat", this.hat_prefab, this.hat_mesh, this.hat_materials, false, "torso/Root/Spine01/Spine02/Spine03/Neck01/Neck02/head/Head01/Head02/HeadTopScale/HatPm/Hat01Pm/Hat02Pm", NS_Robot.part_type_head, string.Empty);
            // Set only after all thirteen entries are initialized.
            this.parts_initialized = true;
        }
    }

    public void Main()
    {
    }
}
