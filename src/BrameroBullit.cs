using UnityEngine;

/// <summary>
/// Homes a projectile toward a target Transform. On arrival it records its turret as the target's
/// attacker and asks the turret to remove it by number.
/// </summary>
public class BrameroBullit : MonoBehaviour {
	public float Speed = 0.3f;
	public Transform trans;
	public Transform tTarget;
	BrameroTurret myTurret;
	bool Run;
	Vector3 TargetPos;
	public int MyNum;

	void Start () {
		if (trans == null)
			trans = transform;
	}
	void Update () {
		// TargetPos is set only when Init receives a target, so a bullet started without one never
		// moves.
		if (Run && TargetPos != Vector3.zero)
		{
			// The bullet follows the target's current position. If the target is gone, it flies to
			// the last known position and deletes itself there without marking anyone.
			if(tTarget != null)
				TargetPos = tTarget.position;
			trans.rotation = Quaternion.LookRotation(TargetPos - trans.position);
			trans.position += trans.forward * Speed * Time.deltaTime;
			if (Vector3.Distance(TargetPos, trans.position) < 1.5f)
			{
				if (tTarget != null)
				{
					tTarget.gameObject.GetComponent<Envir>().AttackTurret = myTurret;
					Run = false;
				}
				DeleteMe();
			}
		}
	}
	public void Init(BrameroTurret _myTurret, Transform _tTarget, int _numBullit)
	{
		MyNum = _numBullit;
		myTurret = _myTurret;
		tTarget = _tTarget;
		if (tTarget != null)
			TargetPos = tTarget.position;
		Run = true;
	}
	void DeleteMe()
	{
		myTurret.DelBullitFromList (MyNum);
		Destroy(gameObject);
	}
}
