using UnityEngine;

/// <summary>
/// The game's light sprite: a renderer shown while enabled, tinted by color.
/// </summary>
public class pSprite : MonoBehaviour {
	public string spriteName;
	[SerializeField] Color mColor = Color.white;
	Transform mTrans;

	public Transform cachedTransform{ get{ if(!mTrans) mTrans = transform; return mTrans; } }
	public Color color{ get{ return mColor; } set{ mColor = value; UpdateUVs(enabled); } }
	public float alpha{ get{ return mColor.a; } set{ Color c = mColor; c.a = value; color = c; } }

	void OnEnable(){ UpdateUVs(true); }
	void OnDisable(){ UpdateUVs(false); }

	public void UpdateUVs(bool show = true){
		Renderer r = renderer;
		if(!r) return;
		r.enabled = show;
		r.material.color = mColor;
	}
}
