// Ссылается:
// - Battle
// - BattleObject
// - listCursor
// - mControl
// - RallyPoint
// - sWin
// - SoundManager
// - infoBattle
// - Turret
// - TurretUnit

using UnityEngine;

/// <summary>
/// Slot where a turret can be built. Hovering snaps the selected turret's preview onto the slot,
/// and clicking builds the turret there.
/// </summary>
public class PointBattleObject : BattleObject
{
    public bool ground;

	[SerializeField]GameObject obj;
	[SerializeField]RallyPoint[] RailPoints;

    /// <summary>
    /// Falls back to this component's own GameObject when obj is not assigned.
    /// </summary>
    GameObject current 
	{
		get 
		{
			if (!obj) { obj = gameObject; }
			return obj;
		}
	}

    public bool Free = true;
	bool over;

    /// <summary>
    /// Sets whether the slot is free, hides it, and clears the hover flag.
    /// </summary>
    public bool reset 
	{
        set 
		{
            Free = value;
            show = false; 
			over = false;
        }
    }

    /// <summary>
    /// Only a free slot can be shown, but hiding always applies.
    /// </summary>
    public bool show 
	{
		set 
		{
			if (value) 
			{
				if (Free) 
				{
					current.SetActiveRecursively(true);
				}
			} 
			else
			if (!value) 
			{
				current.SetActiveRecursively(false);
			}
		}
	}

	public Vector3 posRandomRailPoint 
	{
		get 
		{
			int max = (RailPoints != null ? RailPoints.Length : 0);
			return RailPoints[Random.Range(0, max)].pos;
		}
	}

	/// <summary>
	/// Shows every rally point except one within about 0.32 (a squared distance of 0.1) of the
	/// unit's current position. All points are hidden when value is false or man is null.
	/// </summary>
	public void RailsPointShow(TurretUnit man, bool value) 
	{
		int max = (RailPoints != null ? RailPoints.Length : 0);
		for (int i = 0; i < max; i++) 
		{
			RailPoints[i].show = value && man != null && (RailPoints[i].pos - man.currentPosition).sqrMagnitude > 0.1f;
		}
	}

	/// <summary>
	/// Clearing the flag on enable lets the next hover run its actions again.
	/// </summary>
	void OnEnable ()
    {
        over = false;
	}

    void OnMouseOver()
    {
        // The hover actions run once per entry, not on every frame the pointer stays over the
        // slot.
        if (!over)
        {
            mControl.SetCursor = listCursor.Cast;
            over = true;
            if (Turret.selected != null)
            {
                SoundManager.PlayOneShot("Turrets", "Snap");
                infoBattle.onhoverTurretPlacement = true;
                Turret.selected.showRadiusFinder = Turret.selected.settings.radiusAttacs;
                Turret.selected.current.position = transform.position;
            }
        }
    }

    void OnMouseExit()
    {
        mControl.SetCursor = listCursor.NoCast;
        over = false;
        if (Turret.selected != null)
        {
            infoBattle.onhoverTurretPlacement = false;
            Turret.selected.showRadiusFinder = 0;
        }
	}

    /// <summary>
    /// Deducts the cost for Turret.typeInstant. It then uses the selected turret, or the one being
    /// dragged, assigns this slot, and starts it. The placement cursor, points and radius preview
    /// are cleared even if no turret was found.
    /// </summary>
    public override void Click()
    {
		if (Free) 
		{
			Free = false;
			if (Battle.current != null && Battle.isPlay) 
			{
				infoBattle.Energy(-infoBattle.CostTurret(Turret.typeInstant));
				Vector3 pos = transform.position;
				
				Turret td = Turret.selected != null ? Turret.selected : Battle.draggableSkillTrans.GetComponent<Turret>();
			
				if (td != null)
				{
					td.placementCurrent = this;
					Battle.draggableSkillTrans.position = pos;
					td.StartTurret(td, ground);
                    // In this battle mode, it also opens a panel and sets a help id.
                    if (Battle.isPlayBattle2)
                    {
                        sWin.ActivatedPanel(30);
                        sWin.enabledHelpId = 7;
                    }
                }
				else 
				{
					Debug.LogWarning("При утсановке турели возникли проблемы: ");
				}
				
				Battle.draggableSkillTrans = null;
				infoBattle.turretSet = false;
				Battle.current.showPoints = false;
				mControl.SetCursor = listCursor.Main;
				infoBattle.onhoverTurretPlacement = false;
				if (Turret.selected != null)
				{
					Turret.selected.showRadiusFinder = 0;
				}
                SoundManager.PlayOneShot("Turrets", "Build");
			}
		}
    }
}
