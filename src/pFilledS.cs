using UnityEngine;

/// <summary>
/// pSprite filled from 0 to 1.
/// </summary>
public class pFilledS : pSprite {
	float mFill = 1f;

	public float fillAmount{ get{ return mFill; } set{ mFill = Mathf.Clamp01(value); } }
}
