/*
 * Draws a whole number with one digit sprite per icon, named by the digit characters; values of
 * 100000 or more are ignored and negatives show 0.
 */
using UnityEngine;

public class pLabelNumber : MonoBehaviour {
	[SerializeField, HideInInspector]
	private pSprite[] icons;
	private Vector3 scale = Vector3.zero;
	public bool Left = true;
	public float number {
		set {
			numberInt = Mathf.RoundToInt(value);
		}
	}
	public int numberInt {
		set {
			if(value < 100000 && icons != null) { // число не более 5 разрядных
				if(value < 0) value = 0;
				string txt = value.ToString();
				int Length = txt.Length;
				
				// Caches the first icon's scale once and reapplies it to every drawn digit.
				if(scale == Vector3.zero)
					scale = icons[0].cachedTransform.localScale;
				
				// Left fills the last icons: with 5 icons and 42, icons 0 to 3 are disabled, then
				// icons 3 and 4 show 4 and 2.
				if(Left) {
					int specialFor = icons.Length - Length;
					for(int i = 0; i <= specialFor; i++)
						icons[i].enabled = false;
					int tempIndex = 0;
					for(int i = specialFor; i < icons.Length; i++) {
						icons[i].spriteName = txt[tempIndex].ToString();
						icons[i].cachedTransform.localScale = scale;
						tempIndex++;
						if(!icons[i].enabled) {
							icons[i].enabled = true;
							icons[i].UpdateUVs(true);
						}
					}
				} else {
					for(int i = 0; i < Length; i++) {
						icons[i].spriteName = txt[i].ToString();
						icons[i].cachedTransform.localScale = scale;
						if(!icons[i].enabled) {
							icons[i].enabled = true;
							icons[i].UpdateUVs(true);
						}
					}
					for(int i = Length; i < icons.Length; i++)
						icons[i].enabled = false;
				}
			}
		}
	}
}
