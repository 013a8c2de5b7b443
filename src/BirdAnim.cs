/*
 * Animates a sprite sheet by stepping the main texture offset 0.25 across and 0.125 down each
 * Interval. After 16 frames, four rows, it restarts on a randomly picked half. Start calls
 * SetNextAnim first because that call also fetches the renderer Anim uses.
 */
using UnityEngine;
using System.Collections;

public class BirdAnim : MonoBehaviour 
{
	float x = 0;
	float y = 0.875F;
    Renderer ren;
	int NumKadr = 0;
    public float SpeedAnim = 2f;
	float Interval;

	void Start () 
	{
		SetNextAnim();
		StartCoroutine(Anim());
	}

	void Update () 
	{
	}

	public IEnumerator Anim()
	{
		while (true)
		{
			Vector2 _curVec = new Vector2(x,y);
			ren.material.SetTextureOffset("_MainTex", _curVec);
			NumKadr++;
			x += 0.25f;
			if (x == 1)
			{
				x = 0;
				y -= 0.125F;
			}
            if (NumKadr == 16)
				SetNextAnim();
			yield return new WaitForSeconds(Interval);
		}
	}

	/// <summary>
	/// Настраивает следующую анимацию
	/// </summary>
	void SetNextAnim()
	{
		NumKadr = 0;
		ren = renderer;
		Interval = SpeedAnim / 16;
		x = 0;
		y = 0.875f;
		// Range(1, 101) gives 1–100, so 40% of restarts use the lower half.
		if (UnityEngine.Random.Range(1, 101) > 60)
			y -= 0.5F;
	}
}
