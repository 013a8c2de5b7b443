/*
 * Pulses a float property of this renderer's material between minValue and maxValue, after an
 * optional start delay. Each half of periodTime goes one way. When the material lacks the
 * property, the component removes itself at once. Under Manager.LightQulity it does nothing.
 */
using System.Collections;
using UnityEngine;
public class efShader : MonoBehaviour
{
	public float minValue = 1;
	public float maxValue = 2;
	
	Material myMat = null;
	bool breakEffect = false;
	
	public bool startRandom = true;
	
	public string propertyName = "_Shine";
	public float periodTime = 2;
	public float delayStartEffect = 1;// Задержка перед запуском

	void Start()
	{
        if (Manager.LightQulity) return;

		// renderer.material gives this renderer its own material instance, so objects that share
		// the asset are not pulsed.
		myMat = renderer.material;
		if(myMat != null && myMat.HasProperty(propertyName))
		{
			StartCoroutine(StartEffect());
		}
		else
		{
			DestroyImmediate(this);
		}
	}
	
	float SetValue
	{
		set
		{
			myMat.SetFloat(propertyName,value);
		}
	}
	
	IEnumerator StartEffect()
	{
		if(delayStartEffect > 0)
		{
			if (startRandom)
				delayStartEffect = Random.Range(0.35f * delayStartEffect, delayStartEffect);

			yield return new WaitForSeconds(delayStartEffect);
		}
		
		// Each leg is half the period: periodTime 2 gives rate 1, so one second up and one second
		// down.
		float rate = 1f/(periodTime*0.5f);
		bool forward = true;
		float from = minValue;
		float to = maxValue;
		float t = 0;
		
		while(true)
		{
			while(t < 1f)
			{
				t += Time.smoothDeltaTime*rate;
				SetValue = Mathf.Lerp(from,to,t);
				
				// Past 0.999 the exact end value is written before the leg ends.
				if (t > 0.999f)
				{
					t = 1;
					SetValue = to;
				}
				
				yield return null;
			}
			
			forward = !forward;
			from = forward ? minValue : maxValue;
			to = forward ?  maxValue : minValue;
			t = 0;
			
			if(breakEffect) break;
		}
	}
}
