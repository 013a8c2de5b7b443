/*
 * Drives one defender unit through its whole life. The unit walks to a rail point, fights enemies
 * in melee or with ranged shells, casts skills gated by its levels, takes damage, then dies and
 * either revives or is destroyed. Update is a per-frame state machine keyed on currentTime. While
 * movedToRailPoint is set, it walks two legs: first to centrStartPos, then to currentTargetPos.
 * Otherwise, while alive, it runs cooldown skills, the skill-firing loop, and the attack loop that
 * FindAttackedTarget and FiringSkillActivate schedule through paired animation-start and impact
 * times. StartInit must run before Update acts, and Dead schedules revival for ordinary units
 * through Invoke.
 */
using System.Collections;
using UnityEngine;

public class TurretUnit : MonoBehaviour
{
    /// <summary>
    /// Next time, in Time.time seconds, that the current target is checked again during an attack;
    /// Update moves it 0.25 s ahead each time the check runs.
    /// </summary>
    private float intervalUpdateCheckAttackedTarget;
    /// <summary>
    /// Next time the idle unit searches for a target; Update moves it 0.125 s ahead, so the search
    /// runs at most eight times a second.
    /// </summary>
    private float intervalUpdateFindAttackedTarget;
    /// <summary>
    /// Throttle for the skill-firing target search; when no enemy is found, the search is retried
    /// 0.33 s later.
    /// </summary>
    private float intervalUpdateFiringSkill;
    /// <summary>
    /// True when the scheduled attack is a ranged shell rather than a melee hit; FindAttackedTarget
    /// decides it.
    /// </summary>
    private bool isAttackFiring;
    /// <summary>
    /// Time the pending skill shell is created, or, after a volley, the time the next skill volley
    /// is due.
    /// </summary>
    private float startTimeFiringSkill;
    /// <summary>
    /// Time the skill firing animation may start, 0.4 of anim.timeFiring before
    /// startTimeFiringSkill.
    /// </summary>
    private float startTimeAnimFiringSkill;
    /// <summary>
    /// True while waiting to start the skill animation; false from anim.Firing until the skill
    /// shell is created.
    /// </summary>
    private bool isAttackPlayAnimSkill;
    /// <summary>
    /// Set between starting the skill animation and FiringSkillActivate; while true, Update returns
    /// before the normal attack logic.
    /// </summary>
    private bool isWaitSkillFiring;
    /// <summary>
    /// Candidate enemies, grown one at a time by ToListAttackedEnemies; ClearAttackedData sets it
    /// to null.
    /// </summary>
    private UnitEnemy[] listAttackedEnemies;
    private UnitEnemy currentAttackedEnemy;
    /// <summary>
    /// Enemy chosen for the pending skill shell; cleared once the shell is created.
    /// </summary>
    private UnitEnemy skillAttackedEnemy;
    /// <summary>
    /// True while an attack cycle is scheduled; when false, Update falls through to the periodic
    /// target search.
    /// </summary>
    private bool isAttack;
    /// <summary>
    /// Time the attack animation starts, earlier than startTimeAttacs by a fraction of the
    /// animation length.
    /// </summary>
    private float startTimeAnimAttack;
    /// <summary>
    /// True while the attack animation start is still pending; false between the animation start
    /// and the hit or shell.
    /// </summary>
    private bool isAttackPlayAnim;

    /// <summary>
    /// Skill levels and cooldown end times; the gates in Update treat -1 as a skill not learned.
    /// </summary>
    public infoActiveObjectsSettings.levelSkillTurret levelSkill;
    [SerializeField]
    private Renderer radiusFinder;
    /// <summary>
    /// Cached by enableCollider on first use.
    /// </summary>
    private Collider myCol;
    private bool showRadius;
    /// <summary>
    /// Unit stats; replaced by StartInit and by UpgradeUnit.
    /// </summary>
    public infoActiveObjectsSettings.UnitTurret settings;
    [SerializeField]
    private InfoAnimUnitTurret anim;
    public enum listType
    {
        None = -1,
        ElementalMk1,
        ElementalMk2,
        Captain,
        Commander,
        GolemMk1,
        GolemMk2,
        HunterMinion,
        ElementalSkill,
        AssaultGolem
    }
    /// <summary>
    /// Selects which skills run in Update, which cast effect plays and which death effects apply.
    /// </summary>
    public listType subtype = listType.None;
    /// <summary>
    /// True while walking; Update then skips all combat and only moves the unit.
    /// </summary>
    public bool movedToRailPoint;

    public bool isDead;
    /// <summary>
    /// Set by Dead for ordinary units and cleared by HideTimeOut; UpgradeUnit reads it to delay
    /// removing a model that is still dying.
    /// </summary>
    private bool startDead;
    /// <summary>
    /// Time the death animation ends, used by UpgradeUnit to time the old model's removal.
    /// </summary>
    private float startDeadTime;
    /// <summary>
    /// A skill unit is summoned with a limited lifetime and is destroyed on death instead of
    /// reviving.
    /// </summary>
    public bool isSkillUnit;
    /// <summary>
    /// Turns on the periodic skill shell loop in Update, which runs ahead of normal attacks.
    /// </summary>
    public bool isSkillFiring;
    /// <summary>
    /// Set in StartInit for skill units; Dead plays a disappear sound when death comes within one
    /// second of it or later.
    /// </summary>
    private float timeEndedLife;
    /// <summary>
    /// Time.time captured at the start of each Update and passed to the skill helpers.
    /// </summary>
    private float currentTime;

    [SerializeField]
    private Turret turret;

    /// <summary>
    /// True while a slam or blade projectile is live; it blocks launching another and routes the
    /// helpers to their per-frame branch.
    /// </summary>
    private bool startSkill_1;
    /// <summary>
    /// Transform of the live slam or blade projectile; null when none is live.
    /// </summary>
    private Transform transSkill;
    /// <summary>
    /// True while the projectile travels toward targetEndPosSkill.
    /// </summary>
    private bool movedSkill;
    /// <summary>
    /// True once the post-arrival delay has been scheduled in delayStayedSkill.
    /// </summary>
    private bool stayedSkill;
    private float delayStayedSkill;
    /// <summary>
    /// Blade only: true on the trip back to startPosSkill, after which reaching the end removes the
    /// blade.
    /// </summary>
    private bool returnToStartPosSkill;
    /// <summary>
    /// Reused buffer for the enemies hit by one splash tick.
    /// </summary>
    private UnitEnemy[] bufListEnemies;
    /// <summary>
    /// Next damage tick of the live projectile; ticks come every 0.1 s.
    /// </summary>
    private float timePeriodSkill;
    /// <summary>
    /// Skill level captured at launch; it indexes the slam or mechanizedAttack arrays for the whole
    /// flight.
    /// </summary>
    private int currentLevelSkill;

    [SerializeField]
    private float radiusDecayElementalSkill = 1.5f;
    [SerializeField]
    private float multyDamageDecayElementalSkill = 0.07f;

    /// <summary>
    /// War cry data, copied from infoBattle on first use.
    /// </summary>
    private infoActiveObjectsSettings.stWarCry warcry = new infoActiveObjectsSettings.stWarCry();
    /// <summary>
    /// Reentry guards indexed by the BlockSkillControl case numbers 0 to 3.
    /// </summary>
    private bool[] blockedTestSkill = new bool[5];
    /// <summary>
    /// Slam data, copied from infoBattle on first use.
    /// </summary>
    private infoActiveObjectsSettings.stSlam slam = new infoActiveObjectsSettings.stSlam();
    /// <summary>
    /// Last AdvancedReciept level applied to health and armor; it starts at -1 so the first learned
    /// level, 0, is applied.
    /// </summary>
    private int levelAdvanReceipt = -1;
    private infoActiveObjectsSettings.stMechanizedAttack mechanizedAttack = new infoActiveObjectsSettings.stMechanizedAttack();
    /// <summary>
    /// Walking leg counter. It is 0 while heading to centrStartPos and 1 while heading to the rail
    /// point. Arriving bumps it, and reaching 2 ends the walk.
    /// </summary>
    private int stepCurrent;

    #region SplashDamage
    /// <summary>
    /// End point of the live slam or blade projectile.
    /// </summary>
    private Vector3 targetEndPosSkill = Vector3.zero;
    /// <summary>
    /// Launch point of the projectile; the blade returns to it.
    /// </summary>
    private Vector3 startPosSkill = Vector3.zero;
    #endregion
    #region CircullarBlade
    /// <summary>
    /// Blade speed in units per second: 3 on the way out, 4.5 on the way back.
    /// </summary>
    private float speedBlade = 3f;
    #endregion

    /// <summary>
    /// Time the next melee hit or ranged shell is delivered.
    /// </summary>
    private float startTimeAttacs;

    /// <summary>
    /// Ranged attacks are allowed only while the skill loop is off and the animation object still
    /// reports shells.
    /// </summary>
    private bool isAvailableFiring
    {
        get { return !isSkillFiring && anim.CountShell > 0; }
    }

    /// <summary>
    /// Scratch direction vector, shared by movement, facing and the projectile helpers.
    /// </summary>
    private Vector3 direct = Vector3.zero;
    /// <summary>
    /// Squared-distance threshold for arrival, about 0.07 units in plain distance.
    /// </summary>
    private float nearPosition = 0.005f;
    /// <summary>
    /// Home point taken from the spawn position with y forced to 4; walking always passes through
    /// it first.
    /// </summary>
    private Vector3 centrStartPos = Vector3.zero;
    /// <summary>
    /// Final rail point the unit walks to and returns to after revival.
    /// </summary>
    private Vector3 currentTargetPos = Vector3.zero;
    /// <summary>
    /// Target of the current walking leg.
    /// </summary>
    private Vector3 targetPos = Vector3.zero;

    /// <summary>
    /// True only for a live, visible current target within the radius; for example, an enemy 3
    /// units away fails for a radius of 2.5.
    /// </summary>
    private bool isCorrectAttackedEnemy(float radius)
    {
        return currentAttackedEnemy != null && !currentAttackedEnemy.isDead && currentAttackedEnemy.isVisible &&
               Vector3.Distance(currentPosition, currentAttackedEnemy.pos) <= radius;
    }

    /// <summary>
    /// Counts list entries that are alive, visible and within the melee distanceAttack; the ranged
    /// distance is not considered.
    /// </summary>
    public int countCurrentAttackedEnemies
    {
        get {
            int i = 0;

            int count = listAttackedEnemies != null ? listAttackedEnemies.Length : 0;

            if (count == 0)
            {
                return 0;
            }
            for (int j = 0; j < count; j++)
            {
                if (listAttackedEnemies[j] != null && !listAttackedEnemies[j].isDead && listAttackedEnemies[j].isVisible &&
                    Vector3.Distance(currentPosition, listAttackedEnemies[j].pos) <= settings.distanceAttack)
                {
                    i++;
                }
            }
            return i;
        }
    }

    /// <summary>
    /// Appends an enemy unless an entry with the same name is already listed. Array.Resize copies
    /// into a new array one longer, so a list of 2 becomes 3 with the newcomer at index 2.
    /// </summary>
    public UnitEnemy ToListAttackedEnemies
    {
        set
        {
            int count = listAttackedEnemies != null ? listAttackedEnemies.Length : 0;
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    if (listAttackedEnemies[i] != null && listAttackedEnemies[i].name.Equals(value.name))
                    {
                        return;

                    }
                }
            }
            else
            {
                // Covers both a null and an empty list; either way the resize below yields a
                // one-element array.
                listAttackedEnemies = new UnitEnemy[0];
            }
            System.Array.Resize(ref listAttackedEnemies, count + 1);
			listAttackedEnemies[count] = value;
        }
    }

    /// <summary>
    /// Drops the attack schedule and candidates; used when walking starts, on death and on Delete.
    /// </summary>
    private void ClearAttackedData()
    {
        isAttack = false;
        isAttackFiring = false;
        isAttackPlayAnim = false;

        listAttackedEnemies = null;
        currentAttackedEnemy = null;
    }

    /// <summary>
    /// Picks a target and schedules the first blow. Melee comes first: the nearest non-flying
    /// candidate within distanceAttack. Failing that, and if ranged is allowed, the nearest
    /// candidate within distanceFiringAttack, marked as ranged. For melee with timePeriodAttacks
    /// 1.5 and timeAtack 1, the hit lands at now+1.5 and the animation starts at now+0.9. It
    /// returns true when a target is found; otherwise the unit goes idle.
    /// </summary>
    private bool FindAttackedTarget()
    {
        isAttack = false;
        isAttackFiring = false;
        isAttackPlayAnim = false;
        currentAttackedEnemy = null;
        currentAttackedEnemy = Battle.NearestEnemyNotFlyingInRadius(listAttackedEnemies, currentPosition, settings.distanceAttack);
        if (currentAttackedEnemy == false && isAvailableFiring)
        {
            currentAttackedEnemy = Battle.NearestEnemyInRadius(listAttackedEnemies, currentPosition, settings.distanceFiringAttack);
            isAttackFiring = currentAttackedEnemy != null;
        }
        if (currentAttackedEnemy != null)
        {
            // LookRotation followed by a 180 degree yaw turns the model's negative Z axis toward
            // the target, the facing used throughout this class.
            RotateTo = Quaternion.LookRotation((currentAttackedEnemy.pos - currentPosition).normalized, Vector3.up) * Quaternion.Euler(0f, 180f, 0f);
            if (!isAttackFiring)
            {
                startTimeAttacs = currentTime + settings.timePeriodAttacks;
                startTimeAnimAttack = startTimeAttacs - anim.timeAtack * 0.6f;
            }
            else
            {
                
                // Ranged timing uses 0.4 of the firing animation instead of melee's 0.6 of the
                // attack animation.
                startTimeAttacs = currentTime + settings.TimePeriodFiring;
                startTimeAnimAttack = startTimeAttacs - anim.timeFiring * 0.4f;
            }
            isAttackPlayAnim = true;
            isAttack = true;
            return true;
        }
        else {
            anim.Idle();
        }
        return false;
    }

    /// <summary>
    /// Creates the pending skill shell, schedules the next skill volley after TimePeriodFiring and
    /// releases isWaitSkillFiring. If the current attack target is still valid at either range, it
    /// also restarts the normal attack timers, so normal attacks resume one full period after the
    /// volley.
    /// </summary>
    private void FiringSkillActivate()
    {
        damageInfo _di = new damageInfo(settings.damageFiring, settings.chanceCriticalDamage, settings.valueCriticalDamage);

        anim.CreateShell(skillAttackedEnemy, _di, settings.typedamage);
        skillAttackedEnemy = null;
        startTimeFiringSkill = currentTime + settings.TimePeriodFiring;
        startTimeAnimFiringSkill = startTimeFiringSkill - anim.timeFiring * 0.4f;
        isAttackPlayAnimSkill = true;
        isWaitSkillFiring = false;
        if (isCorrectAttackedEnemy(settings.distanceAttack) || isCorrectAttackedEnemy(settings.distanceFiringAttack))
        {
            RotateTo = Quaternion.LookRotation((currentAttackedEnemy.pos - currentPosition).normalized, Vector3.up) * Quaternion.Euler(0f, 180f, 0f);
            if (!isAttackFiring)
            {
                startTimeAttacs = currentTime + settings.timePeriodAttacks;
                startTimeAnimAttack = startTimeAttacs - anim.timeAtack * 0.6f;
            }
            else
            {

                startTimeAttacs = currentTime + settings.TimePeriodFiring;
                startTimeAnimAttack = startTimeAttacs - anim.timeFiring * 0.4f;
            }
            isAttackPlayAnim = true;
            isAttack = true;
        }
    }

    private float _kef = -1f;

    private void Update()
    {
        // Nothing runs until StartInit, or playCastEffect for skill units, has set initFirst.
        if (!initFirst)
        {
            return;
        }
        currentTime = Time.time;
        // The blade is handled before the walking and death checks, so a live blade keeps flying
        // and damaging while the golem walks or is dead.
        if (levelSkill.MechanizedAttack > -1 && subtype == listType.GolemMk2)
        {
            startCircullarBlade(currentTime);
        }
        if (!movedToRailPoint)
        {
            if (!isDead)
            {
                // War cry fires once its cooldown end has passed; BlockSkillControl then sets the
                // next cooldown end, or a 1.5 s retry.
                if (levelSkill.WarCry > -1 && currentTime > levelSkill.timeCoolDownWarCry)
                {
                    if (subtype == listType.Captain || subtype == listType.Commander)
                    {
                        BlockSkillControl(currentTime, 0);
                    }
                }
                if (levelSkill.Slam > -1 && subtype == listType.Commander )
                {
                    startSlam(currentTime);
                }

                // Applied once per new AdvancedReciept level from 0 to 2, keeping the health
                // fraction. For example, 30 of 60 is 0.5; adding 20 gives a max of 80 and health
                // 40. settings.Health and protectphysic are raised in place.
                if (levelAdvanReceipt != levelSkill.AdvancedReciept && subtype == listType.GolemMk2 && levelSkill.AdvancedReciept > -1 && levelSkill.AdvancedReciept < 3)
                {
                    levelAdvanReceipt = levelSkill.AdvancedReciept;
                    float kockoh = currentHealth / maxHealth;
                    maxHealth = (settings.Health += infoBattle.skillsTurret.golemAdvancedReciept.health[levelAdvanReceipt]);
                    health = kockoh * maxHealth;
                    settings.protectphysic += infoBattle.skillsTurret.golemAdvancedReciept.armor[levelAdvanReceipt];
                }
                // Skill firing runs in two phases. When the animation time arrives, it aims at the
                // current melee target if valid, or else the nearest enemy within firing range,
                // and starts the animation. FiringSkillActivate then creates the shell 0.4 of the
                // animation later.
                if (isSkillFiring)
                {
                    if (isAttackPlayAnimSkill && currentTime > startTimeAnimFiringSkill)
                    {
                        if (currentTime> intervalUpdateFiringSkill)
                        {
                            skillAttackedEnemy = isCorrectAttackedEnemy(settings.distanceAttack)
                            ? currentAttackedEnemy : Battle.NearestEnemyInRadius(currentPosition, settings.distanceFiringAttack);
                            if(skillAttackedEnemy != null)
                            {
                                RotateTo = Quaternion.LookRotation((skillAttackedEnemy.pos - currentPosition).normalized, Vector3.up) * Quaternion.Euler(0f, 180f, 0f);
                                anim.Firing();
                                startTimeFiringSkill = currentTime + anim.timeFiring * 0.4f;
                                isAttackPlayAnimSkill = false;
                                isWaitSkillFiring = true;
                                return;
                            }
                            intervalUpdateFiringSkill = currentTime + 0.33f;
                        }
                    }
                    else if (!isAttackPlayAnimSkill && currentTime > startTimeFiringSkill)
                    {
                        FiringSkillActivate();
                        return;
                    }
                    // While a skill shell is pending, normal attacks are paused for this frame.
                    if (isWaitSkillFiring)
                    {
                        return;
                    }
                }
                //Attacked
                if (isAttack)
                {
                    // Ranged cycle: start the firing animation, then create the shell and schedule
                    // the next one TimePeriodFiring later.
                    if (isAttackFiring)
                    {
                        if (isAttackPlayAnim && currentTime > startTimeAnimAttack)
                        {
                            // A lost ranged target triggers a new search, and the rest of the
                            // frame is skipped.
                            if (!isCorrectAttackedEnemy(settings.distanceFiringAttack))
                            {
                                FindAttackedTarget();
                                return;
                            }
                            RotateTo = Quaternion.LookRotation((currentAttackedEnemy.pos - currentPosition).normalized, Vector3.up) * Quaternion.Euler(0f, 180f, 0f);
                            anim.Firing();
                            isAttackPlayAnim = false;
                        }
                        else if (!isAttackPlayAnim && currentTime > startTimeAttacs)
                        {
                            damageInfo _di = new damageInfo(settings.damageFiring, settings.chanceCriticalDamage, settings.valueCriticalDamage);
                            anim.CreateShell(currentAttackedEnemy, _di, settings.typedamage);
                            startTimeAttacs = currentTime + settings.TimePeriodFiring;
                            startTimeAnimAttack = startTimeAttacs - anim.timeFiring * 0.4f;
                            isAttackPlayAnim = true;
                        }

                        // Keeps turning smoothly toward the target on the horizontal plane while
                        // the facing is off by more than 5 degrees.
                        if (currentAttackedEnemy != null)
                        {
                            direct = currentAttackedEnemy.pos - currentPosition;
                            direct.y = 0f;
                            if(Quaternion.Angle(model.rotation,(Quaternion.LookRotation(direct, Vector3.up) * Quaternion.Euler(0f, 180f, 0f))) > 5f && 
                                direct != Vector3.zero)
                            {
                                model.rotation = Quaternion.Slerp(model.rotation, Quaternion.LookRotation(direct, Vector3.up) * Quaternion.Euler(0f, 180f, 0f), Time.smoothDeltaTime * 4f);
                            }
                        }
                    }
                    else if (isAttackPlayAnim && currentTime > startTimeAnimAttack)
                    {
                        // A melee target that left range or died is replaced before the swing
                        // starts.
                        if (!isCorrectAttackedEnemy(settings.distanceAttack))
                        {
                            FindAttackedTarget();
                            return;
                        }
                        anim.Attacked();
                        isAttackPlayAnim = false;
                    }
                    else if (currentTime > startTimeAttacs)
                    {
                        damageInfo _di = new damageInfo(settings.damage, settings.chanceCriticalDamage, settings.valueCriticalDamage);
                        // HunterMinion melee damage is scaled by a collection bonus multiplier.
                        if (subtype == listType.HunterMinion)
                        {
                            _di.value *= mCollections.kefAdd(mCollections.typeId.C13);
                        }
                        currentAttackedEnemy.Damage(settings.typedamage, _di);
                        // On a kill, a new target is searched immediately instead of scheduling
                        // another hit.
                        if (currentAttackedEnemy.isDead)
                        {
                            FindAttackedTarget();
                            return;
                        }
                        startTimeAttacs = Time.time + settings.timePeriodAttacks;
                        startTimeAnimAttack = startTimeAttacs - anim.timeAtack * 0.6f;
                        isAttackPlayAnim = true;
                    }
                   
                    // Every 0.25 s, checks the target against the range that matches the attack
                    // type and searches again if it fails.
                    if (currentTime > intervalUpdateCheckAttackedTarget)
                    {
                        intervalUpdateCheckAttackedTarget = currentTime + 0.25f;
                        bool _bool = isAttackFiring ? isCorrectAttackedEnemy(settings.distanceFiringAttack) : isCorrectAttackedEnemy(settings.distanceAttack);
                        if (!_bool)
                        {
                            FindAttackedTarget();
                            return;
                        }
                    }
                }
                else
                {
                    if(currentTime > intervalUpdateFindAttackedTarget)
                    {
                        // Idle search; when a target is found, the frame ends so the attack starts
                        // from the next Update.
                        intervalUpdateFindAttackedTarget = currentTime + 0.125f;
                        if (FindAttackedTarget())
                        {
                            return;
                        }
                    }
                }
            }
        }
        else
        {
            // Walking branch: turn toward the leg target and move at speedMoved until within the
            // arrival threshold.
            direct = targetPos - current.position;
            if(direct != Vector3.zero)
            {
                model.rotation = Quaternion.Slerp(model.rotation, (Quaternion.LookRotation(direct, Vector3.up) * Quaternion.Euler(0f, 180f, 0f)), Time.smoothDeltaTime * 7f);
            }
            
            if (direct.sqrMagnitude > nearPosition)
            {
                current.Translate(direct.normalized * settings.speedMoved *Time.smoothDeltaTime, Space.World);
            }
            else
            {
                // The first arrival switches from the home point to the rail point. The second
                // ends the walk, re-enables the collider and aura, and lets combat resume.
                stepCurrent++;
                if (stepCurrent == 1)
                {
                    targetPos = currentTargetPos;
                }
                else
                {
                    anim.Idle();
                    AuraEffect(true);
                    enableCollider = true;
                    movedToRailPoint = false;
                }
            }
        }
    }

    /// <summary>
    /// Raises one skill level for indexes 1 to 18; other indexes change nothing. A skill at -1
    /// becomes 0, its first level.
    /// </summary>
    public void upgradeSkill(int index)
    {
        switch (index)
        {
            case 1:
                //IceThorms2
                levelSkill.IceThomsWave++;
                break;
            case 2:
                //Glazier2
                levelSkill.Glazier++;
                break;
            case 3:
                //ZeroCold2
                levelSkill.ZeroCold++;
                break;
            case 4:
                //Poison2
                levelSkill.Poison++;
                break;
            case 5:
                //SleepyHollow2
                levelSkill.SleepyHollow++;
                break;
            case 6:
                //Trapper2
                levelSkill.Trapper++;
				break;
            case 7:
                //WarCry2
                levelSkill.WarCry++;
                break;
            case 8:
                //SixthSense2
                levelSkill.SixthSense++;
                break;
            case 9:
                //Slam2
                levelSkill.Slam++;
                break;
            case 10:
                //Vengeance2
                levelSkill.Vengeance++;
				break;
            case 11:
                //AdvancedReciept2
                levelSkill.AdvancedReciept++;
                break;
            case 12:
                //MechanizedAttack2
                levelSkill.MechanizedAttack++;
                break;
            case 13:
                // TacticalCharge2
                levelSkill.TacticalCharge++;
                break;
            case 14:
                //Barrage2
                levelSkill.Barrage++;
				break;
            case 15:
                //HalfLife2
                levelSkill.HalfLife++;
                break;
            case 16:
                //Immolate2
                levelSkill.Immolate++;
                break;
            case 17:
                //Catapult2
                levelSkill.Catapult++;
                break;
            case 18:
                //Schrapnel2
                levelSkill.Schrapnel++;
                break;
        }
    }
    private bool enableCollider
    {
        set
        {
            if (!myCol)
            {
                // Uses the component's legacy collider property and caches the result for later
                // toggles.
                myCol = collider;
            }
            myCol.enabled = value;
        }
    }
    /// <summary>
    /// Inverse of the unit's x-scale and its parent's, computed once. For example, own scale 2 and
    /// parent 0.5 give 1/2/0.5 = 1. Cached in _kef on first read, so later scale changes are not
    /// reflected.
    /// </summary>
    private float kefRadiusShow
    {
        get {
            if(_kef < 0)
            {
                _kef = 1f / current.localScale.x;
                if(current.parent != null)
                {
                    _kef /= current.parent.localScale.x;
                }
            }

            return _kef; }
    }

    private bool isAvailableFiringTypeUnit
    {
        get {
            return subtype == listType.Captain || subtype == listType.Commander || subtype == listType.HunterMinion;
        }
    }
    /// <summary>
    /// A positive value shows the ring, scaled by kefRadiusShow so its size matches the radius.
    /// Zero or less hides it and resets its scale to one. Captain, Commander and HunterMinion also
    /// forward their ranged radius to the animation object.
    /// </summary>
    public float showRadiusFinder
    {
        set
        {
            if (radiusFinder != null)
            {
                bool _showedRadius = value >0;
                value *= kefRadiusShow;
                radiusFinder.transform.localScale = _showedRadius ? new Vector3(value, value, value) : Vector3.one;
                radiusFinder.enabled = _showedRadius;
                showRadius = _showedRadius;
                if (isAvailableFiringTypeUnit)
                {
                    value = _showedRadius ? settings.distanceFiringAttack : 0f;
                    anim.showRadiusFinder = value;
                }
            }
        }
    }
    /// <summary>
    /// Hovering shows the melee radius unless it is already shown or the unit is dead.
    /// </summary>
    private void OnMouseOver()
    {
        if (!showRadius && !isDead)
        {
            showRadiusFinder = settings.distanceAttack;
        }
    }
    private void OnMouseExit()
    {
        showRadiusFinder = 0f;
    }

    /// <summary>
    /// Heals every 0.15 s by _health*0.15/time. For example, time 3 and _health 60 give 3 per tick
    /// over about 20 ticks, which is 60. It ends early when health reaches max. Bonus armor is
    /// added at the start and removed only if settings still has the same name.
    /// </summary>
    private IEnumerator healing(float time, float _health, float addarmor)
    {
        float val = _health      * 0.15f / time;
        anim.effectHealingPotion.enableEmission = true;
        float endTime = Time.time + time;
        string id = settings.name;
        settings.protectphysic += addarmor;
        while (Time.time < endTime)
        {
            yield return new WaitForSeconds(0.15f);
            if (currentHealth < maxHealth)
            {
                currentHealth += val;
                float val_ = currentHealth / maxHealth;
                bool end = false;

                if (val_ >= 1f)
                {
                    val_ = 1f;
                    end = true;
                }
                // currentHealth is changed directly, bypassing the health setter, so the bar is
                // updated here with the fraction capped at 1.
                indicator.SetFloat("_Progress", val_);
                if (end)
                {
                    endTime = Time.time;
                }
            }
            else
            {
                endTime = Time.time;
            }
        }

        if(addarmor > 0f && id.Equals(settings.name))
        {
            settings.protectphysic -= addarmor;
        }
        anim.effectHealingPotion.enableEmission = false;
        yield break; 
    }

    public void HealingPotion(float time, float health, float addarmor)
    {
        // Healing starts only when health is at most 99 percent of max.
        if(currentHealth /maxHealth <= 0.99f)
        StartCoroutine(healing(time, health, addarmor));
    }
    /// <summary>
    /// Swaps in upgraded stats and a new body, keeping the health fraction and the animation state.
    /// A live unit destroys its old model at once. A dead unit cancels its pending Invoke calls,
    /// keeps a dying model until its death animation ends plus 0.15 s, and revives at home.
    /// </summary>
    public void UpgradeUnit(infoActiveObjectsSettings.UnitTurret _settings, Transform body, infoActiveObjectsSettings.levelSkillTurret _levelSkill)
    {
        settings = _settings;
        levelSkill = _levelSkill;
        float kockoh = currentHealth / maxHealth;
        maxHealth = settings.Health;
        health = kockoh * maxHealth;

        InfoAnimUnitTurret.statelist _state = anim.currentstate;
        anim = body.GetComponent<InfoAnimUnitTurret>();

        // The scale is read before reparenting and restored afterwards, so the body keeps its own
        // local scale under the new parent.
        Vector3 localscale = body.localScale;
        Quaternion localRotation = model.rotation;
        body.parent = model.parent;
        if (!isDead)
        {
            Destroy(model.gameObject);
            anim.RestartCorrectly(_state);
            AuraEffect(true);
        }
        else
        {
            CancelInvoke();
            if (startDead)
            {
                GameObject toDelete = model.gameObject;
                toDelete.transform.parent = null;
                Destroy(toDelete, startDeadTime - Time.time + 0.15f);
            }
            current.position = centrStartPos;
            RevivalMan();
        }
        model = body;
        body.rotation = localRotation;
        body.localScale = localscale;
        body.localPosition = Vector3.zero;
        body = null;
        
    }

    public Vector3 currentPosition
    {
        get { return current.position; }
    }
    private Transform myTrans;
    /// <summary>
    /// Caches the transform on first use; currentPosition and the walking code read it.
    /// </summary>
    public Transform current
    {
        get { if (!myTrans)
            {
                myTrans = transform;
            }
            return myTrans; }
    }
    #region physicDamage

    private Material _indicator;
    /// <summary>
    /// Renderer.material returns this renderer's own material instance, so setting _Progress
    /// changes only this unit's bar.
    /// </summary>
    private Material indicator
    {
        get {
            if (!_indicator)
            {
                _indicator = RendIndicator.material;
            }
            return _indicator;
        }
    }


    /// <summary>
    /// Reduces positive damage by infoBattle.kefDamage of the matching protection, scaled by two
    /// bonus multipliers. Zero, negative or none-type damage passes through unchanged.
    /// </summary>
    public float valueDamage(float value, TypeImpactInBattle impact)
    {
        if(value > 0f && impact != TypeImpactInBattle.none)
        {
            if(impact == TypeImpactInBattle.magical)
            {
                value *= (1f - infoBattle.kefDamage(settings.protectmagic * mCollections.kefAdd(mCollections.typeId.C9) * mSkills.kefAdd(30)));
            }
            else
            {
                value *= (1f - infoBattle.kefDamage(settings.protectphysic * mCollections.kefAdd(mCollections.typeId.C9) * mSkills.kefAdd(30)));
            }
        }
        return value;
    }

    /// <summary>
    /// Only lowers health; this method never calls Dead.
    /// </summary>
    public void Damage(float value, TypeImpactInBattle impact)
    {
        value = valueDamage(value, impact);
        health -= value;
    }

    private float currentHealth;
    public float health
    {
        get
        {
            return currentHealth;
        }

        // Clamps at 0 and refreshes the health bar with the current fraction of maxHealth.
        set
        {
            currentHealth = value;
            if (currentHealth < 0)
            {
                currentHealth = 0;
            }
            indicator.SetFloat("_Progress", currentHealth / maxHealth);
        }
    }
    #endregion
    [SerializeField]
    private float maxHealth = 20f;


    /// <summary>
    /// Revives with health reset to settings.Health, shows the unit and walks it to the stored rail
    /// point. isDead is cleared first so that ToPos starts the walk instead of only storing the
    /// target.
    /// </summary>
    private void RevivalMan()
    {
        isDead = false;
        SoundManager.PlayOneShot("Turrets", "Spawn");
        currentHealth = settings.Health;
        indicator.SetFloat("_Progress", 1f);
        ToPos(currentTargetPos);
        Show = true;
    }


    [SerializeField]
    private Transform model;

    /// <summary>
    /// Toggles the animated body and both health bar renderers together.
    /// </summary>
    private bool Show
    {
        set
        {
            anim.gameObject.SetActiveRecursively(value);
            RendIndicator.enabled = value;
            BackIndicator.enabled = value;
        }
    }

    /// <summary>
    /// Runs when the death animation ends and hides the body at the home point, unless startDead
    /// was already cleared.
    /// </summary>
    private void HideTimeOut()
    {
        if (startDead)
        {
            Show = false;
            current.position = centrStartPos;
            startDead = false;
        }
    }

    [SerializeField]
    private Renderer RendIndicator;
    [SerializeField]
    private Renderer BackIndicator;

    /// <summary>
    /// Marks the unit dead and removes its aura without a death animation or revival.
    /// </summary>
    public void Delete()
    {
        isDead = true;
        ClearAttackedData();
        AuraEffect(false);
    }

    /// <summary>
    /// Runs once per death. An ordinary unit hides after its death animation and revives after
    /// timeRevival. A skill unit is destroyed after 2 s instead, and an ElementalSkill unit also
    /// deals a burst at its position.
    /// </summary>
    public void Dead()
    {
        if (!isDead)
        {
            isDead = true;
            enableCollider = false;
            showRadiusFinder = 0f;
            if (Time.time > timeEndedLife - 1f)
            {
                SoundManager.PlayOneShot("DragonBattle", "DisappearHunterMinion");
            }
            AuraEffect(false);
            ClearAttackedData();
            anim.Dead();
            // When no aura unit remains alive, Battle is flagged to reset turret aura effects.
            if (subtype == listType.Captain || subtype == listType.Commander)
            {
                if (Battle.countLifeAuraEffectUnits == 0) {
                    Battle.resetAuraEffectTurrets = true;
                }
            }
            if (subtype == listType.GolemMk1 || subtype == listType.GolemMk2)
            {
                // Golem death triggers Vengeance, case 1, which acts only if that skill is
                // learned.
                BlockSkillControl(0f, 1);
            }
            if (!isSkillUnit)
            {
                startDead = true;
                startDeadTime = Time.time + anim.timeDead;
                Invoke("HideTimeOut", anim.timeDead);
                Invoke("RevivalMan", settings.timeRevival);
            }
            else
            {
                if (subtype == listType.ElementalSkill)
                {
                    Destroy(Instantiate(infoBattle.prefab(57), currentPosition, Quaternion.identity), 3f);
                    Decay.Damage(radiusDecayElementalSkill, multyDamageDecayElementalSkill, TypeImpactInBattle.physical, currentPosition);
                }
                Destroy(gameObject, 2f);
            }
        }
    }

    /// <summary>
    /// Hides the summoned unit, plays a cast effect chosen by subtype, waits the delay, then shows
    /// it, marks it alive and primes the skill loop. initFirst is set last, so Update leaves the
    /// unit idle until the effect is over.
    /// </summary>
    private IEnumerator playCastEffect()
    {
        Show = false;
        int index = 4;
        Vector3 _pos = currentPosition;
        float deleteTime = 2f;
        float delay = 1.3f;
        switch (subtype)
        {
            case listType.ElementalSkill:
                index = 4;
                _pos.y += 2.4f;
                deleteTime = 2.5f;
                break;
            case listType.HunterMinion:
                index = 5;
                _pos.y += 2.4f;
                deleteTime = 3.5f;
                break;
            case listType.AssaultGolem:
                index = 39;
                _pos.y += 0.75f;
                deleteTime = 3.5f;
                delay = 0.5f;
                break;
        }
        Destroy(Instantiate(infoBattle.prefab(index), _pos, infoBattle.prefab(index).transform.rotation), deleteTime);
        yield return new WaitForSeconds(delay);
        Show = true;
        isDead = false;
        if (isSkillFiring)
        {
            startTimeFiringSkill = Time.time + settings.TimePeriodFiring;
            startTimeAnimFiringSkill = startTimeFiringSkill - anim.timeFiring * 0.4f;
            isAttackPlayAnimSkill = true;
        }
        initFirst = true;
    }

    private bool initFirst = false;
    /// <summary>
    /// Runs once. It loads settings for the subtype and gives a summoned HunterMinion the power
    /// bonus on max health. It sets the home point at height 4 and appends a random number from 0
    /// to 9999 to the name. Skill units start dead, are registered with Battle and have Dead
    /// scheduled after timeLife.
    /// </summary>
    public void StartInit(float timeLife)
    {
        if (!initFirst)
        {
            settings = infoBattle.settingsUpdateUnitTurret(subtype);
            float _powerAdd = isSkillUnit && subtype == listType.HunterMinion ? mSkills.powerAdd : 0f;
            maxHealth = settings.Health * (1f + _powerAdd);
            currentHealth = maxHealth;
            centrStartPos = current.position;
            centrStartPos.y = 4f;
            current.position = centrStartPos;
            gameObject.name = settings.name + UnityEngine.Random.Range(0, 10000);
            
            if (isSkillUnit)
            {
                isDead = true;
                anim.Idle();
                Battle.addRemove = gameObject;
                Battle.addMan = this;
                timeEndedLife = Time.time + timeLife;
                Invoke("Dead", timeLife);
                StartCoroutine(playCastEffect());
            }
            else
            {
                initFirst = true;
            }
            enableCollider = true;
        }
    }
    /// <summary>
    /// Calls StartInit first, which does nothing after the first run. A dead unit only stores the
    /// target, and RevivalMan walks it there later. Otherwise the walk starts at the home point,
    /// unless the unit is already within the arrival threshold of it.
    /// </summary>
    public void ToPos(Vector3 pos)
    {
      
        StartInit(0f);
        if (isDead)
        {
            currentTargetPos = pos;
            return;
        }
        currentTargetPos = pos;
        direct = centrStartPos - current.position;

        if (direct.sqrMagnitude > nearPosition)
        {
            stepCurrent = 0;
            targetPos = centrStartPos;
        }
        else
        {
            targetPos = currentTargetPos;
            stepCurrent = 1;
        }
        
        anim.Moved(1f);
        AuraEffect(false);
        // Attacks are dropped and the aura removed while walking; both are restored on arrival in
        // Update.
        ClearAttackedData();
        movedToRailPoint = true;
    }

    /// <summary>
    /// Captain and Commander apply or remove their aura on nearby turrets other than ArcanePillar.
    /// A Commander with SixthSense also adds damage and critical chance gains from the table for
    /// its level.
    /// </summary>
    private void AuraEffect(bool state)
    {
        if (subtype == listType.Captain || subtype == listType.Commander)
        {
            Turret[] _turrets = Battle.NearnessAllTurrets(currentPosition, settings.radiusFindTurert);
            if (_turrets != null)
            {
                int lvSixthS = levelSkill.SixthSense;
                bool useSixth = lvSixthS > -1 && subtype == listType.Commander;
                float damageSixth = 0f;
                float chanceSixth = 0f;
                if (useSixth)
                {
                    infoActiveObjectsSettings.stSixthSense _sixTh = infoBattle.skillsTurret.commanderSixthSense;
                    damageSixth = _sixTh.gaindamage[lvSixthS];
                    chanceSixth = _sixTh.gainchancecrit[lvSixthS];
                }

                int _count = _turrets.Length;
                for (int i = 0; i < _count; i++)
                {
                    if (_turrets[i].type != Turret.listTurret.ArcanePillar)
                    {
                        _turrets[i].stateAuraEffect(state, settings.changeradiusAttacs, settings.changeperiodAttacs);
                        if (useSixth)
                        {
                            _turrets[i].gainAuraCommander(state, damageSixth, chanceSixth);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Snaps the model to the given rotation; differences of 2 degrees or less are ignored.
    /// </summary>
    public Quaternion RotateTo
    {
        set
        {
            if(Quaternion.Angle(model.rotation,value) > 2f)
            {
                model.rotation = value;
            }
        }
    }

    /// <summary>
    /// Dispatches by index: 0 war cry, 1 vengeance, 2 mechanized attack, 3 slam. Each case sets its
    /// guard flag while running. When no target is found, the cooldown end is set 1.5 s ahead as a
    /// retry.
    /// </summary>
    private void BlockSkillControl(float currentTime, int index)
    {
        switch (index)
        {
            case 3:
                //Slam
                if (!blockedTestSkill[3])
                {
                    blockedTestSkill[3] = true;
                    currentLevelSkill = levelSkill.Slam;
                    if (!slam.init)
                    {
                        slam.init = true;
                        slam = infoBattle.skillsTurret.commanderSlam;
                    }
                    UnitEnemy _ue = Battle.FindNearnessMonster(currentPosition, slam.length[currentLevelSkill], false);
                    if (_ue != null)
                    {
                        startPosSkill = current.position;
                        // The slam travels a fixed length toward the enemy. For example, with
                        // length 4 and an enemy 2 units away, it ends 4 units from the start, past
                        // the enemy.
                        targetEndPosSkill = startPosSkill + (_ue.pos - startPosSkill).normalized * slam.length[currentLevelSkill];

                        transSkill = (Instantiate(infoBattle.prefab(31), startPosSkill, Quaternion.identity) as GameObject).transform;
                        Battle.addRemove = transSkill.gameObject;
                        anim.Attacked();
                        startSkill_1 = true;
                        movedSkill = true;
                        timePeriodSkill = currentTime + 0.1f;
                        stayedSkill = false;
                        levelSkill.timeCoolDownSlam = currentTime + slam.coolDown[currentLevelSkill];

                        SoundManager.PlayOneShot("SkillDefenceUnit", "Slam");
                    }
                    else
                    {
                        levelSkill.timeCoolDownSlam = currentTime + 1.5f;
                    }
                    blockedTestSkill[3] = false;
                }
                break;
            case 2:
                //MechanicAttack
                
                if (!blockedTestSkill[2])
                {
                    blockedTestSkill[2] = true;
                    currentLevelSkill = levelSkill.MechanizedAttack;
                    if (!mechanizedAttack.init)
                    {
                        mechanizedAttack.init = true;
                        mechanizedAttack = infoBattle.skillsTurret.commanderMechanizedAttack;
                    }
                    UnitEnemy _ue = Battle.FindNearnessMonster(currentPosition, mechanizedAttack.length[currentLevelSkill], false);
                    if (_ue != null)
                    {
                        // The blade starts at the turret's effect point and flies to the enemy's
                        // position at launch; it does not follow the enemy.
                        startPosSkill = turret.infoFiring.posAdditionalEffect;
                        targetEndPosSkill = _ue.pos;

                        transSkill = (Instantiate(infoBattle.prefab(30), startPosSkill, Quaternion.identity) as GameObject).transform;
                        Battle.addRemove = transSkill.gameObject;
                        turret.infoFiring.BlendAnim(1);
                        startSkill_1 = true;
                        speedBlade = 3f;
                        movedSkill = true;
                        timePeriodSkill = currentTime + 0.1f;
                        stayedSkill = false;
                        returnToStartPosSkill= false;
                        levelSkill.timeCoolDownMAttack = currentTime + mechanizedAttack.coolDown[currentLevelSkill];

                        SoundManager.PlayOneShot("SkillTurret", "Blade");
                    }
                    else
                    {
                        levelSkill.timeCoolDownMAttack = currentTime + 1.5f;
                    }
                    blockedTestSkill[2] = false;
                }
                break;
            case 1:
                //Vengeance
                if (!blockedTestSkill[1])
                {
                    blockedTestSkill[1] = true;

                    if (levelSkill.Vengeance > -1)
                    {
                        SoundManager.PlayOneShot("SkillDefenceUnit", "Vengeance");
                        int lv = levelSkill.Vengeance;
                        infoActiveObjectsSettings.stVengeance ven = infoBattle.skillsTurret.golemVengeance;
                        UnitEnemy[] _ue = Battle.NearnessAllMonsters(currentPosition, ven.radius[lv]);
                        if (_ue != null)
                        {
                            // Every monster within the level's radius takes the same physical
                            // damage.
                            float _damage = ven.damage(lv);
                            for (int i = 0; i < _ue.Length; i++)
                            {
                                _ue[i].Damage(TypeImpactInBattle.physical, new damageInfo(_damage, false));
                            }
                        }
                                Vector3 pos = currentPosition;
                                pos.y += 0.3f;
                        
                        Destroy(Instantiate(infoBattle.prefab(29), currentPosition, Quaternion.identity), 3f);
                    }
                    blockedTestSkill[1] = false;
                }
                break;
            case 0:
                //warCry
                if (!blockedTestSkill[0])
                {
                    blockedTestSkill[0] = true;
                    int levelwarCry = levelSkill.WarCry;
                    if (!warcry.init)
                    {
                        warcry = infoBattle.skillsTurret.captainWarCry;
                        warcry.init = true;
                    }
                    // ArcanePillar turrets are excluded, and every other turret in radius gets the
                    // timed damage gain.
                    Turret[] _unitTurrets = Battle.NearnessAllTurrets(currentPosition, warcry.radius[levelwarCry], Turret.listTurret.ArcanePillar);
                    if (_unitTurrets != null)
                    {
                        GameObject eff = infoBattle.prefab(28);
                        
                        Destroy(Instantiate(eff, currentPosition, eff.transform.rotation), 2f);
                        int count = _unitTurrets.Length;
                        for (int i = 0; i < count; i++)
                        {
                            _unitTurrets[i].gainDamage(warcry.timeActivate[levelwarCry], warcry.gain[levelwarCry]);
                        }
                        levelSkill.timeCoolDownWarCry = currentTime + warcry.periodTime[levelwarCry];
                        SoundManager.PlayOneShot("SkillDefenceUnit", "WarCry");
                    }
                    else
                    {
                        levelSkill.timeCoolDownWarCry = currentTime + 1.5f;
                    }
                    blockedTestSkill[0] = false;
                }
            break;
        }
    }
    /// <summary>
    /// Deals physical damage to every monster within the radius of pos, and optionally stops each
    /// one for timeFreeze.
    /// </summary>
    private void SplasDamageEnemy(Vector3 pos, float radius, float _damage, bool isFreeze, float timeFreeze)
    {
        bufListEnemies = null;
        bufListEnemies = Battle.NearnessAllMonsters(pos, radius);
        if(bufListEnemies != null)
        {
            int count = bufListEnemies.Length;
            damageInfo _di = new damageInfo(_damage, false);
            for (int i = 0; i < count; i++)
            {
                bufListEnemies[i].Damage(TypeImpactInBattle.physical, _di);
                if (isFreeze)
                {
                    bufListEnemies[i].StoppedTime(timeFreeze, 1);
                }
            }
        }

    }
    /// <summary>
    /// Launches a slam when none is live and the cooldown has passed. It then deals a splash every
    /// 0.1 s while the projectile moves at 3.3 units per second. After arrival it waits 0.25 s,
    /// then releases the slam state and leaves the object to be destroyed 3 s later.
    /// </summary>
    private void startSlam(float currentTime)
    {
        if (!startSkill_1 && currentTime > levelSkill.timeCoolDownSlam)
        {
            BlockSkillControl(currentTime, 3);
        }
        else if(startSkill_1 && transSkill != null)
        {
            if (currentTime > timePeriodSkill)
            {
                timePeriodSkill = currentTime + 0.1f;
                SplasDamageEnemy(transSkill.position, slam.radius[currentLevelSkill],
                  slam.damage(currentLevelSkill), slam.isFreeze(currentLevelSkill), slam.time[currentLevelSkill]);
            }
            if (movedSkill)
            {
                direct = targetEndPosSkill - transSkill.position;
                if (direct.sqrMagnitude > 0.05)
                {
                    transSkill.Translate(direct.normalized * 3.3f * Time.smoothDeltaTime, Space.World);
                }
                else
                {
                    movedSkill = false;

                }
            }
            else
            {
                if (!stayedSkill)
                {
                    delayStayedSkill = currentTime + 0.25f;
                    stayedSkill = true;
                }
                else if (stayedSkill && currentTime > delayStayedSkill)
                {
                    Destroy(transSkill.gameObject, 3f);
                    transSkill = null;
                    startSkill_1 = false;

                    movedSkill = false;
                }
            }
        }
    }
    /// <summary>
    /// Launches a blade when none is live and the cooldown has passed. It deals a splash every 0.1
    /// s, flies out at speed 3 and stays for the level's timeAction. It then returns at 4.5 and is
    /// destroyed on reaching its start, when the turret animation is blended again.
    /// </summary>
    private void startCircullarBlade(float currentTime)
    {
        if (!startSkill_1 && currentTime > levelSkill.timeCoolDownMAttack)
        {
            BlockSkillControl(currentTime, 2);
        }
        else if (startSkill_1 && transSkill != null)
        {
            if (currentTime > timePeriodSkill)
            {
                timePeriodSkill = currentTime + 0.1f;
                SplasDamageEnemy(transSkill.position, mechanizedAttack.radius[currentLevelSkill],
                  mechanizedAttack.damage(currentLevelSkill), false, 0f);
            }
            if (movedSkill)
            {
                direct = targetEndPosSkill - transSkill.position;
                if (direct.sqrMagnitude > 0.05)
                {
                    transSkill.Translate(direct.normalized * speedBlade * Time.smoothDeltaTime, Space.World);
                }
                else
                {
                    movedSkill = false;
                    if (returnToStartPosSkill)
                    {
                        Destroy(transSkill.gameObject, 0.1f);
                        transSkill = null;
                        startSkill_1 = false;
                        turret.infoFiring.BlendAnim(1);
                        returnToStartPosSkill = false;
                    }
                }
            }
            else if (!returnToStartPosSkill)
            {
                if (!stayedSkill)
                {
                    delayStayedSkill = currentTime + mechanizedAttack.timeAction[currentLevelSkill];
                    stayedSkill = true;
                }
                else if (stayedSkill && currentTime > delayStayedSkill)
                {
                    targetEndPosSkill = startPosSkill;
                    movedSkill = true;
                    returnToStartPosSkill = true;
                    speedBlade = 4.5f;
                }
            }
        }
    }
}
