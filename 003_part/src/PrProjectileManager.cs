using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Use this class to create projectiles at the start position, the manager
/// keeps track of the projectiles it has fired.
/// </summary>
public class PrProjectileManager
{
    /// <summary>
    /// Shared instance. Fired projectiles stay in the list until DestroyProjectile removes them.
    /// </summary>
    public static PrProjectileManager Manager = new PrProjectileManager();
    List<GameObject> mProjectiles = new List<GameObject>();

    /// <summary>
    /// Fires a projectile from the launch point iStartPoint towards the target iTargetPoint
    /// </summary>
    /// <param name="iSource"></param>
    /// <param name="iStartPoint"></param>
    /// <param name="iRbProjectile"></param>
    /// <param name="iTargetPoint"></param>
    public void FireAProjectile(GameObject iSource, Vector3 iStartPoint, Rigidbody iRbProjectile,
                          Vector3 iTargetPoint)
    {
        // Unity's object test also treats destroyed objects as missing, so a gone source or prefab
        // fires nothing.
        if (!iSource || !iRbProjectile)
        {
            return;
        }

        Rigidbody pRigidBodyProjectile = UnityEngine.Object.Instantiate(iRbProjectile, iStartPoint, Quaternion.identity) as Rigidbody;
        pRigidBodyProjectile.name = iRbProjectile.name;

        // A prefab without PrProjectile is still spawned and tracked, but gets no target or
        // source.
        PrProjectile lProjectileScript = pRigidBodyProjectile.GetComponent(typeof(PrProjectile)) as PrProjectile;
        if (lProjectileScript)
        {
            lProjectileScript.pTargetPosition = iTargetPoint;
            lProjectileScript.pProjectileSource = iSource;
        }
        mProjectiles.Add(pRigidBodyProjectile.gameObject);
    }

    /// <summary>
    /// Removes a projectile from the list of tracked projectiles
    /// </summary>
    /// <param name="iObject"></param>
    public void DestroyProjectile(GameObject iObject)
    {
        if (!iObject)
        {
            return;
        }
        // This only stops tracking; it does not destroy the object. An untracked object is
        // ignored.
        mProjectiles.Remove(iObject);
    }
}
