/*
 * StartInit stores the instance that the static members work through, reads the battle XML into
 * static tables and pushes settings into the dragon, turret and enemy prefabs. ToBattle calls
 * Apply to copy a level's XML entry onto it and then activates the level. OnEnableBattle resets
 * the per-battle state: energy, princess health, counters, cool-downs and consumable counts. The
 * HUD buttons (InputDownSelectTurret, SkillSet, ConsumableSet) all pass through Ready, which reads
 * the ready and allowed arrays that ButtonStartCouldDown and OnEnableBattle fill, and Update draws
 * the cool-downs from the same arrays. ExitBattle starts Finish, which returns to the world and
 * fills the result window from the used counts.
 */
using System.Collections;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using UnityEngine;
using S = infoActiveObjectsSettings;

/// <summary>
/// Battle data on the DataControl prefab: the settings read from Resources/XML, the prefab tables,
/// and the running battle's energy, princess, waves, skills, consumables and HUD, served through
/// static members. Consumables are indexed 0 elemental, 1 fireball, 2 health, 3 energy, 4 soul
/// shots: button Bt_13+i, cool-down slot 4+i, element ElementalScroll+i.
/// </summary>
public class infoBattle : MonoBehaviour
{
	/// <summary>
	/// The HUD gadgets; the names are the values written in the battle settings XML.
	/// </summary>
	public enum listActiveElements { None = -1, Lookout, ArcanePillar, Cannon, Skill1, Skill2, ElementalScroll, FireballScroll, HealthPotion, EnergyPotion, SoulShots }

	/// <summary>
	/// Tooltip text entry that GetInfoToolTip matches by type and id; the param fields default to
	/// -1, the same value that is passed when no Tip matches.
	/// </summary>
	[System.Serializable]
	public class Tip
	{
		public mTooltip.typeMain type;
		public string id;
		public int title, description, param1 = -1, param2 = -1, param3 = -1;
	}

	/// <summary>
	/// StartInit sets this field, so any static member that reads use, or a table it loads, throws
	/// a null reference if it is called before StartInit.
	/// </summary>
	static infoBattle use;

	[SerializeField] Battle[] battles;           // by battle index - 1
	[SerializeField] GameObject[] prefabs;       // besides the callers': 0 fireball marker, 1 vortex marker, 2 rock, 6 frost mine, 41 decay, 43 firework, 46 hunter minion, 47 elemental, 50 number pop-up
	[SerializeField] UnitEnemy[] enemies;        // by Monsters
	[SerializeField] GameObject[] dragons;       // by mTeleport.selectDragonIndex
	[SerializeField] Firefly fireFly;
	[SerializeField] Turret[] turrets;           // by Turret.listTurret
	[SerializeField] GameObject[] details;       // turret models by Turret.listSubTypeTurret
	[SerializeField] Vector3[] cameraAfterWin = new Vector3[12];
	// The result window is the game GUI's window in sWin's slots 3 (win) and 4 (its losing part).
	mFinishBattle finishWindow { get { return sWin.use.GetComponentsInChildren<mFinishBattle>(true)[0]; } }
	[SerializeField] Tip[] tips;
	[SerializeField] pLabelNumber[] numbers;     // 0 energy, 1 princess, 2 waves run, 3 time, 4 dragon level, 5-9 consumables
	[SerializeField] pFilledS[] coolDowns;       // slots: 1 and 2 dragon skills, 4-8 consumables
	[SerializeField] pFilledS[] skillFills;      // passive dragon skills
	[SerializeField] pFilledS[] dragonBars;      // 0 health, 1 next level
	[SerializeField] pLabelNumber[] radialCosts; // 0 sell, 1-2 upgrades, 3-5 skills
	[SerializeField] GameObject[] panels;        // 0 buy turret, 1 consumables, 2 dragon skills
	[SerializeField] GameObject[] elements;      // by listActiveElements
	/// <summary>
	/// Indexed by the value given to playEffectEmit; PlayEffectSkillDragonGUI also plays element 1.
	/// </summary>
	[SerializeField] ParticleSystem[] effectsGUI;

	/// <summary>
	/// StartInit fills these from the XML files; being static, they are shared and stay in place
	/// from one battle to the next.
	/// </summary>
	public static S.skillInfo skillsDragon;
	public static S.settingsSkillsTurrets skillsTurret;
	public static S.consumablesInfo consumables;
	static S.settingsSkillsMonsters skillsMonsters;
	static S.Turret[] turretSettings;
	static S.Monstr[] monsterSettings;
	static S.UnitTurret[] unitSettings;
	static Battle.infoSettings[] battleSettings;

	/// <summary>
	/// Reads Resources/XML/name as a TextAsset and deserializes its bytes as T; if the asset is
	/// missing, the as-cast gives null and reading .bytes throws.
	/// </summary>
	static T Load<T>(string name)
	{
		return (T)new XmlSerializer(typeof(T)).Deserialize(new MemoryStream((Resources.Load("XML/" + name) as TextAsset).bytes));
	}

	/// <summary>
	/// A linear search that returns the first element whose name matches exactly, or default(T),
	/// which is null for reference types, when none does.
	/// </summary>
	static T Named<T>(T[] list, System.Func<T, string> name, string n)
	{
		foreach (T x in list) if (name(x) == n) return x;
		return default(T);
	}

	/// <summary>
	/// Turrets and enemies are matched by array position cast to their enum, so turrets[i] must be
	/// the prefab of Turret.listTurret value i and enemies[i] that of Monsters value i; each dragon
	/// prefab needs a battleDragon whose myType name appears in the dragon list.
	/// </summary>
	public void StartInit()
	{
		use = this;
		turretSettings = Load<S.ListTurrets>("BattleTurrets").settings;
		monsterSettings = Load<S.ListMonsters>("BattleMonsters").settings;
		unitSettings = Load<S.ListDefenseUnits>("BattleUnits").settings;
		consumables = Load<S.ListExpendables>("BattleConsumables").myList;
		skillsTurret = Load<S.settingsSkillsTurrets>("BattleSkillsTurrets");
		skillsMonsters = Load<S.settingsSkillsMonsters>("BattleSkillsMonsters");
		battleSettings = Load<S.ListAllSettingsBattle>("BattleSettings").settings;
		S.SettingsSkillDragons d = Load<S.ListDragons>("BattleDragons").data;
		skillsDragon = d.skillList;
		foreach (GameObject g in dragons)
		{
			battleDragon b = g.GetComponent<battleDragon>();
			b.data = Named(d.list, x => x.name, b.myType.ToString()).settings;
		}
		for (int i = 0; i < turrets.Length; i++) turrets[i].updateSettings = TurretSettings(((Turret.listTurret)i).ToString());
		for (int i = 0; i < enemies.Length; i++) enemies[i].updateSettings = getSettingsTypeMonster(((Monsters)i).ToString());
	}

	/// <summary>
	/// Each fill shows the remaining part of the cool-down: a slot ready at 10 s with a period of 4
	/// shows 0.5 at Time.time 8, and 0 once ready. A slot that was never started keeps ready at 0,
	/// so its zero period is never divided by.
	/// </summary>
	void Update()
	{
		for (int i = 0; i < coolDowns.Length; i++)
			coolDowns[i].fillAmount = ready[i] > Time.time ? (ready[i] - Time.time) / period[i] : 0f;
	}

	#region Settings
	/// <summary>
	/// These getters read parts of the monster skills table and throw before StartInit has loaded
	/// it.
	/// </summary>
	public static S.smGrowth growth { get { return skillsMonsters.generatorGrowth; } }
	public static S.smAura auraEffect { get { return skillsMonsters.auraMinion; } }
	public static S.smShield shieldEffect { get { return skillsMonsters.shieldTortoise; } }
	public static S.smJarHealth jarHealth { get { return skillsMonsters.jarVine; } }
	public static S.smLeaveSplashBomb splashBomb { get { return skillsMonsters.bombAcidCrab; } }
	public static S.smTurretSwitchOff switchoffTurret { get { return skillsMonsters.turretSwitchOffEWizard; } }
	public static S.smTeleporting teleporting { get { return skillsMonsters.teleportingEGenius; } }
	public static S.smLeaveCrystals leaveCrystal { get { return skillsMonsters.crystalsEGenius; } }
	public static S.smEggs leaveEggs { get { return skillsMonsters.summonerEggs; } }

	/// <summary>
	/// The blood lusts that the death of this monster sets off; the others are null.
	/// </summary>
	public static S.smBloodLust[] bloodLustInfo(Monsters type)
	{
		// Always two elements, high first and normal second; each holds its setting only when type
		// is one of that setting's two initiators.
		return new S.smBloodLust[] { BloodLust(skillsMonsters.highBloodLust, type), BloodLust(skillsMonsters.normalBloodLust, type) };
	}

	static S.smBloodLust BloodLust(S.smBloodLust b, Monsters type)
	{
		return b.firstInitiatorMonster == type || b.secondInitiatorMonster == type ? b : null;
	}

	/// <summary>
	/// Four monsters have a setting of their own; every other type, None included, falls back to
	/// the spider setting.
	/// </summary>
	public static S.smLeaveMonsters leaveMonstersInfo(Monsters type)
	{
		switch (type)
		{
			case Monsters.AntiMage: return skillsMonsters.leaveMonstersAntiMage;
			case Monsters.EvilWizard: return skillsMonsters.leaveMonstersEWizard;
			case Monsters.PoisonSpider: return skillsMonsters.leaveMonstersPoisonSpider;
			case Monsters.EvilGenius: return skillsMonsters.leaveMonstersEGenius;
		}
		return skillsMonsters.leaveMonstersSpider;
	}

	public static S.Monstr getSettingsTypeMonster(string name) { return Named(monsterSettings, x => x.name, name); }

	public static S.UnitTurret settingsUpdateUnitTurret(TurretUnit.listType type) { return new S.UnitTurret(Named(unitSettings, x => x.name, type.ToString())); }

	static S.Turret TurretSettings(string name) { return Named(turretSettings, x => x.name, name); }

	/// <summary>
	/// Looks up the setting by the enum's name; for example, Turret.listTurret.ArcanePillar reads
	/// the entry named "ArcanePillar". Settings without a match come back null from Named.
	/// </summary>
	public static int CostTurret(Turret.listTurret type) { return TurretSettings(type.ToString()).cost; }

	/// <summary>
	/// Radius of the selected tower's next subtype on branch index, or 0 when there is none;
	/// Turret.selected must be set.
	/// </summary>
	public static float RadiusUpgradeTurret(int index)
	{
		Turret.listSubTypeTurret s = NextSubtype(Turret.selected.subtype, index);
		return s == Turret.listSubTypeTurret.None ? 0f : TurretSettings(s.ToString()).radiusAttacs;
	}

	/// <summary>
	/// Each tower line has six subtypes: base, super, two branches and the top of each branch.
	/// Side 0 or 1 picks the branch.
	/// </summary>
	static Turret.listSubTypeTurret NextSubtype(Turret.listSubTypeTurret s, int side)
	{
		// The position within a block of six: 0 base, 1 super, 2 and 3 the branches, 4 and 5 their
		// tops (branch 2 leads to 4, branch 3 to 5).
		int r = (int)s % 6;
		// Super goes to branch 2+side; base and the branches advance only with side 0; tops,
		// negative values and any other side give -1. For example, subtype 7 (r 1) with side 1
		// gives 7-1+3 = 9, and subtype 10 (r 4) gives None.
		int n = r == 1 ? 2 + side : side > 0 || r < 0 || r > 3 ? -1 : r == 0 ? 1 : r + 2;
		return n < 0 ? Turret.listSubTypeTurret.None : (Turret.listSubTypeTurret)((int)s - r + n);
	}

	/// <summary>
	/// Indexed by SkillId, whose ids run from 1 to 18, so element 0 is never read. Each name must
	/// match a field of levelSkillTurret and a settingsSkillsTurrets field of type "st"+name,
	/// because SkillCost reads both through reflection.
	/// </summary>
	static readonly string[] skillNames = { "", "IceThomsWave", "Glazier", "ZeroCold", "Poison", "SleepyHollow", "Trapper", "WarCry", "SixthSense", "Slam", "Vengeance", "AdvancedReciept", "MechanizedAttack", "TacticalCharge", "Barrage", "HalfLife", "Immolate", "Catapult", "Schrapnel" };

	/// <summary>
	/// The Turret.upgradeSkill id of a skill slot: a branch opens its first skill, its top all three.
	/// </summary>
	static int SkillId(Turret.listSubTypeTurret s, int slot)
	{
		int r = (int)s % 6;
		// Base and super have no skills, a branch only slot 0, and a top all three; a branch and
		// its top share a table entry through r%2. For example, subtype 10: 10/6*2 + 4%2 = 2, so
		// the ids are 7, 8 and 9, which are WarCry, SixthSense and Slam.
		return r < 2 || r < 4 && slot > 0 ? -1 : new int[] { 1, 4, 7, 10, 16, 13 }[(int)s / 6 * 2 + r % 2] + slot;
	}

	/// <summary>
	/// The tower's current level in the skill, plus one, picks the entry from that skill's cost
	/// array, so a stored level of 0 reads c[1]; -1 means there is no skill in the slot or no next
	/// level.
	/// </summary>
	static int SkillCost(Turret t, int slot)
	{
		int id = SkillId(t.subtype, slot);
		if (id < 0) return -1;
		string n = skillNames[id];
		int level = (int)typeof(S.levelSkillTurret).GetField(n).GetValue(t.levelSkill) + 1;
		foreach (FieldInfo f in typeof(S.settingsSkillsTurrets).GetFields())
			if (f.FieldType.Name == "st" + n)
			{
				int[] c = (int[])f.FieldType.GetField("cost").GetValue(f.GetValue(skillsTurret));
				return level < c.Length ? c[level] : -1;
			}
		return -1;
	}

	/// <summary>
	/// Returns -1 when there is no next subtype or the current battle lists it as not allowed; a
	/// subtype missing from allowedUpgradeTurret counts as allowed. Battle.current must be set.
	/// </summary>
	static int UpgradeCost(Turret.listSubTypeTurret s, int side)
	{
		s = NextSubtype(s, side);
		if (s == Turret.listSubTypeTurret.None) return -1;
		foreach (AllowUpgradeTurret a in Battle.current.allowedUpgradeTurret)
			if (a.type == s && !a.allowed) return -1;
		return TurretSettings(s.ToString()).cost;
	}

	/// <summary>
	/// Name of the next subtype, used as the tooltip id; it reads "None" when there is no next
	/// subtype.
	/// </summary>
	public static string IdOnHoverTurretButton(int index) { return NextSubtype(Turret.selected.subtype, index).ToString(); }

	public static string IdOnHoverSkillTurretButton(int index)
	{
		int id = SkillId(Turret.selected.subtype, index);
		return id < 0 ? string.Empty : skillNames[id];
	}

	/// <summary>
	/// The stat strings come from the turret or unit settings with that id for those two types and
	/// stay empty otherwise; the text ids come from the first matching Tip, or are -1 each.
	/// </summary>
	public static mTooltip.InfoWriteIn GetInfoToolTip(mTooltip.typeMain type, string id)
	{
		string v1 = string.Empty, v2 = string.Empty, v3 = string.Empty;
		S.Turret t = type == mTooltip.typeMain.Turret ? TurretSettings(id) : null;
		if (t != null) { v1 = t.minDamage + "-" + t.maxDamage; v2 = t.radiusAttacs.ToString(); v3 = t.timePeriodAttacs.ToString(); }
		S.UnitTurret u = type == mTooltip.typeMain.TurretUnit ? Named(unitSettings, x => x.name, id) : null;
		if (u != null) { v1 = u.minDamage + "-" + u.maxDamage; v2 = u.Health.ToString(); v3 = u.protectphysic.ToString(); }
		foreach (Tip p in use.tips)
			if (p.type == type && p.id == id) return new mTooltip.InfoWriteIn(p.title, p.description, p.param1, v1, p.param2, v2, p.param3, v3);
		return new mTooltip.InfoWriteIn(-1, -1, -1, v1, -1, v2, -1, v3);
	}
	#endregion

	#region Prefabs
	/// <summary>
	/// A raw index into prefabs; callers pass their own numbers as well, such as 40 and
	/// indexEffectDead in ActiveBattleObject.Dead.
	/// </summary>
	public static GameObject prefab(int index) { return use.prefabs[index]; }
	public static UnitEnemy instantEnemy(int typeMonster) { return use.enemies[typeMonster]; }
	public static GameObject prefabDragon(int index) { return use.dragons[index]; }
	public static Firefly prefabFireFly { get { return use.fireFly; } }
	public static DragCamera mycamdrag { get { return DragCamera.use; } }
	public static Vector3[] posCameraAfterWinBattle { get { return use.cameraAfterWin; } }
	#endregion

	#region Battle
	/// <summary>
	/// The world camera position is saved on entering a battle from the world and put back on
	/// leaving to it.
	/// </summary>
	static Vector3 worldCamera;
	/// <summary>
	/// The resource kind behind each consumable index 0-4; OnEnableBattle reads the player's stock
	/// in this order.
	/// </summary>
	static readonly GameResources[] stock = { GameResources.Apples, GameResources.FireballScroll, GameResources.HealingSalve, GameResources.EnergyPoition, GameResources.Ammunition };
	/// <summary>
	/// count holds what is left of each consumable in this battle and used how many were spent;
	/// Finish hands the used counts to the result window.
	/// </summary>
	static int[] count = new int[5], used = new int[5];
	/// <summary>
	/// For each HUD slot: the Time.time at which it can be used again, and the length of its last
	/// cool-down, which Update divides by.
	/// </summary>
	static float[] ready = new float[9], period = new float[9];
	/// <summary>
	/// One flag per listActiveElements value (ten of them), read by Ready; OnEnableBattle sets them
	/// all true, then applies the battle's own list.
	/// </summary>
	static bool[] allowed = new bool[10];
	static int _energy, maxHealth, _damageFTE, runWaves, kills;
	static bool pause, boost, blockedSkills, soulShots;
	public const float kefBonusRunWaveMain = 5f, kefBonusRunWaveCave = 5f;
	public static int balanceAllWavesBattle;
	public static bool breakCoroutine;

	/// <summary>
	/// -1 leaves the battle for the world; from 1 on enters that battle level, leaving a running one.
	/// </summary>
	public static void ToBattle(int indexBattle)
	{
		// The camera is saved only when coming from the world, so a move from one battle into
		// another (as Restart makes) keeps the first saved position for the final return.
		bool from = Battle.current != null, to = indexBattle > 0;
		if (from) Battle.current.gameObject.SetActiveRecursively(false);
		else if (to) worldCamera = msCamera.transfromWorld.position;
		Battle.Starting = to;
		sWin.ToCombat = to;
		if (!to)
		{
			// Leaving when no battle is running changes only the flags.
			if (from) msCamera.transfromWorld.position = worldCamera;
			return;
		}
		// Battle 1 is battles[0]. Apply runs before the level is activated, so the settings are in
		// place by the time its objects are enabled.
		Battle level = use.battles[indexBattle - 1];
		Apply(level);
		msCamera.transfromWorld.position = level.positionCamera;
		msCamera.world.enabled = true;
		DragCamera.Stopped = true;
		sWin.Stopped = false;
		level.gameObject.SetActiveRecursively(true);
	}

	/// <summary>
	/// Treats a null array from the XML as empty, so the loops need no null checks.
	/// </summary>
	static T[] Or<T>(T[] a) { return a ?? new T[0]; }

	/// <summary>
	/// Every entry named like the battle is applied, in file order, with later entries overwriting
	/// earlier ones. An entry with namechild sets only the waves of the EnemiesCave child of that
	/// name (inactive ones included); one without sets the battle's own values.
	/// </summary>
	static void Apply(Battle b)
	{
		foreach (Battle.infoSettings s in battleSettings)
		{
			if (s.name != b.name) continue;
			if (!string.IsNullOrEmpty(s.namechild))
			{
				foreach (EnemiesCave c in b.GetComponentsInChildren<EnemiesCave>(true))
					if (c.name == s.namechild) c.setWaveInfo = s.Waves;
				continue;
			}
			b.setWaveInfo = s.Waves;
			b.startCountEnergy = s.startEnergy;
			b._maxHealthFTE = s.startHealthPrincess;
			b.isShowActiveSkillDragon = s.enabledPanelActiveSkill;
			b.isShowPanelSelectTurret = s.enabledPanelSelectTurret;
			b.isShowPanelConsumables = s.enabledPanelConsumables;
			b.finishAwardBonus = s.finishAwardBonus;
			b.allowedUpgradeTurret = Or(s.allowedUpgradeTurret);
			b.allowedActiveElements = Or(s.allowedActiveElements);
			b.showActiveElements = Or(s.showActiveElements);
			b.bonusconsumables = Or(s.bonusconsumables);
		}
	}

	/// <summary>
	/// ready gets a new array while period keeps its old values; this is harmless, because Update
	/// divides only while ready is in the future.
	/// </summary>
	public static void OnEnableBattle(int startEnergy, int maxHealthFTE, int balanceWaves)
	{
		Battle b = Battle.current;
		SetTime(false, false);
		breakCoroutine = false;
		skillSet = turretSet = onhoverTurretPlacement = blockedSkills = soulShots = false;
		typeConsumables = noConsumable;
		ready = new float[9];
		runWaves = kills = 0;
		maxHealth = maxHealthFTE;
		damageFTE = 0;
		energy = startEnergy;
		balanceAllWavesBattle = balanceWaves;
		for (int i = 0; i < allowed.Length; i++) allowed[i] = true;
		// Casting the element type to an int indexes allowed, so the battle's list can switch off
		// single HUD gadgets.
		foreach (AllowActiveElement a in Or(b.allowedActiveElements)) allowed[(int)a.type] = a.allowed;
		foreach (ShowActiveElement a in Or(b.showActiveElements)) use.elements[(int)a.type].SetActiveRecursively(a.show);
		// Counts start from the player's stock; a bonus whose type has the value 5 lands on
		// count[0], and the value 9 on count[4].
		for (int i = 0; i < 5; i++) { count[i] = Player.CountResource(stock[i]); used[i] = 0; }
		foreach (CountBonusConsumables a in Or(b.bonusconsumables)) count[(int)a.type - 5] += a.countadd;
		// Add with 0 only redraws the five consumable numbers.
		for (int i = 0; i < 5; i++) Add(i, 0);
		use.panels[0].SetActiveRecursively(b.isShowPanelSelectTurret);
		use.panels[1].SetActiveRecursively(b.isShowPanelConsumables);
		use.panels[2].SetActiveRecursively(b.isShowActiveSkillDragon);
	}

	/// <summary>
	/// Ends the running battle at once; with leave the result window follows without the pause.
	/// </summary>
	public static void ExitBattle(bool win, bool leave)
	{
		// Battle.finish prevents a second end. SetTime runs before the coroutine because
		// WaitForSeconds counts scaled time and would never finish under a pause.
		if (Battle.finish) return;
		Battle.exit = true;
		SetTime(false, false);
		Cancel();
		use.StartCoroutine(use.Finish(win, leave ? 0f : 3f));
	}

	/// <summary>
	/// Waits, returns to the world, then fills the result window. On a win the gain is only the
	/// part of level above the stored best, for example level 3 over best 1 gives 2. The used
	/// counts go in the order fireball, elemental, soul shots, health, energy.
	/// </summary>
	IEnumerator Finish(bool win, float delay)
	{
		yield return new WaitForSeconds(delay);
		ToBattle(-1);
		int b = mTeleport.selectBattleIndex, level = mTeleport.selectLevelIndex + 1, best = mFinishBattle.Stars[b - 1];
		string icon = "Battle" + b;
		if (win) finishWindow.updateInfo(level, best, level > best ? level - best : 0, battles[b - 1].finishAwardBonus, icon, used[1], used[0], used[4], used[2], used[3]);
		else finishWindow.StartInit(icon, used[1], used[0], used[4], used[2], used[3]);
	}

	/// <summary>
	/// ToBattle deactivates the running level first and, since a battle is current, keeps the saved
	/// world camera.
	/// </summary>
	public static void Restart()
	{
		Battle.exit = true;
		ToBattle(mTeleport.selectBattleIndex);
	}

	/// <summary>
	/// Pause wins over boost: the time scale is 0 while paused, otherwise 2 with boost or 1
	/// without. Both flags are kept, so unpausing brings back the boosted speed.
	/// </summary>
	static void SetTime(bool p, bool b)
	{
		pause = p;
		boost = b;
		Time.timeScale = p ? 0f : b ? 2f : 1f;
	}

	/// <summary>
	/// Besides time, it also sets the battle GUI's pause state.
	/// </summary>
	public static bool isPause { get { return pause; } set { SetTime(value, boost); sWin.isPauseGUIBattle = value; } }

	/// <summary>
	/// Toggles the boost; while paused, the scale stays at 0 until the pause ends.
	/// </summary>
	public static void Boost2x() { SetTime(pause, !boost); }

	/// <summary>
	/// Never goes below 0, and every change is mirrored to HUD number 0.
	/// </summary>
	public static int energy { get { return _energy; } set { _energy = value < 0 ? 0 : value; use.numbers[0].numberInt = _energy; } }

	public static void Energy(int value) { energy += value; }

	/// <summary>
	/// Also shows the change on pop-up prefab 50 at pos, which is removed after 1.5 s.
	/// </summary>
	public static void Energy(int value, Vector3 pos)
	{
		energy += value;
		pLabelNumber p = (Instantiate(use.prefabs[50], pos, Quaternion.identity) as GameObject).GetComponent<pLabelNumber>();
		p.numberInt = value;
		Destroy(p.gameObject, 1.5f);
	}

	/// <summary>
	/// Redraws HUD number 1 with the remaining health; for example, a maximum of 20 with 5 damage
	/// shows 15.
	/// </summary>
	public static int damageFTE { get { return _damageFTE; } set { _damageFTE = value; use.numbers[1].numberInt = balanceHealthPrincess; } }
	public static int balanceHealthPrincess { get { return maxHealth - _damageFTE; } }
	public static bool isFullHealthPrincess { get { return _damageFTE == 0; } }

	public static void BalanceWavesUpdate(int balance) { balanceAllWavesBattle = balance; }
	/// <summary>
	/// Increments before showing, so the first wave shows 1.
	/// </summary>
	public static void updateCounterRunningWaves() { use.numbers[2].numberInt = ++runWaves; }

	public static void killMonsters() { kills++; }
	public static int countKillMonsters { get { return kills; } }

	/// <summary>
	/// The part of a hit that armour takes away: 10 armour halves it.
	/// </summary>
	public static float kefDamage(float protect) { return protect > 0 ? protect / (protect + 10f) : 0f; }

	/// <summary>
	/// After period seconds, hits the defence units and the dragon within 2 of pos.
	/// </summary>
	public static void DamageAll(Vector3 pos, float damage, float period, TypeImpactInBattle impact) { use.StartCoroutine(use.DamageUnits(pos, damage, period, impact)); }

	/// <summary>
	/// Waits period seconds of scaled time, then hits the units that FindAllTurretUnit returns
	/// within 2, and the dragon if it is alive and strictly closer than 2.
	/// </summary>
	IEnumerator DamageUnits(Vector3 pos, float damage, float period, TypeImpactInBattle impact)
	{
		yield return new WaitForSeconds(period);
		TurretUnit[] units = Battle.FindAllTurretUnit(pos, 2f);
		if (units != null) foreach (TurretUnit u in units) u.Damage(damage, impact);
		if (battleDragon.isLive && Vector3.Distance(battleDragon.pos, pos) < 2f) battleDragon.current.Damage(damage, impact);
	}

	/// <summary>
	/// A random missing artefact: always when sure, else for one kill in fifty.
	/// </summary>
	public static void GetArtefact(Vector3 pos, bool sure)
	{
		mCollections.typeArtefactId a = mCollections.GetRandomArtefact;
		// The artefact is drawn before the chance test, so when none is missing the call returns
		// even with sure; otherwise a roll above 0.02 skips it.
		if (a == mCollections.typeArtefactId.none || !sure && Random.Range(0f, 1f) > 0.02f) return;
		mCollections.GetArtefact(a);
		sWin.enabledGetArtefact(a.ToString(), mCollections.titleArtefact(a));
	}

	public static void AddFirework(int count, Vector3 pos) { use.StartCoroutine(use.Firework(count, pos)); }

	/// <summary>
	/// One firework every 0.3 s, each within one unit of pos on x and z and removed after 3 s; an n
	/// of 0 spawns none.
	/// </summary>
	IEnumerator Firework(int n, Vector3 pos)
	{
		for (int i = 0; i < n; i++)
		{
			Destroy(Instantiate(prefabs[43], pos + new Vector3(Random.Range(-1f, 1f), 0f, Random.Range(-1f, 1f)), Quaternion.identity), 3f);
			yield return new WaitForSeconds(0.3f);
		}
	}

	public static void effectShakeCamera(float force) { use.StartCoroutine(Shake(force)); }

	/// <summary>
	/// The offset shrinks linearly with the remaining time t, from 0.5 down to 0, on x and z only,
	/// and the start position is restored at the end. Time runs on deltaTime, so a pause stalls the
	/// shake.
	/// </summary>
	static IEnumerator Shake(float force)
	{
		Transform c = msCamera.transfromWorld;
		Vector3 p = c.position;
		for (float t = 0.5f; t > 0f; t -= Time.deltaTime)
		{
			c.position = p + new Vector3(Random.Range(-force, force), 0f, Random.Range(-force, force)) * t;
			yield return null;
		}
		c.position = p;
	}

	/// <summary>
	/// Plays the prefab of that name on the target for two seconds.
	/// </summary>
	public static void PlayEffect(string name, Transform target)
	{
		// The first prefab with exactly that name is spawned with its own rotation and parented to
		// target so that it follows it; no match does nothing.
		foreach (GameObject p in use.prefabs)
			if (p.name == name)
			{
				GameObject e = Instantiate(p, target.position, p.transform.rotation) as GameObject;
				e.transform.parent = target;
				Destroy(e, 2f);
				return;
			}
	}
	#endregion

	#region GUI
	/// <summary>
	/// A cast of -1 marks no consumable or no skill chosen.
	/// </summary>
	const listTypeConsumables noConsumable = (listTypeConsumables)(-1);
	const listSkillsDragon noSkill = (listSkillsDragon)(-1);
	/// <summary>
	/// The Q skill of each dragon, indexed by mTeleport.selectDragonIndex; SkillSet drags prefab
	/// 46, 1 or 2 for these, in the same order.
	/// </summary>
	static readonly listSkillsDragon[] castSkills = { listSkillsDragon.SummonHunterMinion, listSkillsDragon.Vortex, listSkillsDragon.RockToss };
	public static bool turretSet, onhoverTurretPlacement, skillSet;
	/// <summary>
	/// Drag sets it 0.25 s ahead in real time, so neither pause nor boost changes it.
	/// </summary>
	public static float timeSetActive;
	public static listTypeConsumables typeConsumables = noConsumable;
	/// <summary>
	/// True while a turret, or a dragged skill or fireball, is being held.
	/// </summary>
	public static bool setActive { get { return skillSet || turretSet; } }
	public static bool statePanelBuyTurret { set { use.panels[0].SetActiveRecursively(value); } }
	public static float timeShow { set { use.numbers[3].number = value; } }
	public static int levelDragon { set { use.numbers[4].numberInt = value; } }
	public static float updateSliderHealthDragon { set { use.dragonBars[0].fillAmount = value; } }
	public static float updateSliderNextLevelDragon { set { use.dragonBars[1].fillAmount = value; } }
	public static int playEffectEmit { set { use.effectsGUI[value].Emit(1); } }
	public static void PlayEffectSkillDragonGUI() { use.effectsGUI[1].Play(true); }
	public static bool isBlockedIconSkill { set { blockedSkills = value; } }
	public static void startFilledSkillsDragon(int index, bool start) { use.skillFills[index].fillAmount = start ? 1f : 0f; }
	public static void statFilledSkillsDragon(int index, float value) { use.skillFills[index].fillAmount = value; }
	public static void resetIconsSkillDragon() { foreach (pFilledS f in use.skillFills) f.fillAmount = 0f; }

	/// <summary>
	/// Drops the chosen turret, skill or consumable; the caller disposes of the dragged object.
	/// </summary>
	public static bool resetSetActiveObject
	{
		// The assigned value is ignored: any assignment clears the selection. The battle's
		// placement points are hidden only when a turret was being set.
		set
		{
			skillSet = false;
			typeConsumables = noConsumable;
			battleDragon.skill = noSkill;
			Battle.draggableSkillTrans = null;
			if (turretSet) Battle.current.showPoints = false;
			turretSet = false;
			mControl.SetCursor = listCursor.Main;
		}
	}

	/// <summary>
	/// Destroys the dragged copy before clearing the selection. Every path that starts a drag first
	/// goes through here, so only one object is dragged at a time.
	/// </summary>
	static void Cancel()
	{
		if (Battle.draggableSkillTrans != null) Destroy(Battle.draggableSkillTrans.gameObject);
		resetSetActiveObject = true;
	}

	static void Drag(GameObject p)
	{
		Battle.draggableSkillTrans = (Instantiate(p) as GameObject).transform;
		Battle.OffsetDraggableUpdate();
		timeSetActive = Time.realtimeSinceStartup + 0.25f;
		mControl.SetCursor = listCursor.Cast;
	}

	/// <summary>
	/// Slot and element are separate indices; for example, the fireball checks cool-down slot 5 and
	/// element 6.
	/// </summary>
	static bool Ready(int slot, int element) { return Battle.isPlay && Time.time >= ready[slot] && allowed[element]; }

	/// <summary>
	/// Cool-down of a HUD slot for time seconds, or the slot's own period; blocked keeps the dragon
	/// skills shut until isBlockedIconSkill is cleared.
	/// </summary>
	public static void ButtonStartCouldDown(int index, float time = 0, bool blocked = false)
	{
		// A time of 0 or less takes the slot's own period; slots with no period (0, 3, 8) get 0,
		// and so no cool-down.
		if (time <= 0f) time = Period(index);
		period[index] = time;
		ready[index] = Time.time + time;
		// Only sets the block; isBlockedIconSkill clears it.
		if (blocked) blockedSkills = true;
	}

	/// <summary>
	/// Dragon slots follow the selected dragon: slot 1 holds the Q skills and slot 2 the W skills;
	/// for example, dragon 1 on slot 2 gives Decay's period.
	/// </summary>
	static float Period(int slot)
	{
		S.skillInfo s = skillsDragon;
		S.consumablesInfo c = consumables;
		int d = mTeleport.selectDragonIndex;
		switch (slot)
		{
			case 1: return new float[] { s.SummonHunterMinion.timePeriod, s.Vortex.timePeriod, s.RockToss.timePeriod }[d];
			case 2: return new float[] { s.FrostMine.timePeriod, s.Decay.timePeriod, s.CallToArms.timePeriod }[d];
			case 4: return c.ElementalScroll.timePeriod;
			case 5: return c.FireballScroll.timePeriod;
			case 6: return c.HealthPotion.timePeriod;
			case 7: return c.EnergyPotion.timePeriod;
		}
		return 0f;
	}

	public static void InputDownSelectTurret(int index)
	{
		Turret.listTurret type = (Turret.listTurret)index;
		// index is both the listTurret value and the element checked, with cool-down slot 0 shared
		// by all towers. Energy is only checked here, not spent.
		if (!Ready(0, index) || energy < CostTurret(type) || Battle.current.countFreePointsTurret < 1) return;
		Cancel();
		Turret.typeInstant = type;
		Drag(use.turrets[index].gameObject);
		// Selected points at the dragged copy, not at a built tower.
		Turret.selected = Battle.draggableSkillTrans.GetComponent<Turret>();
		turretSet = true;
		Battle.current.showPoints = true;
	}

	/// <summary>
	/// Q skills (11, 25, 27 by dragon) are dragged and cast by the battle's click; W skills (12, 26,
	/// 28) act at once where the dragon is.
	/// </summary>
	public static void SkillSet(int index)
	{
		// w is 0 for an odd index (Q) and 1 for an even one (W); for example, index 26 gives w 1,
		// so dragon 1 reads table element 4, which is Decay's cost.
		int w = 1 - index % 2, d = mTeleport.selectDragonIndex;
		S.skillInfo s = skillsDragon;
		int cost = new int[] { s.SummonHunterMinion.Cost, s.Vortex.Cost, s.RockToss.Cost, s.FrostMine.Cost, s.Decay.Cost, s.CallToArms.Cost }[w * 3 + d];
		if (!Ready(1 + w, 3 + w) || blockedSkills || !battleDragon.isLive || energy < cost) return;
		Cancel();
		// The cost is paid on choosing, before a Q skill is cast by the click.
		Energy(-cost);
		if (w == 0)
		{
			// The Q branch starts no cool-down here; only the W branch below calls
			// ButtonStartCouldDown.
			battleDragon.skill = castSkills[d];
			Drag(use.prefabs[new int[] { 46, 1, 2 }[d]]);
			skillSet = true;
			return;
		}
		if (d == 2)
		{
			// Dragon 2 buffs every defence unit within 100 of the dragon; dragon 0 lays the frost
			// mine (prefab 6) and dragon 1 the decay (prefab 41).
			TurretUnit[] units = Battle.FindAllTurretUnit(battleDragon.pos, 100f);
			if (units != null) foreach (TurretUnit u in units) u.HealingPotion(s.CallToArms.duration, s.CallToArms.health, s.CallToArms.armor);
		}
		else if (d == 0) (Instantiate(use.prefabs[6], battleDragon.pos, Quaternion.identity) as GameObject).GetComponent<Bomb>().StartInit();
		else (Instantiate(use.prefabs[41], battleDragon.pos, Quaternion.identity) as GameObject).GetComponent<Decay>().StartInit();
		ButtonStartCouldDown(2);
	}

	/// <summary>
	/// Bt_13 to Bt_17: the fireball is dragged and cast by the battle's click, soul shots toggle,
	/// the others act at once.
	/// </summary>
	public static void ConsumableSet(int index)
	{
		// Buttons 13-17 map to consumables 0-4, cool-down slots 4-8 and elements 5-9.
		int c = index - 13;
		if (!Ready(4 + c, 5 + c) || count[c] < 1) return;
		// Soul shots only toggle: there is no Cancel, no cool-down and no spending here;
		// canAccessSoulShots spends them.
		if (c == 4) { soulShots = !soulShots; return; }
		Cancel();
		S.consumablesInfo s = consumables;
		// The elemental spawns at Battle.isPosMainSource with its scroll's lifetime.
		if (c == 0) (Instantiate(use.prefabs[47], Battle.isPosMainSource, Quaternion.identity) as GameObject).GetComponent<TurretUnit>().StartInit(s.ElementalScroll.timeLife);
		else if (c == 1)
		{
			// The fireball is neither spent nor cooled down here; ValueConsumable spends it after
			// the cast.
			typeConsumables = listTypeConsumables.FireballScroll;
			skillSet = true;
			Drag(use.prefabs[0]);
			return;
		}
		else if (c == 2) battleDragon.current.HealingPotion(s.HealthPotion.time, s.HealthPotion.health, 0f);
		else use.StartCoroutine(use.EnergyPotion(s.EnergyPotion));
		// Only the three consumables that act at once reach this point: one is spent and its
		// cool-down starts.
		Use(c);
		ButtonStartCouldDown(4 + c);
	}

	/// <summary>
	/// Presses the energy potion button (16), with all of its checks.
	/// </summary>
	public static void ReturnEnergyPotion() { ConsumableSet(16); }

	IEnumerator EnergyPotion(S.expendableEnergyPotion p)
	{
		// Gives Energy/time each second, rounded, for as long as the battle plays; for example, 50
		// over 5 s gives 10 five times, while 10 over 3 gives 3 three times, 9 in all.
		for (float t = 0f; t < p.time && Battle.isPlay; t++)
		{
			Energy(Mathf.RoundToInt(p.Energy / p.time));
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// Spends the fireball scroll that the battle's click has just cast.
	/// </summary>
	public static void ValueConsumable(listTypeConsumables type, bool value)
	{
		if (value && type == listTypeConsumables.FireballScroll) Use(1);
	}

	/// <summary>
	/// Counts the spend for the result window and lowers the number shown.
	/// </summary>
	static void Use(int c)
	{
		used[c]++;
		Add(c, -1);
	}

	/// <summary>
	/// HUD numbers 5-9 mirror count[0..4]; the callers check count before spending.
	/// </summary>
	static void Add(int c, int n)
	{
		count[c] += n;
		use.numbers[5 + c].numberInt = count[c];
	}

	/// <summary>
	/// The index is offset by 4, so 4 adds to the elemental (0) and 8 to soul shots (4).
	/// </summary>
	public static void AddCountConsumable(int index, int count) { Add(index - 4, count); }

	/// <summary>
	/// While soul shots are on, each shot that asks spends one.
	/// </summary>
	public static bool canAccessSoulShots
	{
		// A getter with a side effect: each read that returns true spends one shot, so it should
		// be read once per shot.
		get
		{
			if (!soulShots || count[4] < 1) return false;
			Use(4);
			return true;
		}
	}

	/// <summary>
	/// Fills the radial menu: the sell price, both upgrade costs and three skill costs, where -1
	/// marks an entry that is not available. The skill costs come from Turret.selected, so it must
	/// be set.
	/// </summary>
	public static void initPanelTurret(int cost, int sell, Turret.listTurret type, Turret.listSubTypeTurret subtype)
	{
		pLabelNumber[] l = use.radialCosts;
		l[0].numberInt = sell;
		for (int i = 0; i < 2; i++) l[1 + i].numberInt = UpgradeCost(subtype, i);
		for (int i = 0; i < 3; i++) l[3 + i].numberInt = SkillCost(Turret.selected, i);
	}

	/// <summary>
	/// Side: the tower's next subtype on branch index; otherwise the skill in slot index.
	/// </summary>
	public static bool TurretUpgrade(Turret turret, int index, bool side)
	{
		// Returns false without charging when the entry is not available (-1) or energy is short.
		int cost = side ? UpgradeCost(turret.subtype, index) : SkillCost(turret, index);
		if (cost < 0 || energy < cost) return false;
		Energy(-cost);
		if (!side)
		{
			int id = SkillId(turret.subtype, index);
			// An ArcanePillar's skills go to its unit.
			if (turret.type == Turret.listTurret.ArcanePillar) turret.upgradeSkillTurretUnit(id);
			else turret.upgradeSkill(id);
			return true;
		}
		// Subtype, level and settings change before the model is swapped for details[new subtype].
		Turret.listSubTypeTurret s = NextSubtype(turret.subtype, index);
		turret.subtype = s;
		turret.currentLevel++;
		turret.updateSettings = TurretSettings(s.ToString());
		turret.ReplaceDetailTurret((Instantiate(use.details[(int)s]) as GameObject).transform);
		return true;
	}
	#endregion
}
