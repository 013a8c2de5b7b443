using UnityEngine;
using System.Collections;

/// <summary>
/// Pulses a sprite's brightness by moving red, green and blue down together to below Min and back
/// above 1, one Steep per Interval.
/// </summary>
public class BrameroChangeColor : MonoBehaviour {
	public float Steep = 0.01f, Interval = 0.02f, Min = 0.8f;
	UISlicedSprite scr;
	Color StartColor, CurColor;
	bool Add;

	void OnEnable()
	{
		if (scr == null)
			scr = GetComponent<UISlicedSprite>();
		StartColor = scr.color;
		CurColor = StartColor;
		StartCoroutine("Change");
	}
	public IEnumerator Change()
	{
		while (true)
		{
			if (!Add)
			{
				CurColor.r -= Steep;
				CurColor.g -= Steep;
				CurColor.b -= Steep;
				// Only red is tested, and the three channels move in equal steps. With the
				// defaults of 0.01 every 0.02 s, the 1.0 to 0.8 leg takes about 21 steps, or
				// roughly 0.4 s.
				if (CurColor.r < Min)
					Add = true;
			}
			else
			{
				CurColor.r += Steep;
				CurColor.g += Steep;
				CurColor.b += Steep;
				if (CurColor.r > 1)
					Add = false;
			}
			scr.color = CurColor;
			yield return new WaitForSeconds(Interval);
		}
	}
}
