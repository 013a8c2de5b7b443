using UnityEngine;

/// <summary>
/// The Arcane Pillar tower: built, its unit steps down to a rail point of its spot and joins the
/// battle's defence units; selected, it shows the rail points the unit can be sent to.
/// </summary>
public class ArcanePillar : Turret {
	public TurretUnit unit;

	public bool ShowRailPoints{ set{
		placementCurrent.RailsPointShow(unit, value);
	}}

	public void ManGoToRailPoint(Vector3 point){
		unit.ToPos(point);
	}

	public override void StartTurret(Turret comp, bool ground){
		base.StartTurret(comp, ground);
		Battle.addMan = unit;
		unit.ToPos(placementCurrent.posRandomRailPoint);
	}

	public override void Click(){
		base.Click();
		Turret.selectedCannon = null;
		Turret.selectedLookout = null;
		Turret.selectedArcanePillar = this;
		ShowRailPoints = true;
	}

	public override void Delete(){
		unit.Delete();
		base.Delete();
	}
}
