/*
 * Base component for damage dealers: it totals base damage and a modifier with a floor of 1, reads
 * an effect code from the hit-effect prefab's FXController at Start, and spawns that effect from
 * the pool when the code is pooled, or instantiates the prefab otherwise. Subclasses define what
 * happens on a hit.
 */
using UnityEngine;

public abstract class Damager : MonoBehaviour
{
    public string damagerCode;
    public GameObject onTargetHitFxPrefab;
	public int damage = 1;
    protected string fxCode;
    protected Transform cachedTransform;
	
    public int DamageModifier { get; set; }
    public int TotalDamage
    {
        get
        {
            int total = damage + DamageModifier;
            // For example, damage 1 with modifier -3 gives -2, which is raised to 1.
            if (total < 1)
                total = 1;
            return total;
        }
    }

    protected virtual void Awake()
    {
        cachedTransform = transform;
    }
	
    protected virtual void Start()
    {
        if (onTargetHitFxPrefab)
        {
            FXController fxController = onTargetHitFxPrefab.GetComponent<FXController>();
            if (fxController)
            {
                fxCode = fxController.fxCode;
            }
        }
    }

    public abstract void OnTargetHit(Transform hitLocation = null);

    public GameObject GetHitFx(Transform fxLocation = null)
    {
        GameObject fx = null;
        // fxCode is set in Start only if the prefab has an FXController.
        if (PoolController.Instance.IsPooled(fxCode))
        {
            fx = PoolController.Instance.GetInstance(fxCode);
        }
        else
        {
            fx = Instantiate(onTargetHitFxPrefab) as GameObject;
        }

        // With no location given, the effect takes this object's position and rotation, cached in
        // Awake.
        if (!fxLocation)
        {
            fx.transform.position = cachedTransform.position;
            fx.transform.rotation = cachedTransform.rotation;
        }
        else
        {
            fx.transform.position = fxLocation.position;
            fx.transform.rotation = fxLocation.rotation;
        }
        return fx;
    }
}
