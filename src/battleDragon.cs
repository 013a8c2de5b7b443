/*
 * Runs one battle dragon: it moves to ordered points, finds and attacks targets, gains level
 * points and runs its type's passive skills. Each frame, Update refreshes time and position and
 * ends expired stun, consumable and invulnerability effects. It then eases flight height and runs
 * the type's bullet or melee step, revival, regeneration and skills. After that it either moves
 * toward the static targetPoint and stops there, or searches for an enemy, attackable object or
 * resource and attacks it. Other code steers the single active dragon through static members:
 * current, targetPoint, and targetInfoNew, which also wipes attack state through resetValues.
 * Every stat reads data[currentLevel - 1], so currentLevel must stay between 1 and data.Length.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class battleDragon : MonoBehaviour {

	/// <summary>
	/// Per-level rows. Row currentLevel - 1 supplies the stats, and each row's pointsLevelDragon is
	/// the threshold for reaching it. The skill and level scans start at index 1, so row 0 is the
	/// starting level and never unlocks a skill.
	/// </summary>
	public infoActiveObjectsSettings.structSkillInfo[] data;  

	[SerializeField]private string nameAttack = "D3_attack1";
	[SerializeField]private Animation anim;

	[SerializeField]private Transform centrDamagAttack;
	[SerializeField]private ParticleSystem effectAttack;
	[SerializeField]private ParticleSystem skillThornsBoulder;
	/// <summary>
	/// True while the Boulder's attack emission is running, so its sound and animation start only
	/// once per attack. It is cleared by stopEffectAttack.
	/// </summary>
	private bool effectPlayAttack = false;
	
	public typeDragon myType;
	public static listSkillsDragon skill;
	
	public void PlayEffectSkill()
	{
		// Only the Boulder emits the thorns particle; any other type does nothing here.
		if(myType == typeDragon.Boulder)
		skillThornsBoulder.Emit(1);
	}
	
	/// <summary>
	/// Next time the Boulder's melee tick may run in Update; it throttles hits to one every 0.2 s.
	/// </summary>
	private float irvUpdEfAttack = 0;
	//==================info==========================
	private void Start()
	{
		// Delays the first idle sound by 10 s.
		timeSoundIdle = Time.time + 10;
		// Spawns at the ground flight height 4.6 that Update eases toward whenever the dragon is
		// neither flying to nor sitting on a turret.
		Vector3 p = Battle.instantPointDragon.position;p.y = 4.6f;cachedTrans.position = p;
		// Clears static targets before the start point becomes the destination, so no stale
		// resource or attackable target carries over.
		targetInfoNew = null;
		p = Battle.startPointDragon.position;p.y = 4.6f;Battle.startPointDragon.position = p;
		targetPoint = Battle.startPointDragon;
		nearTotarget = 0.005f;
		// Health is filled after current is set; maxHealth reads the level-1 row plus skill and
		// collection bonuses.
		current = this;currenthealth = maxHealth;
	}

	/// <summary>
	/// Name of the turret being flown to or sat on; SellTurret compares against it.
	/// </summary>
	private string idTurret = string.Empty;
	private Turret _isTurret;
	private bool toFlyTurret = false;
	/// <summary>
	/// Write-only. A turret starts the flight toward it (toFlyTurret makes Update ease height
	/// toward 5.2); null clears all three fields. Because resetValues clears toFlyTurret, this must
	/// be set after targetInfoNew, not before.
	/// </summary>
	public Turret isTurret { 
		set {  
			_isTurret = value;
			toFlyTurret = value != null;
			idTurret = value != null ? value.name : string.Empty;
		}
	}
	//===============================================
	//метод вызывается при продажи турели игроком!
	public void SellTurret(string _idTurret)
	{
		// Acts only while sitting and only when the sold turret's name matches. Sending the dragon
		// to the start point through targetInfoNew also unseats it and resets its attack state.
		if(isSitTurret) {
			if(!string.IsNullOrEmpty(idTurret) && idTurret.Equals(_idTurret)) {
			isTurret = null;
			targetInfoNew = Battle.startPointDragon;
			}
		}
	}
	//==============================================

	[SerializeField]private ParticleSystem effectHealingPotion;
	public bool effectCollectionC12_1 = false;
	public bool effectCollectionC12_2 = false;
	private bool isInvulnerableActivate = false;
	/// <summary>
	/// End time of invulnerability in currentTime seconds; Update switches it off once passed.
	/// </summary>
	private float timeEndInvulnerableActivate = 0;

	/// <summary>
	/// Each accessor reads the current skill settings from infoBattle on every call.
	/// </summary>
	public static infoActiveObjectsSettings.skillFrostMine skillFrostMine { get { return infoBattle.skillsDragon.FrostMine;} }
	public static infoActiveObjectsSettings.skillSummonHunterMinion skillSummonHunterMinion { get { return infoBattle.skillsDragon.SummonHunterMinion;} }
	public static infoActiveObjectsSettings.skillRockToss skillRockToss { get { return infoBattle.skillsDragon.RockToss;} }
	public static infoActiveObjectsSettings.skillCallToArms skillCallToArms { get { return infoBattle.skillsDragon.CallToArms;} }
	public static infoActiveObjectsSettings.skillVortex skillVortex { get { return infoBattle.skillsDragon.Vortex;} }
	public static infoActiveObjectsSettings.skillDecay skillDecay { get { return infoBattle.skillsDragon.Decay;} }

	private IEnumerator healing(float time, float health,float addarmor)
	{
		yield break;
	}

	/// <summary>
	/// A call while already active is ignored, so the duration never stacks. Example: time 3 at
	/// currentTime 10 ends at 13. Health still drops from hits during it, but Damage starts no new
	/// slowdown.
	/// </summary>
	public void ActivateInvulnerable(float time)
	{
		if(!isInvulnerableActivate)
		{
			isInvulnerableActivate = true;effectHealingPotion.enableEmission = true;
			timeEndInvulnerableActivate = currentTime + time;
			//доп. все оглушения будут сняты
			isDamage = false;effectDamageSlow.Stop(true);
			valueDamageSpeedAttack = 1;valueDamageSpeedFly = 1;
		}
	}

	/// <summary>
	/// Starts only at 99% of maxHealth or below: 99 of 100 qualifies, 99.5 does not.
	/// </summary>
	public void HealingPotion(float time, float health, float addarmor)
	{
		if(currenthealth / maxHealth <= 0.99f)StartCoroutine(healing(time, health, addarmor));
	}
	//=================================================
	public int isLevelSkill(listSkillsDragon myskill)//-1-not 0-start 1-1 2-2 3-3
	{
		int f = -1;
		for(int i = 1; i < data.Length; i ++)
		{
			if(data[i].skill == myskill && pointsLevelDragon >= data[i].pointsLevelDragon) 
			{
				f = data[i].levelSkill;
			}
		}
		return f;
	}

	/// <summary>
	/// Same test as isLevelSkill, but stops at the first match; it equals isLevelSkill(...) &gt;
	/// -1.
	/// </summary>
	public bool isActiveSkill(listSkillsDragon myskill)
	{
		for(int i = 1; i < data.Length; i ++)
		{
			if(data[i].skill == myskill && pointsLevelDragon >= data[i].pointsLevelDragon) 
			{
				return true;
			}
		}
		return false;
	}
	//==============================================

	public float valueToNextLevel
	{
		get
		{
			// Fraction of the way from the current level's threshold to the next one. Example:
			// thresholds 100 and 300 with 200 points gives (200-100)/(300-100) = 0.5. It is 0 at
			// the last row.
			float f = currentLevel < data.Length ? (_pointsLevelDragon - data[currentLevel - 1].pointsLevelDragon) * 1.0f / (data[currentLevel].pointsLevelDragon - data[currentLevel - 1].pointsLevelDragon) : 0.0f;
			return f;
		}
	}

	/// <summary>
	/// Called on each level-up. For the Lightning type it marks the ChainLightning passive the
	/// first time that skill is reached and resets the slot 0 icon fill.
	/// </summary>
	private void CheckActiveSkills()
	{
		if(myType == typeDragon.Lightning) 
		{
			if(!firstActiveSkill_3Passive)
			{
				firstActiveSkill_3Passive = isLevelSkill(listSkillsDragon.ChainLightning) > -1;
				if(firstActiveSkill_3Passive) 
				{
					sWin.enabledSkillPassiveDragonIcons = 0;
					infoBattle.startFilledSkillsDragon(0, false);
				}
			}
		}
	}

	[SerializeField]private GameObject prefabEffectFierysoul;
	[SerializeField]private Transform Head;
	
	/// <summary>
	/// Once a passive is found available, its flag stays true and the availability check stops.
	/// </summary>
	private bool firstActiveSkill_1Passive = false;
	private bool firstActiveSkill_2Passive = false;
	private bool firstActiveSkill_3Passive = false;

	/// <summary>
	/// Times before which availability is checked again (every 3 s) or a cast is retried. For
	/// Lightning, getFirstActiveSkill_2 also holds the end of EndangeredHaste.
	/// </summary>
	private float getFirstActiveSkill_1 = 0;
	private float getFirstActiveSkill_2 = 0;
	private float getFirstActiveSkill_3 = 0;

	/// <summary>
	/// Highest level whose level-up effects have played, so they play once per level.
	/// </summary>
	private int lastLevel = 1;
	private int currentLevel = 1;
	/// <summary>
	/// Walks the thresholds from index 1 and stops at the first one not reached, so currentLevel
	/// becomes the last reached index + 1. Thresholds must ascend. Example: thresholds 0, 100, 300
	/// and value 150 give currentLevel 2, and the loop breaks at 300. Nothing advances once level
	/// 10 is reached.
	/// </summary>
	public void LevelUpdate(int value)
	{
		for(int i = 1; i < data.Length; i++) 
		{
			if(value >= data[i].pointsLevelDragon && currentLevel < 10)
			{
				currentLevel = i + 1;
				if(currentLevel > lastLevel)
				{
					// Level 10 plays a distinct sound.
					string _n = currentLevel < 10 ? "LevelUp" : "LevelUp10";
					SoundManager.PlayOneShot("DragonBattle", _n);
					lastLevel = currentLevel;
					infoBattle.PlayEffect("LevelUp", cachedTrans);
					infoBattle.levelDragon = currentLevel;
					CheckActiveSkills();
					// Keeps the health ratio across levels using the base row health, not
					// maxHealth. Example: 50 of 200 becomes 75 of 300. Index currentLevel - 2 is
					// the previous row, and it exists because currentLevel exceeds lastLevel,
					// which is at least 1.
					currenthealth = (currenthealth / data[currentLevel - 2].settings.health) * data[currentLevel - 1].settings.health;
					BrameroSpeak.ShowMessage(LangXML.Label(58, "Ваш дракон получил новый уровень"));
				}
			} else break;
		}
	}

	private bool enableCollider
	{
		set
		{
			if(!myCol) myCol = GetComponent<Collider>();
			myCol.enabled = value;
		}
	}
	
	/// <summary>
	/// Inverse of the dragon's own x scale, cached in _kef (-1 means not yet computed). It converts
	/// a world radius to the child renderer's local scale. Example: scale 2 and radius 3 give local
	/// scale 1.5.
	/// </summary>
	private float kefRadiusShow{
		get{ 
			if(_kef < 0)_kef = 1f / cachedTrans.localScale.x;
			return _kef;
		}
	}
	
	[SerializeField]private Renderer radiusFinder;
	private Collider myCol;
	private bool showRadius = false;
	/// <summary>
	/// While seated, the value is passed to the turret. Otherwise a positive value scales and shows
	/// the radius renderer, and zero or less hides it and restores scale one. showRadius stops
	/// OnMouseOver from reapplying it every frame.
	/// </summary>
	public float showRadiusFinder {
		set {
			if(isSitTurret) {
				_isTurret.showRadiusFinder = value;
			} else { 
				if(radiusFinder != null) {
				bool f = value > 0f;
				value *= kefRadiusShow;
				radiusFinder.transform.localScale = f ? new Vector3(value, value, value) : Vector3.one;
				radiusFinder.enabled = f;
				showRadius = f;
				}
			}
		}
	}
	
	private void OnMouseOver()
	{
		// Hover shows nothing while already shown, reviving, dead or moving.
		if(showRadius || isRevival || isDead || targetPoint != null) return;
		// Dividing out kefAddRadiusAttack shows the level row's radius without the turret bonus.
		showRadiusFinder = radiusAttacs / kefAddRadiusAttack;
	}
	
	private void OnMouseExit()
	{
		showRadiusFinder = 0;
	}

	[ContextMenu("Добавить опыта")]
	private void AddExp()
	{
		// Goes through the setter, so level-ups, the slider and effects all run.
		pointsLevelDragon += 250;
	}

	private int _pointsLevelDragon = 0;
	private int pointsLevelDragon
	{
		get { 
			return _pointsLevelDragon;
		}
		set { 
			// Negative totals are rejected, and points freeze at level 10.
			if(value >= 0 && currentLevel < 10) 
			{
				_pointsLevelDragon = value;
				LevelUpdate(value);
				// The slider shows full at level 10.
				infoBattle.updateSliderNextLevelDragon = currentLevel < 10 ? valueToNextLevel : 1;
				infoBattle.playEffectEmit = 0;
			}
		}
	}
	
	//описание: к перспективе авто атаки
	public float radiusAttacs { 
		get {
			// Grows by 25% while seated on a turret, through kefAddRadiusAttack.
			return data[currentLevel - 1].settings.radiusAttacs * kefAddRadiusAttack;
		}}

	private float kefAddRadiusAttack = 1.0f;
	/// <summary>
	/// valueDamageSpeedFly is 0.3 during a hit slowdown, cutting flight speed to 30%.
	/// </summary>
	private float speedMoved {get{  return data[currentLevel - 1].settings.speedMoved * mCollections.kefAdd(mCollections.typeId.C3) * valueDamageSpeedFly; }}
	private float protectMagic {get{ return data[currentLevel - 1].settings.protectmagic * mCollections.kefAdd(mCollections.typeId.C9) * mSkills.kefAdd(29); }}
	private float protectPhysic {
		get{ return data[currentLevel - 1].settings.protectphysic * mCollections.kefAdd(mCollections.typeId.C9) * mSkills.kefAdd(29); }
		// Writes the raw level-row value; the next read multiplies it by the C9 and skill factors
		// again.
		set{ data[currentLevel - 1].settings.protectphysic = value; }
	}
	
	/// <summary>
	/// During EndangeredHaste the attack period shrinks by that skill's attackSpeed fraction.
	/// Example: period 1.5 with attackSpeed 0.2 gives 1.2.
	/// </summary>
	private float skillEffectCheckPeriodAttack(float period)
	{
		if(isActivateEndangeredHaste) 
		{
			// isLevelSkill returns 1-3 for skill levels, so subtracting one gives array index 0-2;
			// -1 and 0 fall back to index 0.
			int _lev = isLevelSkill(listSkillsDragon.EndangeredHaste) - 1;if(_lev < 0 || _lev > 2) _lev = 0;
			period *= 1.0f - infoBattle.skillsDragon.EndangeredHaste.attackSpeed[_lev];
		}
		return period;
	}
	
	//атака на лету зависит от этого
	private bool _isTurretSit = false;
	private bool isLookTarget = false;
	/// <summary>
	/// Leaving a turret while a target exists computes a height-easing boost from the travel time
	/// s, capped at 5: boost = 1 + (1 - s/5)·5. Example: distance 4 at speed 2 gives s 2 and boost
	/// 4; trips of 5 s or longer get 1. Short hops therefore settle their height faster.
	/// </summary>
	public bool isSitTurret 
	{
		get { return _isTurretSit; }
		set { 
			_isTurretSit = value;
			kefBoostChangeHeight = 1f;
			if(!value && targetPoint != null) {
				float s = (Vector3.Distance(currentPos, targetPoint.position) / speedMoved);
				float max = 5.0f;
				if(s > max) {s = max;}
				kefBoostChangeHeight = 1 + ((1 - (s / max)) * max);
			}
			kefAddRadiusAttack = value ? 1.25f : 1.0f;
		}
	}
	
	/// <summary>
	/// Display text for a building panel: the level's damage range plus the same flat bonuses
	/// damageData adds. It has no random roll, crit or skill factor. Example: 10 and 20 with
	/// damageAdd 3 and C3 gives "10 - 20  +5".
	/// </summary>
	public string infoDamage
	{
		get{ //	Информация в здании
			float b = 0;
			b += mSkills.damageAdd * 1f;
			if(mCollections.isGetCollection(mCollections.typeId.C3)) b += 2f;
			if(mCollections.isGetCollection(mCollections.typeId.C12)) b += 2f;
			string f = data[currentLevel - 1].settings.minDamage.ToString() + " - " + data[currentLevel - 1].settings.maxDamage.ToString(); 
			if(b > 0) f += "  +" + Mathf.RoundToInt(b).ToString();
			return f;
		}
	}
	
	private float damage
	{
		get{ 
			
			// Each read rolls new damage through damageData, so two reads usually differ.
			return damageData.value;
		}
	}
	
	/// <summary>
	/// Rolls base damage in [min, max], adds flat bonuses, applies EndangeredHaste, then rolls a
	/// crit with chance scaled by C12. Example: roll 15, +2 from C3 makes 17; a crit with
	/// valueCriticalDamage 0.5 makes 25.5 before the three artefact factors.
	/// </summary>
	private damageInfo damageData
	{
		get{ 
			
			// Clamps the level so the row index stays within data.
			if(currentLevel > data.Length) currentLevel = data.Length;
			
			bool iscritical = false;
			float dd = UnityEngine.Random.Range(data[currentLevel - 1].settings.minDamage, data[currentLevel - 1].settings.maxDamage);
			dd += mSkills.damageAdd * 1f;
			if(mCollections.isGetCollection(mCollections.typeId.C3)) dd += 2f;
			if(mCollections.isGetCollection(mCollections.typeId.C12)) dd += 2f;
			
			dd = skillEffectCheckDamage(dd);
			
			if(UnityEngine.Random.Range(0.0f, 1.0f) <= data[currentLevel - 1].settings.chanceCriticalDamage * mCollections.kefAdd(mCollections.typeId.C12))
			{
				dd *= 1.0f + data[currentLevel - 1].settings.valueCriticalDamage;
				dd *= mCollections.kefAddArtefacts(mCollections.typeId.C3);
				dd *= mCollections.kefAddArtefacts(mCollections.typeId.C5);
				dd *= mCollections.kefAddArtefacts(mCollections.typeId.C12);
				iscritical = true;
			}
			
			return new damageInfo(dd, iscritical);
		}
	}

	/// <summary>
	/// During EndangeredHaste, damage grows by addDamage for the skill level, e.g. 0.3 means ×1.3.
	/// </summary>
	private float skillEffectCheckDamage(float damageValue)
	{
		if(isActivateEndangeredHaste) 
		{
			int _lev = isLevelSkill(listSkillsDragon.EndangeredHaste) - 1;if(_lev < 0 || _lev > 2) _lev = 0;
			damageValue *= 1.0f + infoBattle.skillsDragon.EndangeredHaste.addDamage[_lev];
		}
		return damageValue;
	}

	/// <summary>
	/// Base period adjusted by haste, then the hit slowdown (×1.7) and the consumable (×0.6).
	/// Example: 1.0 under both becomes 1.02.
	/// </summary>
	private float timePeriodAttacs 
	{
		get
		{
			float f = data[currentLevel - 1].settings.timePeriodAttacs;
			f = skillEffectCheckPeriodAttack(f);
			f = f * valueDamageSpeedAttack * valueUseCunsumableSpeedAttack;
			return f;
		}
	}

	/// <summary>
	/// Level-row health plus skill HP plus 100 with collection C9. It changes on level-up, so
	/// ratios are taken against the current value.
	/// </summary>
	private float maxHealth {get{
			float f = mCollections.isGetCollection(mCollections.typeId.C9) ? 100 : 0;
			return data[currentLevel - 1].settings.health + mSkills.hpAdd + f;
		} }
	private float timeRevival { get { return data[currentLevel - 1].settings.timeRevival; } }

	private float _kef = -1;
	
	public MapRoutes.Location currentLocation = MapRoutes.Location.Battle0;
	
	/// <summary>
	/// Overwritten in Start with maxHealth.
	/// </summary>
	private float currenthealth = 100f;
	private Vector3 posBuf = Vector3.zero;
	private Vector3 relativePos = Vector3.zero;
	private Vector3 direct = Vector3.zero;
	private float currentTime = 0;
	/// <summary>
	/// Set 3.5 s past each Hunter shot; regeneration waits until it has passed.
	/// </summary>
	private float lastTimeDamage = 0;
	public bool LogInfoAtack = true;
	
	/// <summary>
	/// Each attack or new move order pushes this 10 s ahead, so the idle sound plays only after 10
	/// quiet seconds.
	/// </summary>
	private static float timeSoundIdle = 0;
	
	public static battleDragon current = null;
	/// <summary>
	/// While non-null, Update only moves toward it and skips all target search and attacks.
	/// </summary>
	public static Transform targetPoint = null;
	/// <summary>
	/// Last known position, kept so pos still answers when no dragon exists.
	/// </summary>
	private static Vector3 currentPos = Vector3.zero;
	public static ResourceBattle resourceFindTarget = null;
	public static bool rotate = false;
	/// <summary>
	/// Squared horizontal distance that counts as arrived; 0.005 is about 0.07 units.
	/// </summary>
	public static float nearTotarget = 0.005f;
	public static ActiveBattleObject attackedFindTarget = null;
	public static Vector3 pos {get{ return current != null ? current.cachedTrans.position : currentPos;}}
	/// <summary>
	/// Zero when there is no dragon or no resource target.
	/// </summary>
	public static Vector3 posRes {get{ return current != null && resourceFindTarget != null ? resourceFindTarget.transform.position : Vector3.zero;}}
	
	private bool indicatorshow{set{showindict = value;} get{return showindict;}}
	[SerializeField]private Renderer[] healths;	
	private bool showindict = false;
	
	public bool isDead = false;
	
	//поиск врагов
	private UnitEnemy[] listAttackedEnemy = null;
	
	/// <summary>
	/// Adds an enemy unless one with the same name is already listed, growing the array by one each
	/// time. The list goes to FindEnemyForFiringDragon, and resetValues clears it.
	/// </summary>
	public UnitEnemy ToListAttackedEnemy
	{
		set {
			int l = listAttackedEnemy != null ? listAttackedEnemy.Length : 0;
			if(l > 0) {
				for(int i = 0; i < l; i ++) {
					if(listAttackedEnemy[i] != null && listAttackedEnemy[i].name == value.name) {
						return;
					}
				}
			} else {
				listAttackedEnemy = new UnitEnemy[0];
			}
			System.Array.Resize(ref listAttackedEnemy, l + 1);
			listAttackedEnemy[l] = value;
		}
	}

	public static bool isLive
	{
		get{
			return current != null ? !current.isDead : false;
		}
	}
	
	/// <summary>
	/// Takes the health fraction 0..1 and writes it to the first renderer's _Progress shader value
	/// and to the HUD slider.
	/// </summary>
	private float setIndicatorHealth {
		set {
			healths[0].material.SetFloat("_Progress", value);
			infoBattle.updateSliderHealthDragon = value;
		}
	}

	private bool starThorns = false;

	//-1-not skill 0-start 1-1 2-2 3-3
	public int CheckSkill()
	{
		if(myType == typeDragon.Boulder)
		{
			int c = isLevelSkill(listSkillsDragon.Thorns);
			return c;
		} 
		else if(myType == typeDragon.Lightning)
		{
			if(firstActiveSkill_2Passive && !isActivateEndangeredHaste)
			{
				// SkillsControlLightning ends the haste once currentTime passes this time.
				getFirstActiveSkill_2 = currentTime + (infoBattle.skillsDragon.EndangeredHaste.duration * mCollections.kefAdd(mCollections.typeId.C14));
				isActivateEndangeredHaste = true;
				eyeGlow[0].Play(true);eyeGlow[1].Play(true);
			}
		}
		return -1;
	}

	/// <summary>
	/// Positive damage with a physical or magical impact is reduced by infoBattle.kefDamage of the
	/// matching protection. Zero, negative or none-impact values pass unchanged, which lets
	/// regeneration heal at full value.
	/// </summary>
	public float valueDamage(float value, TypeImpactInBattle impact)
	{
		if(value > 0 && impact != TypeImpactInBattle.none) {
			if(impact == TypeImpactInBattle.magical) { value *= 1.0f - infoBattle.kefDamage(protectMagic);} else { value *= 1.0f - infoBattle.kefDamage(protectPhysic);}
		}
		return value;
	}
	
	public bool isLiveAfterDamage(float value, TypeImpactInBattle impact)
	{
		// Predicts without changing health; more than 0.1 left counts as surviving.
		return (currenthealth - valueDamage(value, impact)) > 0.1f;
	}
	//================расходники начало===================
	
	private bool isUseCunsumable = false;
	private float timeEndUseCunsumable = 0;
	
	[SerializeField]private ParticleSystem[] effectUseConsumable;

	[ContextMenu("Активация расходника усиление дракона")]
	public void UseCunsumable()
	{
		if(!isUseCunsumable)
		{
			isUseCunsumable = true;
			timeEndUseCunsumable = currentTime + 15f;
			valueUseCunsumableSpeedAttack = 0.6f;
			effectUseConsumable[0].Play(true);effectUseConsumable[1].Play(true);
		}
	}
	
	private bool isDamage = false;
	private float timeEndDamage = 0;
	[SerializeField]private ParticleSystem effectDamageSlow;
	[SerializeField]private ParticleSystem effectDamage;
	
	public void Damage(float value, TypeImpactInBattle impact)
	{
		// Health is not clamped here, and isDead is not set by this method.
		currenthealth -= valueDamage(value, impact);
		setIndicatorHealth = currenthealth / maxHealth;
		if(value > 0) effectDamage.Emit(10);
		// A hit stuns only when no stun is already running and invulnerability is off. Attack
		// period becomes ×1.7 and flight speed ×0.3 for 5 s. A zero or negative value only changes health.
		if(value > 0 && !isDamage && !isInvulnerableActivate)
		{
			timeEndDamage = currentTime + 5f;
			isDamage = true;
			valueDamageSpeedAttack = 1.7f;
			valueDamageSpeedFly = 0.3f;
			effectDamageSlow.Play(true);
		}
	}
	
	//================расходники конец===================

	private List<Turret.AttackedGunandBullet> bufClean;
	/// <summary>
	/// Attack-period and flight-speed multipliers; 1 means no effect. Update restores them when
	/// their timers end.
	/// </summary>
	private float valueUseCunsumableSpeedAttack = 1;
	private float valueDamageSpeedAttack = 1;
	private float valueDamageSpeedFly = 1;

	//руководство
	public Transform modelrotate;//модель проигрывающая анимацию поворота
	
	/// <summary>
	/// Next time the target search may run. Lightning also uses it as its attack cooldown. The
	/// initial 4 holds the first search until 4 s of game time.
	/// </summary>
	private float periodTime = 4;//период обновления атаки или поиск цели
	private Transform myTrans = null;

	public Transform cachedTrans {
		get{ 
			if(myTrans == null) myTrans = transform;
			return myTrans;
		}
	}
	
	/// <summary>
	/// A new move order: resets the arrival threshold, turns on rotation and clears static targets.
	/// It then resets the active dragon's attack state, unseating it. targetPoint is set before
	/// resetValues, so isSitTurret's boost sees the new destination. Null stops movement.
	/// </summary>
	public static Transform targetInfoNew {
		set {
			nearTotarget = 0.005f;
			rotate = true;
			targetPoint = value;
			if(value != null) timeSoundIdle = Time.time + 10;
			resourceFindTarget = null;
			attackedFindTarget = null;
			if(current != null)current.resetValues = true;
		}
	}

	/// <summary>
	/// Any assignment clears all targeting and turret state; the value itself is ignored.
	/// </summary>
	private bool resetValues {
		set {
			stopEffectAttack = true;
			toFlyTurret = false;
			isSitTurret = false;isLookTarget = false;
			findEnemy = null;
			bufEnemy = null;
			isCorrectFoundEnemy = false;
			isCorrectFoundAttackedTarget = false;
			isCorrectFoundResource = false;
			currentTarget = null;
			listAttackedEnemy = null;
		}
	}
	
	public Vector3 posHead
	{
		get{ return Head.position; }
	}

	private bool isLiveEnemy(UnitEnemy find)
	{
		return find != null && find.isVisible && !find.isDead;
	}

	/// <summary>
	/// Cast periods cached at the first cast with the multipliers of that moment; -1 means not yet
	/// cast.
	/// </summary>
	private float timePeriodSkill1Passive = -1;
	private float timePeriodSkill2Passive = -1;

	[SerializeField]private ParticleSystem[] eyeGlow;

	/// <summary>
	/// The first passive casts wait until 10 s of game time.
	/// </summary>
	private float startTimeSkill2Passive = 10f;
	private float startTimeSkill1Passive = 10;
	/// <summary>
	/// Lightning passives. EndangeredHaste availability is polled every 3 s and the haste is
	/// switched off when its end time passes. Entangle casts every period: it shows effect 52 for 4
	/// s, plays a sound, and stops and armor-damages every monster within its radius for duration ×
	/// C14. Between casts, icon slot 2 shows the remaining fraction.
	/// </summary>
	private void SkillsControlLightning(float currentTime)
	{
		if(!firstActiveSkill_2Passive && currentTime > getFirstActiveSkill_2)
		{
			firstActiveSkill_2Passive = isLevelSkill(listSkillsDragon.EndangeredHaste) > -1;
			getFirstActiveSkill_2 = currentTime + 3.0f;
			if(firstActiveSkill_2Passive) 
			{
				infoBattle.startFilledSkillsDragon(1, false);
				sWin.PlayEffect(13, 1);
			}
		}

		// getFirstActiveSkill_2 holds the haste end time that CheckSkill set.
		if(firstActiveSkill_2Passive && isActivateEndangeredHaste && currentTime > getFirstActiveSkill_2 ) {
			isActivateEndangeredHaste = false;
			eyeGlow[0].Stop(true);eyeGlow[1].Stop(true);
		}

		if(!firstActiveSkill_1Passive && currentTime > getFirstActiveSkill_1)
		{
			firstActiveSkill_1Passive = isActiveSkill(listSkillsDragon.Entangle);
			getFirstActiveSkill_1 = currentTime + 3.0f;
			if(firstActiveSkill_1Passive) sWin.PlayEffect(14, 1);
		}
		
		if(firstActiveSkill_1Passive)
		{
			if(currentTime > startTimeSkill1Passive)
			{
				if(timePeriodSkill1Passive < 0) {
					// A C14 multiplier above 1 is mirrored around 1, so 1.2 becomes 0.8, which
					// shortens the Entangle period.
					float _kef = mCollections.kefAdd(mCollections.typeId.C14);if(_kef > 1) _kef = 2 - _kef;
					timePeriodSkill1Passive = infoBattle.skillsDragon.Entangle.timePeriod * _kef;
				}
				startTimeSkill1Passive = currentTime + timePeriodSkill1Passive;
				infoBattle.startFilledSkillsDragon(2, true);//start color speed
				SoundManager.PlayOneShot("DragonBattle", "Entangle");

				// The effect is parented to the dragon so it follows it; it is destroyed after 4
				// s.
				Transform e = (Instantiate(infoBattle.prefab(52)) as GameObject).transform;
				e.parent = cachedTrans;
				e.localEulerAngles = Vector3.zero;
				e.localPosition = Vector3.zero;
				e.localScale = Vector3.one;
				Destroy(e.gameObject, 4f);

				UnitEnemy[] _nears = Battle.NearnessAllMonsters(pos, infoBattle.skillsDragon.Entangle.radius);
				if(_nears != null) {
					int count = _nears.Length;
					float time = infoBattle.skillsDragon.Entangle.duration * mCollections.kefAdd(mCollections.typeId.C14);
					float value = infoBattle.skillsDragon.Entangle.armorDamage;
					for(int i = 0; i < count; i ++) {
						_nears[i].StoppedTime(time, 3);
						_nears[i].ArmorDamage(value, time);
					}
				}
			} else {
				//check if end time?
				float n = (startTimeSkill1Passive - currentTime) / timePeriodSkill1Passive;
				if(n > -0.001f) {
					infoBattle.statFilledSkillsDragon(2, n);
					if(n < 0.01f) {//закончено времени
						infoBattle.startFilledSkillsDragon(2, false);
					}
				}
			}
		}
	}

	private bool isCorrectFoundEnemy = false;
	private bool isCorrectFoundResource = false;
	private bool isCorrectFoundAttackedTarget = false;
	private UnitEnemy[] findEnemies;
	private ActiveBattleObject[] attackedTargets;
	private ResourceBattle[] resourceTargets;

	private bool isActivateEndangeredHaste = false;
	
	/// <summary>
	/// Boulder passives. Thorns and ThunderSlam availability is polled every 3 s. ThunderSlam fires
	/// only when its cooldown has passed and a live enemy is the current target or within the
	/// splash radius; otherwise it retries in 0.33 s. SoulToReality adds soulshot consumables every
	/// period.
	/// </summary>
	private void SkillsControlBoulder(float currentTime)
	{
		if(!firstActiveSkill_3Passive && currentTime > getFirstActiveSkill_3)
		{
			firstActiveSkill_3Passive = isLevelSkill(listSkillsDragon.Thorns) > -1;
			getFirstActiveSkill_3 = currentTime + 3.0f;
			if(firstActiveSkill_3Passive) { 
				sWin.PlayEffect(13, 1);
				infoBattle.startFilledSkillsDragon(1, false);
			}
		}
		
		if(!firstActiveSkill_2Passive && currentTime > getFirstActiveSkill_2)
		{
			firstActiveSkill_2Passive = isLevelSkill(listSkillsDragon.ThunderSlam) > -1;
			getFirstActiveSkill_2 = currentTime + 3.0f;
			if(firstActiveSkill_2Passive) sWin.PlayEffect(12, 1);
		}
		
		if(firstActiveSkill_2Passive)
		{
			if(currentTime > startTimeSkill2Passive)
			{
				if(currentTime > getFirstActiveSkill_2)
				{
					int _lev = isLevelSkill(listSkillsDragon.ThunderSlam);
					if(_lev > -1)
					{
						float re = infoBattle.skillsDragon.ThunderSlam.splashRadius[_lev - 1];
						// The current target counts even outside the splash radius.
						bool live = isLiveEnemy(findEnemy) || isLiveEnemy(Battle.NearestEnemyInRadius(currentPos, re));
						if(live)
						{
							SoundManager.PlayOneShot("DragonBattle", "ThunderSlam");

							UnitEnemy[] ne = Battle.NearnessAllMonsters(currentPos, re);
							// The slam effect spawns at height 4 under the dragon.
							Vector3 _p = currentPos;_p.y = 4;
							Destroy(Instantiate(infoBattle.prefab(44), _p, Quaternion.identity), 3f);
							infoActiveObjectsSettings.skillThunderSlam _ss = infoBattle.skillsDragon.ThunderSlam;
							float tf = _ss.valueDamage[_lev - 1] * mCollections.kefAdd(mCollections.typeId.C14);
							if(ne != null)
							{
								int count = ne.Length; 
								for(int i = 0; i < count; i ++) {
									// Each monster in range takes magical damage; survivors are
									// stunned when the level's Stopped setting allows.
									ne[i].Damage(TypeImpactInBattle.magical, new damageInfo(tf, false));
									if(!ne[i].isDead) { 
										if(_ss.Stopped(_lev - 1))
										{
											ne[i].StoppedTime(_ss.timeStun[_lev - 1], 1);
										}
									}
								}
							}
							
							// Attackable objects in the same radius also take the slam damage.
							Battle.current.damageActiveBattleObjects(tf, re, _p);
							// The cached period only drives the fill ratio; the next cast time
							// uses the current level's period.
							if(timePeriodSkill2Passive < 0) {
								timePeriodSkill2Passive = infoBattle.skillsDragon.ThunderSlam.timePeriod[_lev - 1];
							}
							startTimeSkill2Passive = currentTime + infoBattle.skillsDragon.ThunderSlam.timePeriod[_lev - 1];
							infoBattle.startFilledSkillsDragon(0, true);
						} else {
							getFirstActiveSkill_2 = currentTime + 0.33f;
						}
					}
				}
			} else {
				float val = (startTimeSkill2Passive - currentTime) / timePeriodSkill2Passive;
				if(val > -0.001f) {
					infoBattle.statFilledSkillsDragon(0, val);
					if(val < 0.01f) {//закончено времени
						infoBattle.startFilledSkillsDragon(0, false);
					}
				}
			}
		}
		
		if(!firstActiveSkill_1Passive && currentTime > getFirstActiveSkill_1)
		{
			firstActiveSkill_1Passive = isActiveSkill(listSkillsDragon.SoulToReality);
			getFirstActiveSkill_1 = currentTime + 3.0f;
			if(firstActiveSkill_1Passive) sWin.PlayEffect(14, 1);
		}
		
		if(firstActiveSkill_1Passive)
		{
			if(currentTime > startTimeSkill1Passive)
			{
				if(timePeriodSkill1Passive < 0) {
					timePeriodSkill1Passive = infoBattle.skillsDragon.SoulToReality.timePeriod;
				}
				startTimeSkill1Passive = currentTime + timePeriodSkill1Passive;
				infoBattle.startFilledSkillsDragon(2, true);//start color speed
				// Rounded count: 3 shots × 1.2 gives 3.6, which becomes 4.
				int addcount = Mathf.RoundToInt(mCollections.kefAdd(mCollections.typeId.C14) * infoBattle.skillsDragon.SoulToReality.addSoulShots);//расходники
				infoBattle.AddCountConsumable(8, addcount);
				SoundManager.PlayOneShot("DragonBattle", "CreateSoulshots");

				Transform e = (Instantiate(infoBattle.prefab(45)) as GameObject).transform;
				e.parent = cachedTrans;
				e.localEulerAngles = Vector3.zero;
				e.localPosition = Vector3.zero;
				e.localScale = Vector3.one;
				Destroy(e.gameObject, 6f);
			} else {
				//check if end time?
				float val = (startTimeSkill1Passive - currentTime) / timePeriodSkill1Passive;
				if(val > -0.001f) {
					infoBattle.statFilledSkillsDragon(2, val);
					if(val < 0.01f) {//закончено времени
						infoBattle.startFilledSkillsDragon(2, false);
					}
				}
			}
		}
	}
	
	private float startTimeRevival = 0;
	private bool isRevival = false;
	private bool returnStartPoint = false;
	
	private bool isSkillFieryAttack = false;
	private float startPeriodSkillFieryAttack = 10;
	[SerializeField]private GameObject skillPrefabMagicArrow;
	
	/// <summary>
	/// Hunter passives, skipped entirely while dead. MagicArrow launches a homing bullet at the
	/// monster nearest the main source, through the same list flyBullets moves; with no monster it
	/// retries in 1.75 s without a cooldown. FieryAttack needs an enemy in attack radius. It then
	/// enters a fiery mode for timeLasting, during which initiateBulletFiring uses the faster fiery
	/// period, and its cooldown starts when the mode ends.
	/// </summary>
	private void SkillsControlHunter(float currentTime)
	{
		if(isDead) {
			infoBattle.resetIconsSkillDragon();
			return;
		}
		
		if(!firstActiveSkill_2Passive && currentTime > getFirstActiveSkill_2)
		{
			firstActiveSkill_2Passive = isLevelSkill(listSkillsDragon.MagicArrow) > -1;
			getFirstActiveSkill_2 = currentTime + 3.0f;
			if(firstActiveSkill_2Passive) sWin.PlayEffect(12, 1);
		}
		
		if(firstActiveSkill_2Passive)
		{
			if(currentTime > startTimeSkill2Passive)
			{
				// Neither cast runs while the dragon is moving.
				if( currentTime > getFirstActiveSkill_2 && targetPoint == null )
				{
					int _lev = isLevelSkill(listSkillsDragon.MagicArrow);
					if(_lev > -1)
					{
						UnitEnemy f = Battle.FindNearnessMonster(Battle.isPosMainSource);
						if(f != null)
						{
							SoundManager.PlayOneShot("DragonBattle", "CastMagicArrow");

							System.Array.Resize(ref one, count + 1);
							one[count] = new Turret.AttackedGunandBullet();
							Transform b = (Instantiate(skillPrefabMagicArrow, posbullet.position, Quaternion.identity) as GameObject).transform;
							one[count].Init(f, b);
							one[count].speedFly = 6;
							Vector3 rel = (one[count].posTarget - one[count].bullet.position);
							// A slerp factor of 1000 clamps to 1, turning the bullet straight at
							// the target; bullets travel along -right.
							one[count].bullet.right = -Vector3.Slerp(-one[count].bullet.right, rel.normalized, 1000);
							damageInfo _di = new damageInfo(infoBattle.skillsDragon.MagicArrow.valueDamage[_lev - 1] * mCollections.kefAdd(mCollections.typeId.C14), false);
							one[count].InitInfoDamage(TypeImpactInBattle.magical, _di);
							Battle.addRemove = b.gameObject;
							count ++;
							Destroy(b.gameObject, 10f);
							if(timePeriodSkill2Passive < 0) {
								// The period is divided by the C14 artefact factor, so a factor
								// above 1 shortens it.
								timePeriodSkill2Passive = infoBattle.skillsDragon.MagicArrow.timePeriod[_lev - 1] / mCollections.kefAddArtefacts(mCollections.typeId.C14);
							}
							startTimeSkill2Passive = currentTime + timePeriodSkill2Passive;
							infoBattle.startFilledSkillsDragon(0, true);
						} else getFirstActiveSkill_2 = currentTime + 1.75f;//если рядом нет врага то перезарядка без отсчета перезарядки 
					}
				}
			} else {
				//check if end time?
				float val = (startTimeSkill2Passive - currentTime) / timePeriodSkill2Passive;
				if(val > -0.001f) {
					infoBattle.statFilledSkillsDragon(0, val);
					if(val < 0.01f) {//закончено времени
						infoBattle.startFilledSkillsDragon(0, false);
					}
				}
			}
		}
		
		if(!firstActiveSkill_1Passive && currentTime > getFirstActiveSkill_1)
		{
			firstActiveSkill_1Passive = isActiveSkill(listSkillsDragon.FieryAttack);
			getFirstActiveSkill_1 = currentTime + 3.0f;
			if(firstActiveSkill_1Passive) sWin.PlayEffect(14, 1);
		}
		
		if(!isSkillFieryAttack && firstActiveSkill_1Passive)
		{
			if(currentTime > startTimeSkill1Passive)
			{
				if(currentTime > getFirstActiveSkill_1 && targetPoint == null)
				{
					UnitEnemy f = Battle.FindEnemyForFiringDragon(currentPos, radiusAttacs, Battle.isPosMainSource, listAttackedEnemy);
					if(f != null)
					{
						isSkillFieryAttack = true;
						SoundManager.PlayOneShot("DragonBattle", "FierySoul");

						startPeriodSkillFieryAttack = currentTime + infoBattle.skillsDragon.FieryAtack.timeLasting;
						eyeGlow[0].Play(true);eyeGlow[1].Play(true);
						Vector3 _p = Head.position;
						Transform b = (Instantiate(prefabEffectFierysoul, _p, Quaternion.identity) as GameObject).transform;
						b.parent = Head;
						b.localPosition = Vector3.zero;
						b.localEulerAngles = Vector3.zero;
						b.localScale = Vector3.one;
						Destroy(b.gameObject, 5f);
						infoBattle.startFilledSkillsDragon(2, false);
					} else getFirstActiveSkill_1 = currentTime + 1.25f;
				}
			} else {
				//check if end time?
				float val = (startTimeSkill1Passive - currentTime) / timePeriodFiereAttack;
				infoBattle.statFilledSkillsDragon(2, val);
			}
		} else if( isSkillFieryAttack && currentTime > startPeriodSkillFieryAttack) { 
			
			// The period is cached the first time the mode ends.
			if(timePeriodFiereAttack < 0) timePeriodFiereAttack = infoBattle.skillsDragon.FieryAtack.timePeriod;
			startTimeSkill1Passive = currentTime + timePeriodFiereAttack;
			eyeGlow[0].Stop(true);eyeGlow[1].Stop(true);
			
			isSkillFieryAttack = false;
			infoBattle.startFilledSkillsDragon(2, true);
		}
	}

	/// <summary>
	/// Multiplies the height-easing rate in Update; isSitTurret resets it to 1 or a travel-based
	/// boost.
	/// </summary>
	private float kefBoostChangeHeight = 3;
	private float timePeriodFiereAttack = -1f;


	private bool cleaned = false;
	private int countbufClean = 0;
	/// <summary>
	/// Moves each Hunter bullet along its -right axis at speedFly and turns it toward its target.
	/// On arrival it applies damage and adds level points from the damage and the hit's award.
	/// Bullets whose target is gone are destroyed. Once more than 19 entries exist, the array is
	/// rebuilt in the same pass from the entries that still have a bullet.
	/// </summary>
	private void flyBullets(float currentTime)
	{
		if(count > 0) {
			// Example: count 20 triggers compaction; if 7 entries keep bullets, count becomes 7.
			cleaned = count > 19;
			if(cleaned) {
				countbufClean = 0;
				bufClean = new List<Turret.AttackedGunandBullet>();
			}
			for(int i = 0; i < count; i ++) {
				if(!one[i].isBulletEmpty) {
					
					Vector3 dircall = -one[i].bullet.right;
					Vector3 move = dircall * one[i].speedFly * Time.smoothDeltaTime;
					one[i].bullet.position = one[i].bullet.position + move;
					//поворот
					Vector3 rel = (one[i].posTarget - one[i].bullet.position);
					float rotfly = 360 * Time.smoothDeltaTime;
					
					float ndirect = Vector3.Angle(dircall, rel);
					// Turning is capped at 360° per second. At 60 fps that is 6° per frame, so a
					// 30° gap gives a slerp fraction of 0.2.
					if(ndirect > rotfly) one[i].bullet.right = -Vector3.Slerp(dircall, rel.normalized, rotfly / ndirect);

					//нанесение урона
					if(one[i].NearTarget < 0.1f) {
							// A non-positive stored damage falls back to a fresh roll from damage.
							float dfl = one[i].damage > 0 ? one[i].damage : damage;
							Vector3 posdmg = pos;
							if(one[i].enemy != null) 
							{
								

								// Enemy hits convert damage to points with the level's
								// kefDamageToPointsLevel.
								pointsLevelDragon += Mathf.RoundToInt(dfl * data[currentLevel - 1].kefDamageToPointsLevel);

								posdmg = one[i].enemy.pos;
							}
							// dragonHit returns an award, or -1 when nothing was earned.
							int v = one[i].dragonHit(dfl, 0.7f, myType);
							
						if(v > -1) {
								if(myType == typeDragon.Hunter) {
									int _lev = isLevelSkill(listSkillsDragon.ResourceStream);
									if(_lev > -1) {//_lev = 1-2-3
										SoundManager.PlayOneShot("DragonBattle", "ResourceStream");
										int _adde = mCollections.isGetCollection(mCollections.typeId.C14) ? 1 : 0;
										// ResourceStream energy by skill level (1-3 as index 0-2),
										// plus 1 with collection C14.
										int val = infoBattle.skillsDragon.ResourceStream.valueAward[_lev - 1] + _adde;
										infoBattle.Energy(val, pos);
										Destroy(Instantiate(infoBattle.prefab(17), posdmg, Quaternion.Euler(270, 0, 0)), 4);
										infoBattle.PlayEffectSkillDragonGUI();
										if(!firstActiveSkill_3Passive) { 
											firstActiveSkill_3Passive = true;
											sWin.PlayEffect(13, 1);
										}
									}
								}
								pointsLevelDragon += v;
							}
					} else if(one[i].isTargetEmpty) {
						Destroy(one[i].bullet.gameObject, 0.1f);one[i].bullet = null;
					}
					if(cleaned) {
						if(!one[i].isBulletEmpty) {
							bufClean.Add(one[i]);
							countbufClean++;
						}
					}
				} else {
					// Entries whose bullet is already gone lose their bullet object 0.25 s after
					// the target disappears.
					if(!one[i].target) {
						if(one[i].bullet != null) {
							Destroy(one[i].bullet.gameObject, 0.25f);one[i].bullet = null;
							one[i].target = null;
						}
					}
				}
			}
			if(cleaned) {
				count = countbufClean;
				one = null;
				one = bufClean.ToArray();
				bufClean = null;
			}
		}
	}

	/// <summary>
	/// The same test as correctFoundEnemy, for any enemy and radius.
	/// </summary>
	private bool checkCorrectFoundEnemy(UnitEnemy find, float radius)
	{
		return find != null && find.isVisible && !find.isDead && find.inRadiusAttacs(currentPos, radius);
	}

	private UnitEnemy findEnemy = null;
	private UnitEnemy bufEnemy = null;
	private bool correctFoundEnemy {
		get {
			return findEnemy != null && findEnemy.isVisible && !findEnemy.isDead && findEnemy.inRadiusAttacs(currentPos, radiusAttacs);
		}
	}

	/// <summary>
	/// Drops hidden attackable or resource targets so the search can choose new ones.
	/// </summary>
	private void correctFoundsAttackedTarget()
	{
		if(attackedFindTarget != null && !attackedFindTarget.isVisible) {
			attackedFindTarget = null;
			isCorrectFoundAttackedTarget = false;
		}
		if(resourceFindTarget != null && !resourceFindTarget.isVisible) {
			resourceFindTarget = null;
			isCorrectFoundResource = false;
		}
	}

	private bool correctFoundAttackedTarget {
		get {
			return attackedFindTarget != null && attackedFindTarget.isVisible;
		}
	}

	private bool correctFoundResourceTarget {
		get {
			return resourceFindTarget != null && resourceFindTarget.isVisible;
		}
	}
	
	[SerializeField]private Transform posbullet;
	public GameObject bullet;
	
	private int count = 0;
	private Turret.AttackedGunandBullet[] one = new Turret.AttackedGunandBullet[0];
	private Transform currentTarget = null;
	
	/// <summary>
	/// Every read instantiates a new bullet at posbullet.
	/// </summary>
	private Transform cloneBullet {
		get {
			return (Instantiate(bullet, posbullet.position, Quaternion.identity) as GameObject).transform;
		}
	}
	
	private float lastTimeAttack = 0;
	
	/// <summary>
	/// Fires one Hunter bullet: 0 aims at findEnemy, 1 at the resource, 2 at the attackable object.
	/// Only enemy shots get damage rolled at launch; other shots take the fallback roll on impact.
	/// Regeneration pauses 3.5 s, and the next shot waits for the fiery period (×0.65 with C14) or
	/// the normal period. Clearing isLookTarget makes the search run again before the next shot.
	/// </summary>
	private int initiateBulletFiring
	{
		set{
			int value1 = value;//0 = findenemy /1 = resourcetarget //2 = attacktarget
			anim.Blend(nameAttack);
			//Выделяем память на 1 элемент массива и присваиваем значения
			System.Array.Resize(ref one, count + 1);
			one[count] = new Turret.AttackedGunandBullet();
			Transform b = cloneBullet;
			if(value1 == 1) {
				one[count].Init(resourceFindTarget, b);
			} else if(value1 == 0) {
				one[count].Init(findEnemy, b);
				one[count].InitInfoDamage(TypeImpactInBattle.physical, damageData);
			} else if(value1 == 2) {
				one[count].Init(attackedFindTarget, b);
			}
			Vector3 rel = (one[count].posTarget - one[count].bullet.position);
			one[count].bullet.right = -Vector3.Slerp(-one[count].bullet.right, rel.normalized, 1000);
			one[count].speedFly = 7.5f;
			Battle.addRemove = b.gameObject;
			count ++;
			Destroy(b.gameObject, 10);
			b = null;
			lastTimeDamage = currentTime + 3.5f;
			float t = isSkillFieryAttack ? (infoBattle.skillsDragon.FieryAtack.timePeriodAttacs * (mCollections.isGetCollection(mCollections.typeId.C14) ? 0.65f : 1)): timePeriodAttacs;
			lastTimeAttack = currentTime + t;
			isLookTarget = false;
		}
	}

	/// <summary>
	/// Boulder melee hit within 1 unit of centrDamagAttack. Every monster, attackable object and
	/// resource there gets its own damage roll, and monster damage and kill awards turn into
	/// points. Each read applies a hit. The result is true when any search returned a list.
	/// </summary>
	private bool inRadiusDamage
	{
		get{
			float r = 1.0f;
			bool damaged = false;
			findEnemies = null;
			posBuf = centrDamagAttack.position;
			findEnemies = Battle.NearnessAllMonsters(posBuf, r);
			if(findEnemies != null) {


				damaged = true;
				int count = findEnemies.Length;
				damageInfo _damaged;
				float valueMonstersDamage = 0;
				
				for(int i = 0; i < count; i ++) {
					_damaged = damageData;
					findEnemies[i].Damage(TypeImpactInBattle.physical, _damaged);
					valueMonstersDamage += _damaged.value;
					if(findEnemies[i].isDead) pointsLevelDragon += findEnemies[i].Award;
				}
				
				pointsLevelDragon += Mathf.RoundToInt(valueMonstersDamage * data[currentLevel - 1].kefDamageToPointsLevel);
			}
			
			attackedTargets = null;
			attackedTargets = Battle.current.findNearAttackedTargets(posBuf, r);
			if(attackedTargets != null) {
				damaged = true;
				int count = attackedTargets.Length;
				for(int i = 0; i < count; i ++) {
					attackedTargets[i].Damage(damageData.value);
				}
			}
			
			resourceTargets = null;
			resourceTargets = Battle.current.findNearResources(posBuf, r);
			if(resourceTargets != null) {
				damaged = true;
				int count = resourceTargets.Length;
				for(int i = 0; i < count; i ++) {
					resourceTargets[i].Damage(damageData.value);
				}
			}
			
			return damaged;
		}
	}
	
	/// <summary>
	/// Any assignment stops the attack emission and clears every found flag, so the next search
	/// starts fresh.
	/// </summary>
	private bool stopEffectAttack {
		set{
			effectPlayAttack = false;
			if(effectAttack != null) effectAttack.enableEmission = false;
			isCorrectFoundEnemy = false;
			isCorrectFoundResource = false;
			isCorrectFoundAttackedTarget = false;
			isLookTarget = false;
		}
	}

	private void Update()
	{
		// Shared per-frame values that skills, searches and movement all read.
		currentPos = cachedTrans.position;
		currentTime = Time.time;
		
		if(isDamage && currentTime > timeEndDamage)
		{
			isDamage = false;effectDamageSlow.Stop(true);valueDamageSpeedAttack = 1;valueDamageSpeedFly = 1;
		}
		
		if(isUseCunsumable && currentTime > timeEndUseCunsumable)
		{
			isUseCunsumable = false;valueUseCunsumableSpeedAttack = 1;
			effectUseConsumable[0].Stop(true);effectUseConsumable[1].Stop(true);
		}
		
		if(isInvulnerableActivate && currentTime > timeEndInvulnerableActivate)
		{
			isInvulnerableActivate = false;effectHealingPotion.enableEmission = false;
		}
		
		// Flying to a turret eases toward height 5.2, free flight eases toward 4.6, and sitting
		// leaves the height alone.
		if(toFlyTurret) {
			if(!Mathf.Approximately(currentPos.y, 5.2f)) {
				currentPos.y = Mathf.Lerp(currentPos.y, 5.2f, Time.smoothDeltaTime * kefBoostChangeHeight); 
				cachedTrans.position = currentPos;
			}
		} else if(!isSitTurret) {
			if(!Mathf.Approximately(currentPos.y, 4.6f)) {
				currentPos.y = Mathf.Lerp(currentPos.y, 4.6f, Time.smoothDeltaTime * kefBoostChangeHeight); 
				cachedTrans.position = currentPos;
			}
		}

		// Runs before the revival and movement returns, so Hunter bullets keep flying during
		// revival and while moving.
		switch(myType) 
		{
			case typeDragon.Hunter:
			
				flyBullets(currentTime);
				break;
			
			case typeDragon.Boulder:
			
				if(isLookTarget) {
					if(currentTime > irvUpdEfAttack) {
						irvUpdEfAttack = currentTime + 0.2f;
						//если дается вместе то будет обновление поиска цели

						bool findNewTarget = isCorrectFoundEnemy && !correctFoundEnemy;
						
						// Also runs while locked on a resource or object, so an enemy in range
						// takes priority.
						if(!isCorrectFoundEnemy || findNewTarget) {
							bufEnemy = Battle.FindEnemyForFiringDragon(currentPos, radiusAttacs, Battle.isPosMainSource, listAttackedEnemy);
							if(checkCorrectFoundEnemy(bufEnemy, radiusAttacs)) {
								findEnemy = bufEnemy;
								currentTarget = findEnemy.current;
								isCorrectFoundEnemy = true;
								resourceFindTarget = null;
								isCorrectFoundAttackedTarget = false;
								attackedFindTarget = null;
								isCorrectFoundResource = false;bufEnemy = null;
								// A fresh enemy lock leaves the switch, skipping the hit this
								// tick.
								break;
							}
						}

						// Losing any kind of target stops the attack; otherwise the area hit
						// lands, and the attack stops if nothing was in range.
						if(findNewTarget || (isCorrectFoundResource && !correctFoundResourceTarget) || (isCorrectFoundAttackedTarget && !correctFoundAttackedTarget)) {
							stopEffectAttack = true;
							break;
						} else {
							if(!inRadiusDamage) {
								stopEffectAttack = true;
							}
						}
					}
				}
				
				break;
			
			case typeDragon.Lightning:
				
				break;
		}
		
		// When the revival wait ends, the dragon flies back to the start at full health with
		// returnStartPoint set. While waiting, nothing below runs.
		if(isRevival && currentTime > startTimeRevival)
		{
			isRevival = false;
			targetPoint = Battle.startPointDragon;rotate = true;
			returnStartPoint = true;
			setIndicatorHealth = 1;
			currenthealth = maxHealth;
			SoundManager.PlayOneShot("DragonBattle", "Ready");
		} else if (isRevival) {
			return;
		}
		
		if(!isDead) {
			if(currentTime > timeSoundIdle) {
				timeSoundIdle = currentTime + 10;
				SoundManager.PlayOneShot("DragonBattle", "Idle");
			}
			
			// Out of combat, the dragon regenerates 1% of maxHealth per second; maxHealth 500
			// gives 5 per second.
			if(currentTime > lastTimeDamage && !isCorrectFoundEnemy && !isCorrectFoundResource && !isCorrectFoundAttackedTarget && currenthealth < maxHealth*0.99f)
			{
				// Out-of-combat regeneration goes through Damage with a negative value, which
				// restores health without hit particles or a stun.
				Damage(-0.01f * maxHealth * Time.smoothDeltaTime, TypeImpactInBattle.none);
			}
			
			
			switch(myType) 
			{
				case typeDragon.Hunter:
			
					SkillsControlHunter(currentTime);
					break;
				
				case typeDragon.Boulder:

					SkillsControlBoulder(currentTime);
					break;
				
				case typeDragon.Lightning:

					SkillsControlLightning(currentTime);
					break;
			}
		}
		
		// Turns the model toward the point (with a 90° yaw offset) until within 5°, then moves
		// horizontally. Returning early keeps the dragon from attacking while it moves.
		if(targetPoint != null)
		{
			direct = targetPoint.position - currentPos;
			if(rotate && direct != Vector3.zero) {
				Quaternion erot = (Quaternion.LookRotation(direct, Vector3.up) * Quaternion.Euler(0, 90, 0));
				modelrotate.rotation = Quaternion.Slerp(modelrotate.rotation, erot, 5 * Time.smoothDeltaTime);
				if(Quaternion.Angle(modelrotate.rotation, erot) < 5)rotate = false;
			}
			
			direct.y = 0;
			if(direct.sqrMagnitude > nearTotarget) {
				cachedTrans.Translate(direct.normalized * Time.smoothDeltaTime * speedMoved, Space.World);
			} else { 

				//проверяем смерть
				if(isDead && !isRevival && !returnStartPoint)
				{
					isRevival = true;startTimeRevival = currentTime + timeRevival;
					//сделать кнопку неактивной на время возрождения timeRevival
					infoBattle.ButtonStartCouldDown(2, timeRevival, true);
				} else if(returnStartPoint) { 
					isDead = false; returnStartPoint = false;
					infoBattle.isBlockedIconSkill = false;
				}
				//Переход в режим заселенности
				if(toFlyTurret) {isSitTurret = true; toFlyTurret = false;}
				targetPoint = null;
			}
			return;
		}
		
		//атака на лету не работает если умер проигрывается анимация смерти
		if(isDead) {
			return;
		}
		
		// Turns the model toward the current target, capping its z tilt at 45°. Without a target
		// the tilt relaxes toward 0 at 3.5 per second.
		if(currentTarget != null)
		{
			relativePos = currentTarget.position - currentPos;
			if(relativePos != Vector3.zero) {
				Quaternion erot = (Quaternion.LookRotation(relativePos, Vector3.up) * Quaternion.Euler(0, 90, 0));
				if(Quaternion.Angle(modelrotate.rotation, erot) > 5) {
					modelrotate.rotation = Quaternion.Slerp(modelrotate.rotation, erot, 3.5f * Time.smoothDeltaTime);
					relativePos = modelrotate.localEulerAngles;
					if(relativePos.z > 45) {
						relativePos.z = 45; 
						modelrotate.localEulerAngles = relativePos;
					}
				}
			}
		} else { 
			if(modelrotate.localEulerAngles.z > 0.1f) {
				relativePos = modelrotate.localEulerAngles;
				relativePos.z -= Time.smoothDeltaTime * 3.5f;
				if(relativePos.z < 0) {relativePos.z = 0; }
				modelrotate.localEulerAngles = relativePos;
			}
		}

		// Searches every 0.125 s while unlocked, in priority order: enemy, then attackable object,
		// then resource. A still-valid enemy is kept.
		if(!isLookTarget && currentTime > periodTime)
		{

			// Provisionally true, so a still-valid findEnemy skips the search.
			isCorrectFoundEnemy = true;

			if(!correctFoundEnemy) {
				isCorrectFoundEnemy = false;
				findEnemy = Battle.FindEnemyForFiringDragon(currentPos, radiusAttacs, Battle.isPosMainSource, listAttackedEnemy);
				isCorrectFoundEnemy = correctFoundEnemy;
			}

			if(isCorrectFoundEnemy) {
				currentTarget = findEnemy.current;
				isLookTarget = true;
				resourceFindTarget = null;
				isCorrectFoundAttackedTarget = false;
				attackedFindTarget = null;
				isCorrectFoundResource = false;
			} else {
				correctFoundsAttackedTarget();
				if(attackedFindTarget == null) attackedFindTarget = Battle.current.findNearAttackedTarget(currentPos, radiusAttacs);
				if(attackedFindTarget != null) {
					currentTarget = attackedFindTarget.transform;
					isCorrectFoundAttackedTarget = true;
					isLookTarget = true;
				} else {
					if(resourceFindTarget == null) resourceFindTarget = Battle.current.findNearResource(currentPos, radiusAttacs);
					if(resourceFindTarget != null) {
						currentTarget = resourceFindTarget.transform;
						isCorrectFoundResource = true;
						isLookTarget = true;
					}
				}
			}
			
			periodTime = currentTime + 0.125f;
		}

		switch(myType) 
		{
			case typeDragon.Hunter:
				
				if(isLookTarget && currentTime > lastTimeAttack) {
					// Decides at firing time, by the same priority, which target kind the shot
					// goes to; with none, the lock drops.
					int t = correctFoundEnemy ? 0 : correctFoundAttackedTarget ? 2 : correctFoundResourceTarget ? 1 : -1;
					if(t > -1) {
						SoundManager.PlayOneShot("DragonBattle", "HunterAttack");
						timeSoundIdle = currentTime + 10;
						initiateBulletFiring = t;//0 = findenemy /1 = resourcetarget //2 = attacktarget
					} else isLookTarget = false;
				}
			
				break;
			
			case typeDragon.Boulder:
				
				// Starts the Boulder's emission, sound and animation once per lock. Its first
				// melee tick follows 0.15 s later in the pre-step.
				if(isLookTarget && !effectPlayAttack) {
					SoundManager.PlayOneShot("DragonBattle", "BoulderAttack");
					effectPlayAttack = true;
					effectAttack.enableEmission = true;
					irvUpdEfAttack = currentTime + 0.15f;
					anim.Blend(nameAttack);
					timeSoundIdle = currentTime + 10;
				}
				
				break;
			
			case typeDragon.Lightning:
				
				// Each lock fires one chain lightning and pushes the next search back by the
				// attack period, so the search doubles as the cooldown.
				if(isLookTarget) {
					isLookTarget = false;
					anim.Blend(nameAttack);
					periodTime = currentTime + timePeriodAttacs;
					
					SoundManager.PlayOneShot("DragonBattle", "LightningAttack");
					timeSoundIdle = currentTime + 10;
					bulletChainLightning bul = cloneBullet.GetComponent<bulletChainLightning>();
					int level = isLevelSkill(listSkillsDragon.ChainLightning) - 1;
					if(isCorrectFoundEnemy) {
						float val = damage;
						bul.StartInit(val, findEnemy, null, null, level);
						// The enemy takes a separate roll through damageData, while the bullet and
						// the points use val.
						findEnemy.Damage(TypeImpactInBattle.magical, damageData);
						if(findEnemy.isDead) pointsLevelDragon += findEnemy.Award;
						pointsLevelDragon += Mathf.RoundToInt(val * data[currentLevel - 1].kefDamageToPointsLevel);
					} else if(isCorrectFoundAttackedTarget) { // АТАКУЕМЫЙ ОБЪЕКТ
						float val = damage;
						bul.StartInit(val, null, attackedFindTarget, null, level);
						attackedFindTarget.Damage(val);
					} else if(isCorrectFoundResource) { // РЕСУРС
						float val = damage;
						bul.StartInit(val, null, null, resourceFindTarget, level);
						resourceFindTarget.Damage(val);
					} else {
						// With no valid target the spawned bullet is removed at once.
						Destroy(bul.gameObject);
					}
				}
			
				break;
		}
	}

	/// <summary>
	/// Adds points to the active dragon. With isKef, raw damage is converted first: 12.4 × 0.5 =
	/// 6.2, which rounds to 6.
	/// </summary>
	public static void AddPointsLevel(float points, bool isKef)
	{
		if(!current) return;
		if(isKef) { 
			current.pointsLevelDragon += Mathf.RoundToInt(points * current.data[current.currentLevel - 1].kefDamageToPointsLevel);
		} else {
			current.pointsLevelDragon += Mathf.RoundToInt(points);
		}
	}
}
