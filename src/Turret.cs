/*
 * Models a placed tower in battle. Its settings are combined with four runtime multipliers, which
 * aura, commander and timed damage effects change, to give the effective radius, attack period,
 * damage and critical chance. A set of static fields holds the one turret the player has selected:
 * Click fills it and resetSelected clears it. StartTurret must run once after placement, to
 * register the turret, apply nearby Captain and Commander auras and enable input. The nested
 * AttackedGunandBullet struct carries one projectile from launch to impact, tracking its target,
 * optional path and damage, and applies the hit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Turret : BattleObject
{
	[SerializeField]
	private Renderer platformInstall;

	[SerializeField]
	private Renderer shadowInstall;

	[SerializeField]
	private Animation platformAnim;

	[SerializeField]
	private ParticleSystem platformWind;

	public Turret.listTurret type = Turret.listTurret.None;

	public Turret.listSubTypeTurret subtype = Turret.listSubTypeTurret.None;

	public Turret.modesAttack modeAttack;

	public infoActiveObjectsSettings.levelSkillTurret levelSkill;

	private ArcanePillar arcanePillar;

	[SerializeField]
	private Renderer radiusFinder;

	[SerializeField]
	private Renderer radiusFlyTarget;

	[SerializeField]
	private Renderer auraEffect;

	/// <summary>
	/// Radius and period multipliers are kept within [0.15, 2.5] by ChangeKef, while the damage and
	/// crit multipliers are floored at 1 by gainDamageTime and gainAuraCommander. All four start at
	/// 1 and resetAuraEffect returns them there.
	/// </summary>
	private float changekefradiusAttacs = 1f;

	private float changekefperiodAttacs = 1f;

	private float changekefdamageAttacs = 1f;

	private float changekefcrit = 1f;

	[SerializeField]
	public ParticleSystem auraEffectPartycle;

	[SerializeField]
	public ParticleSystem effectSoulConsumable;

	public bool auraEffectImpact;

	public float timeSwitchOff;

	public bool stateSwitchOff;

	public ParticleSystem effectSilence;

	public InfoFiringTurret infoFiring;

	public infoActiveObjectsSettings.Turret settings;

	[SerializeField]
	private Transform DetailTurret;

	/// <summary>
	/// A negative value marks the inverse-scale cache as not yet computed; kefRadiusShow fills it
	/// on first read and never recomputes it.
	/// </summary>
	private float _kef = -1f;

	public bool isDelete;

	public bool isStartUpdate;

	private Collider myCol;

	public static Turret.listTurret typeInstant;

	public PointBattleObject placementCurrent;

	public Transform poindDragon;

	public int currentLevel = 1;

	/// <summary>
	/// Static selection state is shared by every turret, so only one turret, pillar, cannon or
	/// lookout can be selected at a time.
	/// </summary>
	public static Turret selected;

	public static ArcanePillar selectedArcanePillar;

	public static Lookout selectedLookout;

	public static Cannon selectedCannon;

	private Transform myTrans;

	public bool register;

	/// <summary>
	/// Holds the firing point position captured by posFiring on the first call after
	/// updatePosFiring is set.
	/// </summary>
	[HideInInspector]
	public Vector3 _posFiring = Vector3.zero;

	[HideInInspector]
	public bool updatePosFiring = true;

	public static Turret.listTurret selectedType = Turret.listTurret.None;

	/// <summary>
	/// Write-only switch between two looks: true shows only the shadow renderer, while false shows
	/// the platform renderer, its animation and wind emission and hides the shadow.
	/// </summary>
	private bool groundInstall
	{
		set
		{
			this.platformInstall.enabled = !value;
			this.platformAnim.enabled = !value;
			this.platformWind.enableEmission = !value;
			this.shadowInstall.enabled = value;
		}
	}

    /// <summary>
    /// Looks up the ArcanePillar on the same GameObject on first use, then raises the same skill
    /// index on its unit and on this turret. It assumes that component and its unit exist.
    /// </summary>
    public void upgradeSkillTurretUnit(int index)
    {
        
        if (this.arcanePillar == null)
        {
            this.arcanePillar = this.gameObject.GetComponent<ArcanePillar>();
        }
        this.arcanePillar.unit.upgradeSkill(index);
        this.upgradeSkill(index);
    }

	/// <summary>
	/// Indices 1 to 18 each raise one skill counter by one; any other index changes nothing.
	/// </summary>
	public void upgradeSkill(int index)
	{
		switch (index)
		{
		case 1:
			this.levelSkill.IceThomsWave += 1;
			break;
		case 2:
			this.levelSkill.Glazier += 1;
			break;
		case 3:
			this.levelSkill.ZeroCold += 1;
			break;
		case 4:
			this.levelSkill.Poison += 1;
			break;
		case 5:
			this.levelSkill.SleepyHollow += 1;
			break;
		case 6:
			this.levelSkill.Trapper += 1;
			break;
		case 7:
			this.levelSkill.WarCry += 1;
			break;
		case 8:
			this.levelSkill.SixthSense += 1;
			break;
		case 9:
			this.levelSkill.Slam += 1;
			break;
		case 10:
			this.levelSkill.Vengeance += 1;
			break;
		case 11:
			this.levelSkill.AdvancedReciept += 1;
			break;
		case 12:
			this.levelSkill.MechanizedAttack += 1;
			break;
		case 13:
			this.levelSkill.TacticalCharge += 1;
			break;
		case 14:
			this.levelSkill.Barrage += 1;
			break;
		case 15:
			this.levelSkill.HalfLife += 1;
			break;
		case 16:
			this.levelSkill.Immolate += 1;
			break;
		case 17:
			this.levelSkill.Catapult += 1;
			break;
		case 18:
			this.levelSkill.Schrapnel += 1;
			break;
		}
	}

	/// <summary>
	/// Catcher fly-target radius scales the effective radius further, e.g. settings radius 10 with
	/// multiplier 1.2 gives 12, and with multyValueRadiusAttacs 0.5 gives 12 × 1.5 = 18.
	/// </summary>
	public float radiusFlyTargetAttacs
	{
		get
		{
			return this.radiusAttacs * (1f + this.settings.multyValueRadiusAttacs);
		}
	}

	public float radiusAttacs
	{
		get
		{
			return this.settings.radiusAttacs * this.changekefradiusAttacs;
		}
	}

	public float timePeriodAttacs
	{
		get
		{
			return this.settings.timePeriodAttacs * this.changekefperiodAttacs;
		}
	}

	/// <summary>
	/// The multiplicative terms apply first and the second lookup is added after, e.g. settings
	/// damage 20, multiplier 1.5 and lookups returning 1 and 5 give 20 × 1.5 × 1 + 5 = 35.
	/// </summary>
	public float damage
	{
		get
		{
			return this.settings.damage * this.changekefdamageAttacs * mCollections.kefAdd(mCollections.typeId.C10) + mCollections.kefAdd(mCollections.typeId.C2);
		}
	}

	/// <summary>
	/// Timed damage boost. The multiplier is floored to 1 before adding so the boost stacks on a
	/// neutral base. A visual effect is spawned at the firing point, parented to the turret and
	/// destroyed when the boost ends. After the wait the boost is subtracted and floored again,
	/// e.g. 1 + 0.5 = 1.5 during the boost, then back to 1. If the multiplier was reset meanwhile,
	/// 1 − 0.5 is floored back to 1.
	/// </summary>
	private IEnumerator gainDamageTime(float duration, float kef)
	{
		if (this.changekefdamageAttacs < 1f)
		{
			this.changekefdamageAttacs = 1f;
		}
		Vector3 posInst = this.infoFiring.transform.position;
		GameObject effect = infoBattle.prefab(27);
		GameObject effectInst = UnityEngine.Object.Instantiate(effect, posInst, effect.transform.rotation)as GameObject;
		effectInst.transform.parent = this.current;
		UnityEngine.Object.Destroy(effectInst, duration);
		this.changekefdamageAttacs += kef;
		yield return new WaitForSeconds(duration);
		this.changekefdamageAttacs -= kef;
		if (this.changekefdamageAttacs < 1f)
		{
			this.changekefdamageAttacs = 1f;
		}
		yield break;
	}

	/// <summary>
	/// Runs as a coroutine, so the turret's GameObject must be active or the boost never starts.
	/// </summary>
	public void gainDamage(float duration, float kef)
	{
		base.StartCoroutine(this.gainDamageTime(duration, kef));
	}

	/// <summary>
	/// A new damageInfo is built on every read, with the critical chance scaled by the commander
	/// crit multiplier.
	/// </summary>
	public damageInfo infoDamage
	{
		get
		{
			return new damageInfo(this.damage, this.settings.chanceCriticalDamage * this.changekefcrit, this.settings.valueCriticalDamage);
		}
	}

	/// <summary>
	/// The predicates below classify the turret only by subtype; several overlap, e.g. SiegerSuper
	/// satisfies typeCannons, typeSiegers and typeSiegerSuper.
	/// </summary>
	public bool typeFreezes
	{
		get
		{
			return this.subtype == Turret.listSubTypeTurret.FreezeDart || this.subtype == Turret.listSubTypeTurret.FreezeShooter;
		}
	}

	public bool typeCatcher
	{
		get
		{
			return this.subtype == Turret.listSubTypeTurret.Catcher;
		}
	}

	public bool typeLookoutSimple
	{
		get
		{
			return this.subtype == Turret.listSubTypeTurret.Lookout || this.subtype == Turret.listSubTypeTurret.Watchtower;
		}
	}

	public bool typeCatcherSuper
	{
		get
		{
			return this.subtype == Turret.listSubTypeTurret.CatcherSuper;
		}
	}

	public bool typeFreezeDart
	{
		get
		{
			return this.subtype == Turret.listSubTypeTurret.FreezeDart;
		}
	}

	public bool typeFreezeShooter
	{
		get
		{
			return this.subtype == Turret.listSubTypeTurret.FreezeShooter;
		}
	}

	public bool typeCannons
	{
		get
		{
			return this.subtype == Turret.listSubTypeTurret.Cannon || this.subtype == Turret.listSubTypeTurret.CannonSuper || this.subtype == Turret.listSubTypeTurret.Sieger || this.subtype == Turret.listSubTypeTurret.SiegerSuper;
		}
	}

	public bool typeRockets
	{
		get
		{
			return this.subtype == Turret.listSubTypeTurret.Rockets || this.subtype == Turret.listSubTypeTurret.RocketArtillery;
		}
	}

	public bool typeRocketArtillery
	{
		get
		{
			return this.subtype == Turret.listSubTypeTurret.RocketArtillery;
		}
	}

	public bool typeSiegers
	{
		get
		{
			return this.subtype == Turret.listSubTypeTurret.Sieger || this.subtype == Turret.listSubTypeTurret.SiegerSuper;
		}
	}

	public bool typeSiegerSuper
	{
		get
		{
			return this.subtype == Turret.listSubTypeTurret.SiegerSuper;
		}
	}

	public bool typeCatchers
	{
		get
		{
			return this.subtype == Turret.listSubTypeTurret.Catcher || this.subtype == Turret.listSubTypeTurret.CatcherSuper;
		}
	}

	/// <summary>
	/// Only Lookout-type turrets qualify, and the FreezeDart subtype is excluded.
	/// </summary>
	public bool isKillFlyTarget
	{
		get
		{
			return this.type == Turret.listTurret.Lookout && this.subtype != Turret.listSubTypeTurret.FreezeDart;
		}
	}

	/// <summary>
	/// True when the radius or period multiplier differs from 1 beyond float tolerance;
	/// stateAuraEffect uses it to decide whether the aura visuals stay on.
	/// </summary>
	private bool effectChangeSettings
	{
		get
		{
			return !Mathf.Approximately(this.changekefradiusAttacs, 1f) || !Mathf.Approximately(this.changekefperiodAttacs, 1f);
		}
	}

	/// <summary>
	/// Deltas are added first and each result is then clamped to [0.15, 2.5], e.g. radius 2.4 + 0.3
	/// = 2.7 becomes 2.5.
	/// </summary>
	private void ChangeKef(float radAttac, float timePeriodAttac)
	{
		this.changekefradiusAttacs += radAttac;
		this.changekefperiodAttacs += timePeriodAttac;
		if (this.changekefradiusAttacs < 0.15f)
		{
			this.changekefradiusAttacs = 0.15f;
		}
		else if (this.changekefradiusAttacs > 2.5f)
		{
			this.changekefradiusAttacs = 2.5f;
		}
		if (this.changekefperiodAttacs < 0.15f)
		{
			this.changekefperiodAttacs = 0.15f;
		}
		else if (this.changekefperiodAttacs > 2.5f)
		{
			this.changekefperiodAttacs = 2.5f;
		}
	}

	/// <summary>
	/// Stores an absolute end time rather than a duration, e.g. called at Time.time 12 with 3
	/// seconds gives 15.
	/// </summary>
	public void SwitchOff(float durationTime)
	{
		this.timeSwitchOff = Time.time + durationTime;
		this.stateSwitchOff = true;
		this.effectSilence.Play(true);
	}

	/// <summary>
	/// Packs the radius and period multipliers as [radius, period]. The setter writes both back
	/// without clamping and needs an array of at least two elements.
	/// </summary>
	public float[] changeInfo
	{
		get
		{
			return new float[]
			{
				this.changekefradiusAttacs,
				this.changekefperiodAttacs
			};
		}
		set
		{
			this.changekefradiusAttacs = value[0];
			this.changekefperiodAttacs = value[1];
		}
	}

	/// <summary>
	/// Any assigned value triggers the reset; it acts only while an aura is in effect, restoring
	/// all four multipliers to 1 and turning off the aura renderer and particles.
	/// </summary>
	public bool resetAuraEffect
	{
		set
		{
			if (this.auraEffectImpact)
			{
				this.changekefradiusAttacs = 1f;
				this.changekefperiodAttacs = 1f;
				this.changekefdamageAttacs = 1f;
				this.changekefcrit = 1f;
				if (this.auraEffect != null)
				{
					this.auraEffect.enabled = false;
				}
				if (this.auraEffectPartycle != null)
				{
					this.auraEffectPartycle.Stop(true);
				}
				this.auraEffectImpact = false;
			}
		}
	}

	/// <summary>
	/// True adds the commander gains and false removes them. Each multiplier is floored at 1 before
	/// and after, so removal never drops below neutral, e.g. damage multiplier 1.2 minus 0.5 gives
	/// 0.7, which becomes 1.
	/// </summary>
	public void gainAuraCommander(bool state, float gaindamage, float gaincritical)
	{
		if (this.changekefdamageAttacs < 1f)
		{
			this.changekefdamageAttacs = 1f;
		}
		this.changekefdamageAttacs = ((!state) ? (this.changekefdamageAttacs - gaindamage) : (this.changekefdamageAttacs + gaindamage));
		if (this.changekefdamageAttacs < 1f)
		{
			this.changekefdamageAttacs = 1f;
		}
		if (this.changekefcrit < 1f)
		{
			this.changekefcrit = 1f;
		}
		this.changekefcrit = ((!state) ? (this.changekefcrit - gaincritical) : (this.changekefcrit + gaincritical));
		if (this.changekefcrit < 1f)
		{
			this.changekefcrit = 1f;
		}
		Debug.LogWarning(string.Concat(new object[]
		{
			"Параметры турели : ",
			this.subtype,
			"  изменены командером : кеф дамага=",
			this.changekefdamageAttacs,
			" кеф шанса критикала ",
			this.changekefcrit
		}));
	}

	/// <summary>
	/// Runs only when an aura renderer exists and the aura is either being applied or already
	/// active. Applying raises the radius and lowers the period, and removing does the reverse,
	/// e.g. applying (0.2, 0.1) gives radius 1.2 and period 0.9. Visuals then stay on only while a
	/// multiplier differs from 1; this path also needs auraEffectPartycle assigned.
	/// </summary>
	public void stateAuraEffect(bool state, float changeradius, float changeperiodattacs)
	{
		if (this.auraEffect != null && (this.auraEffectImpact || state))
		{
			this.ChangeKef(state ? changeradius : (-changeradius), state ? (-changeperiodattacs) : changeperiodattacs);
			this.auraEffect.enabled = this.effectChangeSettings;
			this.auraEffectImpact = this.auraEffect.enabled;
			if (this.auraEffectImpact && !this.auraEffectPartycle.isPlaying)
			{
				this.auraEffectPartycle.Play(true);
			}
			else if (!this.auraEffectImpact && this.auraEffectPartycle.isPlaying)
			{
				this.auraEffectPartycle.Stop(true);
			}
		}
	}

	/// <summary>
	/// Inverse of the turret's x scale, computed once, e.g. scale 2 gives 0.5; it assumes a nonzero
	/// scale.
	/// </summary>
	private float kefRadiusShow
	{
		get
		{
			if (this._kef < 0f)
			{
				this._kef = 1f / this.current.localScale.x;
			}
			return this._kef;
		}
	}

	/// <summary>
	/// A positive value scales the finder ring uniformly to that value and shows it, while zero or
	/// less hides it and resets its scale to one. Catcher subtypes also show the fly-target ring,
	/// sized from radiusFlyTargetAttacs rather than from the value.
	/// </summary>
	public float showRadiusFinder
	{
		set
		{
			if (this.radiusFinder != null)
			{
				bool flag = value > 0f;
				this.radiusFinder.transform.localScale = ((!flag) ? Vector3.one : new Vector3(value, value, value));
				this.radiusFinder.enabled = flag;
				if (this.typeCatchers)
				{
					float num = this.radiusFlyTargetAttacs;
					this.radiusFlyTarget.transform.localScale = ((!flag) ? Vector3.one : new Vector3(num, num, num));
					this.radiusFlyTarget.enabled = flag;
				}
			}
		}
	}

	/// <summary>
	/// The index is ignored and the first firing point is always used. The first call after
	/// updatePosFiring is set also stores the position in _posFiring.
	/// </summary>
	public virtual Vector3 posFiring(int index)
	{
		if (this.updatePosFiring)
		{
			this.updatePosFiring = false;
			this._posFiring = this.infoFiring.pointFiring[0].position;
			return this._posFiring;
		}
		return this.infoFiring.pointFiring[0].position;
	}

	/// <summary>
	/// Swaps the turret's detail model. The new detail's local scale is saved first because setting
	/// Transform.parent keeps world scale and would change it. The old detail is destroyed, and
	/// firing info and local rotation are taken from the new detail. updatePosFiring is set so the
	/// next posFiring call recaptures the firing point.
	/// </summary>
	public void ReplaceDetailTurret(Transform detail)
	{
		Vector3 localScale = detail.localScale;
		detail.parent = this.DetailTurret.parent;
		UnityEngine.Object.Destroy(this.DetailTurret.gameObject);
		this.DetailTurret = null;
		this.DetailTurret = detail;
		detail.localScale = localScale;
		detail.localPosition = Vector3.zero;
		this.infoFiring = detail.GetComponent<InfoFiringTurret>();
		detail.localEulerAngles = this.infoFiring.localRotate;
		infoBattle.PlayEffect("LevelUp", this.current);
		this.updatePosFiring = true;
	}

	/// <summary>
	/// A null assignment is ignored and the current settings are kept.
	/// </summary>
	public infoActiveObjectsSettings.Turret updateSettings
	{
		set
		{
			if (value != null)
			{
				this.settings = value;
			}
		}
	}

	public Vector3 pos
	{
		get
		{
			return this.current.position;
		}
	}

	/// <summary>
	/// The base turret has no resource target; reads give null and writes are discarded.
	/// </summary>
	public virtual ResourceBattle resourceTarget
	{
		get
		{
			return null;
		}
		set
		{
		}
	}

	/// <summary>
	/// The flag is set before Destroy, which Unity defers to the end of the frame, so code running
	/// later in the same frame can see the turret is going away.
	/// </summary>
	public virtual void Delete()
	{
		this.isDelete = true;
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// Order matters: visuals first, then optional registration, then auras, then input. For every
	/// type except ArcanePillar, each Captain or Commander unit found near this position applies
	/// its radius and period aura. Afterwards the object is passed to Battle, the collider is
	/// enabled, updates are marked as started and two award counters are bumped.
	/// </summary>
	public virtual void StartTurret(Turret comp, bool ground)
	{
		this.groundInstall = ground;
		if (this.register)
		{
			Battle.addTurret = comp;
		}
		if (this.type != Turret.listTurret.ArcanePillar)
		{
			TurretUnit[] array = Battle.FindAllTurretUnit(this.pos);
			if (array != null)
			{
				for (int i = 0; i < array.Length; i++)
				{
					if (array[i].subtype == TurretUnit.listType.Captain || array[i].subtype == TurretUnit.listType.Commander)
					{
						this.stateAuraEffect(true, array[i].settings.changeradiusAttacs, array[i].settings.changeperiodAttacs);
					}
				}
			}
		}
		Battle.addRemove = base.gameObject;
		Battle.TurretsInput = true;
		this.ActiveInput = true;
		this.isStartUpdate = true;
		mAwards.UpdateCounter(new string[]
		{
			"СТАРШИЙ_ИНЖЕНЕР",
			"ИНЖЕНЕРНЫЕ_ТЕХНОЛОГИИ"
		});
	}

	/// <summary>
	/// Write-only; caches the collider on first use, then enables or disables it.
	/// </summary>
	public bool ActiveInput
	{
		set
		{
			if (!this.myCol)
			{
				this.myCol = base.collider;
			}
			this.myCol.enabled = value;
		}
	}

	public static bool isEmpty
	{
		get
		{
			return Turret.selected == null;
		}
	}

	/// <summary>
	/// Returns Vector3.zero when nothing is selected.
	/// </summary>
	public static Vector3 posPointDragon
	{
		get
		{
			return (!(Turret.selected != null)) ? Vector3.zero : Turret.selected.poindDragon.position;
		}
	}

	/// <summary>
	/// The previous selection is cleared first, and a new one is made only while
	/// infoBattle.turretSet is false. The turret panel is initialised with cost, sell price, type
	/// and subtype. Panel 10 is opened at the turret's world position, projected to the screen and
	/// back.
	/// </summary>
	public override void Click()
	{
		Turret.selected = null;
		if (!infoBattle.turretSet)
		{
			Turret.selected = this;
			infoBattle.initPanelTurret(this.settings.cost, this.settings.sell, this.type, this.subtype);
			Turret.selectedType = this.type;
			Vector3 v = msCamera.world.WorldToScreenPoint(this.current.position);
			sWin.ActivatedPanel(10, msCamera.WorldPoint(v));
		}
	}

	/// <summary>
	/// Any assigned value clears everything: the selected turret's radius display and the pillar's
	/// rail points are hidden first, then all static selection fields and the selected type are
	/// reset.
	/// </summary>
	public static bool resetSelected
	{
		set
		{
			if (Turret.selected != null)
			{
				Turret.selected.showRadiusFinder = 0f;
			}
			Turret.selected = null;
			if (Turret.selectedArcanePillar != null)
			{
				Turret.selectedArcanePillar.ShowRailPoints = false;
			}
			Turret.selectedArcanePillar = null;
			Turret.selectedCannon = null;
			Turret.selectedLookout = null;
			Turret.selectedType = Turret.listTurret.None;
		}
	}

	/// <summary>
	/// Caches the transform on first access; most position reads in this class go through it.
	/// </summary>
	public Transform current
	{
		get
		{
			if (!this.myTrans)
			{
				this.myTrans = base.transform;
			}
			return this.myTrans;
		}
	}

	public virtual void Reset()
	{
	}

	public void AddLevel()
	{
	}

	/// <summary>
	/// Per-projectile state. Because it is a struct, calling its mutating members on a copy leaves
	/// the stored value unchanged.
	/// </summary>
	public struct AttackedGunandBullet
	{
		public Transform target;

		public Transform bullet;

		private Vector3 lastTargetPos;

		private Vector3 lastCorrectTargetPos;

		public float damage;

		public float multyDamage;

		public float speedFly;

		public UnitEnemy enemy;

		public ResourceBattle resource;

		public ActiveBattleObject attackedobject;

		public bool errorInit;

		private bool _isEmpty;

		public bool findEnemy;

		public bool isTargetPos;

		public bool isFixPos;

		private Vector3 targetEndPos;

		private Vector3[] pathPoints;

		private Vector3 _targetCurrentPos;

		private int indexTargetPos;

		private int indexTargetScale;

		private int countPositionPath;

		private int countScaleTarget;

		private Vector3[] scaleTarget;

		public bool isFlyThroughPosition;

		public bool isFinishToTarget;

		public bool Sieger;

		public bool Rocket;

		public bool Cannon;

		public bool FreezeShooter;

		public bool FreezeDart;

		public Vector3 bufPos;

		public bool isCritical;

		private TypeImpactInBattle impact;

		private damageInfo infoDamage;

		private bool initInfodamage;

		/// <summary>
		/// Refreshes the last known position while the target transform exists, and otherwise
		/// returns the last value seen.
		/// </summary>
		private Vector3 cachedTargetPosition
		{
			get
			{
				if (this.target != null)
				{
					this.lastTargetPos = this.target.position;
				}
				return this.lastTargetPos;
			}
		}

		/// <summary>
		/// A fixed end position wins when initialisation failed or a position was fixed. Otherwise
		/// it follows a living enemy's centre, then the bare target transform. Once the target is
		/// gone, it keeps returning the last good value.
		/// </summary>
		public Vector3 posTarget
		{
			get
			{
				if (this.errorInit || this.isFixPos)
				{
					return this.targetEndPos;
				}
				if (this.target != null)
				{
					if (this.enemy != null && !this.enemy.isDead)
					{
						this.lastCorrectTargetPos = this.enemy.posCentrTarget;
					}
					else
					{
						this.lastCorrectTargetPos = this.cachedTargetPosition;
					}
				}
				return this.lastCorrectTargetPos;
			}
		}

		/// <summary>
		/// False only while a target exists and is either a living enemy or a visible resource.
		/// </summary>
		public bool isTargetBestEmpty
		{
			get
			{
				if (this.target != null)
				{
					if (this.enemy != null && !this.enemy.isDead)
					{
						return false;
					}
					if (this.resource != null && this.resource.isVisible)
					{
						return false;
					}
				}
				return true;
			}
		}

		public bool isTargetEmpty
		{
			get
			{
				return this.target == null;
			}
		}

		/// <summary>
		/// Once the bullet is found missing the flag stays set; Hit and dragonHit also set it.
		/// </summary>
		public bool isBulletEmpty
		{
			get
			{
				if (!this._isEmpty)
				{
					bool flag = this.bullet == null;
					if (flag)
					{
						this._isEmpty = true;
					}
				}
				return this._isEmpty;
			}
		}

		/// <summary>
		/// Past the end of the path this returns the last point; SetPath must have been called
		/// first.
		/// </summary>
		public Vector3 targetCurrentPos
		{
			get
			{
				return (this.indexTargetPos >= this.countPositionPath) ? this.pathPoints[this.countPositionPath - 1] : this.pathPoints[this.indexTargetPos];
			}
		}

		public Vector3 targetScale
		{
			get
			{
				return (this.indexTargetScale >= this.countScaleTarget) ? this.scaleTarget[this.countScaleTarget - 1] : this.scaleTarget[this.indexTargetScale];
			}
		}

		/// <summary>
		/// Advances the position and scale indices together until the position index reaches the
		/// path length, then reports false.
		/// </summary>
		public bool nextPoint
		{
			get
			{
				if (this.indexTargetPos < this.countPositionPath)
				{
					this.indexTargetPos++;
					this.indexTargetScale++;
					return true;
				}
				return false;
			}
		}

		private bool isFinishTargetPos
		{
			get
			{
				// True only while the position index points at the final path element.
				return this.indexTargetPos == this.pathPoints.Length - 1;
			}
		}

		/// <summary>
		/// Stores the scale sequence and starts at element 1, so element 0 is never returned unless
		/// the array has one element.
		/// </summary>
		public Vector3[] SetScale
		{
			set
			{
				this.scaleTarget = value;
				this.countScaleTarget = this.scaleTarget.Length;
				this.indexTargetScale = 1;
			}
		}

		/// <summary>
		/// Fixes the end position to the last path point and starts at element 1; an empty array
		/// throws.
		/// </summary>
		public Vector3[] SetPath
		{
			set
			{
				this.pathPoints = value;
				this.countPositionPath = this.pathPoints.Length;
				this.isFixPos = true;
				this.targetEndPos = this.pathPoints[this.pathPoints.Length - 1];
				this.indexTargetPos = 1;
			}
		}

		/// <summary>
		/// Rocket aim uses bufPos when init failed or while flying through a buffer position not
		/// yet finished. Otherwise it aims at a living enemy's centre, then the target transform,
		/// then the fixed end position.
		/// </summary>
		public Vector3 posTargetRocket
		{
			get
			{
				return (!this.errorInit && (!this.isFlyThroughPosition || this.isFinishToTarget)) ? ((!(this.enemy != null) || this.enemy.isDead) ? ((!(this.target != null)) ? this.targetEndPos : this.target.position) : this.enemy.posCentrTarget) : this.bufPos;
			}
		}

		/// <summary>
		/// Puts the projectile into fly-through mode aimed at the buffer position, and also fixes
		/// its position.
		/// </summary>
		public Vector3 SetBufPos
		{
			set
			{
				this.isFlyThroughPosition = true;
				this.bufPos = value;
				this.isFixPos = true;
			}
		}

		/// <summary>
		/// Fixes the projectile on a static end position, so posTarget stops following the target.
		/// </summary>
		public Vector3 SetTargetPos
		{
			set
			{
				this.isFixPos = true;
				this.targetEndPos = value;
			}
		}

		/// <summary>
		/// Once called, enemy hits use this stored damageInfo and its impact type instead of the
		/// damage argument.
		/// </summary>
		public void InitInfoDamage(TypeImpactInBattle _impact, damageInfo _infodamage)
		{
			this.initInfodamage = true;
			this.infoDamage = _infodamage;
			this.impact = _impact;
			this.damage = _infodamage.value;
			this.isCritical = this.infoDamage.critical;
		}

		/// <summary>
		/// Schedules the bullet's destruction after the delay, then damages only the first non-null
		/// of enemy, resource or attacked object. With stored info, value is scaled by multyDamage;
		/// the Hunter type then halves it and lands a second, non-critical magical hit. E.g. value
		/// 40 and multiplier 1.5 give 60, and Hunter gives two hits of 30. Resources and objects
		/// take the raw argument. The result is the enemy's award if it died, otherwise −1.
		/// </summary>
		public int dragonHit(float damage, float delay, typeDragon type)
		{
			UnityEngine.Object.Destroy(this.bullet.gameObject, delay);
			this.bullet = null;
			int result = -1;
			if (this.enemy != null)
			{
				if (this.initInfodamage)
				{
					bool flag = type == typeDragon.Hunter;
					this.infoDamage.value *= this.multyDamage;
					if (flag)
					{
						this.infoDamage.value *= 0.5f;
					}
					this.enemy.Damage(this.impact, this.infoDamage);
					if (flag)
					{
						this.infoDamage.critical = false;
						this.enemy.Damage(TypeImpactInBattle.magical, this.infoDamage);
					}
				}
				else
				{
					this.enemy.Damage(this.impact, new damageInfo(damage * this.multyDamage, false));
				}
				if (this.enemy.isDead)
				{
					result = this.enemy.Award;
				}
				this.enemy = null;
			}
			else if (this.resource != null)
			{
				this.resource.Damage(damage);
				this.resource = null;
			}
			else if (this.attackedobject != null)
			{
				this.attackedobject.Damage(damage);
				this.attackedobject = null;
			}
			this._isEmpty = true;
			return result;
		}

		/// <summary>
		/// Same as dragonHit but with one enemy hit and no Hunter split.
		/// </summary>
		public int Hit(float damage, float delay)
		{
			UnityEngine.Object.Destroy(this.bullet.gameObject, delay);
			this.bullet = null;
			int result = -1;
			if (this.enemy != null)
			{
				if (this.initInfodamage)
				{
					this.infoDamage.value *= this.multyDamage;
					this.enemy.Damage(this.impact, this.infoDamage);
				}
				else
				{
					this.enemy.Damage(this.impact, new damageInfo(damage * this.multyDamage, false));
				}
				if (this.enemy.isDead)
				{
					result = this.enemy.Award;
				}
				this.enemy = null;
			}
			else if (this.resource != null)
			{
				this.resource.Damage(damage);
				this.resource = null;
			}
			else if (this.attackedobject != null)
			{
				this.attackedobject.Damage(damage);
				this.attackedobject = null;
			}
			this._isEmpty = true;
			return result;
		}

		/// <summary>
		/// A missing enemy or bullet only sets errorInit. Otherwise the position stays unfixed, so
		/// posTarget follows the enemy, and the impact type and damage multiplier reset to neutral.
		/// </summary>
		public void Init(UnitEnemy _target, Transform _arrow)
		{
			if (!_target || !_arrow)
			{
				this.errorInit = true;
			}
			else
			{
				this.target = _target.transform;
				this.bullet = _arrow;
				this.enemy = _target;
				this.impact = TypeImpactInBattle.none;
				this.multyDamage = 1f;
				this.errorInit = false;
			}
		}

		/// <summary>
		/// Bullet-only start with no target; a path, buffer or end position is expected to be set
		/// afterwards.
		/// </summary>
		public void Init(Transform _arrow)
		{
			if (!_arrow)
			{
				this.errorInit = true;
			}
			else
			{
				this.bullet = _arrow;
				this.errorInit = false;
				this.multyDamage = 1f;
			}
		}

		/// <summary>
		/// Resource targets are fixed at their position at launch, so the projectile does not track
		/// them afterwards.
		/// </summary>
		public void Init(ResourceBattle _target, Transform _arrow)
		{
			if (!_target || !_arrow)
			{
				this.errorInit = true;
			}
			else
			{
				this.target = _target.transform;
				this.isFixPos = true;
				this.targetEndPos = this.cachedTargetPosition;
				this.multyDamage = 1f;
				this.bullet = _arrow;
				this.resource = _target;
				this.errorInit = false;
			}
		}

		public void Init(ActiveBattleObject _target, Transform _arrow)
		{
			if (!_target || !_arrow)
			{
				this.errorInit = true;
			}
			else
			{
				this.target = _target.transform;
				this.isFixPos = true;
				this.targetEndPos = this.cachedTargetPosition;
				this.multyDamage = 1f;
				this.bullet = _arrow;
				this.attackedobject = _target;
				this.errorInit = false;
			}
		}

		/// <summary>
		/// Squared distance from bullet to target; compare it against squared thresholds, and
		/// bullet must not be null.
		/// </summary>
		public float NearTarget
		{
			get
			{
				return (this.posTarget - this.bullet.position).sqrMagnitude;
			}
		}
	}

	public enum modesAttack
	{
		None,
		Monstr,
		Resource
	}

	/// <summary>
	/// None is −1, so the real types start at 0.
	/// </summary>
	public enum listTurret
	{
		None = -1,
		Lookout,
		ArcanePillar,
		Cannon
	}

	public enum listSubTypeTurret
	{
		/// <summary>
		/// None is −1 and the subtypes follow in declared order from 0; reordering changes their
		/// numeric values.
		/// </summary>
		None = -1,
		Lookout,
		Watchtower,
		FreezeShooter,
		Catcher,
		FreezeDart,
		CatcherSuper,
		ArcanePillar,
		ArcanePillarSuper,
		Captain,
		Golem,
		Commander,
		Golems,
		Cannon,
		CannonSuper,
		Sieger,
		Rockets,
		SiegerSuper,
		RocketArtillery
	}
}
