/*
 * Feeds radar blip positions to the toolbar on each GUI pass. It finds the avatar as the center,
 * the first object with each of the three pearl tags, and the GoalPlane object, refilling any
 * empty slot. It then turns each target's position relative to the avatar's heading into a scaled
 * 2D offset for SetRadarUIPos. Targets out of range get OUT_OF_RADAR.
 */
using UnityEngine;

public class Radar : MonoBehaviour
{
    public static Vector2 OUT_OF_RADAR = new Vector2(65000, 65000);

    Transform mCenterObject;
    /// <summary>
    /// Objects within half of mMaxDist (20 m) show on the radar; mMapScale turns that radius into
    /// the radar item's half width of 55 pixels.
    /// </summary>
    float mMapScale = 2.75f;
    float mMaxDist = 40f;
    Vector2 mMapCenter;

    GameObject[] mPearls;
    GameObject mNest;

    /// <summary>
    /// Once DoReset sets this, every OnGUI call repeats all four lookups instead of only refilling
    /// empty slots.
    /// </summary>
    bool mReset = false;

    // Use this for initialization
    void Start()
    {
        // Three slots, one per pearl tag in Easy, Medium, Hard order, matching the labels
        // DrawBlipsFor sends.
        mPearls = new GameObject[3];

    }

    void OnGUI()
    {
        if (mCenterObject == null)
        {
            GameObject lObject;
            lObject = GameObject.Find("PfAvatar");
            if (lObject != null)
            {
                mCenterObject = lObject.transform;
            }
        }

        if (mPearls[0] == null || mReset)
        {
            mPearls[0] = GameObject.FindWithTag("EasyObject");
        }

        if (mPearls[1] == null || mReset)
        {
            mPearls[1] = GameObject.FindWithTag("MediumObject");
        }

        if (mPearls[2] == null || mReset)
        {
            mPearls[2] = GameObject.FindWithTag("HardObject");
        }

        if (mNest == null || mReset)
        {
            mNest = GameObject.Find("GoalPlane");
        }

        // Nothing is drawn until PfAvatar has been found.
        if (mCenterObject != null)
        {
            DrawBlipsFor();
        }
    }

    public void DoReset()
    {
        mReset = true;
    }

    // Displays the object on the mini map
    void DrawBlipsFor()
    {
        if (mPearls[0] != null)
        {
            Vector2 lOutVec = DrawBlip(mPearls[0]);
            UiPushToolbar.pInstance.SetRadarUIPos(lOutVec, "Easy");
        }

        if (mPearls[1] != null)
        {
            Vector2 lOutVec = DrawBlip(mPearls[1]);
            UiPushToolbar.pInstance.SetRadarUIPos(lOutVec, "Medium");
        }

        if (mPearls[2] != null)
        {
            Vector2 lOutVec = DrawBlip(mPearls[2]);
            UiPushToolbar.pInstance.SetRadarUIPos(lOutVec, "Hard");
        }

        if (mNest != null)
        {
            Vector2 lOutVec = DrawBlip(mNest);
            UiPushToolbar.pInstance.SetRadarUIPos(lOutVec, "Goal");
        }



    }

    Vector2 DrawBlip(GameObject go)
    {
        float dist = Vector3.Distance(mCenterObject.position, go.transform.position);

        if (dist <= mMaxDist/2f)
        {
            float xPos = mCenterObject.position.x - go.transform.position.x;
            float zPos = mCenterObject.position.z - go.transform.position.z;
            // Traced: with the avatar at the origin facing yaw 0, a target 10 m along +x gives
            // atan2(-10, 0) = -90 and angle -360, so the result is (10, 0) × 2.75 = (27.5, 0); a
            // target 10 m along +z gives angle -90 and (0, -27.5).
            float angle = (Mathf.Atan2(xPos, zPos) * Mathf.Rad2Deg) - 270 - mCenterObject.eulerAngles.y;

            float xPos2 = dist * Mathf.Cos(angle * Mathf.Deg2Rad);
            float zPos2 = dist * Mathf.Sin(angle * Mathf.Deg2Rad);

            xPos2 *= mMapScale;
            zPos2 *= mMapScale;

            Vector2 outVec = new Vector2(xPos2, zPos2);
            return outVec;
        }

        return OUT_OF_RADAR;
    }


}
