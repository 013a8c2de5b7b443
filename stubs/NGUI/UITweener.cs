// Replaces NGUI 2.x tweens (UITweener, TweenColor, TweenPosition, TweenScale), written from the game's calls; they run on real time.
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public enum Style { Once, Loop, PingPong }
	public Style style = Style.Once;
	public float duration = 1f;
	float mFactor;
	float mLast;
	bool mDone;

	protected void OnEnable() { Restart(); }

	public void Restart() {
		mFactor = 0f;
		mDone = false;
		mLast = Time.realtimeSinceStartup;
	}

	protected void Update() {
		if (mDone) return;
		float now = Time.realtimeSinceStartup;
		mFactor += duration > 0f ? (now - mLast) / duration : 1f;
		mLast = now;
		float t = style == Style.Once ? mFactor : mFactor % (style == Style.Loop ? 1f : 2f);
		if (t > 1f) t = style == Style.PingPong ? 2f - t : 1f;
		// A finished Once tween only stops sampling and stays enabled here, whereas NGUI disables
		// the tweener when it ends.
		mDone = style == Style.Once && t >= 1f;
		Sample(t);
	}

	protected abstract void Sample(float t);
}

public class TweenColor : UITweener {
	public Color from = Color.white, to = Color.white;
	Color mColor = Color.white;

	public Color color {
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.color : mColor; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = value; mColor = value; }
	}

	protected override void Sample(float t) { color = Color.Lerp(from, to, t); }
}

public class TweenPosition : UITweener {
	public Vector3 from, to;
	protected override void Sample(float t) { transform.localPosition = Vector3.Lerp(from, to, t); }
}

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one, to = Vector3.one;
	public Transform cachedTransform { get { return transform; } }
	protected override void Sample(float t) { cachedTransform.localScale = Vector3.Lerp(from, to, t); }
}
