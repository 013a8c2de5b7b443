// Replaces NGUI 2.x UISlider and UIInput, written from the game's calls.
using UnityEngine;

public class UISlider : MonoBehaviour {
	public Transform foreground;
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	public int numberOfSteps = 0;
	[SerializeField] float rawValue = 1f;

	public float sliderValue {
		get {
			float v = Mathf.Clamp01(rawValue);
			return numberOfSteps > 1 ? Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1) : v;
		}
		// Unlike NGUI, setting the value here never rescales foreground to show it.
		set {
			float old = sliderValue;
			rawValue = Mathf.Clamp01(value);
			float v = sliderValue;
			if (v != old && eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, v, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class UIInput : MonoBehaviour {
	public UILabel label;
	public bool selected;
	public string text {
		get { return label != null ? label.text : ""; }
		set { if (label != null) label.text = value; }
	}
}
