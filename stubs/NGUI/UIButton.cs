// Replaces NGUI 2.x buttons (UIButtonColor, UIButton, UIButtonOffset, UIButtonScale, UIButtonSound) and UICamera, written from the game's calls.
using UnityEngine;

public class UIButtonColor : MonoBehaviour {
	public GameObject tweenTarget;
	public float duration = 0.2f;
	bool mInit;
	Color mColor;

	public Color defaultColor { get { Init(); return mColor; } }

	protected void Start() { Init(); }

	protected void Init() {
		if (mInit) return;
		mInit = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		UIWidget w = tweenTarget.GetComponent<UIWidget>();
		mColor = w != null ? w.color : Color.white;
	}
}

public class UIButton : UIButtonColor {
	public Color disabledColor = Color.gray;

	public void UpdateColor(bool shouldBeEnabled, bool immediate) {
		Init();
		Color c = shouldBeEnabled ? defaultColor : disabledColor;
		TweenColor tc = tweenTarget.GetComponent<TweenColor>();
		if (tc == null) tc = tweenTarget.AddComponent<TweenColor>();
		tc.from = tc.color;
		tc.to = c;
		tc.duration = duration;
		if (immediate) {
			tc.color = c;
			tc.enabled = false;
		} else {
			tc.enabled = true;
			tc.Restart();
		}
	}
}

public class UIButtonOffset : MonoBehaviour { }

/// <summary>
/// Empty in this stub, so nothing scales on hover or press, unlike NGUI, whose UIButtonScale tweens
/// the target's scale.
/// </summary>
public class UIButtonScale : MonoBehaviour { }

public class UIButtonSound : MonoBehaviour { }

public class UICamera : MonoBehaviour { }
