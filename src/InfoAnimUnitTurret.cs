/*
 * Drives one turret unit's Animation component, sounds and rotation effect through a small state
 * machine. Attacked, Firing, Moved, Idle and Dead each play a clip named by an index into
 * namePlayAnim, record currentstate and then call Blend, which starts a looping overlay clip once
 * per enable. Stop halts everything without touching the overlay flag. The playAnim and playEffect
 * flags let the state methods update currentstate without driving the animation or the effect.
 * CreateShell spawns bullets from the fire points, and RestartCorrectly replays a saved state
 * using the speed last given to Moved.
 */
using UnityEngine;

public class InfoAnimUnitTurret : MonoBehaviour {
	[SerializeField]
	private string[] namePlayAnim;
	[SerializeField]
	private AudioClip clipDeath;
	[SerializeField]
	private AudioClip clipAttack;
	[SerializeField]
	private AudioClip clipShot;
	public ParticleSystem effectHealingPotion;
	[SerializeField]
	private Renderer radiusFinder;
	[SerializeField]
	private Bullet prefabInst;
	public enum statelist{Attack, Moved, Dead, Idle, Stop};
	public statelist currentstate = statelist.Idle;
	[SerializeField]
	private Transform[] pointFire;
	private bool blend = false;
	public efRotate effect;

	[SerializeField]
	private int idleIndex = 0;
	[SerializeField]
	private int movedIndex = 0;
	[SerializeField]
	private int deadIndex = 0;
	[SerializeField]
	private int attackIndex = 0;
	[SerializeField]
	private int fireIndex = 0;
	public int CountShell=-1;
	public bool playAnim = true;
	public bool playEffect = true;


	/// <summary>
	/// A positive value enables the finder renderer and scales it uniformly by value times 2.325,
	/// so 2 gives a scale of 4.65; zero or a negative value resets the scale to one and hides it.
	/// </summary>
	public float showRadiusFinder{
		set{
			if(radiusFinder != null){
				bool state = value>0;
				value *= 2.325f;
				radiusFinder.transform.localScale = state? new Vector3(value, value, value):Vector3.one;
				radiusFinder.enabled = state;
			}
		}
	}
	[SerializeField]
	private Renderer myRend;

	[SerializeField]
	private Animation anim;

	public void RestartCorrectly(statelist savestate){

		// Dead is restored as Idle, and Stop has no case, so restoring Stop changes nothing.
		switch(savestate){
			case statelist.Attack:Attacked();
			break;
			case statelist.Moved:Moved(lastSpeed);
			break;
			case statelist.Idle:Idle();
			break;
			case statelist.Dead:Idle();
			break;
		}
	}

	public void CreateShell(UnitEnemy enemy, damageInfo info, TypeImpactInBattle impact){
		
		// With CountShell 3 the loop fires from pointFire[2], [1] and [0], one bullet and one shot
		// sound each; with 0 or -1 the body runs once, spawns nothing and exits.
		int allshell = CountShell;
		do{
			if(allshell>0) {
				Vector3 pos = pointFire[allshell-1].position;
                var b = (Bullet)Instantiate(prefabInst, pos, Quaternion.identity);
				b.StartInit(enemy, 5.0f, info, impact);
				SoundManager.PlayOneShot(SoundManager.typeAudioSource.Sounds, clipShot);
				// Each spawned bullet's GameObject is handed to Battle.addRemove.
				Battle.addRemove = b.gameObject;
			}
			allshell--;
		} while(allshell>0);
	}

	public void Firing(){


			// Unlike Attacked, firing plays no sound here.
			if(playAnim){
			anim[namePlayAnim[fireIndex]].wrapMode = WrapMode.Once;
			anim.Play(namePlayAnim[fireIndex]);
			}
		currentstate = statelist.Attack;
		Blend();

	}

	public void Attacked(){
		if(playAnim){
			anim[namePlayAnim[attackIndex]].wrapMode = WrapMode.Once;
			anim.Play(namePlayAnim[attackIndex]);
			SoundManager.PlayOneShot(SoundManager.typeAudioSource.Sounds, clipAttack);
		}
		currentstate = statelist.Attack;
		Blend();
	}

	public void Stop(){
		if(playEffect){
			stateEfect = false;
		}
		if(playAnim)
			anim.Stop();
		currentstate = statelist.Stop;
	}

	void OnEnable(){
		// Clearing the flag lets Blend apply the overlay again after the object is re-enabled.
		blend = false;
	}

	[SerializeField]
	private int blendLoopIndex = -1;

	/// <summary>
	/// The overlay goes on layer 2 at half weight in a loop, above clips played on the default
	/// layer; a blendLoopIndex of -1 turns it off.
	/// </summary>
	private void Blend(){
		if(!blend && blendLoopIndex > -1){
			blend = true;
			anim[namePlayAnim[blendLoopIndex]].layer = 2;

			anim[namePlayAnim[blendLoopIndex]].wrapMode = WrapMode.Loop;

			anim[namePlayAnim[blendLoopIndex]].weight = 0.5f;
			anim.Play(namePlayAnim[blendLoopIndex]);
		}
	}

	private float lastSpeed = 1;
	public void Moved(float speed){
		if(playEffect){
			stateEfect = true;
		}
		if(playAnim){
			anim[namePlayAnim[movedIndex]].speed = speed;
			anim.Play(namePlayAnim[movedIndex]);
		}
		// Kept even when playAnim is off, so RestartCorrectly can resume movement at the same
		// speed.
		lastSpeed = speed;
		currentstate = statelist.Moved;
		Blend();
	}

	public void Idle(){
		if(playEffect){
			stateEfect = true;
		}
		if(playAnim)
			if(!anim.IsPlaying(namePlayAnim[idleIndex]))
				anim.Play(namePlayAnim[idleIndex]);

		currentstate = statelist.Idle;
		Blend();
	}

	public void Dead(){

		// A deadIndex of -1 means there is no death clip; the effect is still switched off and the
		// death sound still plays.
		if(playAnim && deadIndex > -1)
			anim.Play(namePlayAnim[deadIndex]);
		
		stateEfect = false;
		currentstate = statelist.Dead;
		SoundManager.PlayOneShot(SoundManager.typeAudioSource.Sounds, clipDeath);
		Blend();
	}

	public bool hide{
		set{ if(myRend != null){myRend.enabled = !value;}}
	}

	public float timeAtack{
		get{
			return anim[namePlayAnim[attackIndex]].length;
		}
	}

	public float timeFiring{
		get{
			return anim[namePlayAnim[fireIndex]].length;
		}
	}

	public float timeDead{
		get{
			// Without a death clip a short 0.1-second delay is reported instead of a clip length.
			return deadIndex>-1?anim[namePlayAnim[deadIndex]].length:0.1f;
		}
	}

	private bool stateEfect{
		set{
			// The effect is written only when its enabled state actually changes.
			if(effect != null && effect.enabled != value){
				effect.enabled = value;
			}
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
