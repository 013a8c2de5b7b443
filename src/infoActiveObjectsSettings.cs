/*
 * Holds the data classes that XmlSerializer maps to and from the game's settings files: defense
 * units, turrets, monsters, consumables, turret upgrade skills, monster skills and dragon skills.
 * The List classes near the end carry XmlRoot names and hold arrays or single elements of the
 * nested classes, which in turn hold plain values, per-level arrays or further nested elements.
 * Some read-only properties turn stored numbers into values used in play. They roll damage or
 * chances with UnityEngine.Random and add or scale by values from mCollections for several typeId
 * ids, so repeated reads can differ. Fields marked XmlIgnore hold runtime state, such as stock
 * counts and init or upgrade flags, that never comes from the files.
 */
using System.Xml.Serialization;
using System;
using UnityEngine;

/// <summary>
/// Serves only as a container: every settings type is nested inside it, so outside code names them
/// as infoActiveObjectsSettings plus the nested name, and the class itself has no state.
/// </summary>
public class infoActiveObjectsSettings
{
    /// <summary>
    /// Chooses when a spawning monster skill fires. smLeaveMonsters stores one value of this enum
    /// and exposes one bool property per member, so for each named value exactly one of those
    /// properties is true.
    /// </summary>
    public enum typeActivateSkillMonster
    {
        Die,
        MagicImpact,
        CoolDown
    }

    /// <summary>
    /// Settings for one defense unit, read as an element of ListDefenseUnits.settings.
    /// XmlSerializer first builds the object with the parameterless constructor, then sets only the
    /// attributes present in the file, so the inline initializers below act as defaults for missing
    /// attributes.
    /// </summary>
    [Serializable]
    public class UnitTurret
    {
        [XmlAttribute("Название")]
        public string name = "Lookout";

        [XmlAttribute("Количество_жизни")]
        public float health = 100;

        [XmlAttribute("Мин_дамаг")]
        public float minDamage = 1;

        [XmlAttribute("Мах_дамаг")]
        public float maxDamage = 3;

        [XmlAttribute("Время_возрождения")]
        public float timeRevival = 10;

        [XmlAttribute("Дальность_атаки")]
        public float distanceFiringAttack = 4;

        [XmlAttribute("Радиус_для_ближайшего_боя")]
        public float distanceAttack = 0.55f;

        [XmlAttribute("Период_атаки")]
        public float timePeriodAttacks = 1;

        [XmlAttribute("Период_стрельбы")]
        public float timePeriodFiring = 3;

        [XmlAttribute("Урон_при_стрельбе")]
        public float damageFiring = 10;

        [XmlAttribute("Скорость_передвижения")]
        public float speedMoved = 1;

        [XmlAttribute("Вероятность_критического_дамага")]
        public float chanceCriticalDamage = 0.15f;

        [XmlAttribute("Критический_дамаг")]
        public float valueCriticalDamage = 0.15f;

        /// <summary>
        /// The file supplies the damage type as a string, and the attribute hides it from the Unity
        /// inspector; typedamage further down holds the enum form, and nothing in this class
        /// converts one into the other.
        /// </summary>
        [XmlAttribute("Тип_повреждения")]
        [HideInInspector]
        public string nametypedamage = "none";

        /// <summary>
        /// The attribute name keeps the spelling of the field and must match existing files
        /// exactly, since XmlSerializer matches attribute names character for character.
        /// </summary>
        [XmlAttribute("Радиус_поиска_турели_для_ауры")]
        public float radiusFindTurert = 2;

        [XmlAttribute("Улучшение_радиуса_атаки_турели")]
        public float changeradiusAttacs = 0.15f;

        [XmlAttribute("Ускорение_периода_атаки")]
        public float changeperiodAttacs = 0.1f;

        [XmlAttribute("Количество_атакуемых_монстров")]
        public int maxCountAttackEnemies = 1;

        /// <summary>
        /// Has no XmlAttribute, so XmlSerializer writes this enum as a child element named
        /// typedamage rather than as an attribute; it starts as magical here, while Monstr starts
        /// as none.
        /// </summary>
        public TypeImpactInBattle typedamage = TypeImpactInBattle.magical;
        [XmlAttribute("Защита_физическая")]
        public float protectphysic = 1;
        [XmlAttribute("Защита_от_магии")]
        public float protectmagic;


        /// <summary>
        /// Copies each of the twenty-one fields one by one. It reads the raw health field rather
        /// than the Health property, so no collection bonus is stored in the copy; the bonus is
        /// added again when the copy's Health is read. Every field is a value type or a string, so
        /// later changes to the copy do not reach the source. A field added to the class must also
        /// be added here, or copies will silently keep its default.
        /// </summary>
        public UnitTurret(UnitTurret copy)
        {
            this.name = copy.name;
            this.health = copy.health;
            this.minDamage = copy.minDamage;
            this.maxDamage = copy.maxDamage;
            this.timeRevival = copy.timeRevival;
            this.distanceFiringAttack = copy.distanceFiringAttack;
            this.distanceAttack = copy.distanceAttack;
            this.timePeriodAttacks = copy.timePeriodAttacks;
            this.timePeriodFiring = copy.timePeriodFiring;
            this.speedMoved = copy.speedMoved;
            this.chanceCriticalDamage = copy.chanceCriticalDamage;
            this.valueCriticalDamage = copy.valueCriticalDamage;
            this.nametypedamage = copy.nametypedamage;
            this.radiusFindTurert = copy.radiusFindTurert;
            this.changeradiusAttacs = copy.changeradiusAttacs;
            this.changeperiodAttacs = copy.changeperiodAttacs;
            this.maxCountAttackEnemies = copy.maxCountAttackEnemies;
            this.typedamage = copy.typedamage;
            this.protectphysic = copy.protectphysic;
            this.protectmagic = copy.protectmagic;
            this.damageFiring = copy.damageFiring;
        }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor, and because the copy constructor
        /// exists the compiler does not add one, so this empty constructor must stay for loading
        /// ListDefenseUnits to work.
        /// </summary>
        public UnitTurret()
        {

        }

        /// <summary>
        /// Adds bonuses on each read: 100 when mCollections.isGetCollection returns true for C9,
        /// plus the kefAddArtefacts value for C9 only for units named GolemMk1 or GolemMk2.
        /// Example: health 100 with C9 held, a GolemMk1 and an artefact value of 25 gives 100 + 100
        /// + 25 = 225, while a unit with any other name gets 200. The setter writes the raw field,
        /// so setting 150 and reading back gives 150 plus the bonus. As a public get/set property
        /// it is also written by XmlSerializer as a Health element.
        /// </summary>
        public float Health
        {
            get
            {
                float a = mCollections.isGetCollection(mCollections.typeId.C9) ? 100 : 0;

                if (name.Equals("GolemMk1") || name.Equals("GolemMk2"))
                {
                    a += mCollections.kefAddArtefacts(mCollections.typeId.C9);
                }

                return health + a;
            }
            set { health = value; }
        }

        /// <summary>
        /// Divides the stored period by the kefAddArtefacts value for C8, read afresh on each call,
        /// so a value above 1 shortens the period: 3 / 1.5 = 2. Being get-only, XmlSerializer does
        /// not write it.
        /// </summary>
        public float TimePeriodFiring
        {
            get { return timePeriodFiring / mCollections.kefAddArtefacts(mCollections.typeId.C8); }
        }

        /// <summary>
        /// Rolls a new value on every read. UnityEngine.Random.Range on floats includes both ends,
        /// so minDamage 1 and maxDamage 3 give anything from 1 to 3, and then the C10 artefact
        /// value is added: a roll of 2.4 plus 0.5 gives 2.9. Reading it twice for one hit yields
        /// two different numbers, so callers should read it once and keep the result.
        /// </summary>
        public float damage
        {
            get
            {
                float val = UnityEngine.Random.Range(minDamage, maxDamage);
                val += mCollections.kefAddArtefacts(mCollections.typeId.C10);
                return val;
            }
        }
    }

    /// <summary>
    /// Fireball consumable settings. The XmlIgnore count is runtime stock that the file never
    /// supplies, so it is 0 after loading until other code sets it.
    /// </summary>
    [Serializable]
    public class expendableFireballScroll
    {
        [XmlAttribute("Радиус_сплеша")]
        public float radius;

        [XmlAttribute("Повреждения")]
        public float damage;

        [XmlAttribute("Время_отката")]
        public float timePeriod;

        [XmlAttribute("Задержка")]
        public float delay;

        [XmlAttribute("Скорость")]
        public float speed;

        /// <summary>
        /// Excluded from XML on purpose, so saving these settings back never writes the player's
        /// stock into the settings file.
        /// </summary>
        [XmlIgnore]
        public int count;
    }

    /// <summary>
    /// Elemental scroll settings; like each consumable class here, it keeps its runtime count
    /// outside the file.
    /// </summary>
    [Serializable]
    public class expendableElementalScroll
    {
        [XmlAttribute("Время_жизни")]
        public float timeLife;

        [XmlAttribute("Время_отката")]
        public float timePeriod;

        [XmlIgnore]
        public int count;
    }

    /// <summary>
    /// Energy potion settings; game code should read Energy rather than the raw energy field so the
    /// artefact bonus is included.
    /// </summary>
    [Serializable]
    public class expendableEnergyPotion
    {
        [XmlAttribute("Количество_энергии")]
        public int energy;

        [XmlAttribute("Время_получения_всего_эффекта")]
        public float time;

        [XmlAttribute("Время_отката")]
        public float timePeriod;

        [XmlIgnore]
        public int count;

        /// <summary>
        /// Adds the C7 artefact value, rounded with Mathf.RoundToInt, to the stored energy on each
        /// read: energy 20 with a value of 4.6 gives 20 + 5 = 25. Mathf.RoundToInt sends exact
        /// halves to the even neighbour, so 2.5 adds 2 and 3.5 adds 4.
        /// </summary>
        public int Energy
        {
            get
            {
                return energy + Mathf.RoundToInt(mCollections.kefAddArtefacts(mCollections.typeId.C7));
            }
        }
    }

    /// <summary>
    /// Health potion settings; unlike the energy potion it has no bonus property, so the stored
    /// health is the full amount.
    /// </summary>
    [Serializable]
    public class expendableHealthPotion
    {
        [XmlAttribute("Количество_лечения")]
        public float health;

        [XmlAttribute("Время_получения_всего_эффекта")]
        public float time;

        [XmlAttribute("Время_отката")]
        public float timePeriod;

        [XmlIgnore]
        public int count;
    }

    /// <summary>
    /// Soul shot settings holding the damage multiplier, cooldown and runtime stock.
    /// </summary>
    [Serializable]
    public class expendableSoulShots
    {
        [XmlAttribute("Увеличение_повреждения")]
        public float valueMultyDamage;

        [XmlAttribute("Время_отката")]
        public float timePeriod;

        [XmlIgnore]
        public int count;
    }

    /// <summary>
    /// Groups one settings element per consumable under ListExpendables. An element missing from
    /// the file leaves its field null, because none of the five fields has an initializer, so code
    /// reading them must handle null.
    /// </summary>
    [Serializable]
    public class consumablesInfo
    {
        [XmlElement("Настройка_SoulShots")]
        public expendableSoulShots SoulShots;

        [XmlElement("Настройка_HealthPotion")]
        public expendableHealthPotion HealthPotion;

        [XmlElement("Настройка_EnergyPotion")]
        public expendableEnergyPotion EnergyPotion;

        [XmlElement("Настройка_ElementalScroll")]
        public expendableElementalScroll ElementalScroll;

        [XmlElement("Настройка_FireballScroll")]
        public expendableFireballScroll FireballScroll;
    }

    /// <summary>
    /// Plain bool switches, all false by default. With no XML attributes on them, any XmlSerializer
    /// use writes each as its own child element named after the field.
    /// </summary>
    [Serializable]
    public class infoEnabledSkill
    {
        public bool enabledIgnoreUnit;
        public bool enabledIgnoreFreeze;
        public bool enabledIgnoreStopped;
        public bool enabledAura;
        public bool enabledShield;
        public bool enabledBloodLust;
        public bool enabledLeaveMonsters;
        public bool enabledLeaveEgges;
        public bool enabledLeaveJar;
        public bool enabledLeaveBomb;
        public bool enabledLeaveCrystals;
        public bool enabledTeleporting;
        public bool enabledTurretSwitchOff;
        public bool enabledGrowth;
    }

    /// <summary>
    /// Per-level poison settings. Each array holds one entry per level, indexed from 0, and is
    /// stored in a single attribute as a space-separated list such as 3 5 8. The file replaces the
    /// whole array, so a list of a different length changes how many levels exist. init and upgrade
    /// are runtime flags outside the file; upgrade starts true here.
    /// </summary>
    [Serializable]
    public class stPoison
    {
        [XmlIgnore]
        public bool init;

        [XmlIgnore]
        public bool upgrade = true;

        [XmlAttribute("Продолжительность")]
        public float[] duration = new float[] { 3, 5, 8 };

        [XmlAttribute("Наносимый_урон")]
        public float[] damage = new float[] { 5, 10, 50 };

        [XmlAttribute("Стоимость")]
        public int[] cost = new int[] { 55, 100, 150 };
    }

    [Serializable]
    public class stSleepyHollow
    {
        /// <summary>
        /// Starts false, unlike most turret skill classes in this file, where upgrade starts true.
        /// </summary>
        [XmlIgnore]
        public bool upgrade = false;

        [XmlIgnore]
        public bool init;

        /// <summary>
        /// All three levels share the same default values, so upgrading this skill changes nothing
        /// unless the file supplies different ones.
        /// </summary>
        [XmlAttribute("Время_отката")]
        public float[] coolDown = new float[] { 45, 45, 45 };

        [XmlAttribute("Обездвижить_на_время")]
        public float[] time = new float[] { 5, 5, 5 };

        [XmlAttribute("Стоимость")]
        public int[] cost = new int[] { 600, 600, 600 };
    }

    /// <summary>
    /// Per-level trapper settings: duration, cost and cooldown, each with three default entries.
    /// </summary>
    [Serializable]
    public class stTrapper
    {
        [XmlIgnore]
        public bool init;

        [XmlIgnore]
        public bool upgrade = true;

        [XmlAttribute("Продолжительность")]
        public float[] duration = new float[] { 0.5f, 0.8f, 1.2f };

        [XmlAttribute("Стоимость")]
        public int[] cost = new int[] { 350, 500, 750 };

        [XmlAttribute("Время_отката")]
        public float[] coolDown = new float[] { 45, 45, 45 };
    }

    /// <summary>
    /// Per-level wave settings; damage, radius, freeze strength and time are all looked up by the
    /// same level index.
    /// </summary>
    [Serializable]
    public class stIceThomsWave
    {
        [XmlIgnore]
        public bool init;

        [XmlIgnore]
        public bool upgrade = true;

        [XmlAttribute("Стоимость")]
        public int[] cost = new int[] { 100, 200, 300 };

        [XmlAttribute("Время_отката")]
        public float[] coolDown = new float[] { 30, 30, 30 };
        [XmlAttribute("Радиус")]
        public float[] radius = new float[] { 0.5f, 0.8f, 1.2f };
        [XmlAttribute("Наносимый_урон_мин")]
        public float[] minDamage = new float[] { 5, 10, 20 };
        [XmlAttribute("Наносимый_урон_max")]
        public float[] maxDamage = new float[] { 10, 20, 40 };
        [XmlAttribute("Сила_замарозки")]
        public float[] freeze = new float[] { 0.1f, 0.3f, 0.5f };
        [XmlAttribute("Время")]
        public float[] time = new float[] { 1f, 2f, 3f };

        /// <summary>
        /// Rolls between the level's minimum and maximum, both ends included for floats: level 1
        /// with the defaults gives 10 to 20. level must be a valid index into both arrays, which
        /// with the defaults means 0, 1 or 2; nothing clamps it here, unlike
        /// skillThunderSlam.Stopped.
        /// </summary>
        public float damage(int level)
        {
            return UnityEngine.Random.Range(minDamage[level], maxDamage[level]);
        }
    }

    /// <summary>
    /// Per-level glazier settings with two separate chance tables, one for freezing and one for
    /// armor damage.
    /// </summary>
    [Serializable]
    public class stGlazier
    {
        [XmlIgnore]
        public bool init;

        [XmlIgnore]
        public bool upgrade = true;

        [XmlAttribute("Время_обездвиживания")]
        public float[] timeFreeze = new float[] { 1.5f, 2.5f, 3.5f };

        [XmlAttribute("Шанс_обездвижить")]
        public float[] chanceFreeze = new float[] { 0.05f, 0.1f, 0.25f };

        [XmlAttribute("Урон_броне")]
        public float[] damageArmor = new float[] { 1, 2, 3 };

        [XmlAttribute("Шанс_на_урон_броне")]
        public float[] chanceDamageArmor = new float[] { 0.05f, 0.1f, 0.3f };

        [XmlAttribute("Стоимость")]
        public int[] cost = new int[] { 100, 200, 300 };

        /// <summary>
        /// Draws a float in the range 0 to 1 and compares it with &lt;=, so a chance of 0.1
        /// succeeds about one time in ten. A chance of 1 or more always succeeds, and a chance of 0
        /// succeeds only when the draw is exactly 0.
        /// </summary>
        public bool isFreeze(int level)
        {
            return UnityEngine.Random.Range(0f, 1f) <= chanceFreeze[level];
        }
        /// <summary>
        /// Rolls independently of isFreeze, so a single hit can freeze and damage armor, do only
        /// one of the two, or do neither.
        /// </summary>
        public bool isDamageArmor(int level)
        {
            return UnityEngine.Random.Range(0f, 1f) <= chanceDamageArmor[level];
        }
    }

    /// <summary>
    /// Per-level settings with a flat default cost of 300 at every level.
    /// </summary>
    [Serializable]
    public class stZeroCold
    {
        [XmlIgnore]
        public bool init;

        [XmlIgnore]
        public bool upgrade = true;

        [XmlAttribute("Стоимость")]
        public int[] cost = new int[] { 300, 300, 300 };

        [XmlAttribute("Продолжительность")]
        public float[] duration = new float[] { 0.5f, 0.75f, 1f };

        [XmlAttribute("Увеличение_силы")]
        public float[] addforce = new float[] { 0.1f, 0.2f, 0.3f };
    }

    /// <summary>
    /// Per-level vengeance settings; the default cost is 500 at level 0 and 100 at each later
    /// level.
    /// </summary>
    [Serializable]
    public class stVengeance
    {
        [XmlIgnore]
        public bool init;

        [XmlIgnore]
        public bool upgrade = true;

        [XmlAttribute("Стоимость")]
        public int[] cost = new int[] { 500, 100, 100 };

        [XmlAttribute("Урон_минимум")]
        public float[] minDamage = new float[] { 15, 20, 30 };

        [XmlAttribute("Урон_максимум")]
        public float[] maxDamage = new float[] { 25, 40, 50 };

        [XmlAttribute("Радиус_сплеша")]
        public float[] radius = new float[] { 5, 7, 10 };

        /// <summary>
        /// Same rolling rule as the other damage(level) methods: level 2 with the defaults gives 30
        /// to 50, and an index outside the arrays throws.
        /// </summary>
        public float damage(int level)
        {
            return UnityEngine.Random.Range(minDamage[level], maxDamage[level]);
        }
    }

    /// <summary>
    /// Per-level armor and health additions, with the same cost pattern of a high first entry as
    /// stVengeance.
    /// </summary>
    [Serializable]
    public class stAdvancedReciept
    {
        [XmlIgnore]
        public bool init;

        [XmlIgnore]
        public bool upgrade = true;

        [XmlAttribute("Стоимость")]
        public int[] cost = new int[] { 500, 100, 200 };

        [XmlAttribute("Добавка_к_броне")]
        public float[] armor = new float[] { 3, 4, 5 };

        [XmlAttribute("Добавка_здоровья")]
        public float[] health = new float[] { 500, 750, 1000 };
    }

    /// <summary>
    /// upgrade starts false for this class, as it does for stSleepyHollow and stHalfLife.
    /// </summary>
    [Serializable]
    public class stWarCry
    {
        [XmlIgnore]
        public bool upgrade = false;

        [XmlIgnore]
        public bool init;

        /// <summary>
        /// Each array here is indexed by the same level; radius grows from 3 to 4.3 and gain from 1
        /// to 1.75 over the three default levels.
        /// </summary>
        [XmlAttribute("Период_активации")]
        public float[] periodTime = new float[] { 30, 30, 30 };

        [XmlAttribute("Стоимость")]
        public int[] cost = new int[] { 600, 100, 100 };

        [XmlAttribute("Радиус")]
        public float[] radius = new float[] { 3, 3.3f, 4.3f };

        [XmlAttribute("Время_воздействия")]
        public float[] timeActivate = new float[] { 5, 6, 7 };

        [XmlAttribute("Увеличить_повреждения")]
        public float[] gain = new float[] { 1, 1.5f, 1.75f };
    }

    /// <summary>
    /// Per-level aura boosts; gaindamage is 0 at level 0 by default, so the first level adds only
    /// critical chance.
    /// </summary>
    [Serializable]
    public class stSixthSense
    {
        [XmlIgnore]
        public bool init;

        [XmlIgnore]
        public bool upgrade = true;

        [XmlAttribute("Стоимость")]
        public int[] cost = new int[] { 400, 150, 200 };

        [XmlAttribute("Усиление_ауры")]
        public float[] gaindamage = new float[] { 0, 0.05f, 0.25f };

        [XmlAttribute("Увеличение_шанса_критикала")]
        public float[] gainchancecrit = new float[] { 0.02f, 0.03f, 0.05f };
    }

    /// <summary>
    /// Per-level slam settings combining a damage roll, a freeze chance and a cooldown.
    /// </summary>
    [Serializable]
    public class stSlam
    {
        [XmlIgnore]
        public bool init;

        [XmlIgnore]
        public bool upgrade = true;

        [XmlAttribute("Стоимость")]
        public int[] cost = new int[] { 150, 150, 150 };

        [XmlAttribute("Урон_минимум")]
        public float[] minDamage = new float[] { 5, 10, 20 };

        [XmlAttribute("Урон_максимум")]
        public float[] maxDamage = new float[] { 15, 30, 40 };

        [XmlAttribute("Вероятность")]
        public float[] chanceFreeze = new float[] { 0.05f, 0.08f, 0.15f };

        [XmlAttribute("Время_воздействия")]
        public float[] time = new float[] { 0.5f, 0.75f, 1 };

        [XmlAttribute("Радиус_повреждения")]
        public float[] radius = new float[] { 0.25f, 1.25f, 1.5f };

        [XmlAttribute("Длина_волны")]
        public float[] length = new float[] { 1, 1.25f, 1.5f };

        [XmlAttribute("Время_отката")]
        public float[] coolDown = new float[] { 15, 20, 25 };

        /// <summary>
        /// Rolls between minDamage and maxDamage for the level: level 0 with the defaults gives 5
        /// to 15.
        /// </summary>
        public float damage(int level)
        {
            return UnityEngine.Random.Range(minDamage[level], maxDamage[level]);
        }

        /// <summary>
        /// Uses the same draw-and-compare rule as stGlazier.isFreeze, with this class's own
        /// chanceFreeze table.
        /// </summary>
        public bool isFreeze(int level)
        {
            return UnityEngine.Random.Range(0f, 1f) <= chanceFreeze[level];
        }
    }

    /// <summary>
    /// Per-level mechanized attack settings; length keeps the same 2.5 at every default level.
    /// </summary>
    [Serializable]
    public class stMechanizedAttack
    {
        [XmlIgnore]
        public bool init;

        [XmlIgnore]
        public bool upgrade = true;

        [XmlAttribute("Стоимость")]
        public int[] cost = new int[] { 150, 150, 150 };

        [XmlAttribute("Урон_минимум")]
        public float[] minDamage = new float[] { 5, 10, 20 };

        [XmlAttribute("Урон_максимум")]
        public float[] maxDamage = new float[] { 15, 30, 40 };

        [XmlAttribute("Длина_выпуска")]
        public float[] length = new float[] { 2.5f, 2.5f, 2.5f };

        [XmlAttribute("Радиус_повреждения")]
        public float[] radius = new float[] { 0.25f, 1.25f, 1.5f };

        [XmlAttribute("Время")]
        public float[] timeAction = new float[] { 4.5f, 7.5f, 9.5f };

        [XmlAttribute("Время_отката")]
        public float[] coolDown = new float[] { 15, 20, 25 };

        /// <summary>
        /// Rolls the level's damage the same way as stSlam.damage, with identical default tables.
        /// </summary>
        public float damage(int level)
        {
            return UnityEngine.Random.Range(minDamage[level], maxDamage[level]);
        }
    }

    /// <summary>
    /// Per-level burn settings: damage, burn time and burn radius, all indexed by level.
    /// </summary>
    [Serializable]
    public class stImmolate
    {
        [XmlIgnore]
        public bool init;

        [XmlIgnore]
        public bool upgrade = true;

        [XmlAttribute("Стоимость")]
        public int[] cost = new int[] { 150, 100, 100 };

        [XmlAttribute("Повреждение_за_0.1с")]
        public float[] damage = new float[] { 1, 1.5f, 2 };

        [XmlAttribute("Время_поджога")]
        public float[] time = new float[] { 3, 4, 5 };

        [XmlAttribute("Радиус_поджога")]
        public float[] radius = new float[] { 0.75f, 1, 1.5f };
    }

    /// <summary>
    /// Per-level catapult settings. With the defaults only level 2 has splash and damage, so levels
    /// 0 and 1 act purely through cooldown.
    /// </summary>
    [Serializable]
    public class stCatapult
    {
        [XmlIgnore]
        public bool init;

        [XmlIgnore]
        public bool upgrade = true;

        [XmlAttribute("Стоимость")]
        public int[] cost = new int[] { 350, 350, 500 };

        [XmlAttribute("Время_отката")]
        public float[] coolDown = new float[] { 35, 38, 40 };

        [XmlAttribute("Радиус_сплеша")]
        public float[] splashRadius = new float[] { 0, 0, 1.5f };

        [XmlAttribute("Урон_минимум")]
        public float[] minDamage = new float[] { 0, 0, 20 };

        [XmlAttribute("Урон_максимум")]
        public float[] maxDamage = new float[] { 0, 0, 40 };

        /// <summary>
        /// With the default tables, levels 0 and 1 return 0 because both bounds are 0; level 2
        /// gives 20 to 40.
        /// </summary>
        public float damage(int level)
        {
            return UnityEngine.Random.Range(minDamage[level], maxDamage[level]);
        }
    }

    /// <summary>
    /// Per-level shrapnel settings; countFragments is an int array, so the file must give whole
    /// numbers for it.
    /// </summary>
    [Serializable]
    public class stSchrapnel
    {
        [XmlIgnore]
        public bool init;

        [XmlIgnore]
        public bool upgrade = true;

        [XmlAttribute("Стоимость")]
        public int[] cost = new int[] { 350, 350, 500 };

        [XmlAttribute("Урон_минимум")]
        public float[] minDamage = new float[] { 10, 10, 20 };

        [XmlAttribute("Урон_максимум")]
        public float[] maxDamage = new float[] { 20, 20, 40 };

        [XmlAttribute("Радиус_сплеша")]
        public float[] radiusSplash = new float[] { 0.25f, 0.5f, 0.75f };

        [XmlAttribute("Радиус_полета")]
        public float[] radiusFly = new float[] { 0.5f, 1, 1.5f };

        [XmlAttribute("Количество_осколков")]
        public int[] countFragments = new int[] { 1, 2, 4 };

        /// <summary>
        /// Level 0 and level 1 share the same 10 to 20 range with the defaults; level 2 gives 20 to
        /// 40.
        /// </summary>
        public float damage(int level)
        {
            return UnityEngine.Random.Range(minDamage[level], maxDamage[level]);
        }
    }

    /// <summary>
    /// Per-level charge settings where cooldown, damage and distance all grow with the level.
    /// </summary>
    [Serializable]
    public class stTacticalCharge
    {
        [XmlIgnore]
        public bool init;

        [XmlIgnore]
        public bool upgrade = true;

        [XmlAttribute("Стоимость")]
        public int[] cost = new int[] { 350, 450, 750 };

        [XmlAttribute("Время_отката")]
        public float[] coolDown = new float[] { 20, 40, 60 };

        [XmlAttribute("Радиус_сплеша")]
        public float[] radiusSplash = new float[] { 2, 2, 2.5f };

        [XmlAttribute("Урон_минимум")]
        public float[] minDamage = new float[] { 60, 100, 250 };

        [XmlAttribute("Урон_максимум")]
        public float[] maxDamage = new float[] { 100, 200, 400 };

        [XmlAttribute("Дистанция")]
        public float[] distance = new float[] { 4, 6, 8 };

        /// <summary>
        /// Level 2 with the defaults rolls between 250 and 400.
        /// </summary>
        public float damage(int level)
        {
            return UnityEngine.Random.Range(minDamage[level], maxDamage[level]);
        }
    }

    /// <summary>
    /// Per-level barrage settings holding extra rocket count and rocket lifetime; there is no
    /// damage roll in this class.
    /// </summary>
    [Serializable]
    public class stBarrage
    {
        [XmlIgnore]
        public bool init;

        [XmlIgnore]
        public bool upgrade = true;

        [XmlAttribute("Стоимость")]
        public int[] cost = new int[] { 350, 350, 500 };

        [XmlAttribute("Дополнительное_количество_ракет")]
        public int[] addCount = new int[] { 1, 2, 3 };

        [XmlAttribute("Время_жизни_ракет")]
        public float[] timeLifeRocket = new float[] { 9, 10, 11 };
    }

    /// <summary>
    /// upgrade starts false, and every default level has the same values.
    /// </summary>
    [Serializable]
    public class stHalfLife
    {
        [XmlIgnore]
        public bool upgrade = false;

        [XmlIgnore]
        public bool init;

        [XmlAttribute("Стоимость")]
        public int[] cost = new int[] { 1000, 1000, 1000 };

        [XmlAttribute("Время_поджога")]
        public float[] timeImmolate = new float[] { 3, 3, 3 };

        [XmlAttribute("Процентный_урон")]
        public float[] damageMulty = new float[] { 0.01f, 0.01f, 0.01f };
    }

    /// <summary>
    /// Per-turret runtime record of skill levels and cooldown timers. Each level starts at -1, one
    /// below the first valid array index, so it must be checked before being passed as level to the
    /// damage and chance methods above, which would throw IndexOutOfRangeException on -1. This
    /// class only stores the values; nothing in it changes them.
    /// </summary>
    [Serializable]
    public class levelSkillTurret
    {
        public int Poison = -1;
        public int SleepyHollow = -1;
        public int Trapper = -1;
        public int IceThomsWave = -1;
        public int Glazier = -1;
        public int ZeroCold = -1;
        public int WarCry = -1;
        public int Vengeance = -1;
        public int AdvancedReciept = -1;
        public int SixthSense = -1;
        public int Slam = -1;
        public int MechanizedAttack = -1;
        public int Immolate = -1;
        public int Catapult = -1;
        public int TacticalCharge = -1;
        public int Barrage = -1;
        public int HalfLife = -1;
        public int Schrapnel = -1;

        /// <summary>
        /// Cooldown timers start at 0. Of the skills with a timer, only Trapper, Catapult and
        /// TacticalCharge also carry an availability flag, and those flags start false.
        /// </summary>
        public float timeCoolDownITWave;

        public float timeCoolDownSHollow;

        public float timeCoolDownTrapper;
        public bool isAvailableTrapper;

        public float timeCoolDownWarCry;

        public float timeCoolDownSlam;

        public float timeCoolDownMAttack;

        public float timeCoolDownCatapult;
        public bool isAvailableCatapult;

        public float timeCoolDownTCharge;
        public bool isAvailableTacticalCharge;
    }

    /// <summary>
    /// One element per turret skill, named by turret family, turret and skill. Each st class is
    /// used by exactly one field, so every field is the only instance of its settings, and a
    /// missing element leaves that field null.
    /// </summary>
    [Serializable]
    public class settingsSkillsTurrets
    {
        [XmlElement("Настройка_Basic_Catcher_Poison")]
        public stPoison catcherPoison;
        [XmlElement("Настройка_Basic_Catcher_SleepyHollow")]
        public stSleepyHollow catcherSleepyHollow;
        [XmlElement("Настройка_Basic_Catcher_Trapper")]
        public stTrapper catcherTrapper;

        [XmlElement("Настройка_Basic_Shooter_IceThomsWave")]
        public stIceThomsWave shooterThomsWave;

        [XmlElement("Настройка_Basic_Dart_Glazier")]
        public stGlazier dartGlazier;
        [XmlElement("Настройка_Basic_Dart_ZeroCold")]
        public stZeroCold dartZeroCold;

        [XmlElement("Настройка_Arcane_Golem_Vengeance")]
        public stVengeance golemVengeance;
        [XmlElement("Настройка_Arcane_Golem_AdvancedReciept")]
        public stAdvancedReciept golemAdvancedReciept;

        [XmlElement("Настройка_Arcane_Captain_WarCry")]
        public stWarCry captainWarCry;

        [XmlElement("Настройка_Arcane_Commander_SixthSense")]
        public stSixthSense commanderSixthSense;
        [XmlElement("Настройка_Arcane_Commander_Slam")]
        public stSlam commanderSlam;
        [XmlElement("Настройка_Arcane_Commander_MechanizedAttack")]
        public stMechanizedAttack commanderMechanizedAttack;

        [XmlElement("Настройка_Cannon_Sieger_Immolate")]
        public stImmolate siegerImmolate;
        [XmlElement("Настройка_Cannon_Sieger_Catapult")]
        public stCatapult siegerCatapult;
        [XmlElement("Настройка_Cannon_Rocket_TacticalCharge")]
        public stTacticalCharge rocketTacticalCharge;
        [XmlElement("Настройка_Cannon_Rocket_Barrage")]
        public stBarrage rocketBarrage;
        [XmlElement("Настройка_Cannon_Rocket_HalfLife")]
        public stHalfLife rocketHalfLife;
        [XmlElement("Настройка_Cannon_Sieger_Schrapnel")]
        public stSchrapnel siegerSchrapnel;
    }

    /// <summary>
    /// One element per monster skill. smBloodLust backs two fields and smLeaveMonsters backs five,
    /// each with its own values from the file, so a change to either class affects all of those
    /// monsters at once.
    /// </summary>
    [Serializable]
    public class settingsSkillsMonsters
    {
        [XmlElement("Настройка_Minion_Sovereign")]
        public smAura auraMinion;

        [XmlElement("Настройка_Tortoise_Shield")]
        public smShield shieldTortoise;

        [XmlElement("Настройка_CompsognathusMother_BloodLust")]
        public smBloodLust highBloodLust;
        [XmlElement("Настройка_Compsognathus_BloodLust")]
        public smBloodLust normalBloodLust;

        [XmlElement("Настройка_AntiMage_MagicTouch")]
        public smLeaveMonsters leaveMonstersAntiMage;

        [XmlElement("Настройка_Summoner_Summoning")]
        public smEggs summonerEggs;

        [XmlElement("Настройка_EvilWizard_WizardCall")]
        public smLeaveMonsters leaveMonstersEWizard;
        [XmlElement("Настройка_EvilWizard_Silence")]
        public smTurretSwitchOff turretSwitchOffEWizard;

        [XmlElement("Настройка_Spider_ChildInstant")]
        public smLeaveMonsters leaveMonstersSpider;
        [XmlElement("Настройка_PoisonSpider_ChildInstant")]
        public smLeaveMonsters leaveMonstersPoisonSpider;

        [XmlElement("Настройка_Vine_Reincarnate")]
        public smJarHealth jarVine;

        [XmlElement("Настройка_AcidCrab_AcidBurn")]
        public smLeaveSplashBomb bombAcidCrab;

        [XmlElement("Настройка_EvilGenius_Let_them_fly")]
        public smLeaveMonsters leaveMonstersEGenius;
        [XmlElement("Настройка_EvilGenius_Blink")]
        public smTeleporting teleportingEGenius;
        [XmlElement("Настройка_EvilGenius_Cristalize")]
        public smLeaveCrystals crystalsEGenius;

        [XmlElement("Настройка_Generator")]
        public smGrowth generatorGrowth;
    }

    /// <summary>
    /// Growth settings: the time to grow and the final size taken relative to the current one.
    /// </summary>
    [Serializable]
    public class smGrowth
    {
        [XmlAttribute("За_сколько_вырасти")]
        public float time;

        [XmlAttribute("Конечный_размер_от_текущего")]
        public float endValue;
    }

    //-----------------Классы скиллов для монстров--------------------------------------
    [Serializable]
    public class smAura
    {
        /// <summary>
        /// bosses is read from an element whose children each hold one Monsters value, and it stays
        /// null if that element is missing.
        /// </summary>
        [XmlAttribute("Радиус_усиления")]
        public float radius;

        [XmlAttribute("Усиление")]
        public float gain;

        [XmlArray("На_каких_монстров_воздействует")]
        public Monsters[] bosses;
    }

    [Serializable]
    public class smShield
    {
        [XmlAttribute("Количество_дамага_на_активацию")]
        public float damageSumActivate;//Количество дамага которое надо получить от монстров чтобы активировать усиление

        [XmlAttribute("Время_усиления")]
        public float timeArmorActivate;//Время в течении которого будет действительно усиление

        /// <summary>
        /// armorAdd and speedSet apply only while the boost is active, and coolDown separates one
        /// activation from the next.
        /// </summary>
        [XmlAttribute("Добавить_брони")]
        public float armorAdd;

        [XmlAttribute("Установить_скорость")]
        public float speedSet;

        [XmlAttribute("Время_отката")]
        public float coolDown;
    }

    [Serializable]
    public class smBloodLust
    {
        /// <summary>
        /// The increases apply within radius to the monster type in impactMonster, triggered by
        /// either of the two initiator types.
        /// </summary>
        [XmlAttribute("Увеличить_повреждение")]
        public float damageAdd;
        [XmlAttribute("Увеличить_жизнь")]
        public float healthAdd;

        [XmlAttribute("Радиус_воздействия")]
        public float radius;

        /// <summary>
        /// The Monsters values are attributes, so each is written as its enum member name, and a
        /// name not defined in Monsters makes loading fail.
        /// </summary>
        [XmlAttribute("На_кого_воздействует")]
        public Monsters impactMonster;
        [XmlAttribute("Первый_инициатор_воздействия")]
        public Monsters firstInitiatorMonster;//на монстра первого воздействия
        [XmlAttribute("Второй_инициатор_воздействия")]
        public Monsters secondInitiatorMonster;//на монстра второго воздействия
    }

    [Serializable]
    public class smLeaveMonsters
    {
        /// <summary>
        /// minCreate and maxCreate set the inclusive range for the count property below.
        /// </summary>
        [XmlAttribute("Минимум")]
        public int minCreate;

        [XmlAttribute("Максимум")]
        public int maxCreate;

        /// <summary>
        /// Returns minCreate when maxCreate is not above it, so equal or swapped bounds give a
        /// fixed count. Otherwise Random.Range on ints excludes its upper end, hence the + 1: min 2
        /// and max 4 yield 2, 3 or 4 with equal odds. Each read rolls again.
        /// </summary>
        public int count
        {
            get
            {
                int val = minCreate;
                if (maxCreate > minCreate)
                { val = UnityEngine.Random.Range(minCreate, maxCreate + 1); }
                return val;
            }
        }

        /// <summary>
        /// Selects the trigger for this skill; the three bool properties below each test one member
        /// of typeActivateSkillMonster.
        /// </summary>
        [XmlAttribute("Тип_активации_скилла")]
        public typeActivateSkillMonster activate;

        [XmlAttribute("Кто_появляется")]
        public Monsters type;

        [XmlAttribute("Время_отката")]
        public float coolDown;

        /// <summary>
        /// True only for the Die trigger.
        /// </summary>
        public bool activateDie
        {
            get { return activate == typeActivateSkillMonster.Die; }
        }

        /// <summary>
        /// True only for the MagicImpact trigger.
        /// </summary>
        public bool activateMagic
        {
            get { return activate == typeActivateSkillMonster.MagicImpact; }
        }

        /// <summary>
        /// True only for the CoolDown trigger, when coolDown sets how often the skill fires.
        /// </summary>
        public bool activateCooldDown
        {
            get { return activate == typeActivateSkillMonster.CoolDown; }
        }
    }

    [Serializable]
    public class smTurretSwitchOff
    {
        /// <summary>
        /// Cooldown, reach to the turret and how long the turret stays switched off.
        /// </summary>
        [XmlAttribute("Время_отката")]
        public float coolDown;

        [XmlAttribute("Радиус_до_турели")]
        public float radius;

        [XmlAttribute("Насколько_выключить")]
        public float switchOffTimeTurret;
    }

    [Serializable]
    public class smEggs
    {
        [XmlAttribute("Минимальное_количество")]
        public int minCreate;

        [XmlAttribute("Максимальное_количество")]
        public int maxCreate;

        /// <summary>
        /// Same rule as smLeaveMonsters.count: a fixed minCreate unless maxCreate is larger,
        /// otherwise a roll from min to max inclusive, such as 1 to 3.
        /// </summary>
        public int count
        {
            get
            {
                int val = minCreate;
                if (maxCreate > minCreate)
                { val = UnityEngine.Random.Range(minCreate, maxCreate + 1); }
                return val;
            }
        }

        /// <summary>
        /// Delay before an egg activates, followed by the cooldown between summons.
        /// </summary>
        [XmlAttribute("Время_активации_яйца")]
        public float timeActivateEgg;

        [XmlAttribute("Время_отката")]
        public float coolDown;

        [XmlArray("Из_кого_детки")]
        public Monsters[] list;

        /// <summary>
        /// Picks one entry of list with equal odds on each read, using the integer Range whose
        /// upper end list.Length is excluded. list needs at least one entry, and two reads may
        /// return different monsters.
        /// </summary>
        public Monsters monster
        {
            get
            {
                int index = UnityEngine.Random.Range(0, list.Length);
                return list[index];
            }
        }
    }

    [Serializable]
    public class smJarHealth
    {
        /// <summary>
        /// Lifetime of the jar, the health it adds and the radius in which it triggers.
        /// </summary>
        [XmlAttribute("Удаление_через")]
        public float time;

        [XmlAttribute("Добавить_здоровья")]
        public float addHealth;

        [XmlAttribute("Радиус_активации")]
        public float radiusActivate;
    }

    [Serializable]
    public class smLeaveSplashBomb
    {
        /// <summary>
        /// Splash values for the blast itself, then separate damage, radius and lifetime for the
        /// cloud it leaves.
        /// </summary>
        [XmlAttribute("Радиус_сплеша")]
        public float radiusSplash;

        [XmlAttribute("Наносимый_урон")]
        public float damage;

        [XmlAttribute("Дамаг_от_облака")]
        public float damageCloud;

        [XmlAttribute("Радиус_облака")]
        public float radiusCloud;

        [XmlAttribute("Время_жизни_облака")]
        public float timeLifeCloud;
    }

    [Serializable]
    public class smTeleporting
    {
        /// <summary>
        /// Cooldown plus the furthest steps forward and back used by count.
        /// </summary>
        [XmlAttribute("Время_отката")]
        public float coolDown;

        [XmlAttribute("На_максимально_вперед")]
        public int forwardPoint;

        [XmlAttribute("На_максимально_назад")]
        public int backPoint;

        /// <summary>
        /// Integer Range excludes its top, so backPoint 2 and forwardPoint 3 yield -2 to 2;
        /// forwardPoint itself is never returned. Both set to 0 gives 0.
        /// </summary>
        public int count
        {
            get
            {
                return UnityEngine.Random.Range(-backPoint, forwardPoint);
            }
        }
    }

    [Serializable]
    public class smLeaveCrystals
    {
        /// <summary>
        /// Cooldown plus the count range read through the count property below.
        /// </summary>
        [XmlAttribute("Время_отката")]
        public float coolDown;

        [XmlAttribute("Минимум")]
        public int minCreate;

        [XmlAttribute("Максимум")]
        public int maxCreate;

        /// <summary>
        /// Always goes through Random.Range with maxCreate + 1 as the exclusive top, so min 1 and
        /// max 3 yield 1, 2 or 3, and equal bounds of 2 and 2 always yield 2.
        /// </summary>
        public int count
        {
            get
            {
                return UnityEngine.Random.Range(minCreate, maxCreate + 1);
            }
        }
    }
    //-----------КОНЕЦ классам скиллов для монстров--------------------------

    [Serializable]
    public class skillInfo
    {
        /// <summary>
        /// One settings element per dragon skill. The first five element names have no skill prefix
        /// while the later ones do, so element names must be kept exactly as they are to match
        /// existing files.
        /// </summary>
        [XmlElement("Настройка_MagicArrow")]
        public skillMagicArrow MagicArrow;
        [XmlElement("Настройка_FrostMine")]
        public skillFrostMine FrostMine;
        [XmlElement("Настройка_ResourceStream")]
        public skillResourceStream ResourceStream;
        [XmlElement("Настройка_SummonHunterMinion")]
        public skillSummonHunterMinion SummonHunterMinion;
        [XmlElement("Настройка_FieryAtack")]
        public skillFieryAtack FieryAtack;
        [XmlElement("Настройка_skillEndangeredHaste")]
        public skillEndangeredHaste EndangeredHaste;
        [XmlElement("Настройка_skillChainLightning")]
        public skillChainLightning ChainLightning;
        [XmlElement("Настройка_skillEntangle")]
        public skillEntangle Entangle;
        [XmlElement("Настройка_skillVortex")]
        public skillVortex Vortex;
        [XmlElement("Настройка_skillDecay")]
        public skillDecay Decay;
        [XmlElement("Настройка_skillThunderSlam")]
        public skillThunderSlam ThunderSlam;
        [XmlElement("Настройка_skillThorns")]
        public skillThorns Thorns;
        [XmlElement("Настройка_skillSoulToReality")]
        public skillSoulToReality SoulToReality;
        [XmlElement("Настройка_skillRockToss")]
        public skillRockToss RockToss;
        [XmlElement("Настройка_skillCallToArms")]
        public skillCallToArms CallToArms;
    }

    /// <summary>
    /// Decay settings with plain defaults; game code should read Cost rather than cost so the price
    /// modifiers are applied.
    /// </summary>
    [Serializable]
    public class skillDecay
    {
        [XmlAttribute("Время_отката")]
        public float timePeriod = 60;

        [XmlAttribute("Радиус")]
        public float radius = 1;

        [XmlAttribute("Продолжительность")]
        public float duration = 3;

        [XmlAttribute("Процент_повреждения")]
        public float valueDamage = 0.01f;

        [XmlAttribute("Стоимость")]
        public int cost = 200;

        /// <summary>
        /// Scales cost by the kefAdd value for C11, rounds it, then subtracts the rounded C4
        /// artefact value, and raises anything below 1 to 1. Example: cost 200 and a factor of 0.9
        /// give 180; an artefact value of 10.4 rounds to 10, giving 170. An artefact value of 250
        /// would give -70, which becomes 1.
        /// </summary>
        public int Cost
        {
            get
            {
                float kef = mCollections.kefAdd(mCollections.typeId.C11);
                int val = Mathf.RoundToInt(cost * kef) - Mathf.RoundToInt(mCollections.kefAddArtefacts(mCollections.typeId.C4));
                if (val < 1) val = 1;
                return val;
            }
        }
    }

    /// <summary>
    /// Vortex settings; Damage and Cost both read the same C4 artefact value.
    /// </summary>
    [Serializable]
    public class skillVortex
    {
        [XmlAttribute("Время_отката")]
        public float timePeriod = 60;

        [XmlAttribute("Величина_замедления")]
        public float valueSlow = 0.3f;

        [XmlAttribute("Продолжительность")]
        public float duration = 0.3f;

        [XmlAttribute("Наносимый_дамаг")]
        public float damage = 15.3f;

        /// <summary>
        /// Adds the same C4 artefact value that Cost subtracts, so one value both raises damage and
        /// lowers price: 15.3 plus 2 gives 17.3.
        /// </summary>
        public float Damage
        {
            get { return damage + mCollections.kefAddArtefacts(mCollections.typeId.C4); }
        }

        [XmlAttribute("Радиус")]
        public float radius = 1.3f;

        [XmlAttribute("Стоимость")]
        public int cost = 200;

        /// <summary>
        /// Applies no C11 factor, unlike skillDecay.Cost: cost 200 with a C4 value of 12.5 gives
        /// 200 - 12 = 188, since Mathf.RoundToInt sends halves to the even neighbour.
        /// </summary>
        public int Cost
        {
            get
            {
                return cost - Mathf.RoundToInt(mCollections.kefAddArtefacts(mCollections.typeId.C4));
            }
        }
    }

    /// <summary>
    /// Entangle settings with only stored values and no derived properties.
    /// </summary>
    [Serializable]
    public class skillEntangle
    {
        [XmlAttribute("Время_отката")]
        public float timePeriod = 60;

        [XmlAttribute("Процент_повреждения_брони")]
        public float armorDamage = 0.4f;

        [XmlAttribute("Продолжительность")]
        public float duration = 0.3f;

        [XmlAttribute("Радиус")]
        public float radius = 1.3f;
    }

    /// <summary>
    /// Chain lightning settings. radius is a single value shared by all levels, while damage,
    /// damage loss, activation chance and jump count are per-level arrays.
    /// </summary>
    [Serializable]
    public class skillChainLightning
    {
        [XmlAttribute("Мин_дамаг")]
        public float[] minDamage = new float[] { 1, 3, 5 };

        [XmlAttribute("Макс_дамаг")]
        public float[] maxDamage = new float[] { 10, 30, 50 };

        [XmlAttribute("Уменьшение_повреждения")]
        public float[] loseDamage = new float[] { 0.6f, 0.5f, 0.3f };

        [XmlAttribute("Шанс_активации")]
        public float[] chanceActivate = new float[] { 0.15f, 0.3f, 0.45f };

        [XmlAttribute("Радиус")]
        public float radius = 3;

        [XmlAttribute("Количество_скачков")]
        public int[] countJumps = new int[] { 3, 3, 4 };

        /// <summary>
        /// Rolls the level's damage with both ends included: level 2 with the defaults gives 5 to
        /// 50.
        /// </summary>
        public float Damage(int level)
        {
            return UnityEngine.Random.Range(minDamage[level], maxDamage[level]);
        }

        /// <summary>
        /// Draw-and-compare rule: level 0 succeeds about 15 times in a hundred with the defaults,
        /// and level must index chanceActivate.
        /// </summary>
        public bool Activate(int level)
        {
            return UnityEngine.Random.Range(0f, 1f) <= chanceActivate[level];
        }
    }

    /// <summary>
    /// Per-level damage and attack speed increases; duration is a single value for all levels.
    /// </summary>
    [Serializable]
    public class skillEndangeredHaste
    {
        [XmlAttribute("Увеличение_урона")]
        public float[] addDamage = new float[] { 0.1f, 0.3f, 0.5f };

        [XmlAttribute("Увеличение_скорости_атаки")]
        public float[] attackSpeed = new float[] { 0.1f, 0.3f, 0.5f };

        [XmlAttribute("Продолжительность")]
        public float duration = 3;
    }

    /// <summary>
    /// Armor and health added for the duration, then the cooldown and base cost.
    /// </summary>
    [Serializable]
    public class skillCallToArms
    {
        [XmlAttribute("Продолжительность_эффекта")]
        public float duration = 8;

        [XmlAttribute("Добавить_брони")]
        public float armor = 10;
        [XmlAttribute("Добавить_жизни")]
        public float health = 60;

        [XmlAttribute("Время_отката")]
        public float timePeriod = 60;

        [XmlAttribute("Стоимость")]
        public int cost = 200;

        /// <summary>
        /// Subtracts the rounded C4 artefact value from the base cost on every read: 200 - 5 = 195.
        /// </summary>
        public int Cost
        {
            get
            {
                return cost - Mathf.RoundToInt(mCollections.kefAddArtefacts(mCollections.typeId.C4));
            }
        }
    }

    /// <summary>
    /// Rock toss settings mixing damage, a slow effect and a stun chance; Damage and Cost use the
    /// same C4 value.
    /// </summary>
    [Serializable]
    public class skillRockToss
    {
        [XmlAttribute("Радиус")]
        public float radius = 1;

        [XmlAttribute("Время_отката")]
        public float timePeriod = 60;

        [XmlAttribute("Наносимый_урон")]
        public float damage = 60;

        /// <summary>
        /// Adds the C4 artefact value to the base damage on each read: 60 plus 3 gives 63.
        /// </summary>
        public float Damage
        {
            get { return damage + mCollections.kefAddArtefacts(mCollections.typeId.C4); }
        }

        //--------Замедление----------
        [XmlAttribute("Продолжительность_заморозки")]
        public float durationSlow = 60;

        [XmlAttribute("Сила_заморозки")]
        public float forceSlow = 0.8f;
        //-----------------------------

        //--------Остановка----------
        [XmlAttribute("Шанс_остановки")]
        public float chanceStun = 0.35f;

        /// <summary>
        /// Scales the base chance by the kefAdd value for C11 on each read, so 0.35 × 1.2 gives
        /// 0.42. Each read is a separate roll, and a product of 1 or more always stuns.
        /// </summary>
        public bool effectStun
        {
            get { return UnityEngine.Random.Range(0f, 1f) <= chanceStun * mCollections.kefAdd(mCollections.typeId.C11); }
        }

        [XmlAttribute("Время_остановки")]
        public float durationStun = 2.35f;
        //------------------------------

        [XmlAttribute("Стоимость")]
        public int cost = 200;

        /// <summary>
        /// Same subtraction as skillCallToArms.Cost, using this class's own base cost.
        /// </summary>
        public int Cost
        {
            get
            {
                return cost - Mathf.RoundToInt(mCollections.kefAddArtefacts(mCollections.typeId.C4));
            }
        }
    }

    /// <summary>
    /// Soul shots added and the cooldown between uses.
    /// </summary>
    [Serializable]
    public class skillSoulToReality
    {
        [XmlAttribute("Добавление_soul_shots")]
        public int addSoulShots = 50;

        [XmlAttribute("Время_отката")]
        public float timePeriod = 60;
    }

    /// <summary>
    /// Per-level share of damage sent back; only the array is stored here.
    /// </summary>
    [Serializable]
    public class skillThorns
    {
        [XmlAttribute("Возврат_наносимого_дамага")]
        public float[] returnDamage = new float[] { 0.15f, 0.25f, 0.45f };
    }

    /// <summary>
    /// Per-level slam settings in which the cooldown shrinks from 25 to 15 while damage, stun
    /// chance, splash and stun time grow.
    /// </summary>
    [Serializable]
    public class skillThunderSlam
    {
        [XmlAttribute("Время_отката")]
        public float[] timePeriod = new float[] { 25, 20, 15 };

        [XmlAttribute("Прокачка_наносимого_дамага")]
        public float[] valueDamage = new float[] { 50, 100, 150 };

        [XmlAttribute("Шанс_остановки")]
        public float[] stunChance = new float[] { 0.1f, 0.15f, 0.25f };//Шанс что будет вызван стан на заданное время

        [XmlAttribute("Сплеш_радиус")]
        public float[] splashRadius = new float[] { 1f, 1.5f, 2f };

        [XmlAttribute("Время_остановки")]
        public float[] timeStun = new float[] { 0.5f, 1, 1.5f };//Прокачка времени на которое застанятся монстры

        /// <summary>
        /// Clamps level into 0 to 2 before indexing, so -1 acts as 0 and 5 as 2; stunChance
        /// therefore needs at least three entries. The chance is scaled by the kefAdd value for
        /// C14: level 1 with a value of 1.2 gives 0.15 × 1.2 = 0.18.
        /// </summary>
        public bool Stopped(int level)
        {
            if (level < 0) level = 0; else if (level > 2) level = 2;
            return UnityEngine.Random.Range(0f, 1f) <= stunChance[level] * mCollections.kefAdd(mCollections.typeId.C14);
        }
    }

    /// <summary>
    /// Fiery attack settings with no initializers, so every value is 0 unless the file supplies it.
    /// </summary>
    [Serializable]
    public class skillFieryAtack
    {
        [XmlAttribute("Скорость_атаки")]
        public float timePeriodAttacs;

        [XmlAttribute("Время_отката")]
        public float timePeriod;

        [XmlAttribute("Продолжительность")]
        public float timeLasting;
    }

    /// <summary>
    /// Summon settings; cost has no initializer and is 0 without the attribute.
    /// </summary>
    [Serializable]
    public class skillSummonHunterMinion
    {
        [XmlAttribute("Время_отката")]
        public float timePeriod;

        [XmlAttribute("Время_жизни")]
        public float timeLife;

        [XmlAttribute("Стоимость")]
        public int cost;

        /// <summary>
        /// Takes the kefAdd value for C11 and, when it is above 1, mirrors it around 1, so 1.2
        /// becomes 0.8 and the factor never goes above 1. Cost 300 with 1.2 gives 240; with 0.9 it
        /// gives 270. The rounded C4 artefact value is then subtracted, as in the other Cost
        /// properties.
        /// </summary>
        public int Cost
        {
            get
            {
                float kef = mCollections.kefAdd(mCollections.typeId.C11);
                if (kef > 1)
                {
                    kef = 2 - kef;
                }
                return Mathf.RoundToInt(cost * kef) - Mathf.RoundToInt(mCollections.kefAddArtefacts(mCollections.typeId.C4));
            }
        }
    }

    [Serializable]
    public class skillResourceStream
    {
        /// <summary>
        /// Has no initializer, so it is null when the attribute is missing, and code indexing it
        /// must expect that.
        /// </summary>
        [XmlAttribute("Прокачка_приносимого_бонуса")]
        public int[] valueAward;
    }

    [Serializable]
    public class skillMagicArrow
    {
        /// <summary>
        /// valueDamage has no default and is null without the attribute, while timePeriod falls
        /// back to 25, 20 and 15.
        /// </summary>
        [XmlAttribute("Прокачка_наносимого_дамага")]
        public int[] valueDamage;

        [XmlAttribute("Время_отката")]
        public float[] timePeriod = new float[] { 25, 20, 15 };
    }

    /// <summary>
    /// Frost mine settings with no initializers; every stored value is 0 unless the file supplies
    /// it.
    /// </summary>
    [Serializable]
    public class skillFrostMine
    {
        [XmlAttribute("Наносимый_урон")]
        public float damage;
        [XmlAttribute("Радиус_сплеша_взрыва")]
        public float radiusSplesh;
        [XmlAttribute("Радиус_активации")]
        public float radiusActivate;
        [XmlAttribute("Сила_заморозки")]
        public float forceFreeze;
        [XmlAttribute("Время_заморозки")]
        public float timeFreeze;
        [XmlAttribute("Время_отката")]
        public float timePeriod;
        [XmlAttribute("Время_жизни")]
        public float timeLife;
        [XmlAttribute("Стоимость")]
        public int cost;

        /// <summary>
        /// Adds the C4 artefact value to the stored damage on each read.
        /// </summary>
        public float Damage
        {
            get { return damage + mCollections.kefAddArtefacts(mCollections.typeId.C4); }
        }
        /// <summary>
        /// Subtracts the rounded C4 artefact value from the stored cost; with the default cost of 0
        /// and a positive artefact value the result is negative.
        /// </summary>
        public int Cost
        {
            get
            {
                return cost - Mathf.RoundToInt(mCollections.kefAddArtefacts(mCollections.typeId.C4));
            }
        }
    }
    //--------------------------------------------------------------------------------------

    [Serializable]
    [XmlRoot("Описание_боевых_драконов")]
    public class ListDragons
    {
        /// <summary>
        /// Root of the dragon file: one data element holding the shared skill settings and the list
        /// of dragons.
        /// </summary>
        [XmlElement("Данные")]
        public SettingsSkillDragons data;
    }

    [Serializable]
    public class SettingsSkillDragons
    {
        /// <summary>
        /// skillList holds settings shared across dragons, and list holds one infoDragon per dragon
        /// element.
        /// </summary>
        [XmlElement("Скиллы")]
        public skillInfo skillList;

        [XmlArray("Драконы")]
        public infoDragon[] list;
    }

    [Serializable]
    public class infoDragon
    {
        /// <summary>
        /// settings holds one structSkillInfo per child element, each carrying its own level name
        /// and stats; name defaults to an empty string when the attribute is missing.
        /// </summary>
        [XmlArray("Настройки_дракона")]
        public structSkillInfo[] settings;
        [XmlAttribute("Имя_дракона")]
        public string name = string.Empty;
    }

    [Serializable]
    public class structSkillInfo
    {
        /// <summary>
        /// Points per level and the factor that turns damage into those points, both read as
        /// attributes.
        /// </summary>
        [XmlAttribute("Количество_поинтов_на_уровень")]
        public int pointsLevelDragon;
        [XmlAttribute("Коэффициент_конвертации_урона_в_опыт")]
        public float kefDamageToPointsLevel;
        /// <summary>
        /// The stats for this entry, read from a nested element; it is null if that element is
        /// missing.
        /// </summary>
        [XmlElement("Настройки")]
        public settingsLevelDragon settings;
        [XmlAttribute("Уровень")]
        public string nameLevel = string.Empty;
        /// <summary>
        /// Defaults to 1 when the attribute is missing.
        /// </summary>
        [XmlAttribute("Уровень_скилла")]
        public int levelSkill = 1;
        /// <summary>
        /// Has no XML attribute, so XmlSerializer reads and writes it as a child element named
        /// skill.
        /// </summary>
        public listSkillsDragon skill;
    }

    /// <summary>
    /// Combat stats for one dragon entry; the inline values act as defaults for missing attributes.
    /// </summary>
    [Serializable]
    public class settingsLevelDragon
    {
        [XmlAttribute("Время_возрождения")]
        public float timeRevival;

        [XmlAttribute("Защита_от_магии")]
        public float protectmagic;

        [XmlAttribute("Мин_дамаг")]
        public float minDamage = 1;

        [XmlAttribute("Мах_дамаг")]
        public float maxDamage = 3;

        [XmlAttribute("Скорость_атаки")]
        public float timePeriodAttacs = 1;

        /// <summary>
        /// The magic and physical damage values both start at 0.5.
        /// </summary>
        [XmlAttribute("Урон_магический")]
        public float magicDamageValue = 0.5f;
        [XmlAttribute("Урон_физический")]
        public float physicDamageValue = 0.5f;

        [XmlAttribute("Радиус_атаки")]
        public float radiusAttacs = 1.0f;

        [XmlAttribute("Здоровье")]
        public float health = 1;

        [XmlAttribute("Защита_физическая")]
        public float protectphysic = 1;

        [XmlAttribute("Скорость_передвижения")]
        public float speedMoved = 1;

        [XmlAttribute("Вероятность_критического_дамага")]
        public float chanceCriticalDamage = 0.15f;

        [XmlAttribute("Критический_дамаг")]
        public float valueCriticalDamage = 0.15f;
    }
    //-------------------------------------------------------------------------

    [Serializable]
    [XmlRoot("Описание_турелей_для_боевки")]
    public class ListTurrets
    {
        /// <summary>
        /// Shares its root name with ListAllSettingsBattle, so the type handed to XmlSerializer,
        /// not the root element, decides which shape a file is read as.
        /// </summary>
        [XmlArray("Список")]
        public Turret[] settings;
    }

    /// <summary>
    /// Settings for one turret entry in ListTurrets, again with inline defaults for missing
    /// attributes.
    /// </summary>
    [Serializable]
    public class Turret
    {
        /// <summary>
        /// Only the string is read from an attribute; typedamage beside it has no attribute and is
        /// handled as a child element.
        /// </summary>
        [XmlAttribute("Тип_повреждения")]
        [HideInInspector]
        public string nametypedamage;
        public TypeImpactInBattle typedamage;

        [XmlAttribute("Название")]
        public string name = "Lookout";//Название турели

        [XmlAttribute("Иконка_в_меню")]
        public string spriteName = "Radial_menu_BAS_Watchtower";

        /// <summary>
        /// Runtime flag hidden from both the inspector and the file; it starts true on every loaded
        /// entry.
        /// </summary>
        [HideInInspector]
        [XmlIgnore]
        public bool allowUpgrade = true;

        [XmlAttribute("Стоимость")]
        public int cost = 100;

        [XmlAttribute("Стоимость_продажи")]
        public int sell = 100;

        [XmlAttribute("Мин_дамаг")]
        public float minDamage = 1;

        [XmlAttribute("Мах_дамаг")]
        public float maxDamage = 3;

        /// <summary>
        /// Rolls between minDamage and maxDamage with both ends included and, unlike
        /// UnitTurret.damage, adds no artefact bonus.
        /// </summary>
        public float damage
        {
            get
            {
                float val = UnityEngine.Random.Range(minDamage, maxDamage);
                return val;
            }
        }

        [XmlAttribute("Вероятность_критического_дамага")]
        public float chanceCriticalDamage = 0.15f;

        [XmlAttribute("Критический_дамаг")]
        public float valueCriticalDamage = 0.15f;

        [XmlAttribute("Сила_сплеша")]
        public float forceSplash = 1f;//Сила сплеша

        [XmlAttribute("Скорость_поворота")]
        public float speedofRotation = 8;

        [XmlAttribute("Скорость_полёта_снаряда")]
        public float speedofBullet = 7;

        [XmlAttribute("Скорость_взлёта_ракеты")]
        public float speedofUpRockets = 2;

        [XmlAttribute("Радиус_атаки")]
        public float radiusAttacs = 4;

        [XmlAttribute("Увеличение_радиуса_по_летящим_целям")]
        public float multyValueRadiusAttacs = 0.15f;

        /// <summary>
        /// timePeriodAttacs, timeFireRate, timeWarmingUp and timeCooling are separate timing values
        /// read from the file, with defaults of 1, 0.25, 2 and 2.
        /// </summary>
        [XmlAttribute("Время_перезарядки")]
        public float timePeriodAttacs = 1;

        [XmlAttribute("Скорострельность_обоймы")]
        public float timeFireRate = 0.25f;

        [XmlAttribute("Разогрев_перед_стрельбой")]
        public float timeWarmingUp = 2f;

        [XmlAttribute("Охлаждение_после_стрельбы")]
        public float timeCooling = 2f;

        [XmlAttribute("Сила_заморозки")]
        public float forceFreeze = 0.35f;//Сила заморозки

        [XmlAttribute("Время_заморозки")]
        public float timeFreeze = 1.5f;

        [XmlAttribute("Радиус_поражения_сплеша")]
        public float radiusSpleshAttack = 2f;

        [XmlAttribute("Время_жизни_снаряда")]
        public float timeLifeBullet = 6f;
    }

    [Serializable]
    [XmlRoot("Описание_монстров_для_боевки")]
    public class ListMonsters
    {
        [XmlArray("Список")]
        public Monstr[] settings;
    }

    /// <summary>
    /// Settings for one monster entry in ListMonsters.
    /// </summary>
    [Serializable]
    public class Monstr
    {
        [XmlAttribute("Тип_повреждения")]
        [HideInInspector]
        public string nametypedamage;

        [XmlAttribute("Защита_от_магии")]
        public float protectmagic;

        [XmlAttribute("Название")]
        public string name = "Spider";

        [XmlAttribute("Награда")]
        public int award = 5;

        [XmlAttribute("Мин_дамаг")]
        public float minDamage = 1;

        [XmlAttribute("Макс_дамаг")]
        public float maxDamage = 3;

        [XmlAttribute("Урон_девочке")]
        public int damageFinish = 1;

        /// <summary>
        /// Rolls between minDamage and maxDamage, both ends included, then multiplies by
        /// valuemultydamage: 1 to 3 with a multiplier of 1.5 gives 1.5 to 4.5.
        /// </summary>
        public float damage
        {
            get { return UnityEngine.Random.Range(minDamage, maxDamage) * valuemultydamage; }
        }

        [XmlAttribute("Количество_жизни")]
        public float health = 25;

        [XmlAttribute("Скорость_движения")]
        public float speed = 1;

        [XmlAttribute("Скорость_атаки")]
        public float timePeriodAttacs = 1;

        [XmlAttribute("Дальность_атаки")]
        public float distanceAttack = 0.35f;

        [XmlAttribute("Дальность_стрельбы")]
        public float distanceFiringAttack = 3;

        /// <summary>
        /// Starts as none and, having no attribute, is handled as a child element rather than an
        /// attribute.
        /// </summary>
        public TypeImpactInBattle typedamage = TypeImpactInBattle.none;

        [XmlAttribute("Защита_физическая")]
        public float protectphysic = 1;

        [XmlAttribute("Величина_повторяемого_процесса")]
        public int valueRepeatProcess = 1;

        [XmlAttribute("Частота_повторений")]
        public float timeRepeatProcess = 20;

        /// <summary>
        /// Has no attribute, so XmlSerializer handles it as a child element; its default of 1
        /// leaves damage unscaled.
        /// </summary>
        public float valuemultydamage = 1;
    }

    //-----------------------Описание расходных материалов--------------------------
    [Serializable]
    [XmlRoot("Описание_расходных_материалов")]
    public class ListExpendables
    {
        /// <summary>
        /// Root of the consumables file, wrapping one consumablesInfo element.
        /// </summary>
        [XmlElement("Список")]
        public consumablesInfo myList;
    }
    //-------------------------------------------------------------------------

    [Serializable]
    [XmlRoot("Описание_турелей_для_боевки")]
    public class ListAllSettingsBattle
    {
        /// <summary>
        /// Root holding Battle.infoSettings entries under the same root and list names as
        /// ListTurrets.
        /// </summary>
        [XmlArray("Список")]
        public Battle.infoSettings[] settings;
    }

    [Serializable]
    [XmlRoot("Описание_боевых_юнитов_для_боевки")]
    public class ListDefenseUnits
    {
        /// <summary>
        /// Root of the defense unit file; each entry is built through UnitTurret's parameterless
        /// constructor, so the defaults in UnitTurret fill any missing attributes.
        /// </summary>
        [XmlArray("Список")]
        public UnitTurret[] settings;
    }
}
