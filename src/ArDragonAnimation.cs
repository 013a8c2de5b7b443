/*
 * Plays frame animations from sixteen-frame texture atlases by moving the material's texture
 * offset. A coroutine steps through the frames, and the clip is chosen at random each time a pass
 * ends. One clip, texture 3, is played back and forth over its last frames before it returns to
 * frame 0.
 */
using UnityEngine;
using System.Collections;
using System;

public class ArDragonAnimation : MonoBehaviour {
	public Texture[] arTextures;
	public float TimeAnim = 1;
	public Renderer rend;
	float x = 0;
	float y = 0.75f;
	int NumCurAnim, NumKadr = -1, NumBack = -1;
	float IntKadr;
	float TimeChange = -1;
	bool Back;

	/// <summary>
	/// Rolls 1 to 100: below 11 picks texture 2 (10%), 11 to 30 picks texture 1 (20%), otherwise
	/// texture 0. A later coin toss replaces that choice with the back-and-forth texture 3, which
	/// stays on its tail frames for at least TimeAnim plus 10 seconds.
	/// </summary>
	void NeedChangeAnim()
	{
		TimeChange = -1;
		NumBack = -1;
		Back = false;
		NumKadr = -1;
		int rnd = UnityEngine.Random.Range(1, 101);
		if (rnd < 11)
		{
			IntKadr = TimeAnim / (float)arPosit.Length;
			NumCurAnim = 2;
		}
		else
		{
			if (rnd < 31)
			{
				IntKadr = TimeAnim / (float)arPosit.Length;
				NumCurAnim = 1;
			}
			else
			{
				IntKadr = TimeAnim / (float)arPosit.Length;
				NumCurAnim = 0;
			}
		}
		
		if (UnityEngine.Random.Range(0, 2) > 0)
		{
			IntKadr = TimeAnim / (float)arPosit.Length;
			NumCurAnim = 3;
			NumBack = 12;
			TimeChange = UnityEngine.Time.time + TimeAnim + 10;
		}
		SetAnim(NumCurAnim);
	}
	static Vector2[] arPosit = null;
	void Start () {
		SetArPosData();
	}
	void SetArPosData()
	{
		// The offset table is static and built only once. It runs row by row from the top: (0,
		// 0.75), (0.25, 0.75) up to (0.75, 0.75), then (0, 0.5), and so on. The 0.25 steps are
		// exact in float, so the == checks hold.
		if (arPosit == null)
		{
			arPosit = new Vector2[16];
			for (int i = 0; i < arPosit.Length; i++)
			{
				arPosit[i] = new Vector2(x, y);
				x+= 0.25f;
				if (x == 1)
				{
					x = 0;
					y -= 0.25f;
				}
				if (y == -0.25f)
				{
					y = 0.75f;
					x = 0;
				}
			}
		}
	}
	void OnEnable()
	{
		SetArPosData();
		NeedChangeAnim();
		StartCoroutine(Animat());
	}
	void SetAnim(int _ind)
	{
		rend.material.mainTexture = arTextures[_ind];
	}

    IEnumerator Animat()
    {
		while (true)
		{
			if (!Back)
			{
				NumKadr++;
				// Reaching index 15 ends a one-way pass. Continue skips the wait, so the new clip
				// starts at once from frame 0.
				if (NumKadr == arPosit.Length - 1)
				{
					if (NumBack == -1)
					{
						NumKadr = -1;
						NeedChangeAnim();
						continue;
					}
					else
					{
						// In back-and-forth mode the frames are shown 2.5 times slower. The frames
						// bounce between 12 and 15 until TimeChange passes. After that NumBack
						// becomes 0, so the backward pass runs down to frame 0 at normal speed and
						// then a new clip is picked.
						IntKadr = TimeAnim / (float)arPosit.Length * 2.5f;
						if (TimeChange != -1 && TimeChange < UnityEngine.Time.time)
						{
							IntKadr = TimeAnim / (float)arPosit.Length;
							NumBack = 0;
						}
						Back = true;
					}
				}
			}
			else
			{
				NumKadr--;
				if (NumKadr == NumBack)
				{
					Back = false;
					if (NumBack == 0)
					{
						NeedChangeAnim();
						continue;
					}
				}
			}
			rend.material.SetTextureOffset("_MainTex", arPosit[NumKadr]);
			yield return new UnityEngine.WaitForSeconds(IntKadr);
		}
    }
}
