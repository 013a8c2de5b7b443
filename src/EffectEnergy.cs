/*
 * Drives a mouse-collected energy pickup. On enable, and again after each collection, a coroutine
 * hides the extras, waits 1 to 3 s at random, then ramps particle emission up to tovalue over
 * timerestore seconds. After the ramp it re-enables everything and allows collection, and hovering
 * over a ready pickup grants bonusEnergy.
 */
using UnityEngine;
using System.Collections;

public class EffectEnergy : MonoBehaviour {
	
	public float timerestore = 10f;
	public int bonusEnergy = 25;
	private bool collect;
	[SerializeField]
	private ParticleSystem[] effectparticle;
	
	[SerializeField]
	private ParticleSystem additactivedparticle;
	[SerializeField]
	private Renderer[] additactived;
	[SerializeField]
	private float[] tovalue;	
	private bool restorestate;
	private bool initPos;
	private Vector3 posInstBonus = Vector3.zero;
	/// <summary>
	/// The assigned value is ignored: any assignment hides the extra renderers and particles and
	/// zeroes emission. Index 1 of effectparticle must exist.
	/// </summary>
	private bool reset {  set{	                   
			effectparticle[1].startSize = 0f;
			for(int i = 0; i < additactived.Length; i ++){ 
				additactived[i].enabled = false;
			}
			for(int i = 0; i < effectparticle.Length; i ++){
				effectparticle[i].enableEmission = false;
				effectparticle[i].emissionRate = 0f;
			}			
			additactivedparticle.enableEmission = false;
		}
	}

	void OnEnable(){
		StartCoroutine(restore());
	}

	
	IEnumerator restore(){		
		restorestate = true;
		float t = 0f;
		// With timerestore 10, t grows by about 0.1 per second, reaching 1 after roughly 10 s.
		float rate = 1f / timerestore;		
		reset = false;		
						
		yield return new WaitForSeconds(Random.Range(1f, 3f));
		
		int count = effectparticle.Length;
		 
		for(int i = 0; i < count; i ++) effectparticle[i].enableEmission = true;
				
		while(t < 1f){
			yield return null;
			t += Time.smoothDeltaTime * rate;
		    // tovalue needs at least as many entries as effectparticle.
		    for(int i = 0; i < count; i ++) effectparticle[i].emissionRate = Mathf.Lerp(0f, tovalue[i], t);
			
			effectparticle[1].startSize = Mathf.Lerp(0f, 0.2f, t);
			// Near the end, t is snapped to 1 and the exact target rates are set, so rounding
			// leaves no shortfall.
			if(t > 0.9998f) {
			   t = 1f;
			   for(int i = 0; i < count; i ++) effectparticle[i].emissionRate = tovalue[i];
			   
			}
		}
		
		for(int i = 0; i < additactived.Length; i ++){ 
			additactived[i].enabled = true; 
		}
		additactivedparticle.enableEmission = true;
		
		collect = false;
		restorestate = false;
		yield break;
	}
		
	void OnMouseOver(){
	  // restorestate blocks collection while the pickup is still regrowing.
	  if(!collect && Battle.isPlay && !restorestate){			
			collect = true;
		  // The bonus spawn point is computed once, on the first collection, as 0.5 lower in z and
		  // 0.65 higher in y than the pickup.
		  if(!initPos){
			  initPos = true;
			  posInstBonus = transform.position;
			  posInstBonus.z -= 0.5f;
			  posInstBonus.y += 0.65f;
		  }
		 infoBattle.Energy(bonusEnergy, posInstBonus);
		 StartCoroutine(restore());		 
		}
	}
}
