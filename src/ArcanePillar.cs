using UnityEngine;

/// <summary>
/// The Arcane Pillar tower's unit and the rail points of its spot it can be sent to.
/// </summary>
public class ArcanePillar : MonoBehaviour {
	public TurretUnit unit;

	public bool ShowRailPoints{ set{
		GetComponent<Turret>().placementCurrent.RailsPointShow(unit, value);
	}}

	public void ManGoToRailPoint(Vector3 point){
		unit.ToPos(point);
	}
}
