/*
 * Spawns a copy of the effect prefab at this object's position plus offset when the object wakes,
 * when it is destroyed, or both, depending on the flags. Each copy can be parented to this object
 * and have its local scale and position overridden. A copy made in Awake is kept in effectInst so
 * that OnDestroy can detach it and schedule its removal after timeLife. OnDestroy does nothing
 * while Manager.isClosedGame or StaticMethods.clearTiles is set.
 */
using UnityEngine;

public class MGPlayEffectOnDestroy : MonoBehaviour {

    [SerializeField] private bool PlayOnAwake;	
	[SerializeField] private bool PlayOnDestroy;

	[SerializeField] private bool AddToParent;
	[SerializeField] private bool ResetLocalScale;
	[SerializeField] private bool ResetLocalPosition;
	[SerializeField] private bool DetachOnDestroy;
	[SerializeField] private bool SetScale;

	[SerializeField] private GameObject effect;
	private Transform effectInst;

	[SerializeField] private float timeLife = 1.0f;
	[SerializeField] private Vector3 offset = Vector3.zero;
	[SerializeField] private Vector3 scale = Vector3.one;
		
	private void PlayEffect (bool _OnDestroy)
	{
		effectInst = ((GameObject)Instantiate(effect, transform.position + offset, effect.transform.rotation)).transform;

		if (AddToParent) effectInst.parent = transform;
		if (ResetLocalScale) effectInst.localScale = Vector3.one;
		if (ResetLocalPosition) effectInst.localPosition = Vector3.zero;
		// Runs after ResetLocalScale, so when both flags are set the custom scale wins.
		if (SetScale) effectInst.localScale = scale;

		// Only copies spawned on destroy are timed here; a copy from Awake is timed in OnDestroy.
		if (_OnDestroy) Destroy(effectInst.gameObject, timeLife);
	}

	void Awake () {
		if (!PlayOnAwake) return;
		PlayEffect(false);
	}

	void OnDestroy()
	{
		if (Manager.isClosedGame) return;
        if (StaticMethods.clearTiles) return;
        if (effectInst != null)
        {
            if (DetachOnDestroy) effectInst.parent = null;
            Destroy(effectInst.gameObject, timeLife);
        }
		if (!PlayOnDestroy) return;
        PlayEffect(true);
	}
}
