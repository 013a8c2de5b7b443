/*
 * Abstract base for weapon components: holds an id and a recharge time, caches its Transform on
 * first access, and offers empty virtual hooks for subclasses to override.
 */
using System.Collections;
using UnityEngine;

public abstract class MilitaryWeapons : MonoBehaviour
{
    private Transform myTrans = null;
    [HideInInspector]
    public string UniqueId = string.Empty;
    public float RechargeTime = 2.0f;
    public Transform cachedTransform
    {
        get
        {
            if (!myTrans) myTrans = transform;
            return myTrans;
        }
    }
    public virtual void InitStart() { }
    public virtual void Firing() { }
    public virtual void Reset() { }
    public virtual IEnumerator Anim()
    {
        yield break;
    }
}
