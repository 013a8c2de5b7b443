/*
 * Runs one battle scene as a Unity component: it holds the XML-mapped wave data, spawns monsters
 * wave by wave, and answers target queries for turrets, units, the dragon and skills. OnEnable
 * registers the component in the static `current`, resets resources, turrets and placement points,
 * and starts the InstMonstres coroutine. InstMonstres counts down each wave and hands it to
 * startRunWave, which spawns the monsters. Live monsters, turret units and turrets sit in the
 * static arrays monstr, mans and turrets. The many static Find and Nearness methods scan these
 * arrays. Update handles skill casting, drag previews and hotkeys, and OnDisable destroys every
 * object registered through addRemove.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Battle : MonoBehaviour
{
	/// <summary>
	/// One wave. `list` holds the monster types to spawn in order, and `delay` is the length of the
	/// countdown before the wave starts by itself. `timebetweeninstant` is the gap between two
	/// spawns, and `timeblockednextwave` is how long the loop waits before showing the next-wave
	/// indicator. Start and EndTime are runtime state and are excluded from XML.
	/// </summary>
	[System.Serializable]
	public class infoWaveEnemy
	{
		[XmlArray("Список_монстров")]
		public Monsters[] list;

		[XmlAttribute("Задержка_перед_стартом_волны")]
		public float delay = 10.0f;

		[XmlIgnore]
		public bool Start;

		[HideInInspector, XmlIgnore]
		public float EndTime;

		[XmlAttribute("Время_между_инстантами_монстров")]
		public float timebetweeninstant = 2.0f;

		[XmlAttribute("Задержка_перед_индикатором_следующей_волны")]
		public float timeblockednextwave = 2.0f;

		/// <summary>
		/// Any assignment clears the runtime state; the assigned value is ignored.
		/// ResetWaveInfoStarting uses this on every wave before a new cycle, so the loop's check on
		/// `Start` treats the waves as not yet run.
		/// </summary>
		public bool reset
		{
			set
			{
				Start = false;
				EndTime = 0f;
			}
		}
	}

	/// <summary>
	/// The whole wave set for the main spawn. It is either deserialized by LoadInfFromXML or
	/// assigned through setWaveInfo. When `repeat` is true, InstMonstres starts again from the
	/// first wave after the last one instead of ending.
	/// </summary>
	[System.Serializable]
	public class infoInstantEnemy
	{
		[XmlAttribute("Номер_волны")]
		public int number;

		[XmlArray("Описание_волн")]
		public infoWaveEnemy[] listwave;

		[XmlAttribute("Циклично_запускать_волны")]
		public bool repeat;
	}
		
	/// <summary>
	/// Per-battle settings in XML form. Its field initializers give the defaults used when an
	/// attribute is missing from the XML: 1000 start energy, 100 princess health, camera size 6,
	/// and all three panels enabled.
	/// </summary>
	[System.Serializable]
	public class infoSettings
	{
		[XmlAttribute("Имя_связанного_объекта")]
		public string name;

		[XmlAttribute("Имя_подъобъекта")]
		public string namechild;

		[XmlElement("Список_волн")]
		public infoInstantEnemy Waves;

		[XmlArray("Настройка_улучшений_турелек")]
		public AllowUpgradeTurret[] allowedUpgradeTurret;

		[XmlArray("Настройка_разрешения_активных_элементов")]
		public AllowActiveElement[] allowedActiveElements;

		[XmlArray("Настройка_показа_активных_элементов")]
		public ShowActiveElement[] showActiveElements;

		[XmlArray("Бонус_расходных_материалов")]
		public CountBonusConsumables[] bonusconsumables;

		[XmlArray("Награда_за_успешное_прохождение")]
		public mInfoResource[] finishAwardBonus = new mInfoResource[] { new mInfoResource(GameResources.Money, 100) };

		[XmlAttribute("Стартовое_количество_энергии")]
		public int startEnergy = 1000;

		[XmlAttribute("Количество_хелсов_у_принцессы")]
		public int startHealthPrincess = 100;

		[XmlAttribute("Size_camera_при_заходе_в_боевку")]
		public float sizeCamera = 6.0f;

		[XmlAttribute("Активация_панели_активных_скилов")]
		public bool enabledPanelActiveSkill = true;

		[XmlAttribute("Активация_панели_выбора_турели")]
		public bool enabledPanelSelectTurret = true;

		[XmlAttribute("Активация_панели_расходников")]
		public bool enabledPanelConsumables = true;

	}

	/// <summary>
	/// A collectible point in the battle. Collect hides it and asks the battle to bring it back
	/// after a random 180 to 300 seconds. `near` picks the pickup threshold in
	/// NearnessForResources: a squared distance of 0.5 when true, 10 when false. `trans` must be
	/// assigned, because both `pos` and `reset` dereference it.
	/// </summary>
	[System.Serializable]
	public class infoResourcesBattle
	{
		public Transform trans;
		public bool collect;
		public bool waiting;
		public int index = -1;
		public bool near = true;

		public Vector3 pos
		{
			get
			{
				return trans.position;
			}
		}

		/// <summary>
		/// Only a collected point is reactivated, so an uncollected one keeps its current active
		/// state. Both flags are cleared whatever value is assigned.
		/// </summary>
		public bool reset
		{
			set
			{
				if(collect)
					trans.gameObject.SetActiveRecursively(true);
				collect = false;
				waiting = false;
			}
		}

		/// <summary>
		/// The object is hidden before the restart is requested. RestartEnergy schedules nothing
		/// when the battle has finished or is not playing, so a point collected then stays hidden
		/// until ResetResources runs at the next OnEnable.
		/// </summary>
		public void Collect()
		{
			collect = true;
			trans.gameObject.SetActiveRecursively(false);
			Battle.RestartEnergy(this, UnityEngine.Random.Range(180.0f, 300.0f));
		}
	}

	#region stringInspector

	/// <summary>
	/// Controls the help panels chosen in OnEnable, the scripted rock event in eventConrol, the
	/// help ids in startRunWave and every MapRoutes lookup. SetUpdateData overwrites it when the
	/// object's name matches a Location member.
	/// </summary>
	[SerializeField]
	private MapRoutes.Location currentLocation = MapRoutes.Location.Battle0;

	[SerializeField]
	private MotionMap mapMotion;

	public bool updatePosMapMotion;

	public bool isShowPanelSelectTurret = true;

	public bool isShowPanelConsumables = true;

	public bool isShowActiveSkillDragon = true;

	public mInfoResource[] finishAwardBonus;

	[SerializeField] private ParticleSystem hitEffectPrincess;

	[SerializeField] private Renderer[] VisiblePath;

	public GameObject finishEffectDestroy;

	[SerializeField]
	private Transform pointInstantDragon;

	/// <summary>
	/// When true, monsters and the firefly follow pathTargetToStart, which the updatePath setter
	/// fills. Otherwise MapRoutes builds the route from targetIndex and startIndex.
	/// </summary>
	public bool _useCalculatePath = false;
	public int targetIndex = 0;
	[SerializeField]
	private int[] pathTargetToStart = null;
	public Vector3 positionCamera = Vector3.zero;
	public Vector3 intermediatePosCamera = Vector3.zero;
	public int startIndex = 1;
	public int startCountEnergy = 1500;
	public int _maxHealthFTE = 50;
	public float sizeCamera = 5.0f;
	public int LevelMaxWin;
	
	public AllowUpgradeTurret[] allowedUpgradeTurret;
	public AllowActiveElement[] allowedActiveElements;
	public ShowActiveElement[] showActiveElements;

	[SerializeField]
	private mPlayAnim animPrincess;

	[SerializeField]
	private ParticleSystem[] finishEffect;
	/// <summary>
	/// Maximum emission rate for each finish particle system. effectFinishRate scales each entry by
	/// a 0..1 factor and indexes finishEffect by this array's length, so finishEffect needs at
	/// least four entries.
	/// </summary>
	private float[] maxRateFinishEffect = new float[] {1, 3, 10, 45};

	[SerializeField]
	private ParticleSystem effectStartWave;
	
	public infoInstantEnemy wavesenemy;

	[SerializeField]
	private ActiveBattleObject[] attackedFind;
	
	[SerializeField]
	private ResourceBattle[] resourceobject;

	[SerializeField]
	private PointBattleObject[] points;

	[SerializeField]
	private Turret[] startTurret;

	[SerializeField]
	private PointTargetStayDragon[] pointsDragon;
	
	[SerializeField, HideInInspector]
	private infoResourcesBattle[] resourceinfo;

	[SerializeField]
	private pFilledS indicatorStartWave;
	[SerializeField]
	private pSprite iconStartWave;

	[SerializeField]
	private Animation[] animTree;

	public CountBonusConsumables[] bonusconsumables;

	public ResourceBattle[] crystalsEvil;

	[HideInInspector, SerializeField] private Renderer IndicatorTarget;

	[SerializeField]
	private UnitEnemy[] _editMonsters;
	
	#endregion

	#region Private

	/// <summary>
	/// The active battle. OnEnable sets it and OnDisable clears it. The static accessors return
	/// neutral defaults (null, false, 0, Location.None) while it is null.
	/// </summary>
	public static Battle current = null;
	
	/// <summary>
	/// One one-shot flag per scripted event. Slot 0 guards the RockStone event in eventConrol, and
	/// reseteventStatus clears every slot at each battle start.
	/// </summary>
	private static bool[] eventStatus = new bool[1];
	public static bool isPlay = false;
	public static bool Starting = false;

	/// <summary>
	/// Registries shared by every unit. addMan, addTurret and addMonstr grow them one slot at a
	/// time, and ResetResources resets them. A null array means empty, and each query checks for
	/// that before looping.
	/// </summary>
	public static TurretUnit[] mans = null;
	public static UnitEnemy[] monstr = null;
	private static Turret[] turrets = null;
	private static bool enabledTurrets = true;

	/// <summary>
	/// A realtime deadline set 0.1 s ahead by the hotkeys. Update ignores a left-click cast until
	/// it passes, so the click that follows a key press in that window does not fire the skill.
	/// </summary>
	public static float blockedSetTime = 0;
	public static Transform draggableSkillTrans = null;
	private static Vector3 offset = Vector3.zero;
	public static Vector3 isPosMainSource = Vector3.zero;

	/// <summary>
	/// True while startRunWave is spawning, and on Battle1 also while the first wave waits for the
	/// rock event. RunWave returns early while it is set, and the InstMonstres countdown is
	/// skipped.
	/// </summary>
	private bool isRunWave;
	public Transform targetFinishTeleport;

	[SerializeField]
	private EnemiesCave[] myCaveEnemy;

	/// <summary>
	/// The time at which the automatic countdown for the next wave ends. RunWave turns the seconds
	/// left before it into bonus energy when the player starts a wave early.
	/// </summary>
	private float startTimeNextWave;
	private int indexCurrentWave;
	private int lengthWave;
	private bool PlayFinishEffectPrincess;
	
	/// <summary>
	/// Every object passed to addRemove. OnDisable destroys whichever of them still exist, which
	/// ties the dragon, the monsters and the defeat effect to the battle's lifetime.
	/// </summary>
	private static GameObject[] removeObjects = null;

	[HideInInspector]
	public int[] IndexPathInvertTile;

	#endregion

	#region Awake

	/// <summary>
	/// finish and instMonstr are reset before the wave coroutine starts, because startRunWave stops
	/// spawning while instMonstr is false. The coroutine runs up to its first yield at once.
	/// ResetResources then rebuilds the turret registry and clears monstr again before any wave has
	/// spawned.
	/// </summary>
	void OnEnable()
	{ 	
		current = this;

		indexCurrentWave = 0;

		updatePosMapMotion = true;
		MapRoutes.SetMotionMap(currentLocation, mapMotion, updatePosMapMotion);

		mControl.SetCursor = listCursor.Main;
		finish = false;
		// The registry starts empty for this battle, so the dragon added just below is the first
		// entry destroyed in OnDisable.
		removeObjects = new GameObject[0];
		instMonstr = true;
		resetPoints = true;
		enabledTurrets = true;
		StartCoroutine(InstMonstres(0));
		StartCoroutine(PlayAnimTree());
		ResetResources();
		isPosMainSource = animPrincess.transform.position;

		// The dragon prefab is picked by mTeleport.selectDragonIndex. Assigning it to addRemove
		// registers it for destruction when the battle is disabled.
		addRemove = Instantiate(infoBattle.prefabDragon(mTeleport.selectDragonIndex)) as GameObject;
		targetFinishTeleport.parent.gameObject.SetActiveRecursively(true);

		// Reading balanceAllWavesBattle also stores the remaining wave count in infoBattle as a
		// side effect.
		infoBattle.OnEnableBattle(startCountEnergy, maxHealthFTE, balanceAllWavesBattle);

		// This reactivates finishEffect[0] and sets every finish emission rate to zero.
		stateFinishEffect = true;
		// Update publishes the elapsed seconds to infoBattle.timeShow at most once per second. The
		// first update comes one second after the start.
		startTime = Time.time;
		currentTime = startTime + 1.0f;
		// Each of these locations selects its own help id, and most of them also open a level
		// panel. Battle12 sets a story index instead.
		if(currentLocation == MapRoutes.Location.Battle1)
		{
			sWin.enabledHelpId = 0;
			sWin.ActivatedPanel(panelId.emptyBattle_level_2);
		}
		else if(currentLocation == MapRoutes.Location.Battle2)
		{
			sWin.enabledHelpId = 6;
			sWin.ActivatedPanel(panelId.emptyBattle_level_3);
		}
		else if(currentLocation == MapRoutes.Location.Battle3)
		{
			sWin.enabledHelpId = 10;
		}
		else if(currentLocation == MapRoutes.Location.Battle4)
		{
			sWin.enabledHelpId = 11;
			sWin.ActivatedPanel(panelId.emptyBattle_level_5);
		}
		else if(currentLocation == MapRoutes.Location.Battle12)
		{
			sWin.showStory = 12;
		}
		isPlay = true;

		SoundManager.PlayOneShot("GUISoundsBattle", "StartBattle");

		// Every allowed upgrade type is written in turn to mAlmanach.isTurretDiscovered.
		for(int i = 0; i < allowedUpgradeTurret.Length; i++)
			if(allowedUpgradeTurret[i].allowed == true)
				mAlmanach.isTurretDiscovered = allowedUpgradeTurret[i].type;
	}
	
	/// <summary>
	/// Counts main waves only, and gives 0 when no wave data is loaded.
	/// </summary>
	private int countAllWaves
	{
		get
		{
			int counts = wavesenemy != null && wavesenemy.listwave != null ? wavesenemy.listwave.Length : 0;
			return counts;	
		}
	}
	
	/// <summary>
	/// Waves not yet started, clamped at 0. With 5 waves and indexCurrentWave at 2, it returns 3.
	/// </summary>
	private int balanceWaves
	{
		get
		{
			int b = countAllWaves - indexCurrentWave;
			return b > 0 ? b : 0;
		}
	}

	/// <summary>
	/// Main waves plus the waves of every enemy cave found by SetUpdateData.
	/// </summary>
	public int countAllWavesBattle
	{
		get
		{
			int countAll = 0;
			if (myCaveEnemy != null)
				for (int i = 0; i < myCaveEnemy.Length; i++)
					countAll += myCaveEnemy[i].countAllWaves;
			countAll += countAllWaves;
			return countAll;
		}
	}
	
	/// <summary>
	/// Sums the remaining waves of the caves and the main spawn, and stores the total in
	/// infoBattle.balanceAllWavesBattle before returning it. Reading this property therefore
	/// updates infoBattle.
	/// </summary>
	public int balanceAllWavesBattle
	{
		get
		{
			int b = 0;
			if (myCaveEnemy != null)
				for (int i = 0; i < myCaveEnemy.Length; i++)
					b += myCaveEnemy[i].balanceWaves;
			b += balanceWaves;
			infoBattle.balanceAllWavesBattle = b;
			return b;
		}
	}
	
	public static bool isPlayBattle2 {
		get
		{
			return current != null && current.currentLocation == MapRoutes.Location.Battle2;
		}
	}
	
	#endregion
	
	#region Public
	
	/// <summary>
	/// Any valid entry in listEnemy takes priority, and the first one in array order wins
	/// regardless of distance. Otherwise it scans monstr for the valid enemy closest to targetPos,
	/// while the radius test is measured from pos. The two points can therefore differ: the search
	/// centre and the point the enemy should be nearest to.
	/// </summary>
	public static UnitEnemy FindEnemyForFiringDragon(Vector3 pos, float radius, Vector3 targetPos, UnitEnemy[] listEnemy)
	{
		int countEnemy = 0;
		if (listEnemy != null)
		{
			countEnemy = listEnemy.Length;
			for (int i = 0; i < countEnemy; i++)
			    if (isCorrectTargetEnemy(listEnemy[i], pos, radius))
					return listEnemy[i];
		}		
		// An enemy farther than 10000 units from targetPos can never replace the null start value.
		countEnemy = monstr != null ? monstr.Length : 0;
		float d = 10000.0f;
		UnitEnemy finder = null;
		for (int i = 0; i < countEnemy; i++)
		{
			if (isCorrectTargetEnemy(monstr[i], pos, radius))
			{
				float dist = Vector3.Distance(targetPos, monstr[i].pos);
				if (dist < d)
				{
					finder = monstr[i];
					d = dist;
				}
			}
		}
		return finder;
	}
    
    /// <summary>
    /// The radius test is inclusive, and dead, invisible or null enemies are rejected.
    /// </summary>
    private static bool isCorrectTargetEnemy(UnitEnemy enemy, Vector3 pos, float radius)
    {
    	return enemy != null && !enemy.isDead && enemy.isVisible && Vector3.Distance(pos, enemy.pos) <= radius;
	}
	
	/// <summary>
	/// Ranks the candidates by the smallest lengthPath rather than by distance. A flying monster in
	/// fly range always beats a ground monster. For example, a flyer with lengthPath 20 is chosen
	/// over a ground monster with lengthPath 5. Both range tests are strict.
	/// </summary>
	public static UnitEnemy FindMonsterForTurret(Vector3 pos, float radiusAttack, float radiusFlyAttack)
	{
		int countMonsters = monstr != null ? monstr.Length : 0;
		UnitEnemy monsterFly = null;
		UnitEnemy monsterGround = null;
		float distFly = 100000.0f;
		float distGround = 100000.0f;
		// A fly radius of zero or less disables flying targets completely for this turret.
		bool checkFly = radiusFlyAttack > 0;
		for (int i = 0; i < countMonsters; i++)
		{
			if (monstr[i] != null && !monstr[i].isDead && monstr[i].isVisible)
			{
				if (monstr[i].isFly)
				{
					if (checkFly && Vector3.Distance(pos, monstr[i].pos) < radiusFlyAttack)
					{
						float d = monstr[i].lengthPath;
						if (d < distFly)
						{
							distFly = d;
							monsterFly = monstr[i];
						}
					}	
				}
				else
				{
					if (Vector3.Distance(pos, monstr[i].pos) < radiusAttack)
					{
						float d = monstr[i].lengthPath;
						if (d < distGround)
						{
							distGround = d;
							monsterGround = monstr[i];
						}
					}
				}
			}
		}
		return monsterFly != null ? monsterFly : monsterGround;
	}


	/// <summary>
	/// The flying-only variant of the lengthPath ranking above.
	/// </summary>
	public static UnitEnemy FindFlyMonsterForTurret(Vector3 pos, float radiusAttacks)
	{
		int countMonsters = monstr != null ? monstr.Length : 0;
		UnitEnemy finder = null;
		float selectDist = 100000.0f;
		for (int i = 0; i < countMonsters; i++)
		{
			if(monstr[i] != null && !monstr[i].isDead && monstr[i].isVisible && monstr[i].isFly && Vector3.Distance(pos, monstr[i].pos) < radiusAttacks)
			{
				float dist = monstr[i].lengthPath;
				if(dist < selectDist)
				{
					selectDist = dist;
					finder = monstr[i];
				}
			}
		}
		return finder;
	}

	/// <summary>
	/// The ground-only variant: it picks the non-flying monster inside the radius with the smallest
	/// lengthPath.
	/// </summary>
	public static UnitEnemy FindMonsterForTurret(Vector3 pos, float radiusAttacks)
	{
		int countMonsters = monstr != null ? monstr.Length : 0;
		UnitEnemy finder = null;
		float selectDist = 100000.0f;
		for (int i = 0; i < countMonsters; i++)
		{
			if(monstr[i] != null && !monstr[i].isDead && monstr[i].isVisible && !monstr[i].isFly && Vector3.Distance(pos, monstr[i].pos) < radiusAttacks)
			{
				float dist = monstr[i].lengthPath;
				if(dist < selectDist)
				{
					selectDist = dist;
					finder = monstr[i];
				}
			}
		}
		return finder;
	}
    	
		
	#endregion
	
	#region Effect_of_zones
	
	#region Editor
	
	/// <summary>
	/// An editor helper. It collects the renderers under the child named Path, including inactive
	/// ones, and leaves VisiblePath null when there is no such child.
	/// </summary>
	[ContextMenu("Собрать рендеры с подобъекта Path")]
	private void GetRenderersPath()
	{
		Transform target = transform.FindChild("Path");
		VisiblePath = null;
		if (target != null) VisiblePath = target.GetComponentsInChildren<Renderer>(true);
	}
		
	/// <summary>
	/// Enables or disables each path renderer. It expects VisiblePath to be non-null, which the
	/// static wrapper below checks.
	/// </summary>
	private bool _isVisiblePath
	{
		set
		{
			for (int i = 0, l = VisiblePath.Length; i < l; ++i)
				VisiblePath[i].enabled = value;
		}
	}
	
	public static bool isVisiblePath
	{
		set
		{
			if (current != null && current.VisiblePath != null)
			    current._isVisiblePath = value; 
		}
	}
	
	#endregion
	
	#endregion
	
	#region Destroy
	
	/// <summary>
	/// Battle-wide flags. Many queries return empty results while finish is set, and startRunWave
	/// stops spawning when instMonstr is false.
	/// </summary>
	public static bool finish = false;
	public static bool instMonstr = true;

	/// <summary>
	/// Sets all four end-of-battle flags together. With true, the battle is finished, spawning
	/// stops, isPlay turns off and infoBattle is told to break its coroutines. With false, all of
	/// this is reversed.
	/// </summary>
	public static bool exit
	{
		set
		{
			finish = value;
			instMonstr = !value;
			isPlay = !value;
			infoBattle.breakCoroutine = value;
		}
	}

	/// <summary>
	/// Clears every scripted-event flag; the assigned value is ignored.
	/// </summary>
	private bool reseteventStatus
	{
		set
		{
			for(int i = 0; i < eventStatus.Length; i++)
				eventStatus[i] = false;
		}
	}

	public static Transform instantPointDragon
	{
		get
		{
			return current != null ? current.pointInstantDragon : null;
		}
	}
	#endregion
		
	#region EventControl
	public enum typeResources
	{
		None = -1,
		RockStone = 0,
		Stone = 1
	}
	
	public enum typeEvent
	{
		None = -1,
		Destroy = 0
	}
	
	/// <summary>
	/// Only one rule exists. In Battle1, once three RockStone resources are no longer visible, the
	/// first wave is released one time. Clearing isRunWave frees the InstMonstres loop, which held
	/// Battle1 at that point. After that wave's timeblockednextwave, the loop restarts the
	/// indicator and the countdown itself.
	/// </summary>
	public void eventConrol(typeResources _type, typeEvent _event)
	{
		switch(_type)
		{
		case typeResources.RockStone:
			if(_event == typeEvent.Destroy && currentLocation == MapRoutes.Location.Battle1 && !eventStatus[0] && countCollectResources(typeResources.RockStone) == 3)
			{
				eventStatus[0] = true;
				startTimeNextWave = Time.time + wavesenemy.listwave[0].delay;
				isRunWave = false;
				IndicatorStateWave = true;
				sWin.enabledHelpId = 4;
			}
		    break;
		}
	}
	
	#endregion
		
	#region Calculate path

	/// <summary>
	/// These static accessors expose the current battle's path settings to monsters and return
	/// neutral values when there is no battle.
	/// </summary>
	public static bool useCalculatePath
	{
		get
		{
			return current != null ? current._useCalculatePath : false;
		}
	}

	public static int[] pathMoved
	{
		get
		{
			return current != null ? current.pathTargetToStart : null;
		}
	}
	
	/// <summary>
	/// Recomputes the main route from startIndex to targetIndex with the given map, or with this
	/// battle's mapMotion when null is assigned. It then updates each cave's path with the same map
	/// and start index.
	/// </summary>
	public MotionMap updatePath
	{
		set
		{
			if(value == null)
			{
				value = mapMotion;
				Debug.Log("Путь будет расчитан по переменно MapMotion указанной на боевке");
			}

			if(value != null)
			{
				pathTargetToStart = value.PathFindA(startIndex, targetIndex, true);
				if(myCaveEnemy != null)
				{
					for(int i = 0; i < myCaveEnemy.Length; i++)
					{
						Debug.Log("Обновляется путь для пещерки по имени: " + myCaveEnemy[i].name);
						myCaveEnemy[i].updatePath(value, startIndex);
					}
				}
			}
			else
				Debug.LogError("Не удалось найти карту путей для боевки");
		}
	}
	#endregion
	
	#region MotionMap
	/// <summary>
	/// The location of the running battle, or Location.None outside a battle.
	/// </summary>
	public static MapRoutes.Location motionMap
	{
		get
		{
			return current != null ? current.currentLocation : MapRoutes.Location.None;
		}
	}
	#endregion
		
	#region maxHealthFTE

	public static int maxHealthFTE
	{
		get
		{
			return current != null ? current._maxHealthFTE : 0;
		}
	}
	#endregion
	
	#region Effect
	/// <summary>
	/// Plays the effect and its children, waits `delay` seconds, then stops it.
	/// </summary>
	private IEnumerator playEffect(ParticleSystem effect, float delay)
	{
		effect.Play(true);
		yield return new WaitForSeconds(delay);
		effect.Stop(true);
	}
	#endregion
		
	#region WaveInit
	/// <summary>
	/// Null is ignored. Otherwise the wave set is replaced and mapMotion is reinitialized.
	/// </summary>
	public infoInstantEnemy setWaveInfo
	{
		set
		{
			if(value != null)
			{
				wavesenemy = value;
				mapMotion.StartInit(true);
			}
		}
	}

	/// <summary>
	/// Counts resources of the given type that are currently not visible. eventConrol reads this as
	/// the number already taken. resourceobject must not be null.
	/// </summary>
	public int countCollectResources(typeResources _type)
	{
		int count = 0;
		for(int i = 0; i < resourceobject.Length; i++)
			if(_type == resourceobject[i].type && !resourceobject[i].isVisible)
				count++;
		return count;
	}

	/// <summary>
	/// Shows or hides both wave indicator parts. Showing also refills the bar to 1, re-enables the
	/// icon's collider and refreshes the UVs. Hiding leaves the collider as it is.
	/// </summary>
	private bool IndicatorStateWave
	{
		set
		{
			indicatorStartWave.enabled = value;
			iconStartWave.enabled = value;
			if(value)
			{
				indicatorStartWave.fillAmount = 1;
				iconStartWave.UpdateUVs(true);
				iconStartWave.collider.enabled = true;
				indicatorStartWave.UpdateUVs(true);
			}
		}
	}
	
	/// <summary>
	/// Replaces the scene references in one call. Enemy caves are found among ar1 by their
	/// EnemiesCave component. The location is taken from the object's name. lengthWave is read from
	/// the current wave data, which must already have a listwave.
	/// </summary>
	public void SetUpdateData(ActiveBattleObject[] ar1, ResourceBattle[] ar2, PointBattleObject[] ar3, Turret[] ar4, PointTargetStayDragon[] ar5, ResourceBattle[] ar6, Animation[] _animTree)
	{
		attackedFind = null;
		resourceobject = null;
		points = null;
		startTurret = null;
		pointsDragon = null;
			
		attackedFind = ar1;

		myCaveEnemy = null;
		if(ar1 != null)
		{
			// With ar1 present, myCaveEnemy becomes an empty array rather than null. It grows by
			// one slot for each cave found, so the cave loops simply run zero times when there are
			// no caves.
			int countCave = 0;
			myCaveEnemy = new EnemiesCave[countCave];
			for(int i = 0; i < ar1.Length; i++)
				if(ar1[i].GetComponent<EnemiesCave>())
				{
					countCave++;
					System.Array.Resize(ref myCaveEnemy, countCave);
					myCaveEnemy[countCave-1] = ar1[i].GetComponent<EnemiesCave>();
				}
		}

		resourceobject = ar2;
		points = ar3;
		startTurret = ar4;
		pointsDragon = ar5;
		
		crystalsEvil = null;
		crystalsEvil = ar6;

		animTree = null;
		animTree = _animTree;
		
		// The match uses the exact member name, so an object named Battle3 maps to
		// Location.Battle3, while any other name keeps the previous location.
		if (Enum.IsDefined(typeof(MapRoutes.Location), name))
		    currentLocation = (MapRoutes.Location)Enum.Parse(typeof(MapRoutes.Location), name);
		else
			Debug.Log("Не получилось соотнести имя боевки с картой путей");

		lengthWave = wavesenemy.listwave.Length;
	
	}

	[ContextMenu("Инициализация данных волн из xml")]	
	private void LoadInfFromXML()
	{
		// The file is looked up as <object name>_infoWaveEnemy.xml under Assets/Resources/XML via
		// Application.dataPath, which points to the project's Assets folder in the editor. A
		// missing file leaves the waves unchanged.
		string fileName = gameObject.name + "_infoWaveEnemy.xml";
		string nameDir = (Application.dataPath + "/Resources/XML/" + fileName);
	    if (!File.Exists(nameDir))
	        return;
	    Stream stream = new FileStream(nameDir, FileMode.Open, FileAccess.Read);
	    byte[] buffer = new byte[stream.Length];
		stream.Read(buffer, 0, (int)stream.Length);
		var xmlSerializer = new XmlSerializer(typeof(infoInstantEnemy));
		TextReader textReader = new StreamReader(new MemoryStream(buffer));
		infoInstantEnemy _load = xmlSerializer.Deserialize(textReader) as infoInstantEnemy;
		textReader.Close();
		stream.Close();
		if(_load != null)
			wavesenemy = _load;
	}	
	#endregion

	#region Energy Ressourse
	
	/// <summary>
	/// Does nothing after the battle has finished, outside play, with no current battle, or with a
	/// non-positive delay. The coroutine runs on the current battle's component.
	/// </summary>
	public static void RestartEnergy(infoResourcesBattle res, float delay)
	{
		if(!finish && current != null && res != null && delay > 0 && isPlay)
		    current._RestartEnergy(res, delay);
    }
	private void _RestartEnergy(infoResourcesBattle res, float delay)
    {
    	StartCoroutine(RestartEnergyResource(res, delay));
	}
	/// <summary>
	/// After the wait the point is reset, which shows it again if it was collected.
	/// </summary>
	private IEnumerator RestartEnergyResource(infoResourcesBattle res, float delay)
	{
		yield return new WaitForSeconds(delay);
		if(res != null)
			res.reset = true;
	}
	
		/// <summary>
		/// Evil crystals are checked first, through CrystalofEvil. If the nearest crystal carries
		/// the filtered name, the search falls back to the ordinary resources rather than trying
		/// other crystals. Among the resources, the first visible one in array order within the
		/// strict distance is returned, not the nearest one.
		/// </summary>
		public ResourceBattle findNearResource(Vector3 pos, float distance, string filtrname)
		{
			if(CrystalofEvil.count > 0)
			{
				ResourceBattle res = CrystalofEvil.nearToPos(pos, distance);	
				if(res != null && !res.name.Equals(filtrname)) return res;
			}
			
			int countResources = resourceobject != null ? resourceobject.Length : 0;
			for (int i = 0; i < countResources; i++)
			    if (resourceobject[i].isVisible && !resourceobject[i].name.Equals(filtrname) && Vector3.Distance(pos, resourceobject[i].transform.position) < distance)
				    return resourceobject[i];
			return null;
		}
	
		public ResourceBattle findNearResource(Vector3 pos, float distance)
		{
			if(CrystalofEvil.count > 0)
			{
				ResourceBattle res = CrystalofEvil.nearToPos(pos, distance);	
				if(res != null) return res;
			}
			
			int countResources = resourceobject != null ? resourceobject.Length : 0;
			for(int i = 0; i < countResources; i++)
			    if(resourceobject[i].isVisible && Vector3.Distance(pos, resourceobject[i].transform.position) < distance)
				    return resourceobject[i];
			return null;
		}
		
		/// <summary>
		/// Collects every visible resource strictly within the distance, growing the array one slot
		/// per match. It returns null rather than an empty array when nothing matches.
		/// </summary>
		public ResourceBattle[] findNearResources(Vector3 pos, float distance)
		{
			int countResources = resourceobject != null ? resourceobject.Length : 0;
			ResourceBattle[] list = new ResourceBattle[0];
			int n = 0;
			for(int i = 0; i < countResources; i++)
			    if(resourceobject[i].isVisible && Vector3.Distance(pos, resourceobject[i].pos) < distance)
			    {
			        n++;
			        Array.Resize(ref list, n);
			        list[n - 1] = resourceobject[i];
			    }
			return n > 0 ? list : null;
		}

		/// <summary>
		/// Works the same way for attackable objects: all visible ones in range, or null when there
		/// are none.
		/// </summary>
		public ActiveBattleObject[] findNearAttackedTargets(Vector3 pos, float distance)
		{	
			int countResources = attackedFind != null ? attackedFind.Length : 0;
			ActiveBattleObject[] list = new ActiveBattleObject[0];
			int n = 0;
			for(int i = 0; i < countResources; i++)
			    if(attackedFind[i].isVisible && Vector3.Distance(pos, attackedFind[i].pos) < distance)
			    {
			        n++;
			        Array.Resize(ref list, n);
			        list[n - 1] = attackedFind[i];
			    }
			return n > 0 ? list : null;
		}
	
		/// <summary>
		/// Returns the first visible object in array order within range whose name differs from
		/// filtrname, not necessarily the nearest.
		/// </summary>
		public ActiveBattleObject findNearAttackedTarget(Vector3 pos, float distance, string filtrname)
		{
			int countResources = attackedFind != null ? attackedFind.Length : 0;
			for (int i = 0; i < countResources; i++)
			    if (attackedFind[i].isVisible && !attackedFind[i].name.Equals(filtrname) && Vector3.Distance(pos, attackedFind[i].pos) < distance)
				    return attackedFind[i];
			return null;
		}
		public ActiveBattleObject findNearAttackedTarget(Vector3 pos, float distance)
		{
			int countResources = attackedFind != null ? attackedFind.Length : 0;
			for (int i = 0; i < countResources; i++)
			    if (attackedFind[i].isVisible && Vector3.Distance(pos, attackedFind[i].pos) < distance)
				    return attackedFind[i];
			return null;
		}

		/// <summary>
		/// The radius tests here are inclusive. Crystals are damaged through CrystalofEvil,
		/// resources only while visible, and attackable objects only while not destroyed.
		/// </summary>
		public void damageActiveBattleObjects(float damage, float radius, Vector3 posExplose)
		{
			if(CrystalofEvil.count > 0)
			    CrystalofEvil.Damage(posExplose, radius, damage);
			
			if(resourceobject != null)
			for(int i = 0; i < resourceobject.Length; i++)
				if(resourceobject[i] != null && resourceobject[i].isVisible && Vector3.Distance(resourceobject[i].pos, posExplose) <= radius)
				    resourceobject[i].Damage(damage);	
			
			if(attackedFind != null)
			for(int i = 0; i < attackedFind.Length; i++)
				if(attackedFind[i] != null && !attackedFind[i].isDestroyed && Vector3.Distance(attackedFind[i].pos, posExplose) <= radius)
				attackedFind[i].Damage(damage);
		}
	
	/// <summary>
	/// Puts every battle registry back to its starting state. Collection points, resources,
	/// crystals and attackable objects are reset; units and monsters are dropped; turrets are
	/// rebuilt from the scene's start turrets; placement points are hidden; and event flags are
	/// cleared.
	/// </summary>
	private void ResetResources()
	{
		if(resourceinfo != null)
		    for(int i = 0; i < resourceinfo.Length; i++)
		        resourceinfo[i].reset = true;
		if(resourceobject != null)
			for(int i = 0; i < resourceobject.Length; i++)
				if(resourceobject[i] != null)
					resourceobject[i].reset = true;
		if(crystalsEvil != null)
			for(int i = 0; i < crystalsEvil.Length; i++)
				if(crystalsEvil[i] != null)
					crystalsEvil[i].reset = true;
		
		if(attackedFind != null)
			for(int i = 0; i < attackedFind.Length; i++)
				if(attackedFind[i] != null)
					attackedFind[i].reset = true;

		turrets = null;		
		mans = null;		
		monstr = null;

		// Each start turret is reset and becomes a registry entry. The array is indexed without a
		// null check, so every entry must be assigned.
		if (startTurret != null && startTurret.Length > 0)
		{
			int countTurrets = startTurret.Length;
			turrets = new Turret[countTurrets];
			for(int i = 0; i < countTurrets; i++)
			{
				startTurret[i].Reset();	
				turrets[i] = startTurret[i];
			}
		}
		
		if(points != null)
			for(int i = 0; i < points.Length; i++)
				if(points[i] != null)
			    	points[i].gameObject.SetActiveRecursively(false);

		reseteventStatus = true;
		// The crystal count is zeroed before the crystal list is handed over.
		CrystalofEvil.count = 0;
		CrystalofEvil.addListCrystals = crystalsEvil;
	}

	/// <summary>
	/// Appends an object for destruction in OnDisable. Once the array has more than 56 entries and
	/// the 10-second realtime cooldown has passed, it drops entries whose objects are already
	/// destroyed. Unity's overloaded null check treats those as null.
	/// </summary>
	public static GameObject addRemove
	{
		set
		{
			if(value != null)
			{
				int n = 0;
				if(removeObjects == null)
				{
					removeObjects = new GameObject[1];
				}
				else
				{
					n = removeObjects.Length;
					Array.Resize(ref removeObjects, n + 1);
				}
				removeObjects[n] = value;
				// For example, n is 56 on the 57th addition. n++ makes the loop cover all 57
				// slots, including the one just written.
				if(n > 55 && Time.realtimeSinceStartup > lastCleanedArrayRemoveObjects)
				{
					List<GameObject> updateRemoveObjects = new List<GameObject>();
					n++;
					for(int i = 0; i < n;i++)
						if(removeObjects[i] != null)
							updateRemoveObjects.Add(removeObjects[i]);
					removeObjects = null;
					removeObjects = updateRemoveObjects.ToArray();
					updateRemoveObjects = null;
					lastCleanedArrayRemoveObjects = Time.realtimeSinceStartup + 10;
				}
			}
		}
	}
	
	private static float lastCleanedArrayMonsters = 0;

	private static float lastCleanedArrayRemoveObjects = 0;

	public static bool startingInstantMonsters = false;

	public static float pathUpdate = 0;

	/// <summary>
	/// Appends a monster to the shared registry and also registers its GameObject for destruction
	/// when the battle ends. Requires a current battle, because the array is mirrored into
	/// _editMonsters for inspection.
	/// </summary>
	public static UnitEnemy addMonstr
	{
		set
		{
			if(value != null)
			{
				int n = 0;
				if(monstr == null)
				{
					monstr = new UnitEnemy[1];
				}
				else
				{
					n = monstr.Length;
					Array.Resize(ref monstr, n + 1);
				}
				monstr[n] = value;
				// The id is the slot at insertion time. A later compaction shifts slots without
				// reassigning ids.
				value.SetStartId = n;
				addRemove = value.gameObject;
				// Past 40 entries, and at most once every 10 realtime seconds, the registry is
				// rebuilt without null or dead monsters.
				if(n > 39 && Time.realtimeSinceStartup > lastCleanedArrayMonsters)
				{
					List<UnitEnemy> updateMonster = new List<UnitEnemy>();
					n++;
					for(int i = 0; i < n;i++)
						if(monstr[i] != null && !monstr[i].isDead)
							updateMonster.Add(monstr[i]);
					monstr = null;
					monstr = updateMonster.ToArray();
					updateMonster = null;
					lastCleanedArrayMonsters = Time.realtimeSinceStartup + 10;
				}

				current._editMonsters = monstr;
			}
		}
	}
	#endregion
	
	#region Start_waves_from_Cave_and_MAIN
	public void resetIndexAllWavesBattle()
	{
		if(myCaveEnemy != null)
		for(int i = 0; i < myCaveEnemy.Length; i++)
			myCaveEnemy[i].indexCurrentWave = 0;
		indexCurrentWave = 0;
	}

	public Transform runWaveTarget
	{	
		get
		{
			return indicatorStartWave.cachedTransform;
		}
	}
	
	public Transform targetRunWave(Vector3 pos)
	{
		float dist = Vector3.Distance(pos, runWaveTarget.position), d;
		Transform target = runWaveTarget;
		if(myCaveEnemy != null)
		for(int i = 0; i < myCaveEnemy.Length; i++)
		{
			d = Vector3.Distance(pos, myCaveEnemy[i].runWaveTarget.position);
			if(d < dist)
			{
				dist = d;
				target = myCaveEnemy[i].runWaveTarget;
			}
		}
		return target;
	}
	
	/// <summary>
	/// Cave waves start first, when requested. The main wave then needs mainwave or an active
	/// automatic sequence, and it must not already be spawning. startRunWave increments
	/// indexCurrentWave at once, so the InstMonstres loop, whose checks compare the wave index,
	/// does not run the same wave again.
	/// </summary>
	public void RunWave(bool cavewaves, bool mainwave)
	{
		if(cavewaves)
		{
			if(myCaveEnemy != null)
				for(int i = 0; i < myCaveEnemy.Length; i++)
					myCaveEnemy[i].RunWave();
		}
		
		if((!mainwave && !startingInstantMonsters) || isRunWave)
			return;

		// Starting early pays energy for the remaining countdown. With 4 s left,
		// kefBonusRunWaveMain at 10 and a collection multiplier of 1, round(4 × 10 × 1) gives 40
		// energy at targetFinishTeleport. If the countdown has already run out, nothing is paid.
		float delayCoroutine = startTimeNextWave - Time.time;
		if(indexCurrentWave < lengthWave)
		{
			if(delayCoroutine > 0)
				infoBattle.Energy(Mathf.RoundToInt(delayCoroutine * infoBattle.kefBonusRunWaveMain * mCollections.kefAdd(mCollections.typeId.C5)), targetFinishTeleport.position);
			mAwards.UpdateCounter("ИНДИГО");
			StartCoroutine(startRunWave(indexCurrentWave));
		}
	}
	
	/// <summary>
	/// Spawns one main wave. isRunWave is set and the wave index advanced before the first yield,
	/// so RunWave and the InstMonstres loop already treat this wave as taken.
	/// </summary>
	private IEnumerator startRunWave(int i)
	{
		isRunWave = true;
		// The help ids below are keyed on the new index, so indexCurrentWave 1 means the first
		// wave has just started.
		indexCurrentWave++;
		
		if(currentLocation == MapRoutes.Location.Battle1)
		{
			if(indexCurrentWave == 1)
			    sWin.enabledHelpId = 5;
		}
		else if(currentLocation == MapRoutes.Location.Battle2)
		{
			if(indexCurrentWave == 2)
			    sWin.enabledHelpId = 8;
			else if(indexCurrentWave == 3)
			    sWin.enabledHelpId = 9;
		}
		
		infoBattle.updateCounterRunningWaves();
		effectStartWave.Play(true);
		
		IndicatorStateWave = false;
		
		wavesenemy.listwave[i].Start = true;
    	int countMonsters = wavesenemy.listwave[i].list.Length;
		
    	Vector3 pos = MapRoutes.Pos(targetIndex, currentLocation);
    	
    	SoundManager.PlayOneShot("GUISoundsBattle", "StartWave");
    	
		// Each spawn checks instMonstr first, so setting exit stops a wave part way through.
		for (int j = 0; j < countMonsters; j++)
		{
		    if(!instMonstr)
				yield break;

			// The Monsters enum value, cast to int, is the index passed to
			// infoBattle.instantEnemy.
			UnitEnemy inst = Instantiate(infoBattle.instantEnemy((int)wavesenemy.listwave[i].list[j])) as UnitEnemy;
			// A one-frame wait between Instantiate and initialization lets the new monster run its
			// own startup before StartInit.
			yield return null;
			StartCoroutine(pCor.toScale(inst.current, 1, 0.1f, 2));
			inst.StartInit(inst, targetIndex, startIndex, Vector3.zero, currentLocation, (useCalculatePath ? pathMoved : null));
			addMonstr = inst;
		    // The wait comes only between spawns, so a wave of 3 monsters with a gap of 2 s takes
		    // about 4 s plus frames.
		    if(j < countMonsters - 1)
		        yield return new WaitForSeconds(wavesenemy.listwave[i].timebetweeninstant);
		}

		// After the final wave, the automatic sequence is marked as over. AttackPrincess needs
		// this before it can declare a win.
		if(indexCurrentWave >= lengthWave)
			startingInstantMonsters = false;
		
		wavesenemy.listwave[i].EndTime = Time.time;
		infoBattle.BalanceWavesUpdate(balanceAllWavesBattle);
		isRunWave = false;
	}

	/// <summary>
	/// Clears the main wave counters; the value is ignored. lengthWave becomes 0 until InstMonstres
	/// sets it again right after.
	/// </summary>
	private bool resetInfoWave
	{
		set
		{
			lengthWave = 0;
			startingInstantMonsters = false;
			indexCurrentWave = 0;
			startTimeNextWave = 0;
			isRunWave = false;
		}
	}
	
	
	/// <summary>
	/// The main wave driver. It ends at once without wave data, and otherwise runs each wave in
	/// turn and loops when `repeat` is set. The delay parameter is not read.
	/// </summary>
	private IEnumerator InstMonstres(float delay)
	{
		monstr = null;
		if(wavesenemy == null || wavesenemy.listwave == null || wavesenemy.listwave.Length < 1)
			yield break;

	for(;;)	
	{
	// Each cycle begins with every wave's Start flag cleared and the indicator hidden.
	ResetWaveInfoStarting();
	// Battle1 holds its first wave by marking a wave as running, until eventConrol clears
	// isRunWave after the rock event.
	if(currentLocation == MapRoutes.Location.Battle1)
	{
		isRunWave = true;
		IndicatorStateWave = false;
	}
	lengthWave = wavesenemy.listwave.Length;
	
	startingInstantMonsters = true;
			
		// A firefly is spawned at the first point of the route monsters will take. The path must
		// have at least one position.
		Vector3[] pathPositions = useCalculatePath ? MapRoutes.PathPosition(pathMoved, currentLocation) : MapRoutes.PathPosition(targetIndex, startIndex, currentLocation);
		(Instantiate(infoBattle.prefabFireFly, pathPositions[0], Quaternion.identity) as Firefly).StartInit(pathPositions);

		while(indexCurrentWave < lengthWave)
		{
            if(!isRunWave)
		    {
		      	int currentIndex = indexCurrentWave;
		        // Remembering the index lets the code detect whether RunWave started this wave
		        // during the wait, in which case the index will have moved on.
		        yield return new WaitForSeconds(wavesenemy.listwave[currentIndex].timeblockednextwave);
		        if(!isRunWave && currentIndex == indexCurrentWave && indexCurrentWave < lengthWave && !wavesenemy.listwave[currentIndex].Start)
		        {
		            IndicatorStateWave = true;
		            startTimeNextWave = Time.time + wavesenemy.listwave[currentIndex].delay;
		            while(!isRunWave && startingInstantMonsters && Time.time < startTimeNextWave)
		            {
		                // The bar drains from 1 to 0 in steps of 0.25 s. With a delay of 10 and 4
		                // s left, it shows 0.4.
		                indicatorStartWave.fillAmount = (startTimeNextWave - Time.time) / wavesenemy.listwave[currentIndex].delay;
		                yield return new WaitForSeconds(0.25f);
		            }
		           	// If the player did not start the wave during the countdown, it starts now,
		           	// and the loop waits until all of its monsters have spawned.
		           	if(!isRunWave && indexCurrentWave < lengthWave && currentIndex == indexCurrentWave && !wavesenemy.listwave[currentIndex].Start)
		            	yield return StartCoroutine(startRunWave(currentIndex));
		      	}
		    }
		    yield return new WaitForSeconds(0.33f);
		 }
	 // With repeat, the outer loop restarts from wave 0. Otherwise Update plays the princess
	 // finish animation once.
	 if(wavesenemy.repeat)
		 continue;
	 PlayFinishEffectPrincess = true;
     yield break;
    }
	}
	
	/// <summary>
	/// Clears every wave's runtime state, hides the indicator and zeroes the counters.
	/// wavesenemy.listwave must be non-null.
	/// </summary>
	private void ResetWaveInfoStarting()
	{
		int lengthL = wavesenemy.listwave.Length;
		indexCurrentWave = 0;
		for(int i = 0; i < lengthL; i++)
			wavesenemy.listwave[i].reset = true;
		IndicatorStateWave = false;
		resetInfoWave = true;
	}
	#endregion

	#region Tiles
	/// <summary>
	/// An inclusive square test on the XZ plane, ignoring height. With centre (0,0,0) and length 1,
	/// the point (1,5,-1) is inside.
	/// </summary>
	private bool ContainsPos(Vector3 posCurrent, Vector3 centr, float length)
	{
		bool insideX = posCurrent.x >= centr.x - length && posCurrent.x <= centr.x + length;
		bool insideZ = posCurrent.z >= centr.z - length && posCurrent.z <= centr.z + length;
		return insideX && insideZ;
	}

	/// <summary>
	/// Moves the scale, and the position too unless toPos is Vector3.zero, toward the targets. Each
	/// frame it lerps from the current value with a growing t, which gives an easing effect. With
	/// time 0.5, rate is 2 and t reaches 1 after about 0.5 s, when the values snap exactly onto the
	/// targets.
	/// </summary>
	private IEnumerator EffectInStayTile(Transform trans, float tovalscale, Vector3 toPos, float time)
	{
		Vector3 targetScale = Vector3.one * tovalscale;
		bool correctPos = toPos != Vector3.zero;
		float rate = 1.0f / time;
		float t = 0.0f;
		while(t < 1.0f)
		{
			yield return null;
			t += Time.smoothDeltaTime * rate;
			trans.localScale = Vector3.Lerp(trans.localScale, targetScale, t);
			if(correctPos)
				trans.position = Vector3.Lerp(trans.position, toPos, t);
			if(t > 0.9999f)
			{
				t = 1.0f;
				trans.localScale = targetScale;
				if(correctPos)
					trans.position = toPos;
			}
		}
	}

	public void PathUpdate(int indexTile)
	{
		MapRoutes.Pos(indexTile, currentLocation);
	}
	#endregion

	#region Turrets
	/// <summary>
	/// Counts registry slots whose turret still exists.
	/// </summary>
	public static int countActiveTurret
	{
		get
		{
			int countTurrets = turrets != null ? turrets.Length : 0;
			int n = 0;
			for(int i = 0; i < countTurrets; i++)
				if(turrets[i] != null)
					n++;
			return n;
		}
	}

	/// <summary>
	/// True when any turret targets this very resource, compared by instance id. With controlturret
	/// set, the dragon's resource target is checked as well.
	/// </summary>
	public static bool AttacsResource(ResourceBattle res, bool controlturret)
	{
		if(res == null)
			return false;
		int id = res.GetInstanceID();
		int countTurrets = turrets != null ? turrets.Length : 0;
		for(int i = 0; i < countTurrets; i++)
			if(turrets[i] != null && turrets[i].resourceTarget != null && turrets[i].resourceTarget.GetInstanceID() == id)
				return true;
		return controlturret && battleDragon.resourceFindTarget != null && battleDragon.resourceFindTarget.GetInstanceID() == id;
	}

	/// <summary>
	/// Ignored when there is no current battle. Array.Resize creates the array when mans is null.
	/// </summary>
	public static TurretUnit addMan
	{
		set
		{
			if(value != null && current != null)
			{
				int n = mans != null ? mans.Length : 0;
				Array.Resize(ref mans, n + 1);
				mans[n] = value;
			}
		}
	}

	public static Turret addTurret
	{
		set
		{
			if(value != null && current != null)
			{
				int n = turrets != null ? turrets.Length : 0;
				Array.Resize(ref turrets, n + 1);
				turrets[n] = value;
			}
		}
	}

	/// <summary>
	/// Does nothing when the state is unchanged. Otherwise every registered turret receives the new
	/// input state.
	/// </summary>
	public static bool TurretsInput
	{
		set
		{
			if(enabledTurrets == value)
				return;
			enabledTurrets = value;
			int countTurrets = turrets != null ? turrets.Length : 0;
			for(int i = 0; i < countTurrets; i++)
				if(turrets[i] != null)
					turrets[i].ActiveInput = value;
		}
	}

	public static bool resetAuraEffectTurrets
	{
		set
		{
			int countTurrets = turrets != null ? turrets.Length : 0;
			for(int i = 0; i < countTurrets; i++)
				if(turrets[i] != null && !turrets[i].isDelete)
					turrets[i].resetAuraEffect = true;
		}
	}

	public static Turret[] NearnessAllTurrets(Vector3 pos, float distance, Turret.listTurret ignore)
	{
		int countTurrets = turrets != null && !finish ? turrets.Length : 0;
		Turret[] list = new Turret[0];
		int n = 0;
		for(int i = 0; i < countTurrets; i++)
			if(turrets[i] != null && !turrets[i].isDelete && turrets[i].type != ignore && Vector3.Distance(pos, turrets[i].pos) < distance)
			{
				Array.Resize(ref list, n + 1);
				list[n] = turrets[i];
				n++;
			}
		return n > 0 ? list : null;
	}

	public static Turret[] NearnessAllTurrets(Vector3 pos, float distance)
	{
		int countTurrets = turrets != null && !finish ? turrets.Length : 0;
		Turret[] list = new Turret[0];
		int n = 0;
		for(int i = 0; i < countTurrets; i++)
			if(turrets[i] != null && !turrets[i].isDelete && Vector3.Distance(pos, turrets[i].pos) < distance)
			{
				Array.Resize(ref list, n + 1);
				list[n] = turrets[i];
				n++;
			}
		return n > 0 ? list : null;
	}
	#endregion

	#region Units
	/// <summary>
	/// Counts live units of the Captain or Commander subtype, and returns 0 once the battle has
	/// finished.
	/// </summary>
	public static int countLifeAuraEffectUnits
	{
		get
		{
			int countMans = mans != null && !finish ? mans.Length : 0;
			int n = 0;
			for(int i = 0; i < countMans; i++)
				if(mans[i] != null && !mans[i].isDead && (mans[i].subtype == TurretUnit.listType.Captain || mans[i].subtype == TurretUnit.listType.Commander))
					n++;
			return n;
		}
	}

	/// <summary>
	/// Every live unit strictly within the radius, or null when there are none.
	/// </summary>
	public static TurretUnit[] FindAllTurretUnit(Vector3 pos, float radius)
	{
		int countMans = mans != null && !finish ? mans.Length : 0;
		TurretUnit[] list = new TurretUnit[0];
		int n = 0;
		for(int i = 0; i < countMans; i++)
			if(mans[i] != null && !mans[i].isDead && Vector3.Distance(pos, mans[i].currentPosition) < radius)
			{
				Array.Resize(ref list, n + 1);
				list[n] = mans[i];
				n++;
			}
		return n > 0 ? list : null;
	}

	/// <summary>
	/// Uses each unit's own radiusFindTurert instead of a shared radius, and skips units moving to
	/// a rail point.
	/// </summary>
	public static TurretUnit[] FindAllTurretUnit(Vector3 pos)
	{
		int countMans = mans != null && !finish ? mans.Length : 0;
		TurretUnit[] list = new TurretUnit[0];
		int n = 0;
		for(int i = 0; i < countMans; i++)
			if(mans[i] != null && !mans[i].movedToRailPoint && !mans[i].isDead && Vector3.Distance(pos, mans[i].currentPosition) < mans[i].settings.radiusFindTurert)
			{
				Array.Resize(ref list, n + 1);
				list[n] = mans[i];
				n++;
			}
		return n > 0 ? list : null;
	}
	#endregion

	#region Monsters
	/// <summary>
	/// delta is compared with the squared distance, so callers pass a squared radius. A delta of 4
	/// means within 2 units. Any live, visible monster in range gives true.
	/// </summary>
	public static bool NearnessForMonstr(Vector3 pos, float delta, int instid)
	{
		int countMonsters = monstr != null && !finish ? monstr.Length : 0;
		for(int i = 0; i < countMonsters; i++)
			if(monstr[i] != null && !monstr[i].isDead && (pos - monstr[i].pos).sqrMagnitude < delta && monstr[i].isVisible)
				return true;
		return false;
	}

	/// <summary>
	/// Returns the first point that is neither collected nor waiting within its threshold. The
	/// thresholds are squared: 0.5 is about 0.71 units and 10 is about 3.16 units.
	/// </summary>
	public infoResourcesBattle NearnessForResources(Vector3 pos)
	{
		int countResources = resourceinfo != null && !finish ? resourceinfo.Length : 0;
		for(int i = 0; i < countResources; i++)
		{
			if(resourceinfo[i].collect || resourceinfo[i].waiting)
				continue;
			float sqrDist = (pos - resourceinfo[i].pos).sqrMagnitude;
			// The threshold is chosen by the point's own `near` flag.
			if(sqrDist < (resourceinfo[i].near ? 0.5f : 10.0f))
				return resourceinfo[i];
		}
		return null;
	}

	/// <summary>
	/// Not the nearest monster. Without a flying priority it returns the last valid monster in
	/// array order. With priority, the first flying monster in range returns at once.
	/// </summary>
	public static UnitEnemy FindNearnessMonster(Vector3 pos, float distance, bool priorityFlyTarget)
	{
		int countMonsters = monstr != null && !finish ? monstr.Length : 0;
		UnitEnemy finder = null;
		for(int i = 0; i < countMonsters; i++)
		{
			if(monstr[i] != null && !monstr[i].isDead && Vector3.Distance(pos, monstr[i].pos) < distance && monstr[i].isVisible)
			{
				if(priorityFlyTarget && monstr[i].isFly)
					return monstr[i];
				finder = monstr[i];
			}
		}
		return finder;
	}

	/// <summary>
	/// The first ground monster in array order that is in range and visible.
	/// </summary>
	public static UnitEnemy FindNearnessNotFlyMonster(Vector3 pos, float distance)
	{
		int countMonsters = monstr != null && !finish ? monstr.Length : 0;
		for(int i = 0; i < countMonsters; i++)
			if(monstr[i] != null && !monstr[i].isDead && !monstr[i].isFly && Vector3.Distance(pos, monstr[i].pos) < distance && monstr[i].isVisible)
				return monstr[i];
		return null;
	}

	/// <summary>
	/// Picks the damageable monster with the lowest health. Ties keep the earlier entry, and health
	/// must be below 10000 to qualify.
	/// </summary>
	public static UnitEnemy FindEnemyWeakest(Vector3 pos, float radius)
	{
		int countMonsters = monstr != null && !finish ? monstr.Length : 0;
		float minHealth = 10000.0f;
		UnitEnemy finder = null;
		// The radius is widened by 0.5 %, so a monster exactly on the edge still counts despite
		// float error.
		radius *= 1.005f;
		for(int i = 0; i < countMonsters; i++)
		{
			if(monstr[i] != null && !monstr[i].isDead && monstr[i].isDamage && monstr[i].health < minHealth && monstr[i].isVisible && Vector3.Distance(pos, monstr[i].pos) <= radius)
			{
				finder = monstr[i];
				minHealth = monstr[i].health;
			}
		}
		return finder;
	}

	public static UnitEnemy FindNearnessMonster(Vector3 pos)
	{
		int countMonsters = monstr != null && !finish ? monstr.Length : 0;
		float d = 10000.0f;
		UnitEnemy finder = null;
		for(int i = 0; i < countMonsters; i++)
		{
			if(monstr[i] != null && !monstr[i].isDead && monstr[i].isVisible)
			{
				float dist = Vector3.Distance(pos, monstr[i].pos);
				if(dist < d)
				{
					finder = monstr[i];
					d = dist;
				}
			}
		}
		return finder;
	}

	/// <summary>
	/// The ground monster in range with the highest health. Because the test is &gt;=, a tie goes
	/// to the later entry, and a health of 0 still qualifies.
	/// </summary>
	public static UnitEnemy FindEnemyStrongest(Vector3 pos, float distance)
	{
		int countMonsters = monstr != null && !finish ? monstr.Length : 0;
		UnitEnemy finder = null;
		float maxHealth = 0.0f;
		for(int i = 0; i < countMonsters; i++)
		{
			if(monstr[i] != null && !monstr[i].isDead && !monstr[i].isFly && monstr[i].isVisible)
			{
				float dist = Vector3.Distance(pos, monstr[i].pos);
				if(dist <= distance && monstr[i].health >= maxHealth)
				{
					maxHealth = monstr[i].health;
					finder = monstr[i];
				}
			}
		}
		return finder;
	}

	/// <summary>
	/// The farthest ground monster within the inclusive distance. A monster at exactly pos, with
	/// distance 0, is never chosen.
	/// </summary>
	public static UnitEnemy FindEnemyRemote(Vector3 pos, float distance)
	{
		int countMonsters = monstr != null && !finish ? monstr.Length : 0;
		UnitEnemy finder = null;
		float maxDist = 0.0f;
		for(int i = 0; i < countMonsters; i++)
		{
			if(monstr[i] != null && !monstr[i].isDead && !monstr[i].isFly && monstr[i].isVisible)
			{
				float dist = Vector3.Distance(pos, monstr[i].pos);
				if(dist <= distance && dist > maxDist)
				{
					maxDist = dist;
					finder = monstr[i];
				}
			}
		}
		return finder;
	}

	public static UnitEnemy NearestEnemyFiltrName(Vector3 pos, float distance, string filtrname)
	{
		int countMonsters = monstr != null ? monstr.Length : 0;
		for(int i = 0; i < countMonsters; i++)
			if(monstr[i] != null && !monstr[i].isDead && !monstr[i].name.Equals(filtrname) && monstr[i].isVisible && Vector3.Distance(pos, monstr[i].pos) <= distance)
				return monstr[i];
		return null;
	}

	public static UnitEnemy NearestEnemyInRadius(Vector3 pos, float radius)
	{
		int countMonsters = monstr != null ? monstr.Length : 0;
		for(int i = 0; i < countMonsters; i++)
			if(isCorrectTargetEnemy(monstr[i], pos, radius))
				return monstr[i];
		return null;
	}

	public static UnitEnemy NearestEnemyInRadius(UnitEnemy[] list, Vector3 pos, float radius)
	{
		int countEnemy = list != null ? list.Length : 0;
		for(int i = 0; i < countEnemy; i++)
			if(isCorrectTargetEnemy(list[i], pos, radius))
				return list[i];
		return NearestEnemyInRadius(pos, radius);
	}

	public static UnitEnemy NearestEnemyNotFlyingInRadius(UnitEnemy[] list, Vector3 pos, float radius)
	{
		int countEnemy = list != null ? list.Length : 0;
		for(int i = 0; i < countEnemy; i++)
			if(isCorrectTargetEnemy(list[i], pos, radius) && !list[i].isFly)
				return list[i];
		countEnemy = monstr != null ? monstr.Length : 0;
		for(int i = 0; i < countEnemy; i++)
			if(isCorrectTargetEnemy(monstr[i], pos, radius) && !monstr[i].isFly)
				return monstr[i];
		return null;
	}

	/// <summary>
	/// Looks for the valid monster farthest from pos but still strictly inside the distance. Flying
	/// monsters count only when isFlyTarget is set or the trapper has impacted them. The scan stops
	/// early at a candidate close enough to the edge.
	/// </summary>
	public static UnitEnemy FindInRadiusMaxDistanceMonster(Vector3 pos, float distance, bool isFlyTarget)
	{
		int countMonsters = monstr != null && !finish ? monstr.Length : 0;
		UnitEnemy finder = null;
		float maxDist = 0.0f;
		float dist = 0.0f;
		// The tolerance is random for each call. With distance 10 it lies between 0.5 and 1.5. If
		// it is 1.2, the first new farthest candidate at 9.0 (1.0 from the edge) is returned at
		// once.
		float tolerance = UnityEngine.Random.Range(distance * 0.05f, distance * 0.15f);
		for(int i = 0; i < countMonsters; i++)
		{
			if(monstr[i] == null || monstr[i].isDead)
				continue;
			if(!isFlyTarget && monstr[i].isFly && !monstr[i].isImpactTrapper)
				continue;
			if(!monstr[i].isVisible)
				continue;
			dist = Vector3.Distance(pos, monstr[i].pos);
			if(dist < distance && dist > maxDist)
			{
				finder = monstr[i];
				maxDist = dist;
				if(Mathf.Abs(dist - distance) < tolerance)
					return finder;
			}
		}
		return finder;
	}

	/// <summary>
	/// Counts live monsters, visible or not. This count is also read after the battle has finished.
	/// </summary>
	public static int countLeaveMonsters
	{
		get
		{
			int countMonsters = monstr != null ? monstr.Length : 0;
			int n = 0;
			for(int i = 0; i < countMonsters; i++)
				if(monstr[i] != null && !monstr[i].isDead)
					n++;
			return n;
		}
	}

	/// <summary>
	/// With ignoreIsFlyTarget true, flying monsters are left out of the result.
	/// </summary>
	public static UnitEnemy[] NearnessAllMonsters(Vector3 pos, float distance, bool ignoreIsFlyTarget)
	{
		int countMonsters = monstr != null && !finish ? monstr.Length : 0;
		UnitEnemy[] list = new UnitEnemy[0];
		int n = 0;
		for(int i = 0; i < countMonsters; i++)
			if(monstr[i] != null && !monstr[i].isDead && Vector3.Distance(pos, monstr[i].pos) < distance && monstr[i].isVisible && (!ignoreIsFlyTarget || !monstr[i].isFly))
			{
				Array.Resize(ref list, n + 1);
				list[n] = monstr[i];
				n++;
			}
		return n > 0 ? list : null;
	}

	/// <summary>
	/// Every live, visible, poisoned monster, or null when there are none.
	/// </summary>
	public static UnitEnemy[] DamagePoisonMonsters
	{
		get
		{
			int countMonsters = monstr != null && !finish ? monstr.Length : 0;
			UnitEnemy[] list = new UnitEnemy[0];
			int n = 0;
			for(int i = 0; i < countMonsters; i++)
				if(monstr[i] != null && !monstr[i].isDead && monstr[i].isPoison && monstr[i].isVisible)
				{
					Array.Resize(ref list, n + 1);
					list[n] = monstr[i];
					n++;
				}
			return n > 0 ? list : null;
		}
	}

	public static UnitEnemy[] NearnessAllMonsters(Vector3 pos, float distance)
	{
		int countMonsters = monstr != null && !finish ? monstr.Length : 0;
		UnitEnemy[] list = new UnitEnemy[0];
		int n = 0;
		for(int i = 0; i < countMonsters; i++)
			if(monstr[i] != null && !monstr[i].isDead && Vector3.Distance(pos, monstr[i].pos) < distance && monstr[i].isVisible)
			{
				Array.Resize(ref list, n + 1);
				list[n] = monstr[i];
				n++;
			}
		return n > 0 ? list : null;
	}

	public static UnitEnemy[] NearnessAllMonsters(Vector3 pos, float distance, Monsters type)
	{
		int countMonsters = monstr != null && !finish ? monstr.Length : 0;
		UnitEnemy[] list = new UnitEnemy[0];
		int n = 0;
		for(int i = 0; i < countMonsters; i++)
			if(monstr[i] != null && !monstr[i].isDead && monstr[i].typeMonstres == type && Vector3.Distance(pos, monstr[i].pos) < distance && monstr[i].isVisible)
			{
				Array.Resize(ref list, n + 1);
				list[n] = monstr[i];
				n++;
			}
		return n > 0 ? list : null;
	}
	#endregion
	
	#region Drag
	/// <summary>
	/// Moves the dragged skill preview with the cursor. The cursor is projected at the preview's
	/// current screen depth and the offset from OffsetDraggableUpdate is added. draggableSkillTrans
	/// must be non-null, which Update checks before calling.
	/// </summary>
	public void ActiveDraggedUpdate()
	{
		Vector3 screenPositionDrop = msCamera.world.WorldToScreenPoint(draggableSkillTrans.position);
		
		Vector3 currentePos = new Vector3(currentMousePos.x, currentMousePos.y, screenPositionDrop.z);
		
		Vector3 newPos = msCamera.world.ScreenToWorldPoint(currentePos);
		
		Vector3 targetPos = newPos + offset;
		
		// The height is pinned to 4, and whatever lay above 4 is added to x and z. A target height
		// of 6 becomes height 4 with x and z each moved by 2.
		float deltaOffest = targetPos.y - 4;
		
		targetPos.x +=  deltaOffest;
		targetPos.z += deltaOffest;
		targetPos.y = 4.0f;
		draggableSkillTrans.position = targetPos;
		
		// The cursor state is refreshed at most every 0.1 s by a raycast into layer 30 up to 150
		// units. A hit shows the cast cursor, and a miss shows the no-cast cursor.
		if(infoBattle.skillSet)
		{
			if(Time.time > lastTimeCast)
			{
				bufRay = msCamera.world.ScreenPointToRay(currentMousePos);
				if(Physics.Raycast(bufRay, 150, 1 << 30))
				    mControl.SetCursor = listCursor.Cast;
				 else
					mControl.SetCursor = listCursor.NoCast;
				lastTimeCast = Time.time + 0.1f;
			}
		}
		lastMousePos = currentMousePos;
	}
		private float startTime;
		private float currentTime;
		private float bufTime;
		private static Vector3 lastMousePos = Vector3.zero;
		private static Vector3 currentMousePos = Vector3.zero;
		private RaycastHit infoHit;
		private Ray bufRay;
        private float lastTimeCast;

	/// <summary>
	/// Runs only once Starting is set, a battle is current and it is not finished. Branches that
	/// handle a cast or a cancel return early, so the hotkeys are skipped on that frame.
	/// </summary>
	void Update()
	{
		if(!Starting || !current || finish)
			return;
		
		bufTime = Time.time;
		// The elapsed time is reported as currentTime minus startTime, so it advances in
		// whole-second steps.
		if(bufTime > currentTime && isPlay)
		{
			infoBattle.timeShow = currentTime - startTime;
			currentTime = bufTime + 1;
		}
		
		
                        // When the princess is idle she gets a random look: LookUp when the roll
                        // exceeds 0.2, which happens about 80 % of the time. A pending finish flag
                        // plays FinishEffect once instead.
                        if(!animPrincess.isPlay)
		{
		if(!PlayFinishEffectPrincess)
			animPrincess.Set("Princess", UnityEngine.Random.Range(0.0f, 1.0f) > 0.2f ? "LookUp" : "LookDown");
		else
		{
			PlayFinishEffectPrincess = false;
			animPrincess.Set("Princess", "FinishEffect");
		}
		}

		// A left-button release applies the armed skill at the layer-30 hit point, provided
		// blockedSetTime has passed. Dragon skills need the dragon alive; otherwise the fireball
		// consumable is tried. After any hit the armed state is reset, even when no branch
		// matched.
		if(infoBattle.skillSet)
		{
			if(Input.GetMouseButtonUp(0))
			{
				bufRay = msCamera.world.ScreenPointToRay(Input.mousePosition);
				if(Time.realtimeSinceStartup > blockedSetTime && Physics.Raycast(bufRay, out infoHit, 150, 1 << 30))
			    {
				// The artefact bonus is rounded to whole energy. A positive value is granted after
				// a dragon skill cast.
				int v = Mathf.RoundToInt(mCollections.kefAddArtefacts(mCollections.typeId.C11));
					
				if(battleDragon.skill == listSkillsDragon.SummonHunterMinion && battleDragon.isLive)
				{
					draggableSkillTrans.GetComponent<TurretUnit>().StartInit(battleDragon.skillSummonHunterMinion.timeLife);
					
			        infoBattle.ButtonStartCouldDown(1);
					mAwards.UpdateCounter("ЗАКЛИНАТЕЛЬ", "ВЕЛИКИЙ_ВОЛШЕБНИК");
					
					SoundManager.PlayOneShot("DragonBattle", "CastHunterMinion");
					
					if(v > 0)
				    	infoBattle.Energy(v);
				    mControl.SetCursor = listCursor.Main;
					
				}
				else
			    if(battleDragon.skill == listSkillsDragon.RockToss && battleDragon.isLive)
				{
					SoundManager.PlayOneShot("DragonBattle", "CastBoulder");
					Vector3 pos = draggableSkillTrans.position;
					pos.y = 4.0f;
					draggableSkillTrans.position = pos;
					draggableSkillTrans.gameObject.SetActiveRecursively(false);
					draggableSkillTrans.GetComponent<RockToss>().StartInit(pos);
			        infoBattle.ButtonStartCouldDown(1);
					mAwards.UpdateCounter("ЗАКЛИНАТЕЛЬ", "ВЕЛИКИЙ_ВОЛШЕБНИК");
					if(v > 0)
				    	infoBattle.Energy(v);
				    mControl.SetCursor = listCursor.Main;
					
				}
				else
			    if(battleDragon.skill == listSkillsDragon.Vortex && battleDragon.isLive)
				{
					if(draggableSkillTrans != null)
				      	Destroy(draggableSkillTrans.gameObject);
					infoBattle.ButtonStartCouldDown(1);
				    Vector3 v3 = infoHit.point;
					SoundManager.PlayOneShot("DragonBattle", "Vortex");
				    (Instantiate(infoBattle.prefab(49), v3, Quaternion.identity) as GameObject).GetComponent<Vortex>().StartInit();
					mAwards.UpdateCounter("ЗАКЛИНАТЕЛЬ", "ВЕЛИКИЙ_ВОЛШЕБНИК");
					if(v > 0)
				    	infoBattle.Energy(v);
				    mControl.SetCursor = listCursor.Main;
				}
				else
			    if(infoBattle.typeConsumables == listTypeConsumables.FireballScroll)
				{
					if(draggableSkillTrans != null)
				      	Destroy(draggableSkillTrans.gameObject);
					
					infoBattle.onhoverTurretPlacement = false;
					infoBattle.ValueConsumable(listTypeConsumables.FireballScroll, true);
					infoBattle.ButtonStartCouldDown(5);
				    Vector3 v3 = infoHit.point;
					mAwards.UpdateCounter("ЗАКЛИНАТЕЛЬ", "ВЕЛИКИЙ_ВОЛШЕБНИК");
				    (Instantiate(infoBattle.prefab(3), v3, Quaternion.identity) as GameObject).GetComponent<FireballScroll>().StartInit(0.25f);
				    mControl.SetCursor = listCursor.Main;
				}
				// The reset and return happen only when the raycast hit; a miss falls through to
				// the cancel handling below.
				infoBattle.resetSetActiveObject = true;
				return;
			    }
			}
		}
		
		if(infoBattle.setActive)
		{
			// && binds tighter than ||. So a right click or Escape always cancels, while a left
			// click cancels only with the no-cast cursor and after timeSetActive.
			if(Input.GetMouseButtonUp(1) || Input.GetKeyUp(KeyCode.Escape) || Input.GetMouseButtonUp(0) && mControl.currentCursor(listCursor.NoCast) && Time.realtimeSinceStartup > infoBattle.timeSetActive)
			{
				if(draggableSkillTrans != null)
				      	Destroy(draggableSkillTrans.gameObject);
				infoBattle.resetSetActiveObject = true;
				return;
			}			
			currentMousePos = Input.mousePosition;
			if(lastMousePos != currentMousePos && draggableSkillTrans != null && !infoBattle.onhoverTurretPlacement)
			{
				ActiveDraggedUpdate();
			}
		}
		
		// The else-if chain handles at most one hotkey per frame. Keys that arm a selection also
		// set blockedSetTime, so a click in the next 0.1 s does not count as a cast.
		if(Input.GetKeyUp(KeyCode.Alpha1))
		{
			blockedSetTime = Time.realtimeSinceStartup + 0.1f;
		    infoBattle.InputDownSelectTurret(0);
		}
		else
		if(Input.GetKeyUp(KeyCode.Alpha2))
		{
			blockedSetTime = Time.realtimeSinceStartup + 0.1f;
		    infoBattle.InputDownSelectTurret(1);
		}
		else
		if(Input.GetKeyUp(KeyCode.Alpha3))
		{
			blockedSetTime = Time.realtimeSinceStartup + 0.1f;
		    infoBattle.InputDownSelectTurret(2);
		}
		else
		if(Input.GetKeyUp(KeyCode.Space))
		{
			infoBattle.isPause = !infoBattle.isPause;
		}
		else
		if(Input.GetKeyUp(KeyCode.Return))
		{
			current.RunWave(true, true);
		}
		else
		if(Input.GetKeyUp(KeyCode.Q))
		{
			blockedSetTime = Time.realtimeSinceStartup + 0.1f;
			// The skill index depends on the selected dragon: dragon 0, dragon 1, or any other
			// value.
			int index = mTeleport.selectDragonIndex == 0 ? 11 : (mTeleport.selectDragonIndex == 1 ? 25 : 27);
			infoBattle.SkillSet(index);
		}
		else
		if(Input.GetKeyUp(KeyCode.W))
		{
			blockedSetTime = Time.realtimeSinceStartup + 0.1f;
			int index = mTeleport.selectDragonIndex == 0 ? 12 : (mTeleport.selectDragonIndex == 1 ? 26 : 28);
		    infoBattle.SkillSet(index);
		}
		else
		if(Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.RightShift))
		{
		    infoBattle.Boost2x();
		}
		else
		if(Input.GetKeyUp(KeyCode.A))
		{
			blockedSetTime = Time.realtimeSinceStartup + 0.1f;
			infoBattle.ConsumableSet(17);
		}
		else
		if(Input.GetKeyUp(KeyCode.S))
		{
			blockedSetTime = Time.realtimeSinceStartup + 0.1f;
			infoBattle.ConsumableSet(16);
		}
		else
		if(Input.GetKeyUp(KeyCode.D))
		{
			blockedSetTime = Time.realtimeSinceStartup + 0.1f;
			infoBattle.ConsumableSet(13);
		}
		else
		if(Input.GetKeyUp(KeyCode.F))
		{
			blockedSetTime = Time.realtimeSinceStartup + 0.1f;
			infoBattle.ConsumableSet(14);
		}
		else
		if(Input.GetKeyUp(KeyCode.G))
		{
			blockedSetTime = Time.realtimeSinceStartup + 0.1f;
			infoBattle.ConsumableSet(15);
		}
	}
	
	/// <summary>
	/// Places the dragged object at the world point 17 units in front of the camera under the
	/// cursor. It stores the difference between that point and its re-projection as the drag
	/// offset. Updating lastMousePos stops Update from moving the object again until the mouse
	/// moves.
	/// </summary>
	public static void OffsetDraggableUpdate()
	{
		if(draggableSkillTrans != null)
		{
			currentMousePos = Input.mousePosition;
			Vector3 screenPositionDrop = msCamera.world.ScreenToWorldPoint(new Vector3(currentMousePos.x, currentMousePos.y, 17.0f));
			
			Vector3 currentePos = new Vector3(currentMousePos.x, currentMousePos.y, msCamera.world.WorldToScreenPoint(screenPositionDrop).z);
			
			Vector3 newPos = msCamera.world.ScreenToWorldPoint(currentePos);
			
			offset = screenPositionDrop - newPos;
					
			draggableSkillTrans.position = screenPositionDrop;
			
			lastMousePos = currentMousePos;
		}
	}
	#endregion
		
	#region ActionsForAll
	/// <summary>
	/// Returns the first free unit in array order, not the nearest. The unit must be within the
	/// inclusive radius, not moving to a rail point, and below its maximum number of attacking
	/// enemies.
	/// </summary>
	public static TurretUnit NearestUnitToAttack(Vector3 pos, float radius)
	{
		int countMans = mans != null && !finish ? mans.Length : 0;
		for (int i = 0; i < countMans; i++)
		    if(mans[i] != null && !mans[i].movedToRailPoint && !mans[i].isDead && Vector3.Distance(pos, mans[i].currentPosition) <= radius && mans[i].countCurrentAttackedEnemies < mans[i].settings.maxCountAttackEnemies)
			    return mans[i];
		return null;
	}

	public static TurretUnit NearestUnit(Vector3 pos, float radius)
	{
		int countMans = mans != null && !finish ? mans.Length : 0;
		for (int i = 0; i < countMans; i++)
		    if(mans[i] != null && !mans[i].movedToRailPoint && !mans[i].isDead && Vector3.Distance(pos, mans[i].currentPosition) <= radius)
			    return mans[i];
		return null;
	}

	/// <summary>
	/// Hits count only while the princess has health left. The outcome checks run after the damage
	/// is added. A victory needs spawning to be over, no waves left, health remaining and no live
	/// monsters.
	/// </summary>
	public void AttackPrincess(int damage)
	{
		if(infoBattle.balanceHealthPrincess > 0)
		{
			infoBattle.damageFTE += damage;
			if(hitEffectPrincess != null)
				hitEffectPrincess.Emit(1);
			SoundManager.PlayOneShot("GUISoundsBattle", "HitGirl");
			// On defeat, prefab 58 spawns at the princess position and is registered for removal.
			// ExitBattle is then called with false.
			if(!startingInstantMonsters && infoBattle.balanceAllWavesBattle < 1 && infoBattle.balanceHealthPrincess > 0 && countLeaveMonsters < 1)
		    {
				infoBattle.ExitBattle(true, false);
		    }
		    else if(infoBattle.balanceHealthPrincess < 1)
			{
				SoundManager.PlayOneShot("GUISoundsBattle", "LastHitGirl");
			    addRemove = Instantiate(infoBattle.prefab(58), isPosMainSource, Quaternion.identity) as GameObject;
			    infoBattle.ExitBattle(false, false);
			
			}

		}
	}
		
	#endregion
	
	#region PointBattleObject
	/// <summary>
	/// Editor helper that gathers every placement point under this object.
	/// </summary>
	[ContextMenu("Собрать точки установки турелей")]
	private void collectPoint()
	{
		points = GetComponentsInChildren<PointBattleObject>();
	}
	public int countFreePointsTurret
	{
		get
		{
			int _n = 0;
			for(int i = 0; i < points.Length; i++)
				if(points[i].Free)
					_n++;
			return _n;
		}
	}
	private bool _showPoints = false;

	/// <summary>
	/// A change shows or hides every placement point and switches the cursor. The panelExit update
	/// at the end runs even when the value is unchanged.
	/// </summary>
	public bool showPoints
	{
		get
        {
			return _showPoints;
		}
		set
		{
			if(_showPoints != value)
			{
				int _n = 0;
				for(int i = 0; i < points.Length; i++)
				{
					points[i].show = value;
					if(points[i].Free)
						 _n++;
					
				}

				_showPoints = value;

				mControl.SetCursor = value ? listCursor.Magick : listCursor.Main;

				// Hiding ends turret placement: the chosen turret type is cleared, and the buy
				// panel closes when no free point is left. The preview is destroyed, and the
				// static reference cleared, so later code does not use a destroyed object.
				if(!value)
				{
					Turret.typeInstant = Turret.listTurret.None;
					if(_n == 0)
				    {
						infoBattle.statePanelBuyTurret = false;
				    }
					infoBattle.turretSet = false;
					if(draggableSkillTrans != null)
					{
				      	Destroy(draggableSkillTrans.gameObject);
						draggableSkillTrans = null;
					}
					infoBattle.onhoverTurretPlacement = false;
				}
				
			}
			sWin.panelExit = value;
		}
	}

	/// <summary>
	/// Forwards the value to every point. points must be assigned, because OnEnable calls this
	/// without checking.
	/// </summary>
	public bool resetPoints
	{
		set
		{
			for(int i = 0; i < points.Length; i++)
				points[i].reset = value;
		}
	}
	
	#endregion
	
	#region FinishEffect
	
	/// <summary>
	/// This getter has side effects. The clone is made while emission is off, so it starts with
	/// emission disabled. The original's emission is then switched back on, but the original itself
	/// is deactivated.
	/// </summary>
	public Transform finishEffectCopy
	{
		get
		{
			finishEffect[0].enableEmission = false;
			Transform f = (Instantiate(finishEffect[0], finishEffect[0].transform.position, finishEffect[0].transform.rotation) as ParticleSystem).transform;
			finishEffect[0].enableEmission = true;
			stateFinishEffect = false;
			return f;
		}
	}
		
	public bool stateFinishEffect
	{
		set
		{
			if (value)
			{
				finishEffect[0].gameObject.SetActiveRecursively(true);
				effectFinishRate = 0f;
			}
			else
				finishEffect[0].gameObject.SetActiveRecursively(false);
		}
	}
		
	/// <summary>
	/// The input is clamped to 0..1. A value of 0.5 gives emission rates of 0.5, 1.5, 5 and 22.5.
	/// </summary>
	public float effectFinishRate
	{
		set
		{
			if (value < 0) value = 0;
			if (value > 1) value = 1;

			for(int i = 0; i < maxRateFinishEffect.Length; i++)
				finishEffect[i].emissionRate = value * maxRateFinishEffect[i];
		}
	}
	
	#endregion
	
	#region Animation
	/// <summary>
	/// Starts each tree animation in turn after a random 0.25 to 0.75 s plus one frame, so the
	/// trees do not move in step.
	/// </summary>
	private IEnumerator PlayAnimTree()
	{
		if(animTree != null)
		    for(int i = 0; i < animTree.Length; i++)
		    {
			    yield return new WaitForSeconds(UnityEngine.Random.Range(0.25f, 0.75f));
			    yield return null;
			    animTree[i].Play();
		    }
		yield return null;
	}
	#endregion
		
	#region PointStayDragon
	public static Transform startPointDragon
	{
		get
		{
			return current != null ? current.pointStartDragon : null;
		}
	}

	[SerializeField]
	private Transform pointStartDragon;
	#endregion
		
	#region OnDisable
	/// <summary>
	/// Destroys every object still registered for removal and resets the cursor. Clearing current
	/// last makes the static accessors return their defaults until the next battle is enabled.
	/// </summary>
	void OnDisable()
	{
		isPlay = false;
		animPrincess.Stop = true;
		int n = removeObjects != null ? removeObjects.Length : 0;
		for(int i = 0; i < n; i++)
		    if(removeObjects[i] != null)
			    Destroy(removeObjects[i]);
		removeObjects = null;
		mControl.SetCursor = listCursor.Main;
		current = null;
	}
	#endregion
	
}
