/*
 * Lets the avatar kick this object. Each frame it measures the avatar's distance and facing,
 * lights a shared proximity ring when the object is close and in front, and launches the object's
 * rigidbody when a kick input arrives during an active game. mbWasKickeded allows one kick per
 * approach and clears only when the avatar leaves the trigger distance. Awake finds the ring
 * emitter by object name, so that object must exist when this component wakes.
 */
using UnityEngine;
using System;

public class PpKickObject : MonoBehaviour
{
    public float            _ACC_TRIGGER_THRESHOLD = 2.0f;
    public float            _TRIGGER_DISTANCE = 2.4f;
    public float            _KICK_POWER = 15.0f;
    public AudioClip        _KickSfx ;
    public GameObject       _KickParticle ;

    private float           mTriggerDistanceSq;
    private ParticleEmitter mProximityEmitter;
    private bool            mbWasKickeded;

    // Use this for initialization
    void Awake ()
    {
        // Squared once so Update can compare against sqrMagnitude without a square root; changing
        // _TRIGGER_DISTANCE after Awake has no effect.
        mTriggerDistanceSq = _TRIGGER_DISTANCE * _TRIGGER_DISTANCE;

        GameObject lGo = GameObject.Find("PfPrtEggPearlPushRing");
        mProximityEmitter = (ParticleEmitter)lGo.GetComponent(typeof(ParticleEmitter));
        mProximityEmitter.emit = false;
    }

    // Update is called once per frame
    void Update ()
    {
        // Position and direction
        Vector3 lAvatarPosition = AvAvatar.GetPosition();
        Vector3 lDirectionTowardsSelf = transform.position - lAvatarPosition;

        // Cleared every frame and set again only while the aim test passes, so the ring goes out
        // as soon as the avatar turns away or leaves.
        mProximityEmitter.emit = false;

        // Check distance
        if (lDirectionTowardsSelf.sqrMagnitude < mTriggerDistanceSq)
        {
            // Check angle
            Vector3 lAvatarDir = AvAvatar.pObject.transform.forward;
            // Heights are zeroed so only horizontal facing counts toward the 0.95 dot test.
            lAvatarDir.y = 0;

            Vector3 lTweDir = lDirectionTowardsSelf;
            lTweDir.y = 0;

            float lAngleDot = Vector3.Dot(lAvatarDir, lTweDir);
            if (lAngleDot > 0.95f && lDirectionTowardsSelf.y >= -0.3f && !mbWasKickeded && !WiiFrameUpdate.pIsGamePaused && AvAvatar.pInputEnabled)
            {
                mProximityEmitter.emit = true;
                rigidbody.isKinematic = false;

                // Check attack?
                bool lbKicking = false;

                WiiRemote lControllerState = WiiInput.GetControllerState(0);
 
                // In the editor, while the controller state is anything but NoData, the K key acts
                // as the kick; otherwise a swing beyond _ACC_TRIGGER_THRESHOLD on any axis counts.
                if (Application.isEditor && lControllerState.error != WiiErrorStatus.NoData)
                {
                    if (Input.GetKeyDown(KeyCode.K))
                    {
                        lbKicking = true;
                    }
                }
                else
                {
                    if (Mathf.Abs(lControllerState.acceleration.x) > _ACC_TRIGGER_THRESHOLD ||
                        Mathf.Abs(lControllerState.acceleration.y) > _ACC_TRIGGER_THRESHOLD ||
                        Mathf.Abs(lControllerState.acceleration.z) > _ACC_TRIGGER_THRESHOLD)
                            lbKicking=true;
                }
                if (lbKicking && UiPushToolbar.pInstance.pIsGameActive) 
                {
                    ResetIdleManager();

                    AvAvatar.pState = AvAvatarState.ATTACK;
                    mProximityEmitter.emit = false;

                    // Forward is flattened, given a fixed 0.25 lift and renormalised: facing
                    // (0,0,1) gives about (0, 0.24, 0.97), so the default power of 15 yields a
                    // velocity near (0, 3.6, 14.6).
                    Vector3 lKickDirection = lAvatarDir;
                    lKickDirection.Normalize();
                    lKickDirection.y = 0.25f;
                    lKickDirection.Normalize();

                    rigidbody.velocity = lKickDirection * _KICK_POWER;
                    if (_KickSfx)
                        SnChannel.Play(_KickSfx, "SFX_Pool", true) ;
                    if (_KickParticle)
                    {
                        GameObject lParticle = Instantiate(_KickParticle, transform.position, transform.rotation) as GameObject;
                    }

                    mbWasKickeded = true;
                }
            }
        }
        else
        {
            mbWasKickeded = false;
        }
    }

    private void ResetIdleManager()
    {
        GameObject lUiToolbar = GameObject.Find("PfUiToolbar");
        if (lUiToolbar != null)
        {
            CoIdleManager lIdleManager = lUiToolbar.GetComponent("CoIdleManager") as CoIdleManager;
            if (lIdleManager != null)
            {
                lIdleManager.ResetIdles();
            }
        }
    }
}
