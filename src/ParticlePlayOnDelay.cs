/*
 * Plays the attached particle system, with its children if set, delay seconds after each enable;
 * once a looping system has started, later enables start nothing.
 */
using UnityEngine;
using System.Collections;

public class ParticlePlayOnDelay : MonoBehaviour {
	[SerializeField] private float delay=1;
	[SerializeField] private bool withChildren=false;

	private ParticleSystem effect;
	private bool isPlay=false;

	IEnumerator Play(float delay){
		yield return new WaitForSeconds(delay);
		if(!effect) effect=gameObject.GetComponent<ParticleSystem>();
		effect.Play(withChildren);
		if(effect.loop) isPlay=true;
	}   

	void OnEnable(){ if(!isPlay) StartCoroutine(Play(delay)); }
}
