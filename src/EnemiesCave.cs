/*
 * Controls an enemy cave that releases waves of monsters along a path. Assigning reset restores
 * the starting mesh and starts InstMonstres, which resets wave state, sends a Firefly along the
 * route, then for each wave waits, shows a countdown indicator and releases the wave through
 * startRunWave. RunWave lets the player release the current wave early and earn energy for the
 * skipped time. isRunWave and indexCurrentWave are shared by the coroutines and RunWave to guard
 * against starting a wave twice. Dead swaps the mesh, hides the indicator and awards energy.
 */
using UnityEngine;
using System.Collections;

public class EnemiesCave : ActiveBattleObject {

	public int startIndex;	
	public int indexEffectDestroy = 41;
	public MapRoutes.Location currentLocation = MapRoutes.Location.Battle0;
	
	private MeshFilter myFilter;
	[SerializeField]
	private Mesh changeMesh;
	private Mesh    startMesh;	
	[SerializeField]
	private Battle.infoInstantEnemy wavesenemy;
	public float DelayInstantMonsters = 7f;
	private float startTimeNextWave;
	public  int indexCurrentWave = 0;
	private bool playInstantMonsters;	
	private int lengthWave;	
	private bool isRunWave;
	 
	[SerializeField]
	private pFilledS indicatorStartWave;
	[SerializeField]
	private pSprite  iconStartWave;

	[SerializeField]
	private int[] pathTargetToStart;

	/// <summary>
	/// Reading filter here also records startMesh the first time, so the mesh swapped in by Dead is
	/// undone.
	/// </summary>
	public override bool reset { set { base.reset = value; filter.mesh = startMesh; 	
		StartCoroutine(InstMonstres(DelayInstantMonsters)); 		
		}}
	
	public int countAllWaves {
		get {
			int res = (wavesenemy != null && wavesenemy.listwave != null) ? wavesenemy.listwave.Length : 0;
			return res;
		}
	}		
	
	public int balanceWaves{
		get{		
			int res = countAllWaves - indexCurrentWave;
			// Example: 5 waves with indexCurrentWave 2 leaves 3; a destroyed cave reports 0.
			return (res > 0 && !isDestroyed) ? res : 0;
		}
	}

    [ContextMenu("Смерть")]
    void EditDead() { Dead(0, true); }

    /// <summary>
    /// The arguments are ignored; the base call always uses indexEffectDestroy and no bonus. The
    /// energy reward is 150 times the C1 artefact factor, rounded.
    /// </summary>
    public override void Dead(int indexEffect, bool addbonus)
    {             
        base.Dead(indexEffectDestroy, false);
        SoundManager.PlayOneShot("GUISoundsBattle", "BreakCaveEnemy");
        IndicatorStateWave = false; 

        Vector3 posInst = transform.position; posInst.z -= 0.5f; posInst.y += 0.65f;
        infoBattle.Energy(Mathf.RoundToInt(150f * mCollections.kefAddArtefacts(mCollections.typeId.C1)), posInst);
        infoBattle.updateCounterRunningWaves();

        filter.mesh = changeMesh;
        // Deactivating the object stops its running coroutines, including InstMonstres and
        // startRunWave, before it is reactivated.
        gameObject.active = false;
        gameObject.active = true;
    }

									
	/// <summary>
	/// Fetches the MeshFilter from myRend lazily and stores its mesh as startMesh; startMesh is set
	/// nowhere else.
	/// </summary>
	private MeshFilter filter{ get{ if(!myFilter){
		  myFilter = myRend.GetComponent<MeshFilter>();
		  startMesh = filter.mesh;         
		} 
		 return myFilter; } }
	
	public  override void StartInit(){}		
	
	
	public Battle.infoInstantEnemy setWaveInfo{ set{ 
		if(value != null) { wavesenemy = value; }		
	}}
	
	private bool resetInfoWave { set{ lengthWave = 0; 			   
			   playInstantMonsters = false;
			   indexCurrentWave = 0; 
			   startTimeNextWave = 0f;		      
			   isRunWave = false;	} }
	
	/// <summary>
	/// Marks every wave for reset, hides the indicator and clears all wave counters and flags.
	/// </summary>
	private void ResetWaveInfoStarting(){
		int qtwave = wavesenemy.listwave.Length;
		indexCurrentWave = 0;
		for(int i = 0; i < qtwave; i ++){
			wavesenemy.listwave[i].reset = true;
		}	
		
		IndicatorStateWave = false;
		resetInfoWave = true;			
	}
	
		
	public void updatePath(MotionMap value, int targetIndex){
		// Keeps the PathFindA result for use as the monster path and the firefly route; a null map
		// leaves the old path.
		if(value != null) pathTargetToStart = value.PathFindA(targetIndex, startIndex, false);
	}
	
	public void RunWave(){
	   // Ignored unless waves are being issued, no wave is spawning and the cave still stands.
	   if(!playInstantMonsters || isRunWave || isDestroyed) return;
		float outtime = startTimeNextWave - Time.time;
		
	  if(indexCurrentWave < lengthWave){
      if(outtime > 0f){
        // Energy bonus is the remaining countdown times kefBonusRunWaveCave times the C5 factor,
        // rounded: 4 s left, factor 5 and 1 give 20.
        infoBattle.Energy(Mathf.RoundToInt(outtime * infoBattle.kefBonusRunWaveCave * mCollections.kefAdd(mCollections.typeId.C5)), filter.transform.position);
      }

	   mAwards.UpdateCounter(new string[]{"ИНДИГО"});
	   StartCoroutine(startRunWave(indexCurrentWave));
	}
	}
	
	/// <summary>
	/// Also toggles the icon's collider; showing it refills the indicator and refreshes both
	/// sprites.
	/// </summary>
	private bool IndicatorStateWave{ set {		
		indicatorStartWave.enabled = value;
		iconStartWave.enabled = value;
		iconStartWave.collider.enabled = value;
		if(value) {
			indicatorStartWave.fillAmount = 1f;
			iconStartWave.UpdateUVs();
			indicatorStartWave.UpdateUVs();			
		}		
	} }
	
	public Transform runWaveTarget{ get{ return indicatorStartWave.cachedTransform; } }
	
	private IEnumerator startRunWave(int i){	
	isRunWave = true;
	SoundManager.PlayOneShot("GUISoundsBattle", "StartWave");
	
	// Incremented before spawning, so the i == indexCurrentWave checks in InstMonstres fail for a
	// wave already started.
	indexCurrentWave ++;
	infoBattle.updateCounterRunningWaves();
	
	IndicatorStateWave = false;	
	wavesenemy.listwave[i].Start = true;
	
	int countMonsters = wavesenemy.listwave[i].list.Length;	
	
	for(int j = 0; j < countMonsters; j ++){			
	  // Spawning stops as soon as Battle.instMonstr is false.
	  if(!Battle.instMonstr)yield break;
      UnityEngine.Object obj = Instantiate(infoBattle.instantEnemy((int)wavesenemy.listwave[i].list[j]));
      UnitEnemy inst = obj as UnitEnemy;
		// The monster is initialised one frame after it is instantiated.
		yield return null;
      StartCoroutine(pCor.toScale(inst.current, 1f, 0.1f, 2f));
      // The stored path is passed only when Battle.useCalculatePath is set; otherwise null is
      // passed.
      inst.StartInit(inst, startIndex, Battle.current.startIndex, Vector3.zero, currentLocation, Battle.useCalculatePath ? pathTargetToStart : null);
      Battle.addMonstr = inst;

	  yield return new WaitForSeconds(wavesenemy.listwave[i].timebetweeninstant);
	}
	
	wavesenemy.listwave[i].EndTime = Time.time;
    infoBattle.BalanceWavesUpdate(Battle.current.balanceAllWavesBattle);
	
	// After the last wave, clearing playInstantMonsters makes RunWave do nothing.
	if(indexCurrentWave >= lengthWave)	playInstantMonsters = false;
	isRunWave = false;
	}
	
	private IEnumerator InstMonstres(float delay){
	// With no wave list there is nothing to release, and the coroutine ends at once.
	if(wavesenemy == null || wavesenemy.listwave == null || wavesenemy.listwave.Length < 1)yield break;
	// The whole cycle of waves repeats while wavesenemy.repeat is set.
	do {
	
	ResetWaveInfoStarting();
		
	lengthWave = wavesenemy.listwave.Length;	

        // Uses the stored node path when present, otherwise the path between the cave's and the
        // battle's start indices; the firefly spawns at its first point.
        Vector3[] pathPositions = pathTargetToStart != null ? MapRoutes.PathPosition(pathTargetToStart, currentLocation) : 
            MapRoutes.PathPosition(startIndex, Battle.current.startIndex, currentLocation);

        Object objFirefly = Instantiate(infoBattle.prefabFireFly, pathPositions[0], Quaternion.identity);
        Firefly cloneFirefly = objFirefly as Firefly;
		cloneFirefly.StartInit(pathPositions);
		
	playInstantMonsters = true;
	while(indexCurrentWave < lengthWave){
		   
		if(!isRunWave){
           	
	  int i = indexCurrentWave;
	  // After this wait the state is checked again, because RunWave may have started the wave
	  // meanwhile.
	  yield return new WaitForSeconds(wavesenemy.listwave[i].timeblockednextwave);
		
	  if(!isRunWave && i == indexCurrentWave && indexCurrentWave < lengthWave && !wavesenemy.listwave[i].Start){			
	  IndicatorStateWave = true;	  
	  startTimeNextWave = Time.time + wavesenemy.listwave[i].delay;
		
	  while(!isRunWave && playInstantMonsters && Time.time < startTimeNextWave){		  
          // Fill falls from 1 to 0 over the wave's delay, updated every 0.25 s: delay 20 with 5 s
          // left gives 0.25.
          indicatorStartWave.fillAmount = (startTimeNextWave - Time.time) / wavesenemy.listwave[i].delay;
		  yield return new WaitForSeconds(0.25f);
		}	
	  if(!isRunWave && indexCurrentWave < lengthWave && i == indexCurrentWave && !wavesenemy.listwave[i].Start){
		// Waits until this wave has finished spawning before the loop continues.
		yield return (StartCoroutine(startRunWave(i)));
	}		
		} 
		  	
		}
		yield return new WaitForSeconds(0.33f);
	}
	} while(wavesenemy.repeat);
	// Shown once every wave has been released and no repeat is set.
	BrameroSpeak.ShowMessage(LangXML.Label(87, "Все волны были выпущены !"));
	yield break;                            
	}	
}
