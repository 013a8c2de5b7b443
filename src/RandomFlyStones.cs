/*
 * Spawns flying stones forever. After a first wait of MaxTime, each round spawns a batch one stone
 * at a time, 0.25 to 2.5 s apart, and then waits a random MinTime to MaxTime.
 */
using UnityEngine;
using System.Collections;

public class RandomFlyStones : MonoBehaviour {
	
	[SerializeField] private FlyEnvir InstFly=null;
	[SerializeField] private float MinTime=30f;
	[SerializeField] private float MaxTime=60f;
	[SerializeField] private int CountMax=3;
	[SerializeField] private int CountMin=1;

	private Vector3 CentrPosition=new Vector3(-9.6f,11f,-7.97f);
	
	// Use this for initialization
	void Start () {
		StartCoroutine(StartGrowth());
	}

	private bool isCorrect{get{ return !Manager.isMainMenu&&!Manager.isChange&&!Battle.Starting; } }

	private IEnumerator StartGrowth(){
		float delay=MaxTime; int currentInstant=CountMin;
		while(true){
			yield return new WaitForSeconds(delay);
			// Unity's int Random.Range excludes its upper bound, so 1 and 3 give one or two
			// stones.
			currentInstant=Random.Range(CountMin,CountMax);
			for(int i=0;i<currentInstant;i++){
				// While the menu is open, a switch is running or a battle is on, the stone is
				// skipped but the gap still runs.
				if(isCorrect){
				Vector3 posStart=Position(Random.Range(0,360),40,CentrPosition);
				Vector3 posEnd=Position(Random.Range(0,360),Random.Range(0f,10f),CentrPosition);
				(Instantiate(InstFly,posStart,Quaternion.identity) as FlyEnvir).
						StartFly((posEnd-posStart).normalized,Random.Range(0.15f,1f),240);
				yield return null;
				}
				yield return new WaitForSeconds(Random.Range(0.25f,2.5f));
			}
			delay=Random.Range(MinTime,MaxTime);
		}
	}
	private Vector3 Position(int i, float radius, Vector3 centr) {
		// The angle is in degrees on the horizontal plane at the centre's height; for example, 90
		// degrees at radius 40 gives (-9.6, 11, 32.03).
		float x = radius * Mathf.Cos(i * Mathf.Deg2Rad) + centr.x;
		float y = radius * Mathf.Sin(i * Mathf.Deg2Rad) + centr.z;
		return new Vector3(x,centr.y,y);
	}
}
