using UnityEngine;

/// <summary>
/// Progress icon of a building's process. A worker walks to indexPoint and starts it on arrival
/// (Start_); without one it starts at once. When time is up the parent gets EndedProcess (the
/// worker sends it himself).
/// </summary>
public class ProcessProgress : MonoBehaviour {
	public int indexPoint;

	float timeProcess, endTime;
	bool busy, process, ended;
	UnitMan worker;

	public void Click(float time, int indexMan, UnitMan man){
		if(busy) return;
		busy = true;
		ended = false;
		timeProcess = time;
		worker = man;
		if(man != null) man.ToCollect(indexPoint, time, this);
		else Start_();
	}

	public void Start_(){
		process = true;
		endTime = Time.time + timeProcess;
	}

	public bool StoppedProcess(){
		return ended;
	}

	void Update(){
		if(!process || Time.time < endTime) return;
		process = busy = false;
		ended = true;
		if(worker == null) transform.parent.gameObject.SendMessage("EndedProcess", SendMessageOptions.DontRequireReceiver);
	}
}
