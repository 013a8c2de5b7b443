/*
 * Plays a one-shot change of the object's scale and its material's _Color. Over timeChange seconds
 * it moves to startScale times changeValueScale and to toColor. With PingPong it then runs back to
 * the original values. Setting Play starts the effect unless it is already running or
 * Manager.LightQulity is true. The original scale and color are captured one frame into the first
 * run. They are restored if the object is disabled mid-effect.
 */
using UnityEngine;
using System.Collections;

public class effectScaleColor : MonoBehaviour
{
	Vector3 startScale = Vector3.one;
	Vector3 toScale = Vector3.one;

	public float changeValueScale = 0.3f;
	
	Color startColor = Color.gray;
	public Color toColor = Color.red;
	
	public float timeChange = 1f;
	public bool PingPong = true;

	bool initData = false;
	
	 bool isPlay = false;

    private Material bufMat = null;
    private Transform bufTrans = null;

	Transform current
	{
		get
		{
			if(!bufTrans)
			{
				bufTrans = this.transform;
			}
			
			return bufTrans;
		}
	}
	
	Material material
	{
		get
		{
			if(!bufMat)
			{
				bufMat = renderer.material;
			}
			
			return bufMat;
		}
	}
	
	IEnumerator PlayingEffect()
	{
		float rate = 1f/timeChange;
		float t = 0;
		
		int count = 0;
		
		yield return null;
		
		if(!initData)
		{
			initData = true;
			
			startScale = current.localScale;
			// changeValueScale is a factor, not an offset: 0.3 shrinks the object to 30% of its
			// size.
			toScale = startScale*changeValueScale;
			
			startColor = material.GetColor("_Color");
		}
		
		Vector3 _startScale = startScale;
		Vector3 _toScale = toScale;
		
		Color _startColor = startColor;
		Color _toColor = toColor;
		
		while(true)
		{
			count++;
			
			while(t < 1f)
			{
				yield return null;
				t +=  Time.smoothDeltaTime*rate;
				material.SetColor("_Color",Color.Lerp(_startColor,_toColor,t));
				current.localScale = Vector3.Lerp(_startScale,_toScale,t);
				
				// Near t=1 the exact target scale and color are written before the leg ends.
				if(t > 0.9998f)
				{
					t = 1;
					current.localScale = _toScale;
					material.SetColor("_Color",_toColor);
				}
			}
			
			// After the first leg count is 1, so PingPong runs one reverse leg. After that leg
			// count is 2 and the loop breaks.
			if(PingPong && (count%2 != 0))
			{
				_startColor = toColor;
				_toColor = startColor;
				
				_startScale = toScale;
				_toScale = startScale;
				
				t = 0;
			}
			else break;
		}
		
		// Clearing isPlay lets the Play setter start the effect again.
		isPlay = false;
	}
	
	void OnDisable()
	{
		if(isPlay)
		{
			isPlay = false;
			
			// initData guards against restoring the field defaults when the disable comes before
			// the first capture.
			if(initData)
			{
				current.localScale = startScale;
				material.SetColor("_Color",startColor);
			}
		}
	}
	
	public bool Play
	{
		set
		{
			if(!isPlay && !Manager.LightQulity)
			{
				isPlay = true;
				StartCoroutine(PlayingEffect());
			}
		}
	}
}
