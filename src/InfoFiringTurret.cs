/*
 * Serves one firing turret: its rotators, fire points, shot animations, per-shell renderers and
 * sounds. Play reserves a slot in startPlay and starts StartPlayFiring, which shows that slot's
 * shell renderer for the first quarter of the clip, hides it, waits the remaining three quarters
 * and frees the slot. The point helpers map an out-of-range index to 0. Shot and hit sounds are
 * picked at random from serialized clip arrays.
 */
using UnityEngine;
using System.Collections;

public class InfoFiringTurret : MonoBehaviour {
	public Transform Rotator;
	public Transform RotatorUp;
	public Transform RotatorRight;
	public Transform[] additionalPointFiring;
	public Transform[] pointFiring;

	public Animation anim;
	public GameObject bullet;
	public string[] namePlayAnim;
	public GameObject prefabEffect;
	public GameObject prefabEffect2;

	public Vector3 localRotate = new Vector3(0,90,0);
	[SerializeField]
	private Transform transAdditionalEffect;

	public Vector3 posAdditionalEffect{
		get{ return transAdditionalEffect.position;}
	}

	public ParticleSystem[] addEffectFiring;
	public Renderer[] renderBulletAnim;

	private bool[] startPlay = new bool[10];
	private bool[] stateShowBullet = new bool[]{true,true,true,true};

	public float delayFiring{
		get{
			// This matches the moment StartPlayFiring hides the shell; a 2-second clip gives 0.5
			// seconds.
			return anim[namePlayAnim[0]].length * 0.25f;
		}
	}


	public bool showAllBullet{
		set{
			if(renderBulletAnim != null){
				for(int i = 0; i < renderBulletAnim.Length; i++){
					// Writing stateShowBullet as well keeps showBullet's change check in step with
					// the renderers.
					stateShowBullet[i] = value;
					if(renderBulletAnim[i] != null){
					renderBulletAnim[i].enabled = value;
					}
				}
			}
		}
	}

	public int maxCountBullet{get{ return pointFiring.Length;}}

	public void showBullet(int index, bool value){
		// Only a real change is applied, and the renderer is touched only when index falls inside
		// renderBulletAnim.
		if(stateShowBullet[index] != value){
			stateShowBullet[index] = value;
			if(renderBulletAnim != null && index < renderBulletAnim.Length)
				if(renderBulletAnim[index] != null){
					renderBulletAnim[index].enabled = value;
				}
		}
	}

	[SerializeField]
	private AudioClip[] _clipHits;
	[SerializeField]
	private AudioClip[] _clipShots;

	public void PlaySoundShot(){
		SoundManager.PlayOneShot(SoundManager.typeAudioSource.Sounds, clipShot);
	}

	public void PlaySoundHit(){
		SoundManager.PlayOneShot(SoundManager.typeAudioSource.Sounds, clipHit);
	}

	AudioClip clipHit{
		get{
			int count = (_clipHits != null)?_clipHits.Length:0;
			if(count>0){
				if(count == 1) return _clipHits[0];
				// Random.Range with int arguments excludes the upper bound, so any element can be
				// chosen; an empty or null array yields a null clip.
				return _clipHits[Random.Range(0, count)];
			}
			return null;
		}
	}

	AudioClip clipShot{
		get{
			int count = (_clipShots != null)?_clipShots.Length:0;
			if(count>0){
				if(count == 1) return _clipShots[0];
				return _clipShots[Random.Range(0, count)];
			}
			return null;
		}
	}


	public Vector3 additionalPointPosition(int index){
		
		// An index of -1 or Length falls back to element 0.
		if(index < 0 || index > additionalPointFiring.Length - 1){
			index = 0;
		}
		
		return additionalPointFiring[index].position;
	}
	
	
	public Vector3 additionalPointDirectFiring(int index, float distance){
		
		if(index < 0 || index > additionalPointFiring.Length - 1){
			index = 0;
		}
		
		// Returns the point distance units along the fire point's local up axis.
		return additionalPointFiring[index].position + additionalPointFiring[index].up * distance;
	}
	
	public Vector3 pointDirectFiring(int index,float distance){
		
		if(index < 0 || index > pointFiring.Length - 1){
			index = 0;
		}
		
		return pointFiring[index].position + pointFiring[index].up * distance;
	}

	IEnumerator StartPlayFiring(int index){
		// slot keeps the requested index for freeing startPlay, while index may be remapped to
		// clip 0; with three clip names, index 5 plays clip 0 and toggles shell 0 but frees slot
		// 5.
		int slot = index;
		if(index > namePlayAnim.Length-1) index = 0;

		 anim[namePlayAnim[index]].wrapMode = WrapMode.Once;
		showBullet(index, true);
		anim.Play(namePlayAnim[index]);
		yield return new WaitForSeconds(anim[namePlayAnim[index]].length * 0.25f);
		showBullet(index, false);
		yield return new WaitForSeconds(anim[namePlayAnim[index]].length * 0.75f);
		startPlay[slot] = false;
		yield return null;
	}

	public void BlendAnim(int index){
		anim[namePlayAnim[index]].wrapMode = WrapMode.Once;
		anim.Blend(namePlayAnim[index]);
	}

	public bool animPlay{
		set{
			// Only true while clip 0 is not playing starts the loop; every other case, including
			// true while it already plays, stops all animation.
			if(value && !anim.IsPlaying(namePlayAnim[0])){
				anim[namePlayAnim[0]].wrapMode = WrapMode.Loop;
				anim.Play(namePlayAnim[0]);
			}else{
				anim.Stop();
			}
		}
	}

	public void Play(int index){
		
		// startPlay has ten slots, so an index of 10 or more, or a slot whose shot is still
		// running, only logs a warning.
		if(index < startPlay.Length && !startPlay[index]){
			startPlay[index] = true;
			StartCoroutine(StartPlayFiring(index));
		}else{
			Debug.LogWarning("Выстрел с выбранного снаряда не может быть произведен пока ещё проигрывается анимация");
		}
	}

	[ContextMenu("Get List Anim")]
	void GetNameAnim() {
		anim = GetComponent<Animation>();
		int clipCount = GetComponent<Animation>().GetClipCount();
		namePlayAnim = new string[clipCount];
		int id = 0;
		foreach (AnimationState state in GetComponent<Animation>()){
			namePlayAnim[id++] = state.name;
		}

	}
	
}
