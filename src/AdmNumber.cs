/*
 * Plays a shrinking number animation on the finish window. Run sets the transform to a large start
 * scale, shows the value through scr and starts the run. Update then subtracts Step from every
 * axis each 0.02 s until the x scale drops below MinScale. At that point it adds a ChangeScale
 * component and calls StopRun 0.8 s later, which hands the value to BrameroGui. If the window
 * status is anything else, the object deactivates itself.
 */
using UnityEngine;

public class AdmNumber : MonoBehaviour {
	
	float Step = 0.5f;
	
	private Vector3 CurScale = Vector3.one;
	private Vector3 MinScale;
		
	private Vector3 StartScale;
	public Transform trans;
	public BrameroScores scr;
	
	private float TimeNextSteep;
	
    void Update() {
		
		if (BrameroGui.use.Status == eStatusWindow.FinishWindow) {
			if (bRun && TimeNextSteep<Time.time) {
				TimeNextSteep = Time.time + 0.02f;
				
				CurScale = trans.localScale;
				CurScale.x -= Step;
				CurScale.y -= Step;
				CurScale.z -= Step;
				
				trans.localScale = CurScale;

				if (trans.localScale.x < MinScale.x) {
					trans.localScale = MinScale;
					ChangeScale cs = gameObject.AddComponent<ChangeScale>();
					cs.Init(eScOrder.Colba);
					cs.SteepChangeScale = 0.06f;
					bRun = false;
					Invoke("StopRun" , 0.8f);
				}
			}	
			
			
		} else {
			StopRun();
			gameObject.SetActiveRecursively(false);
		}
	}

	
	void StopRun () {
		if (BrameroGui.use.Status == eStatusWindow.FinishWindow) {
			BrameroGui.use.AddSkilsBonus(Numbers, isScore);
			BrameroGui.use.RunValuesOn();
		}
	}
	
	private int Numbers;
	private bool isScore;
	
	bool bRun = false;
	
	internal void Run(int _Numbers, bool _isScore) {
		if (_Numbers!=0) {
			isScore = _isScore;
			Numbers = _Numbers;
			// A zero StartScale means it was never set, so it falls back to 10 on each axis.
			if (StartScale==Vector3.zero) StartScale = new Vector3(10,10,10);
			
			float mindivider = 4;
			MinScale = new Vector3(1f/mindivider,1f/mindivider,1f/mindivider);
			
			trans.localScale = StartScale;
			
			// With StartScale 10 and MinScale 0.25, Step = (1 - 0.025) * 1.4 = 1.365, so the
			// shrink takes about eight 0.02 s ticks.
			Step = (1-MinScale.x/StartScale.x)*1.4f;
			gameObject.SetActiveRecursively(true);
			scr.SetNumbers(_Numbers, true, eGroup.Shop);
			
			bRun = true;
		} else StopRun();
	}
}
