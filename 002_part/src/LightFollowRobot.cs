/*
 * Keeps this light's horizontal position over a named transform inside a named scene object, and
 * sets the spot angle from a performance factor. Until that transform is found, each LateUpdate
 * searches for it by name. Once it is found, later frames copy only x and z, so the light keeps
 * its own height.
 */
using System;
using UnityEngine;

[Serializable]
public class LightFollowRobot : MonoBehaviour
{
    public string attach_transform = "torso/Root/Spine01";
    
    public string target_object_name = "Robot";
    
    private Transform robotObj = null;
    
    /// <summary>
    /// This scales the 50-degree base spot angle: 0.5 gives 25 degrees and 1 gives 50.
    /// </summary>
    public float performance = 0.5F;
    
    public void SetPerformance(float pf)
    {
        performance = pf;
    }
    
    public void LateUpdate()
    {
        Vector3 robot_pos = default(Vector3);
        GameObject robot_obj = default(GameObject);
        if ((bool)((UnityEngine.Object)robotObj))
        {
            robot_pos = robotObj.position;
            Vector3 _outPutVector_ = ((Component)this).transform.position;
            float _InputX_ = robot_pos.x;
            _outPutVector_.x = _InputX_;
            ((Component)this).transform.position = _outPutVector_;
            float _InputZ_ = robot_pos.z;
            Vector3 _outPutVector_0 = ((Component)this).transform.position;
            _outPutVector_0.z = _InputZ_;
            ((Component)this).transform.position = _outPutVector_0;
            ((Component)((Component)this).gameObject.light).light.spotAngle = 50 * performance;
        }
        else
        {
            // The search runs each frame until it succeeds; the light starts following on the next
            // frame.
            robot_obj = GameObject.Find(target_object_name);
            if ((bool)((UnityEngine.Object)robot_obj))
                robotObj = robot_obj.transform.Find(attach_transform);
        }
    }
    
    public void Main()
    {
    }
}
