/*
 * Runs one enemy monster in a battle: it walks a route of map points (or flies straight toward the
 * dragon or a finish position), picks turret units or the dragon to attack in melee or at range,
 * and reacts to damage, freezes, stuns, poison and armor debuffs. StartInit must run first; it
 * sets path, speed, health and skill cooldowns and schedules StartMoved 0.35 s later, which sets
 * isStartUpdate so Update starts working. Update caches currentTime and currentPosition each
 * frame, then either keeps hitting the current target or moves toward targetPos. Damage and the
 * health property keep the health-bar shader's _Progress in step and call Dead once health drops
 * below 0.01.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

public class UnitEnemy : MonoBehaviour {

    /// <summary>
    /// Converts angle(), which is counter-clockwise from world +X in the XZ plane, into a clockwise
    /// bearing from +Z: 450 minus the angle, so the result lies in 90..450 and callers wrap it.
    /// Target along +Z gives 360, along +X gives 450 (wrapped later to 90), along -Z gives 180 and
    /// along -X gives 270.
    /// </summary>
    private float angleRotate(Vector3 a, Vector3 b) {
        return 360 - (angle(a, b) - 90);
    }

    /// <summary>
    /// Clears all attack flags, then looks for a target in this order: the nearest turret unit in
    /// melee range; if there is none and the monster can fire, the dragon within firing range; else
    /// the nearest unit within firing range. It returns true when attack mode was entered and false
    /// when the monster goes back to walking or, for AcidCrab, destroys itself.
    /// </summary>
    bool FindAttackedTarget() {

        isAttackDragon = false;
        isAttack = false;
        isAttackFiring = false;

        currentAttackedUnit = null;

        currentAttackedUnit = Battle.NearestUnitToAttack(currentPosition, settings.distanceAttack);

        // Ranged search only runs when melee found nothing, so a unit in melee range always wins
        // over the dragon.
        if (!currentAttackedUnit && isAvailableFiring) {

            // The dragon is checked before ranged units, and this branch returns straight away, so
            // currentAttackedUnit stays null while isAttackDragon is true.
            if (isCorrectTargetDragon(settings.distanceFiringAttack)) {

				CheckAnimationAttack(angleRotate(currentPosition, battleDragon.pos));
				// The first hit comes one full attack period after the target is found, not at
				// once.
				startTimeAttack = currentTime + settings.timePeriodAttacs;
				battleDragon.current.ToListAttackedEnemy = this;

				isAttackDragon = true;
                isAttackFiring = true;
                isAttack = true;
				return true;
            }

            currentAttackedUnit = Battle.NearestUnit(currentPosition, settings.distanceFiringAttack);

            // A unit found only by the ranged search marks the attack as firing; Update then picks
            // the shell-shooting branch and uses distanceFiringAttack for range checks.
            isAttackFiring = currentAttackedUnit != null;
        }

        if (currentAttackedUnit != null) {
            //------------------------------------------------
            if (typeMonstres == Monsters.AcidCrab) {
                currentAttackedUnit = null;
                // AcidCrab does not fight: on finding a unit it dies with no energy award and with
                // skillActivate set, so death skills that need it can fire.
                Dead(false, infoBattle.prefab(13), true);
                return false;
            }
            //------------------------------------------------
            CheckAnimationAttack(angleRotate(currentPosition, currentAttackedUnit.currentPosition));

			//------------------------------------------------
			if(!isAttackFiring){
				// Only melee attackers register themselves on the unit's attacker list; ranged
				// attackers do not.
				currentAttackedUnit.ToListAttackedEnemies = this;
			}
			//------------------------------------------------
	        startTimeAttack = (currentTime) + settings.timePeriodAttacs;
			// Melee or ranged is decided by isAttackFiring, so Update needs both flags to be set
			// together here.
			isAttack = true;
			return true;

		} else {

			// Nothing to attack, so the walking animation is set to face the current route point.
			CheckAnimationMoved(angleRotate(currentPosition, targetPos));
			return false;
        }
    }

    //-------------функция получения длинны пути от текущей точки движения до конечной точки--
    private int indexLastTargetPathCalculate = -1;

    //------------------------------------
    public int SetStartId {
        // Besides storing Id, this renames the GameObject to settings.name plus "_" plus Id, so
        // settings must be assigned before this setter runs.
        set {
            Id = value;
            name = settings.name + "_" + Id;
        }
    }

    /// <summary>
    /// Remaining distance to the route end. It is 1000 before StartMoved has run and is recomputed
    /// at most every 0.125 s; calls in between return the cached _lengthPath. Walkers add the
    /// straight distance to the current route point (from last frame's sqrMagnitudeToTarget) to
    /// MapRoutes.Length of the rest of the route, and that costly part is only recomputed when
    /// targetIndexPath changes (indexLastTargetPathCalculate starts at -1 so the first call
    /// computes it). Flyers use the straight distance to finishtargetPos.
    /// </summary>
    public float lengthPath {
        get {
            if (!isStartUpdate)
                return 1000;

            if (currentTime < lastGetLengthPathTime) {
                return _lengthPath;
            }
            lastGetLengthPathTime = currentTime + 0.125f;

            if (!isFly) {
                if (indexLastTargetPathCalculate != targetIndexPath) {
                    indexLastTargetPathCalculate = targetIndexPath;
                    calculateLengthPath = MapRoutes.Length(path, targetIndexPath, currentLocation);
                }
                _lengthPath = distanceToTargetPos + calculateLengthPath;
            } else {
                _lengthPath = Vector3.Distance(currentPosition, finishtargetPos);
            }
            return _lengthPath;
        }
    }

    //--------------------------------------------------------------------
    public int stateEnableSkill {
        set {
            // Only 1 and -1 do anything: 1 turns the aura on, -1 turns it off, and any other value
            // leaves it as it is.
            if (Mathf.Abs(value) == 1) {
                this.enabledSkill.enabledAura = value > 0 ? true : false;
            }
        }
    }

    //------------------------------------------------------------
    public void CreateShell(TurretUnit unit, damageInfo info, TypeImpactInBattle impact) {
        // The shell starts at the model renderer, 0.3 units higher, and is registered with
        // Battle.addRemove after StartInit has been given the target, damage and impact type.
        Vector3 instPos = ((MonoBehaviour)currentAnim).renderer.transform.position;
        instPos.y += 0.3f;
        Bullet b = Instantiate(prefabBullet, instPos, Quaternion.identity) as Bullet;
        b.StartInit(unit, 5, info, impact);
        Battle.addRemove = b.gameObject;
    }

    /// <summary>
    /// Same as the turret overload but aimed at the dragon and with no height offset on the spawn
    /// point.
    /// </summary>
    public void CreateShell(battleDragon dragon, damageInfo info, TypeImpactInBattle impact) {
        Vector3 instPos = ((MonoBehaviour)currentAnim).renderer.transform.position;
        Bullet b = Instantiate(prefabBullet, instPos, Quaternion.identity) as Bullet;
        b.StartInit(dragon, 5, info, impact);
        Battle.addRemove = b.gameObject;
    }

    //-------------------
    public float damageArmor {
        set {
            // Value sets how much physical protection is stripped; the amount is capped at the
            // current protectphysic, so a hit of 5 on protection 3 removes 3 and leaves 0.
            float[] _damage = new float[2];
            _damage[0] = value;
            _damage[1] = value;
            if (_damage[1] > settings.protectphysic) {
                _damage[1] = settings.protectphysic;
            }
            // A zero or negative amount changes nothing and shows no effect, which also covers
            // protection that is already 0.
            if (_damage[1] > 0) {
                settings.protectphysic -= _damage[1];
                // The shield-break particle system is created once, on the first armor hit, and
                // then reused with a single Emit per hit.
                if (!effectShieldBreak) {
                    addEffect(24, ref effectShieldBreak, false, new Vector3(0, 0.4f, 0));
                }
                effectShieldBreak.Emit(1);
            }
        }
    }

    //-----------------------------------------------------
    public void ArmorDamage(float procent, float time) {
        // Only one magic-armor debuff can run at a time; calls made while it is active are dropped
        // rather than refreshed or stacked.
        if (isArmorDamage)
            return;

        isArmorDamage = true;
        StartCoroutine(_ArmorDamage(procent, time));
    }

    /// <summary>
    /// Scales magical protection by (1 - procent) for the given time and then writes back the saved
    /// value. With 0.4 protection and procent 0.25 it is 0.3 during the debuff and 0.4 after;
    /// anything else written to protectmagic during the wait is replaced by that restore.
    /// </summary>
    IEnumerator _ArmorDamage(float procent, float time) {
        float lastprotect = settings.protectmagic;
        settings.protectmagic *= 1 - procent;
        if (settings.protectmagic < 0.005f)
            settings.protectmagic = 0;
        yield return new WaitForSeconds(time);
        settings.protectmagic = lastprotect;
        isArmorDamage = false;
    }

    //====================================================================

    IEnumerator playEffectStopped(float delay, int effectIndex) {

        // stopped makes Update return early and TimeStop freezes the animation. The frame wait
        // lets both take effect before the effect is spawned.
        stopped = true;
        currentAnim.TimeStop = true;
        yield return null;

        Vector3 posInstEffect = Vector3.zero;

        // Index 0 plays a looping particle attached to the model, with sound. Index 1 spawns a
        // prefab 0.4 above the model, with sound. Index 2 spawns a prefab moved 0.2 toward the
        // camera. Index 3 spawns a prefab 0.4 above the model, with no sound. Any other index only
        // freezes the monster. Spawned prefabs are destroyed after the stop delay.
        switch (effectIndex) {

            case 0:
                if (!effectSleepyHollow) {
                    addEffect(21, ref effectSleepyHollow, false, Vector3.zero);
                }
                effectSleepyHollow.Play(true);

                SoundManager.PlayOneShot("SkillTurret", "SleepMonster");

                break;

            case 1:
				posInstEffect = currentAnim.transform.position;
				posInstEffect.y += 0.4f;
				GameObject instEffect = infoBattle.prefab(23);

				SoundManager.PlayOneShot("SkillTurret", "Stun");
				Destroy(Instantiate(instEffect, posInstEffect, instEffect.transform.rotation), delay);
                break;

            case 2:

                // posInstEffect is declared outside the switch so the second switch can spawn the
                // closing prefab for index 2 at the same spot.
                isImpactTrapper = false;
			    posInstEffect = currentAnim.transform.position;
			    posInstEffect -= msCamera.world.transform.forward * 0.2f;
			    GameObject instEffect2 = infoBattle.prefab(25);
				Destroy(Instantiate(instEffect2, posInstEffect, Quaternion.identity), delay);
				break;
				
            case 3:
				posInstEffect = currentAnim.transform.position;
				posInstEffect.y += 0.4f;
				GameObject instEffect3 = infoBattle.prefab(53);
				Destroy(Instantiate(instEffect3, posInstEffect, instEffect3.transform.rotation), delay);
				break;
        }

        yield return new WaitForSeconds(delay);

		// Once the delay has passed, the index-specific cleanup runs, then movement and animation
		// resume and playEffectStop is cleared so a new stop can start.
		isImpactTrapper = false;
        switch (effectIndex) {
            case 0:
				effectSleepyHollow.Stop(true);
                break;

			case 2:

				Destroy(Instantiate(infoBattle.prefab(26), posInstEffect, Quaternion.identity), 2.2f);
				break;
        }

        currentAnim.TimeStop = false;
        stopped = false;

        playEffectStop = false;
    }

    /// <summary>
    /// Stops the monster for time seconds with the effect chosen by effectIndex. Monsters with
    /// enabledIgnoreStopped skip it, and while one stop is running further calls are ignored rather
    /// than extended. playEffectStop also makes Freeze ignore calls.
    /// </summary>
    public void StoppedTime(float time, int effectIndex) {
        if (enabledSkill.enabledIgnoreStopped)
            return;

        if (!playEffectStop) {
            playEffectStop = true;
            StartCoroutine(playEffectStopped(time, effectIndex));
        }
    }

    //========================================================

    void addEffect(int indexEffect, ref ParticleSystem effectRef, bool resetRotation, Vector3 offset) {
        // Instantiates the prefab under the model transform with unit scale and zero local
        // position, optionally zero local rotation, then shifts it by offset in world space. The
        // ParticleSystem goes back through ref so callers can cache it and create it only once.
        Transform inst = (Instantiate(infoBattle.prefab(indexEffect)) as GameObject).transform;
        inst.parent = currentAnim.current;
        inst.localScale = Vector3.one;
        if (resetRotation) {
            inst.localEulerAngles = Vector3.zero;
        }
        inst.localPosition = Vector3.zero;

        if (offset != Vector3.zero) {
            Vector3 pos = offset + inst.transform.position;
            inst.transform.position = pos;
        }

        effectRef = inst.GetComponent<ParticleSystem>();
    }

    /// <summary>
    /// Poison damage is dealt as a physical hit every 0.25 s, so it is reduced by physical
    /// protection. Each tick is damage[level] * 0.25 / duration[level], so a base 20 damage over 4
    /// s gives 1.25 per tick. The run time is stretched by the kefAdd(C6) factor, which raises the
    /// total with it: a factor of 1.5 gives about 6 s and 30 damage.
    /// </summary>
    IEnumerator activePoison(int levelSkill) {

        // Poison settings and the particle effect are set up only on the first poisoning of this
        // monster. The one-frame wait comes before the effect is attached.
        if (!isFirstActivePosion) {
            poisonInfo = infoBattle.skillsTurret.catcherPoison;
            poisonInfo.init = true;
            isFirstActivePosion = true;
            yield return null;
            addEffect(19, ref effectPoison, true, Vector3.zero);
        }

        effectPoison.Play(true);

        float endTimeEffect = Time.time + (poisonInfo.duration[levelSkill] * mCollections.kefAdd(mCollections.typeId.C6));
        float delay = 0.25f;
        float damage = poisonInfo.damage[levelSkill] * delay / poisonInfo.duration[levelSkill];
        while (Time.time < endTimeEffect) {
            yield return new WaitForSeconds(delay);
            Damage(TypeImpactInBattle.physical, new damageInfo(damage, false));
        }

        effectPoison.Stop(true);
        // Clearing isPoison here is what lets PoisonActive start a new poison.
        isPoison = false;
    }

    //----------------------------------------------
    public int PoisonActive {
        set {

            // Accepts skill levels 0 to 2 only, because the settings arrays are indexed by level.
            // A new poison while one is running is ignored rather than refreshed.
            if (!isPoison && (value > -1) && (value < 3)) {
                isPoison = true;
				SoundManager.PlayOneShot("SkillTurret", "Poison");
                StartCoroutine(activePoison(value));
            }
        }
    }

    //-----------------------------------------------------
    public float maxHealth {
        // Reads the current settings.health, which StartGrowth and multyHealth change during
        // battle.
        get {
            return settings.health;
        }
    }

    //--------------------------------------------------
    public int Award {
        get {
            return settings.award;
        }
    }

    //------------------------------------------------
    public infoActiveObjectsSettings.Monstr updateSettings {
        // Stores the settings, then turns the nametypedamage string into TypeImpactInBattle.
        // Enum.Parse throws on an unknown name. IsDefined rejects numeric strings that parse to
        // values outside the named set, and in that case typedamage keeps its previous value.
        set {
            settings = value;
            TypeImpactInBattle result = (TypeImpactInBattle)Enum.Parse(typeof(TypeImpactInBattle), value.nametypedamage);
            if (Enum.IsDefined(typeof(TypeImpactInBattle), result)) {
                settings.typedamage = result;
            }
        }
    }

    //--------------------------------------------------
    public bool inRadiusAttacs(Vector3 _pos, float distance) {
        // The range check includes the boundary and uses the position cached at the start of this
        // frame's Update.
        if (Vector3.Distance(_pos, pos) <= distance)
            return true;
        return false;
    }

    //-------------------------------------------------
    void CheckAnimationAttack(float anglerotate) {
        // AntiMage and Summon have a single attack animation, so direction is ignored for them.
        if (typeMonstres == Monsters.AntiMage || typeMonstres == Monsters.Summon) {
            currentAnim.Set(typeMonstresForAnim, animationMonster.Attack);

            return;
        }

        // Bearings above 360 come from angleRotate (up to 450) and are wrapped into 0..360;
        // exactly 360 stays 360.
        const int max = 360;
        if (anglerotate > max) {
            int k = (int)(anglerotate / max);
            anglerotate -= (k * max);
        }
		//---------------------------------------------
        bool cond1 = anglerotate > 315 && anglerotate <= 360;
        // Bearings above 315 up to 360, or up to 45, choose AttacsUpLeft; 45 to 135 chooses
        // AttacsUpRight; 135 to 225 sets None; the rest chooses AttacsDownLeft. A target along +X
        // (bearing 90) gives AttacsUpRight.
        if (cond1 || (anglerotate > 0 && anglerotate < 135)) {

            if (cond1 || anglerotate <= 45) {
                currentAnim.Set(typeMonstresForAnim, animationMonster.AttacsUpLeft);
            } else {
                currentAnim.Set(typeMonstresForAnim, animationMonster.AttacsUpRight);
            }
        } else if (anglerotate < 225) {
            currentAnim.Set(typeMonstresForAnim, animationMonster.None);
        } else {
            currentAnim.Set(typeMonstresForAnim, animationMonster.AttacsDownLeft);
        }
    }

    /// <summary>
    /// Chooses a walking or flying animation from a bearing made by angleRotate. Walkers use four
    /// sectors. Flyers first add 45, wrap, then use eight 45-degree sectors shifted by 22.5.
    /// </summary>
    void CheckAnimationMoved(float anglerotate) {
        if (typeMonstres == Monsters.AntiMage || typeMonstres == Monsters.Summon) {
            currentAnim.Set(typeMonstresForAnim, animationMonster.Moved);
            return;
        }
		//------------------------------------------
        const int max = 360;
		// The +45 for flyers comes before wrapping, so a flyer heading along +Z (360) becomes 405,
		// wraps to 45, and falls into the 22.5..67.5 sector, giving MovedUpLeft.
		if(isFly){
			anglerotate += 45;
		}
        if (anglerotate > max) {
            int k = (int)(anglerotate / max);
            anglerotate -= (k * max);
        }
        // Walkers share the attack sector limits but map 135..225 to MovedDownRight and 225..315
        // to MovedDownLeft.
        if (!isFly) {
            bool cond1 = anglerotate > 315 && anglerotate <= 360;
            if (cond1 || (anglerotate > 0 && anglerotate < 135)) {
                if (cond1 || anglerotate <= 45) {
                    currentAnim.Set(typeMonstresForAnim, animationMonster.MovedUpLeft);
                } else {
                    currentAnim.Set(typeMonstresForAnim, animationMonster.MovedUpRight);
                }
            } else if (anglerotate < 225) {
                currentAnim.Set(typeMonstresForAnim, animationMonster.MovedDownRight);
            } else {
                currentAnim.Set(typeMonstresForAnim, animationMonster.MovedDownLeft);
            }
        } else {
            // offset is 22.5, so each flying sector runs from k*45+22.5 to k*45+67.5. For a flyer
            // heading along +X, 90+45=135 falls in 112.5..157.5 and gives MovedUpRight.
            float offset = 360f / 16;

            if (anglerotate > 0 + offset && anglerotate <= 45 + offset) {
                //1
                currentAnim.Set(typeMonstresForAnim, animationMonster.MovedUpLeft);

            } else if (anglerotate > 45 + offset && anglerotate <= 90 + offset) {
                //2
                currentAnim.Set(typeMonstresForAnim, animationMonster.MovedUp);

            } else if (anglerotate > 90 + offset && anglerotate <= 135 + offset) {
                //3
                currentAnim.Set(typeMonstresForAnim, animationMonster.MovedUpRight);

            } else if (anglerotate > 135 + offset && anglerotate <= 180 + offset) {
                //4
                currentAnim.Set(typeMonstresForAnim, animationMonster.MovedRight);

            } else if (anglerotate > 180 + offset && anglerotate <= 225 + offset) {
                //5
                currentAnim.Set(typeMonstresForAnim, animationMonster.MovedDownRight);

            } else if (anglerotate > 225 + offset && anglerotate <= 270 + offset) {
                //6
                currentAnim.Set(typeMonstresForAnim, animationMonster.MovedDown);

            } else if (anglerotate > 270 + offset && anglerotate <= 315 + offset) {
                //7
                currentAnim.Set(typeMonstresForAnim, animationMonster.MovedDownLeft);

            } else if (anglerotate > 315 + offset && anglerotate <= 360 || anglerotate < 0 + offset) {
                //8
                currentAnim.Set(typeMonstresForAnim, animationMonster.MovedLeft);
            }
        }
    }

    //----------------------------------------    
    public Transform current {
        // Caches the Transform on first use so later calls don't fetch it again.
        get {
            if (myTrans == null) {
                myTrans = transform;
            }
            return myTrans;
        }
    }

    /// <summary>
    /// Invoked 0.35 s after StartInit. It detaches the monster from its parent, starts growth if
    /// that skill is on, updates award counters for certain types, and sets isStartUpdate, without
    /// which Update and lengthPath do nothing.
    /// </summary>
    void StartMoved() {
        current.parent = null;

        if (enabledSkill.enabledGrowth) {
            StartCoroutine(StartGrowth(infoBattle.growth, infoBattle.getSettingsTypeMonster("GeneratorMaxed")));
        }


        if (typeMonstres == Monsters.Summoner) {
            mAwards.UpdateCounter("СПЕЦИАЛИСТ");
        }

        if (typeMonstres == Monsters.EvilWizard) {
            mAwards.UpdateCounter("ВСТРЕЧА_С_ВРАГОМ");
        }

        isStartUpdate = true;
        stopped = false;

        if (Boss && typeMonstres == Monsters.EvilGenius) {
            sWin.showStory = 13;
        }
    }

    //----------------------------------------
    IEnumerator StartGrowth(infoActiveObjectsSettings.smGrowth growth, infoActiveObjectsSettings.Monstr tosettings) {

        // Start values are saved so every step lerps from the same base toward the GeneratorMaxed
        // settings passed as tosettings.
        float startMinDamage = settings.minDamage;
        float startMaxDamage = settings.maxDamage;
        float startAward = settings.award;
        float startHealth = settings.health;
        float startSpeed = settings.speed;
        float startProtectPhysic = settings.protectphysic;
        float startTimePeriodAttacs = settings.timePeriodAttacs;

        // Current health and speed are reset to their maximums before growth, so damage or slows
        // applied earlier are lost.
        currentSpeed = startSpeed;
        currentHealth = startHealth;

        // Growth starts 2 s after the coroutine begins and then lasts growth.time seconds. A
        // growth.time of 0 gives an infinite rate, so it finishes on the first frame.
        yield return new WaitForSeconds(2);

        float t = 0;
        float rate = 1 / growth.time;

        float bufVal = 0;

        Transform trans = currentAnim.current;
        Vector3 startScale = trans.localScale;
        // x is stored as a positive value, and the sign of the live x scale is put back each frame
        // so a model mirrored for facing stays mirrored while it grows.
        startScale.x = Mathf.Abs(startScale.x);
        Vector3 endScale = startScale * (1 + growth.endValue);

        Vector3 offsetScale = endScale - startScale;

        Vector3 bufScale = Vector3.zero;

        float timeUpdate = 0.1f;
        float curTime = Time.time + timeUpdate;

        float offsetMinDamage = tosettings.minDamage - startMinDamage;
        float offsetMaxDamage = tosettings.maxDamage - startMaxDamage;
        float offsetAward = tosettings.award - startAward;
        float offsetHealth = tosettings.health - startHealth;
        float offsetSpeed = tosettings.speed - startSpeed;
        float offsetProtectPhysic = tosettings.protectphysic - startProtectPhysic;
        float offsetTimePeriodAttacs = tosettings.timePeriodAttacs - startTimePeriodAttacs;

        while (t < 1) {
            yield return null;

            t += Time.smoothDeltaTime * rate;
            bufVal = Mathf.Lerp(0, 1, t);

            bufScale = startScale + (offsetScale * bufVal);
            float sign = Mathf.Sign(trans.localScale.x);
            bufScale.x = sign * Mathf.Abs(bufScale.x);
            trans.localScale = bufScale;

            // Scale changes every frame but stats only every 0.1 s.
            if (Time.time > curTime) {
                curTime = Time.time + timeUpdate;

                settings.minDamage = startMinDamage + (offsetMinDamage * bufVal);
                settings.maxDamage = startMaxDamage + (offsetMaxDamage * bufVal);
                settings.award = Mathf.RoundToInt(startAward + (offsetAward * bufVal));

                // Health and speed keep their ratio to the maximum: at 30 of 60 health, raising
                // the maximum to 80 sets current health to 40.
                float val = currentHealth / settings.health;
                settings.health = startHealth + (offsetHealth * bufVal);
                currentHealth = settings.health * val;
                Indicator.material.SetFloat("_Progress", currentHealth / settings.health);

                val = currentSpeed / settings.speed;
                settings.speed = startSpeed + (offsetSpeed * bufVal);
                currentSpeed = settings.speed * val;

                settings.protectphysic = startProtectPhysic + (offsetProtectPhysic * bufVal);
                settings.timePeriodAttacs = startTimePeriodAttacs + (offsetTimePeriodAttacs * bufVal);
            }
        }

        // After the loop the settings snap to the exact target values; currentHealth and
        // currentSpeed keep the values they had at the last 0.1 s step.
        settings.minDamage = tosettings.minDamage;
        settings.maxDamage = tosettings.maxDamage;
        settings.award = tosettings.award;
        settings.health = tosettings.health;
        settings.speed = tosettings.speed;
        settings.protectphysic = tosettings.protectphysic;
        settings.timePeriodAttacs = tosettings.timePeriodAttacs;

        yield return null;
    }

    //------------------------------------------
    public Vector3 posCentrTarget {
        get {
            // Falls back to the root position when no centre transform is assigned.
            return centrTarget != null ? centrTarget.position : currentPosition;
        }
    }
    /// <summary>
    /// Returns the position cached at the start of this frame's Update, not the live transform
    /// position.
    /// </summary>
    public Vector3 pos {
        get {
            return currentPosition;
        }
    }

    /// <summary>
    /// Counter-clockwise angle in the XZ plane from +X to the target, 0..360. Vector3.Angle only
    /// gives 0..180, so when the cross product shows the target lies toward -Z the angle becomes
    /// 360 minus it. A target along -Z gives 270.
    /// </summary>
    float angle(Vector3 currentPos, Vector3 targetPos) {
        float ang = Vector3.Angle(targetPos - currentPos, Vector3.right);
        if (Vector3.Cross(Vector3.right, currentPos - targetPos).y < 0) {
            ang = 360 - ang;
        }

        return ang;
    }

    //=========================================================

    void printPath(int[] prt, int taregt) {
        // Debug helper: prints the target index and every map point id of a route on one line.
        if (prt != null) {
            string d = "Target Index: " + taregt;
            for (int i = 0; i < prt.Length; i++) {
                d += " Ind-" + i + ":<" + prt[i] + ">; ";
            }
            print(d);

        }
    }

    //-------------------------------------------------------------------
    void updateStateVisible() {
        // Flyers are always visible, so only walkers look up the map.
        if (isFly)
            return;

        bool state = true;
        // Visibility comes from the last point reached, path[targetIndexPath - 1]. When there is
        // no route or the index is outside 1..Length-1 the monster counts as visible.
        if (targetIndexPath > 0 && path != null && targetIndexPath < path.Length) {
            int toindex = path[targetIndexPath - 1];
            state = MapRoutes.isVisiblePoint(toindex, currentLocation);
        }
        isVisible = state;
    }

    //---------------------------------------------------------
    public bool isVisible {
        // The getter returns true for flyers even if Visible was set false.
        get {
            return isFly ? true : Visible;
        }
        set {
            // The renderer of centrTarget is fetched lazily, so centrTarget must be assigned
            // before the first visibility change.
            if (!showRend) {
                showRend = centrTarget.renderer;
            }

            //полоска здоровья монстров не должна отображаться если юнита не видно в данный момент времени
            if (!value) {
                // A hidden monster never shows its bar; a visible one shows it only if the bar's
                // progress is below 1, meaning it is damaged.
                showHealthBar = false;
            } else if (Indicator.material.GetFloat("_Progress") < 1) {
                showHealthBar = true;
            }

            //------
            foreach (Transform t in current) {
                if (t.tag.Equals("Visible")) {
                    t.gameObject.SetActiveRecursively(value);
                }
            }

            showRend.enabled = value;
            Visible = value;
        }
    }

    /// <summary>
    /// currentIndex is a public counter with no logic in this class.
    /// </summary>
    public int currentIndex = 0;
    /// <summary>
    /// Route as a list of map point ids, from StartInit or ToTarget; path[targetIndexPath] is the
    /// point being walked to. Flyers may keep it null.
    /// </summary>
    private int[] path = null;
    private Transform myTrans = null;
    /// <summary>
    /// Map point id set as the destination by StartInit and ToTarget.
    /// </summary>
    private int targetPoint;

    //-------------------------
    Vector3 currentPosition;
    /// <summary>
    /// Renderer from centrTarget, cached on the first isVisible change.
    /// </summary>
    Renderer showRend;
    /// <summary>
    /// Set by StartInit; ToTarget does not reroute before this is true.
    /// </summary>
    bool init = false;

    /// <summary>
    /// Cooldown end time for teleporting, set in StartInit and reset in SkillControlBoss.
    /// </summary>
    float startTimeCoolDown3;
    /// <summary>
    /// Skill settings fetched in StartInit only when the matching skill is enabled; they stay null
    /// otherwise.
    /// </summary>
    infoActiveObjectsSettings.smTurretSwitchOff switchoffTurret = null;
    infoActiveObjectsSettings.smEggs leaveEggs = null;
    infoActiveObjectsSettings.smLeaveCrystals leaveCrystal = null;
    infoActiveObjectsSettings.smTeleporting teleporting = null;

    public bool isAttack = false;
    /// <summary>
    /// Time after which the next hit may land; each hit moves it forward by timePeriodAttacs.
    /// </summary>
    float startTimeAttack;


    //полоса хп юнита
    #region полоса здоровья для юнита
    [SerializeField]
    private Renderer Indicator = null;
    /// <summary>
    /// Background of the health bar, switched on and off together with Indicator by showHealthBar.
    /// </summary>
    [SerializeField]
    private Renderer BackgrIndict = null;
    /// <summary>
    /// isFreeze, endTimeFreeze, lastKef and startTimeFreeze hold the slow state. Freeze writes them
    /// and Update ends the slow once endTimeFreeze has passed.
    /// </summary>
    public bool isFreeze;
    float endTimeFreeze;
    float lastKef;
    float startTimeFreeze;

    /// <summary>
    /// Spawn-minion settings for this monster type, loaded in StartInit when the skill is enabled.
    /// </summary>
    infoActiveObjectsSettings.smLeaveMonsters infoSkillLeaveMonsters = null;

    //-------------------------------------
    public void ToTarget(int toTargetPoint) {
        // stopped keeps Update from moving the monster while the route is swapped.
        stopped = true;
        if (init) {
            if (path != null) {
                // The point last reached becomes the start of the new route; before the first
                // point is passed that is path[0].
                currentPoint = targetIndexPath > 0 ? path[targetIndexPath - 1] : path[0];
            }

            // If the point last reached is locked, the new route is searched from the point being
            // walked to instead.
            bool checkLockState = MapRoutes.LockStatePoint(currentPoint, currentLocation);

            int[] toPath = MapRoutes.Path(!checkLockState ? currentPoint : path[targetIndexPath], toTargetPoint, currentLocation);
            if (toPath != null) {
                // Index 0 makes the monster first walk back to the new route's first point; index
                // 1 continues to its second point. Example: walking from 7 to 8 with a new route
                // [7, 8, ...] keeps index 1 and still heads to 8. A new route [7, 5, ...] sets
                // index 0, so it returns to 7 first and then goes to 5.
                if ((path != null && currentPoint == toPath[0] && path[targetIndexPath] != toPath[1]) || checkLockState) {
                    targetIndexPath = 0;
                } else {
                    targetIndexPath = 1;
                }
                // When no route is found, the old path and target stay as they were.
                path = toPath;
                targetPoint = path[targetIndexPath];

                targetPos = MapRoutes.Pos(targetPoint, currentLocation);

                targetRotate.y = (360 - (angle(pos, targetPos) - 90));
            } else {
                Debug.LogError("Не йдалось найти путь для монстра");
            }

        }
        stopped = false;
    }

    //---------------------------------------------
    public void StartInit(UnitEnemy _this, int startPoint, int endPoint, Vector3 fixPos, MapRoutes.Location _currentLocation, int[] pathCalculate) {
        // Sets up the monster and must run once after Instantiate. The _this argument is not read.
        // A non-zero fixPos places the monster exactly there instead of at the start point's
        // position; LeaveMonsters uses this to spread the minions it spawns.
        init = true;
        currentPoint = startPoint;

        bool updateStart = fixPos != Vector3.zero ? true : false;

        // The location always comes from Battle.motionMap, whatever location is passed in.
        currentLocation = Battle.motionMap;
        if (!isFly) {
            // A precomputed route is used when given; otherwise one is searched from startPoint to
            // endPoint.
            path = pathCalculate != null ? pathCalculate : MapRoutes.Path(startPoint, endPoint, currentLocation);
            // The random speed factor (0.95 to 1.075) is written into settings.speed, so it also
            // changes the value restored after freezes, shields and growth.
            settings.speed *= UnityEngine.Random.Range(0.95f, 1.075f);
            currentSpeed = settings.speed;
            targetPoint = endPoint;
            // Index 1 because path[0] is the point the monster spawns on.
            targetIndexPath = 1;
            targetPos = MapRoutes.Pos(path[targetIndexPath], currentLocation);

        } else {
            // Flyers ignore the route: they aim at the end point at fixed height 4.6, and the
            // random factor (0.9 to 1.1) changes only currentSpeed.
            finishtargetPos = MapRoutes.Pos(endPoint, currentLocation);
            finishtargetPos.y = 4.6f;
            if (updateStart) {
                fixPos.y = 4.6f;
            }
            targetPos = finishtargetPos;
            currentSpeed = settings.speed * UnityEngine.Random.Range(0.9f, 1.1f);
        }

        currentHealth = settings.health;
        Indicator.material.SetFloat("_Progress", 1);

        Vector3 mCurrentPos = MapRoutes.Pos(currentPoint, currentLocation);
        if (isFly) {
            mCurrentPos.y = 4.6f;
        }
        // The start position is also written into currentPosition, because Update overwrites it
        // from the transform only on the next frame.
        currentPosition = updateStart ? fixPos : mCurrentPos;
        current.position = currentPosition;

        CheckAnimationMoved((360 - (angle(current.position, targetPos) - 90)));

		// StartMoved runs 0.35 s later and only then does the monster start moving.
		Invoke("StartMoved", 0.35f);

        // currentTime is set now because the cooldowns below are measured from it before Update
        // has run.
        currentTime = Time.time;

        // startTimeCooldDown is one cooldown slot shared by spawn-minions, lay-eggs and the shield
        // check in Update; monsters with neither spawn skill start with 2 s on it.
        if (enabledSkill.enabledLeaveMonsters) {
            infoSkillLeaveMonsters = infoBattle.leaveMonstersInfo(typeMonstres);
            if (infoSkillLeaveMonsters.activateCooldDown) {
                startTimeCooldDown = currentTime + infoSkillLeaveMonsters.coolDown;
            }
        } else if (enabledSkill.enabledLeaveEgges) {
            leaveEggs = infoBattle.leaveEggs;
            startTimeCooldDown = currentTime + leaveEggs.coolDown;
        } else {
            startTimeCooldDown = currentTime + 2f;
        }

        // startTimeCoolDown2 is a second slot shared by turret switch-off and crystal laying; only
        // one of the two is loaded.
        if (enabledSkill.enabledTurretSwitchOff) {
            switchoffTurret = infoBattle.switchoffTurret;
            startTimeCoolDown2 = currentTime + switchoffTurret.coolDown;
        } else if (enabledSkill.enabledLeaveCrystals) {
            leaveCrystal = infoBattle.leaveCrystal;
            startTimeCoolDown2 = currentTime + leaveCrystal.coolDown;
        }

        if (enabledSkill.enabledTeleporting) {
            teleporting = infoBattle.teleporting;
            startTimeCoolDown3 = currentTime + teleporting.coolDown;
        }

        // Sets the first visibility from the spawn point so hidden stretches of route apply at
        // once.
        updateStateVisible();

        if (SoundSpawn) {
            SoundManager.PlayOneShot(SoundManager.typeAudioSource.Sounds, _audio[2], volumeKef);
        }

        mAlmanach.isMonsterDiscovered = typeMonstres;
    }

    //поворот трансформера который содержит визуальную модель моба
    public Quaternion modelAnimRotate {
        set {

            if (value == Quaternion.identity)
                return;
        }
    }

    public bool stopAttack {
        set {
                
        }
    }



    //------------------------------ эффекты ------------------------------------
    public static float volumeKef = 0.66f;
    /// <summary>
    /// Clips are read by index: 0 on attack, 1 on death, 2 on spawn and several skills, 3 for boss
    /// spawns and eggs, 4 for turret switch-off and crystals, 5 for teleport. The serialized array
    /// needs entries up to the highest index any of these paths uses.
    /// </summary>
    [SerializeField]
    AudioClip[] _audio = new AudioClip[3];

    /// <summary>
    /// Spawns infoSkillLeaveMonsters.count minions at the route point last reached and sends each
    /// to Battle.current.startIndex, one per frame. With playAnimAttack the monster stops and plays
    /// an attack animation for 0.5 s before each spawn, and walks again when all are out.
    /// </summary>
    IEnumerator LeaveMonsters(GameObject effect, bool playAnimAttack) {
        SoundManager.PlayOneShot(SoundManager.typeAudioSource.Sounds, Boss ? _audio[3] : _audio[2], volumeKef);

        // Needs targetIndexPath of at least 1 and a route; minions start their own route from this
        // point.
        int index = path[targetIndexPath - 1];
        Vector3 targetPos = MapRoutes.Pos(index, currentLocation);

        Vector3 direct = (targetPos - pos).normalized;

        // The minion is instantiated from this object once per spawn.
        UnitEnemy instMonster = infoBattle.instantEnemy((int)infoSkillLeaveMonsters.type);

        int count = infoSkillLeaveMonsters.count;
        Vector3[] posInst = new Vector3[count];

        for (int i = 0; i < count; i++) {

            if (playAnimAttack) {
                stopped = true;

                CheckAnimationAttack((360 - (angle(targetPos, currentPosition) - 90)));
                yield return new WaitForSeconds(0.5f);
            }

            // Spawn spots repeat in threes along the walking direction: i % 3 == 0 is 0.25 to 0.5
            // behind, i % 3 == 2 is the same distance ahead, and the rest sit on the monster. With
            // count 4 that is behind, on, ahead, behind.
            if (i % 3 == 0) {
                posInst[i] = pos - direct * UnityEngine.Random.Range(0.25f, 0.5f);
            } else if (i % 3 == 2) {
                posInst[i] = pos + direct * UnityEngine.Random.Range(0.25f, 0.5f);
            } else
                posInst[i] = pos;

            // Flying minions are lifted to height 5 so they start in the air.
            if (instMonster.isFly)
                posInst[i].y = 5;

            if (effect != null) {
                Destroy(Instantiate(effect, posInst[i], effect.transform.rotation), 2.5f);
            }

            UnitEnemy inst = (Instantiate(instMonster) as UnitEnemy);
            // Passing the spawn spot as fixPos makes the minion start there instead of at the
            // route point.
            inst.StartInit(inst, index, Battle.current.startIndex, posInst[i], Battle.motionMap, null);
            Battle.addMonstr = inst;

            yield return null;
        }

        if (playAnimAttack) {
            CheckAnimationMoved((360 - (angle(targetPos, currentPosition) - 90)));
            stopped = false;
        }

        yield return null;
    }

	//проверка смены анимаций
	IEnumerator ControlPlayAnimation(int countCheck, float intervalUpd, animationMonster anim) {
		
        // Re-sets anim every intervalUpd seconds, at most countCheck times, as long as a different
        // animation is playing, and stops as soon as anim is the current one.
        int k = 0;
        yield return null;
        while(k < countCheck) {
            yield return new WaitForSeconds(intervalUpd);
			if (!currentAnim.isCurrentName.Equals(anim.ToString())) {
                currentAnim.Set(typeMonstresForAnim, anim);
			} else {
                yield break;
			}
            k++;
        }
	}

    //---------------
    public bool isDead = false;
    /// <summary>
    /// Backing field for showHealthBar, so renderers are touched only when the state changes.
    /// </summary>
    bool stateHealthBar = false;//control

    /// <summary>
    /// Runs once; later calls do nothing because of isDead. award decides whether energy is paid
    /// out; skillActivate lets magic-triggered or bomb-cloud death skills fire. AcidCrab and the
    /// magical branch of Damage pass true.
    /// </summary>
    public void Dead(bool award, GameObject effectDeath, bool skillActivate) {
        if (!isDead) {
            isDead = true;
            stopAttack = true;
            isAttack = false;

			showHealthBar = false;

            currentAttackedUnit = null;
            isAttackDragon = false;

			// Monsters without effectDead play their death animation and keep re-checking it for
			// about 1.1 s. The others hide the model and spawn a death prefab chosen in order:
			// indexEffectDeath, then the effectDeath argument, then a default prefab.
			if (!effectDead) {
                currentAnim.TimeStop = false;
                currentAnim.Set(typeMonstresForAnim, animationMonster.Die);
				StartCoroutine(ControlPlayAnimation(3, 0.38f, animationMonster.Die));
			}else{
				((MonoBehaviour)currentAnim).renderer.enabled = false;

				GameObject _effectDeath = indexEffectDeath > -1 ? infoBattle.prefab(indexEffectDeath) : (effectDeath != null ? effectDeath : infoBattle.prefab(7));
				GameObject inst = Instantiate(_effectDeath, pos, Quaternion.identity) as GameObject;
				Destroy(inst, 3f);
			}

			showHealthBar = false;

            SoundManager.PlayOneShot(SoundManager.typeAudioSource.Sounds, _audio[1], volumeKef);

            // Baloon deals area damage on death using its own damage and typedamage, with
            // timePeriodAttacs passed as the third argument.
            if (typeMonstres == Monsters.Baloon) {
                infoBattle.DamageAll(pos, settings.damage, settings.timePeriodAttacs, settings.typedamage);
            }

            Vector3 posEnergy = pos;
            posEnergy.z -= 0.5f;
            posEnergy.y += 0.65f;

            // The energy pickup appears 0.65 above the body and 0.5 toward -Z.
            if (award) {
                infoBattle.Energy(settings.award, posEnergy);
            }

            // The death skills form an else-if chain, so only the first enabled one of
            // spawn-minions, blood lust, jar and bomb runs.
            if (enabledSkill.enabledLeaveMonsters) {
                if (infoSkillLeaveMonsters != null) {
                    // Minions come out on death when the skill triggers on death, or when the
                    // death came from a magical hit and the skill triggers on magic.
                    if (infoSkillLeaveMonsters.activateDie || (skillActivate && infoSkillLeaveMonsters.activateMagic)) {

                        StartCoroutine(LeaveMonsters(null, false));
                    }
                }
            } else if (enabledSkill.enabledBloodLust) {
                // Each blood-lust entry buffs every matching monster in its radius: the damage
                // multiplier is multiplied by (1 + damageAdd) and health by (1 + healthAdd). With
                // damageAdd 0.2 two deaths nearby give 1.2 × 1.2 = 1.44.
                infoActiveObjectsSettings.smBloodLust[] infoSkill = infoBattle.bloodLustInfo(typeMonstres);
                for (int j = 0; j < infoSkill.Length; j++) {
                    if (infoSkill[j] != null) {
                        UnitEnemy[] allMonster = Battle.NearnessAllMonsters(pos, infoSkill[j].radius, infoSkill[j].impactMonster);
                        if (allMonster != null) {
                            int countM = allMonster.Length;
                            SoundManager.PlayOneShot(SoundManager.typeAudioSource.Sounds, _audio[2], volumeKef);
                            for (int i = 0; i < countM; i++) {
                                allMonster[i].settings.valuemultydamage *= infoSkill[j].damageAdd + 1f;
                                allMonster[i].multyHealth = infoSkill[j].healthAdd + 1f;
                                if (!allMonster[i].effectBloodLust.isPlaying)
                                    allMonster[i].effectBloodLust.Play(true);
                            }
                        }
                    }
                }
            } else if (enabledSkill.enabledLeaveJar) {
                // Drops a jar at the body that heals in a radius for a set time, using the
                // battle's jar settings.
                infoActiveObjectsSettings.smJarHealth jarInfo = infoBattle.jarHealth;
                Transform inst = (Instantiate(infoBattle.prefab(12)) as GameObject).transform;
                inst.position = pos;
                inst.GetComponent<JarHealth>().StartInit(jarInfo.time, jarInfo.radiusActivate, jarInfo.addHealth);
            } else if (enabledSkill.enabledLeaveBomb) {
                // The bomb deals physical splash damage to every turret unit in radius. The
                // lingering damage cloud appears only when skillActivate is true.
                Destroy(Instantiate(infoBattle.prefab(18), pos, Quaternion.Euler(270, 0, 0)), 4);

                infoActiveObjectsSettings.smLeaveSplashBomb splashBombinfo = infoBattle.splashBomb;
                TurretUnit[] turret = Battle.FindAllTurretUnit(pos, splashBombinfo.radiusSplash);
                if (turret != null) {
                    for (int i = 0; i < turret.Length; i++) {
                        turret[i].Damage(splashBombinfo.damage, TypeImpactInBattle.physical);
                    }
                }

                if (skillActivate) {
                    Transform inst2 = (Instantiate(infoBattle.prefab(14)) as GameObject).transform;
                    inst2.position = pos;
                    inst2.GetComponent<CloudDamage>().StartInit(splashBombinfo.damageCloud, splashBombinfo.timeLifeCloud, splashBombinfo.radiusCloud);
                }
            }

			infoBattle.GetArtefact(pos, false);
            infoBattle.killMonsters();

			// The battle ends only when no monsters are still being spawned, no wave balance is
			// left, the princess still has health, and no monsters are left.
			if(!Battle.startingInstantMonsters){
				if(infoBattle.balanceAllWavesBattle < 1 && infoBattle.balanceHealthPrincess > 0 && Battle.countLeaveMonsters < 1){
					infoBattle.ExitBattle(true, false);
				}
			}

			mAwards.UpdateCounter("БОЕЦ", "ЗАЩИТНИК_ДРАКОНОВ", "ЩИТ_НЕБЕС");

			// Walkers are destroyed 1.25 s after death, leaving time for the animation. Flyers
			// sink and shrink before DestroyAfterEffect destroys them.
			if (!isFly) {
				if(typeMonstres == Monsters.Prog || typeMonstres == Monsters.CompsognathusLittle || typeMonstres == Monsters.CompsognathusMother)
					mAwards.UpdateCounter("ДРАКОНЫ_И_ДИНОЗАВРЫ");

				Destroy(base.gameObject, 1.25f);
			} else {
                mAwards.UpdateCounter("ОРНИТОЛОГ");
				StartCoroutine(DestroyAfterEffect(-0.5f, 0.45f, 0.75f));
			}
        }
	}

	/// <summary>
	/// Slerps position and scale from their current values toward the end values with a growing t,
	/// so the motion eases out; with the arguments used on death the flyer drops 0.5 and shrinks to
	/// 45% over about 0.75 s.
	/// </summary>
	IEnumerator DestroyAfterEffect(float y, float scale, float time){

		float t = 0;
		float rate = 1f/time;

		Vector3 endPos = current.position;
		endPos.y += y;
		Vector3 endScale = current.localScale * scale;

		while(t < 1){
			t += Time.smoothDeltaTime * rate;
			current.localScale = Vector3.Slerp(current.localScale, endScale, t);
			current.position = Vector3.Slerp(current.position, endPos, t);
			yield return null;
		}

		Destroy(gameObject);
	}

    //-----------------
    public void DelayDamage(float damage, float delay, TypeImpactInBattle impact) {
        // Both wrappers share one coroutine: after delay it either freezes (if still alive) or
        // plays the splash particle, and then applies the damage.
        StartCoroutine(_DelayDamageFreeze(damage, delay, false, 0, 0, impact));
    }

    public void DelayDamageFreeze(float damage, float delay, float force, float timefreeze, TypeImpactInBattle impact) {
        StartCoroutine(_DelayDamageFreeze(damage, delay, true, force, timefreeze, impact));
    }

    /// <summary>
    /// The damage call still runs if the monster died during the delay; Damage itself ignores dead
    /// monsters.
    /// </summary>
    IEnumerator _DelayDamageFreeze(float damage, float delay, bool freeze, float force, float timefreeze, TypeImpactInBattle impact) {
        yield return new WaitForSeconds(delay);

        if (freeze) {
            if (!isDead)
                Freeze(force, timefreeze, true);
        } else {
            if (effectSplashDamage != null)
                effectSplashDamage.Play(true);
        }

        Damage(impact, new damageInfo(damage, false));
    }

    //-------------
    IEnumerator ChangeColor(Color toColor, float delay) {
        // Flashes the health bar: the material colour moves to toColor over half of delay, back
        // over the other half, then the start colour is set exactly. With 0.45 s that is 0.225 s
        // each way.
        Material mat = Indicator.material;
        Color startColor = mat.GetColor("_Color");

        float t = 0;
        float rate = 1f / (delay * 0.5f);

        while (t < 1) {
            yield return null;
            t += Time.smoothDeltaTime * rate;

            mat.SetColor("_Color", Color.Lerp(startColor, toColor, t));
        }

        t = 0;
        while (t < 1) {
            yield return null;
            t += Time.smoothDeltaTime * rate;

            mat.SetColor("_Color", Color.Lerp(toColor, startColor, t));
        }

        mat.SetColor("_Color", startColor);

        // Clearing effectColor lets the next hit start a new flash; hits during a flash start
        // none.
        effectColor = false;
    }

    /// <summary>
    /// Applies one hit. Positive damage of a real impact type is first reduced by protection; zero,
    /// negative or none-typed values go straight to health, so a negative value heals up to the
    /// maximum. The bar flashes red for damage and green otherwise, and health under 0.01 calls
    /// Dead with an award.
    /// </summary>
    public void Damage(TypeImpactInBattle impact, damageInfo infoDamage) {
        if (isDead)
            return;

        float _damage = infoDamage.value;

        if (_damage > 0 && impact != TypeImpactInBattle.none) {


            // An active shield adds armorAdd to whichever protection is used below.
            float buff = 0;
            if (enabledSkill.enabledShield) {
                if (activateShieldEffect) {
                    buff = shieldEffect.armorAdd;
                }
            }

            // Magical damage is reduced by kefDamage of magical protection; every other impact
            // type counts as physical below.
            if (impact == TypeImpactInBattle.magical) {
                _damage *= 1f - infoBattle.kefDamage(settings.protectmagic + buff);

                // Monsters whose minion spawn triggers on magic die from any magical hit; Dead
                // runs first and the rest of this call finds isDead already set.
                if (enabledSkill.enabledLeaveMonsters && infoSkillLeaveMonsters != null && infoSkillLeaveMonsters.activateMagic) {
                    Dead(false, infoBattle.prefab(8), true);
                }


            } else {
                float kef = 1f;

                // The aura multiplies physical protection by (gain + 1) for each nearby Minion:
                // with gain 0.1 and 3 minions the factor is 1.331.
                if (enabledSkill.enabledAura) {
                    if (auraEffect == null) {
                        auraEffect = infoBattle.auraEffect;
                    }

                    UnitEnemy[] buffUnits = Battle.NearnessAllMonsters(pos, auraEffect.radius, Monsters.Minion);
                    int count = buffUnits != null ? buffUnits.Length : 0;
                    for (int i = 0; i < count; i++) {
                        // The aura settings are fetched from infoBattle on the first physical hit
                        // and cached.
                        kef *= (auraEffect.gain + 1);
                    }

                    if (count > 0 && effectShield != null) {
                        SoundManager.PlayOneShot("EnemyBattle", "MinionShield");
                        effectShield.Emit(1);
                    }
                }

                _damage *= (1f - infoBattle.kefDamage((settings.protectphysic * kef) + buff));
            }

            if (infoDamage.critical) {
                infoBattle.PlayEffect("Critical", current);
            }

            // sumDamage counts reduced damage only; Update spends it to trigger the shield.
            sumDamage += _damage;
        }

        health -= _damage;

        // Only one colour flash runs at a time; effectColor is cleared by ChangeColor when it
        // ends.
        if (!effectColor) {
            effectColor = true;
            StartCoroutine(ChangeColor(_damage > 0 ? Color.red : Color.green, 0.45f));
        }

        if (health < 0.01f)
            Dead(true, null, false);
    }

    
    //показ или сокрытие полоски здоровья
    public bool showHealthBar {
        get {
            return stateHealthBar;
        }
        set {
            // Renderers change only when the value changes, so repeated sets cost nothing.
            if (value == stateHealthBar)
                return;
            Indicator.enabled = value;
            BackgrIndict.enabled = value;
            stateHealthBar = value;
        }
    }

    /// <summary>
    /// True while current health is below the maximum; growth and blood lust change that maximum.
    /// </summary>
    public bool isDamage {
        get {
            return currentHealth < settings.health;
        }
    }

    /// <summary>
    /// Multiplies both current and maximum health, so the bar ratio stays the same: 40 of 80 times
    /// 1.5 becomes 60 of 120.
    /// </summary>
    public float multyHealth {
        set {
            currentHealth *= value;
            settings.health *= value;
            Indicator.material.SetFloat("_Progress", currentHealth / settings.health);
        }
    }

    public float health {
        get {
            return currentHealth;
        }
        set {
            showHealthBar = true;
            currentHealth = value;
            // Health is clamped to 0..max before the bar is updated.
            if (currentHealth < 0) {
                currentHealth = 0;
            } else if (currentHealth > settings.health)
                currentHealth = settings.health;

            float kef = currentHealth / settings.health;
            Indicator.material.SetFloat("_Progress", kef);

            // The bar hides when health is within 0.0005 of full: with a maximum of 100, setting
            // 99.99 gives 0.9999 and hides it.
            showHealthBar = Mathf.Abs(1 - kef) < 0.0005f ? false : true;
        }
    }
    #endregion

    /// <summary>
    /// Lays eggs around the monster that later hatch monsters, which start from the point last
    /// reached and head for the route end.
    /// </summary>
    void LeaveEggs() {
        SoundManager.PlayOneShot(SoundManager.typeAudioSource.Sounds, _audio[3], volumeKef);
        int index = path[targetIndexPath - 1];
        int lastIndex = path[path.Length - 1];
        // These checks compare map point ids, not positions in the route: when the point last
        // reached and the final point differ by exactly 1, no eggs are laid.
        if (lastIndex > index && lastIndex - index < 2)
            return;

        if (index > lastIndex && index - lastIndex < 2)
            return;

        // The egg prefab is looked up once and cached in prefabEggs.
        if (!prefabEggs) {
            prefabEggs = infoBattle.prefab(10).GetComponent<EggsSkill>();
        }

        int count = leaveEggs.count;
        Monsters monster = leaveEggs.monster;

        Vector3[] pos = new Vector3[count];
        Vector3 targetPos = MapRoutes.Pos(index, currentLocation);
        Vector3 direct = (targetPos - this.pos).normalized;

        // Uses the same behind, on, ahead pattern in threes as LeaveMonsters.
        for (int i = 0; i < count; i++) {
            if (i % 3 == 0) {
                pos[i] = this.pos - direct * UnityEngine.Random.Range(0.25f, 0.5f);
            } else if (i % 3 == 2) {
                pos[i] = this.pos + direct * UnityEngine.Random.Range(0.25f, 0.5f);
            } else
                pos[i] = this.pos;

            EggsSkill egg = (Instantiate(prefabEggs, pos[i], Quaternion.identity) as EggsSkill);
            egg.StartInit(monster, leaveEggs.timeActivateEgg, pos[i], index, lastIndex);

        }
    }

    //-------------------------
    public void Freeze(float kef, float time, bool playEffect) {
        // Ignored while the shield is up, while a stop effect is playing, and for freeze-immune
        // monsters.
        if ((enabledSkill.enabledShield && activateShieldEffect) ||
            playEffectStop ||
            enabledSkill.enabledIgnoreFreeze)
            return;

        // The length is scaled by the same kefAdd(C6) factor as poison, before any comparison.
        time *= mCollections.kefAdd(mCollections.typeId.C6);

        // While frozen, a weaker slow is ignored. A stronger one replaces speed and animation
        // speed. Equal or stronger ones can add time.
        if (isFreeze) {
            if (kef < lastKef)
                return;

            if (kef > lastKef) {
                lastKef = kef;
                currentSpeed = (1 - kef) * settings.speed;
                currentAnim.changeSpeed(kef);
            }

            // The extension is the new length minus the time since the first freeze began
            // (startTimeFreeze is not reset here). Example: a freeze from 10 to 13 and another 3 s
            // freeze at time 11 gives 3 - 1 = 2, so it now ends at 15.
            float offset = time - (Time.time - startTimeFreeze);
            if (offset > 0)
                endTimeFreeze += offset;

            return;
        }

        // kef is the fraction of speed taken away: kef 0.4 at speed 2 leaves 1.2.
        lastKef = kef;
        currentSpeed = (1 - kef) * settings.speed;
        currentAnim.changeSpeed(kef);

        startTimeFreeze = Time.time;
        endTimeFreeze = startTimeFreeze + time;

        if (playEffect) {
            effectFreeze.enableEmission = true;
            effectFreeze.Play(true);
        }

        isFreeze = true;
    }

    //=====================================================

    IEnumerator StartTeleporting() {
        SoundManager.PlayOneShot(SoundManager.typeAudioSource.Sounds, _audio[5], volumeKef);

        // isDead set during the jump makes Update return and Damage ignore hits until the monster
        // reappears.
        isDead = true;
        GameObject effect = infoBattle.prefab(16);

        Destroy(Instantiate(effect, pos, effect.transform.rotation), 1.5f);
        yield return new WaitForSeconds(0.5f);
        currentAnim.myRend.enabled = false;

        // Backward jumps are capped at backPoint only when more than backPoint points lie behind;
        // the forward cap works the same way with forwardPoint.
        int maxForwardOffset = path.Length - targetIndexPath;
        int minBackOffset = targetIndexPath;

        minBackOffset = (minBackOffset - teleporting.backPoint) < 1 ? minBackOffset : teleporting.backPoint;
        maxForwardOffset = (maxForwardOffset - teleporting.forwardPoint) < 1 ? maxForwardOffset : teleporting.forwardPoint;

        // Random.Range with ints excludes the upper bound. With 12 route points, index 5,
        // backPoint 2 and forwardPoint 3, the caps are 2 and 3, the offset is -2..2, and the new
        // index is 3..7.
        int offsetPoint = UnityEngine.Random.Range(-minBackOffset, maxForwardOffset);
        targetIndexPath += offsetPoint;

        // Clamps keep at least one point ahead; an index below 1 is set to 2.
        if (targetIndexPath > path.Length - 1)
            targetIndexPath = path.Length - 2;

        if (targetIndexPath < 1)
            targetIndexPath = 2;

        // The monster lands on the chosen route point and targets the next one, so it keeps
        // walking forward from there.
        targetPos = MapRoutes.Pos(path[targetIndexPath], currentLocation);
        currentPosition = targetPos;
        current.position = targetPos;
        targetIndexPath++;
        targetPos = MapRoutes.Pos(path[targetIndexPath], currentLocation);
        CheckAnimationMoved((360 - (angle(current.position, targetPos) - 90)));
        Destroy(Instantiate(effect, pos, effect.transform.rotation), 1.5f);
        yield return new WaitForSeconds(0.5f);
        currentAnim.myRend.enabled = true;
        isVisible = true;
        // Clearing isDead and stopped hands control back to Update after the second 0.5 s wait.
        isDead = false;
        stopped = false;
    }

    //=====================================================
    bool isEvilGenius {
        // Only this type runs the SkillControlBoss blocks in Update.
        get {
            return typeMonstres == Monsters.EvilGenius;
        }
    }

    /// <summary>
    /// Thorns on the dragon. When CheckSkill returns a skill index, the monster takes magical
    /// damage equal to returnDamage[index - 1] times kefAdd(C14) times its own damage. With 0.3, a
    /// factor of 1 and damage 10 that is 3, before magical protection.
    /// </summary>
    void SkillControlDragon() {
        //DRAGON
        int indexSkill = battleDragon.current.CheckSkill();
        if (indexSkill > -1) {
            float retDam = infoBattle.skillsDragon.Thorns.returnDamage[indexSkill - 1] * mCollections.kefAdd(mCollections.typeId.C14);
            Damage(TypeImpactInBattle.magical, new damageInfo(retDam * settings.damage, false));
            battleDragon.current.PlayEffectSkill();
        }
    }

    /// <summary>
    /// Next time the blood-lust effect is synced with the crystal count.
    /// </summary>
    float timeEffectUpdate_1;

    /// <summary>
    /// Block 0 runs every active frame, block 1 only when the monster is visible and not attacking.
    /// </summary>
    void SkillControlBoss(float currentTime, int idBlock) {
        switch (idBlock) {
            case 0:
                // Every 0.5 s the blood-lust particle is made to match whether any CrystalofEvil
                // exist.
                if (currentTime > timeEffectUpdate_1) {
                    timeEffectUpdate_1 = currentTime + 0.5f;
                    if (CrystalofEvil.count > 0 && !effectBloodLust.isPlaying) {
                        effectBloodLust.Play(true);
                    } else if (CrystalofEvil.count < 1 && effectBloodLust.isPlaying) {
                        effectBloodLust.Stop(true);
                    }
                }
                break;

            case 1:
                // Crystals are laid in the same threes pattern using the direct field from
                // Update's last movement step, which is normalized only when that step moved the
                // monster.
                if (enabledSkill.enabledLeaveCrystals && currentTime > startTimeCoolDown2) {
                    startTimeCoolDown2 = currentTime + leaveCrystal.coolDown;
                    int index = 9;
                    int count = leaveCrystal.count;

                    Vector3[] pos = new Vector3[count];

                    SoundManager.PlayOneShot(SoundManager.typeAudioSource.Sounds, _audio[4], volumeKef);

                    for (int i = 0; i < count; i++) {
                        if (i % 3 == 0) {
                            pos[i] = this.pos - direct * UnityEngine.Random.Range(0.25f, 0.5f);
                        } else if (i % 3 == 2) {
                            pos[i] = this.pos + direct * UnityEngine.Random.Range(0.25f, 0.5f);
                        } else
                            pos[i] = this.pos;

                        Destroy(Instantiate(infoBattle.prefab(index), pos[i], infoBattle.prefab(index).transform.rotation), 2.5f);

                        GameObject crystal = (Instantiate(infoBattle.prefab(15), pos[i], infoBattle.prefab(15).transform.rotation) as GameObject);
                        // Each crystal gets an AddToList message; objects without a receiver are
                        // fine because of DontRequireReceiver.
                        crystal.SendMessage("AddToList", SendMessageOptions.DontRequireReceiver);
                    }
                }

                if (enabledSkill.enabledTeleporting && currentTime > startTimeCoolDown3) {
                    int countPointBattle = path.Length - targetIndexPath;
                    // A teleport needs more than 3 route points ahead; the cooldown restarts even
                    // when there are too few.
                    if (countPointBattle > 3) {
                        StartCoroutine(StartTeleporting());
                        stopped = true;
                    }
                    startTimeCoolDown3 = currentTime + teleporting.coolDown;
                }
                break;
        }
    }

    /// <summary>
    /// The dragon counts only while alive and within radius of this frame's position.
    /// </summary>
    bool isCorrectTargetDragon(float radius) {
        return battleDragon.isLive && Vector3.Distance(battleDragon.pos, currentPosition) <= radius;
    }

    /// <summary>
    /// A unit is valid when it exists, is not heading to a rail point, is not dead, and is within
    /// radius.
    /// </summary>
    bool isCorrectTargetUnit(float radius) {
        return currentAttackedUnit != null && !currentAttackedUnit.movedToRailPoint && !currentAttackedUnit.isDead &&
            Vector3.Distance(currentAttackedUnit.currentPosition, currentPosition) <= radius;
    }

    #region Update
    void Update() {
        // Time and position are cached before the early return, so lengthPath and other readers
        // see fresh values even while stopped.
        currentTime = Time.time;
        currentPosition = current.position;

		// delay is an absolute Time.time value; the monster stays idle until it has passed.
		if (stopped || isDead || currentTime < delay || !isStartUpdate)
			return;

        // Every timeRepeatProcess seconds the poison spiders take valueRepeatProcess energy at
        // their centre; the timer also advances for all other types.
        if (currentTime > startBonusTime) {
            startBonusTime = currentTime + settings.timeRepeatProcess;
            if (typeMonstres == Monsters.PoisonSpider ||
                typeMonstres == Monsters.PoisonSpiderLittle)
                infoBattle.Energy(-settings.valueRepeatProcess, posCentrTarget);
        }

        if (isEvilGenius) {
            SkillControlBoss(currentTime, 0);
        }


        #region проверка и вычисления при заморозке
        // When the freeze ends, speed and animation speed go back to normal; in its last 0.5 s
        // emission stops so the particles fade out first.
        if (isFreeze) {
            if (currentTime > endTimeFreeze) {
                currentSpeed = settings.speed;
                isFreeze = false;
                effectFreeze.Stop(true);
                currentAnim.changeSpeed(-1);
            } else if (currentTime > (endTimeFreeze - 0.5f) && effectFreeze.enableEmission) {
                effectFreeze.enableEmission = false;
            }
        }
        #endregion

        // The shield and turret switch-off only trigger while the monster is visible.
        if (Visible) {
            #region пробуем активировать щит
            if (enabledSkill.enabledShield) {
                // The shield needs its cooldown to have passed, no freeze, and collected damage
                // above damageSumActivate. The threshold is subtracted, so 130 collected against
                // 100 leaves 30 toward the next shield.
                if (!activateShieldEffect && currentTime > startTimeCooldDown && !isFreeze) {
                    if (shieldEffect == null) {
                        shieldEffect = infoBattle.shieldEffect;
                    }
                    if (sumDamage > shieldEffect.damageSumActivate) {
                        sumDamage -= shieldEffect.damageSumActivate;
                        startTimeCooldDown = currentTime + shieldEffect.coolDown;
                        activateShieldEffect = true;

                        SoundManager.PlayOneShot(SoundManager.typeAudioSource.Sounds, _audio[2], volumeKef);
                        startTimeSkillEffect = currentTime + shieldEffect.timeArmorActivate;
                        if (effectShield != null)
                            effectShield.Play(true);

                        // While shielded the animation slows and speed is set to speedSet for
                        // timeArmorActivate seconds.
                        currentAnim.changeSpeed(0.15f);
                        currentSpeed = shieldEffect.speedSet;
                    }
                } else if (activateShieldEffect && currentTime > startTimeSkillEffect) {
                    if (effectShield != null)
                        effectShield.Stop(true);

                    activateShieldEffect = false;
                    currentAnim.changeSpeed(-1);
                    currentSpeed = settings.speed;
                }
            }
            #endregion

            #region турель
            if (enabledSkill.enabledTurretSwitchOff) {
                // If no turret is near, the search waits 0.33 s before trying again; once turrets
                // are found, the whole cooldown starts.
                if (currentTime > startTimeCoolDown2 && currentTime > intervalFindTime) {
                    Turret[] allTurret = Battle.NearnessAllTurrets(pos, switchoffTurret.radius);
                    if (allTurret != null && allTurret.Length > 0) {
                        SoundManager.PlayOneShot(SoundManager.typeAudioSource.Sounds, _audio[4], volumeKef);
                        startTimeCoolDown2 = currentTime + switchoffTurret.coolDown;
                        for (int i = 0; i < allTurret.Length; i++) {
                            // All turrets in radius are switched off except ArcanePillar.
                            if (allTurret[i].type != Turret.listTurret.ArcanePillar) {
                                allTurret[i].SwitchOff(switchoffTurret.switchOffTimeTurret);
                            }
                        }
                        Destroy(Instantiate(infoBattle.prefab(11), pos, Quaternion.Euler(270, 0, 0)), 2.5f);
                    } else {
                        intervalFindTime = currentTime + 0.33f;
                    }
                }
            }
            #endregion
        }

        #region Атака
        // While attacking, each branch hits when startTimeAttack has passed and retargets as soon
        // as the target is out of range or would not survive. The whole block returns, so the
        // monster does not move while attacking.
        if (isAttack) {
            if (isAttackDragon) {
                if (isAttackFiring) {
                    #region атака по деревянному дракону дистанционная
                    if (currentTime > startTimeAttack) {
                        if (isCorrectTargetDragon(settings.distanceFiringAttack)) {
                            float _damage = settings.damage;
                            CreateShell(battleDragon.current, new damageInfo(_damage, false), settings.typedamage);

                            SoundManager.PlayOneShot(SoundManager.typeAudioSource.Sounds, _audio[0], volumeKef);

                            // The shell is still in flight, so the dragon's survival is predicted
                            // from the damage; if it would die, a new target is picked at once.
                            bool aliveAfterDamage = battleDragon.current.isLiveAfterDamage(_damage, settings.typedamage);
                            if (aliveAfterDamage) {
                                SkillControlDragon();
                            } else {
                                FindAttackedTarget();
                                return;
                            }

                            startTimeAttack = (currentTime) + settings.timePeriodAttacs;
                            CheckAnimationAttack(angleRotate(currentPosition, battleDragon.pos));
                        } else {
                            FindAttackedTarget();
                            return;
                        }
                    }
                    #endregion
                } else {
                    #region атака по деревянному дракону обычная
                    if (currentTime > startTimeAttack) {
                        if (isCorrectTargetDragon(settings.distanceAttack)) {

                            // Pteranodon also sends a visual effect from itself to the dragon with
                            // each melee hit.
                            if (typeMonstres == Monsters.Pteranodon) {
                                Vector3 posEffect = pos;
                                posEffect.y += 0.3f;
                                Vector3 posEffect2 = battleDragon.pos;
                                posEffect2.y += 0.3f;
                                pCor.translateToPos((Instantiate(infoBattle.prefab(56)) as GameObject).transform, posEffect, posEffect2, 0.35f, 2f);
                            }

                            battleDragon.current.Damage(settings.damage, settings.typedamage);

                            SoundManager.PlayOneShot(SoundManager.typeAudioSource.Sounds, _audio[0], volumeKef);

                            if (battleDragon.isLive) {
                                SkillControlDragon();
                            } else {
                                FindAttackedTarget();
                                return;
                            }

                            startTimeAttack = (currentTime) + settings.timePeriodAttacs;
                            CheckAnimationAttack(angleRotate(currentPosition, battleDragon.pos));
                        } else {
                            FindAttackedTarget();
                            return;
                        }
                    }
                    #endregion
                }
            } else {
                if (isAttackFiring) {
                    #region атака по турели дистанционная
                    if (currentTime > startTimeAttack) {
                        if (isCorrectTargetUnit(settings.distanceFiringAttack)) {
                            float _damage = settings.damage;
                            CreateShell(currentAttackedUnit, new damageInfo(_damage, false), settings.typedamage);

                            SoundManager.PlayOneShot(SoundManager.typeAudioSource.Sounds, _audio[0], volumeKef);

                            // For ranged hits the unit's remaining health is predicted with
                            // valueDamage; below 0.1 the target is dropped before the shell lands.
                            if ((currentAttackedUnit.health - currentAttackedUnit.valueDamage(_damage, settings.typedamage)) < 0.1f) {
                                currentAttackedUnit = null;
                                FindAttackedTarget();
                                return;
                            } else {
                                startTimeAttack = (currentTime) + settings.timePeriodAttacs;
                                CheckAnimationAttack(angleRotate(currentPosition, currentAttackedUnit.currentPosition));
                            }
                        } else {
                            FindAttackedTarget();
                            return;
                        }
                    }
                    #endregion
                } else {
                    #region атака по турели обычная
                    if (currentTime > startTimeAttack) {
                        if (isCorrectTargetUnit(settings.distanceAttack)) {

                            currentAttackedUnit.Damage(settings.damage, settings.typedamage);

                            SoundManager.PlayOneShot(SoundManager.typeAudioSource.Sounds, _audio[0], volumeKef);

                            // A melee hit that leaves the unit below 0.1 health kills it here
                            // through the unit's own Dead.
                            if (currentAttackedUnit.health < 0.1f) {
                                currentAttackedUnit.Dead();
                                currentAttackedUnit = null;
                                FindAttackedTarget();
                                return;
                            } else {

                                startTimeAttack = (currentTime) + settings.timePeriodAttacs;
                                CheckAnimationAttack(angleRotate(currentPosition, currentAttackedUnit.currentPosition));
                            }
                        } else {
                            FindAttackedTarget();
                            return;
                        }
                    }
                    #endregion
                }
            }

            // Between hits the target is checked again every 0.25 s with the same range and
            // liveness rules, so a target that leaves range does not stay locked.
            if (currentTime > intervalUpdateCorrectAttackedTarget) {
                intervalUpdateCorrectAttackedTarget = currentTime + 0.25f;
                bool condAttack = true;

                if (isAttackDragon) {
                    if (isAttackFiring) {
                        condAttack = battleDragon.isLive && Vector3.Distance(battleDragon.pos, currentPosition) <= settings.distanceFiringAttack;
                    } else {
                        condAttack = battleDragon.isLive && Vector3.Distance(battleDragon.pos, currentPosition) <= settings.distanceAttack;
                    }
                } else {
                    if (isAttackFiring) {
                        condAttack = currentAttackedUnit != null && !currentAttackedUnit.movedToRailPoint && !currentAttackedUnit.isDead &&
                            Vector3.Distance(currentAttackedUnit.currentPosition, currentPosition) <= settings.distanceFiringAttack;
                    } else {
                        condAttack = currentAttackedUnit != null && !currentAttackedUnit.movedToRailPoint && !currentAttackedUnit.isDead &&
                            Vector3.Distance(currentAttackedUnit.currentPosition, currentPosition) <= settings.distanceAttack;
                    }
                }

                if (!condAttack) {
                    FindAttackedTarget();
                    return;
                }
            }
            return;
        } else {
            if (Visible) {
                // Spawn-minions on a cooldown returns for this frame after starting the coroutine,
                // so the monster neither moves nor searches then.
                if (enabledSkill.enabledLeaveMonsters && infoSkillLeaveMonsters.activateCooldDown && currentTime > startTimeCooldDown) {
                    startTimeCooldDown = currentTime + infoSkillLeaveMonsters.coolDown;
                    // Only EvilWizard gets a spawn effect prefab; other types spawn with no
                    // effect.
                    int effectIndex = typeMonstres == Monsters.EvilWizard ? 9 : -1;
                    StartCoroutine(LeaveMonsters(effectIndex > -1 ? infoBattle.prefab(effectIndex) : null, true));
                    return;
                } else if (enabledSkill.enabledLeaveEgges && currentTime > startTimeCooldDown) {
                    // Egg cooldown is randomized between 0.75 and 1.35 of the configured value so
                    // monsters of the same kind lay at different times.
                    startTimeCooldDown = currentTime + leaveEggs.coolDown * UnityEngine.Random.Range(0.75f, 1.35f);
                    LeaveEggs();
                }

                if (isEvilGenius) {
                    SkillControlBoss(currentTime, 1);
                }

                // Walkers that don't ignore units look for targets every 0.125 s; flyers never do,
                // they only attack the dragon once they reach it.
                if (!isFly && !enabledSkill.enabledIgnoreUnit && currentTime > intervalUpdateFindAttackedTarget) {
                    intervalUpdateFindAttackedTarget = currentTime + 0.125f;
                    if (FindAttackedTarget())
                        return;
                }
            }
        }
        #endregion

        // Flyers follow the live dragon and stop at distanceAttack, compared squared: 1.5 becomes
        // 2.25. When the dragon is dead they go to the finish with a 0.02 squared radius.
        if (isFly) {
            if (battleDragon.isLive) {
                targetPos = battleDragon.pos;
                nearToPos = settings.distanceAttack * settings.distanceAttack;
            } else {
                targetPos = finishtargetPos;
                nearToPos = 0.02f;
            }
        }

        //----------------------------------------
        direct = targetPos - currentPosition;
        // The squared distance is kept for distanceToTargetPos and lengthPath.
        sqrMagnitudeToTarget = direct.sqrMagnitude;
        if (sqrMagnitudeToTarget > nearToPos) {
            direct.Normalize();

            // Moves currentSpeed units per second, frame by frame with smoothDeltaTime.
            current.Translate(direct * Time.smoothDeltaTime * currentSpeed);
        } else {
            if (!isFly) {
                // On arrival a walker records the point reached, advances the index, and refreshes
                // visibility before checking for the route end.
                currentPoint = path[targetIndexPath];
                targetIndexPath++;
                updateStateVisible();
                // Passing the last route point damages the princess by damageFinish and removes
                // the monster with no award.
                if (targetIndexPath >= path.Length) {
                    isDead = true;
                    Battle.current.AttackPrincess(settings.damageFinish);
                    Destroy(gameObject);
                    return;
                }

                targetPos = MapRoutes.Pos(path[targetIndexPath], currentLocation);
                CheckAnimationMoved(angleRotate(current.position, targetPos));
            } else {
                if (battleDragon.isLive) {
					// A Baloon reaching the live dragon dies on contact, so its area damage in
					// Dead is its attack.
					if(typeMonstres == Monsters.Baloon){
						Dead(false, null, false);
						return;
					}
						
                    // Other flyers start melee on the dragon; the first hit waits one attack
                    // period.
                    battleDragon.current.ToListAttackedEnemy = this;
                    isAttackDragon = true;
                    isAttack = true;
                    isAttackFiring = false;//false тоже действия поэтому атака только ближняя
                    startTimeAttack = Time.time + settings.timePeriodAttacs;
                    CheckAnimationAttack((360 - (angle(currentPosition, targetPos) - 90)));
                } else {
                    Battle.current.AttackPrincess(settings.damageFinish);
                    isDead = true;
                    Destroy(gameObject);
                }
                return;
            }
        }

        // Flyer animations are refreshed every 0.15 s because the target, such as the dragon, can
        // move.
        if (isFly && currentTime > lasttimeUpdateAnim) {
            lasttimeUpdateAnim = currentTime + 0.15f;
            CheckAnimationMoved((360 - (angle(current.position, targetPos) - 90)));
        }
    }
    #endregion

	/// <summary>
	/// When set, StartInit plays the spawn clip.
	/// </summary>
	[SerializeField]
	private bool SoundSpawn = false;

	#region расчет длинны до конечной точки
	/// <summary>
	/// Straight distance from the last Update to the current route point, taken as the root of the
	/// stored squared value.
	/// </summary>
	float distanceToTargetPos{
		get{
			return Mathf.Sqrt(sqrMagnitudeToTarget);
		}
			
	}
	#endregion

    #region проверка текущих значений монстра(если цель была обнаружена)

    /// <summary>
    /// Matches by GameObject name against either stored target.
    /// </summary>
    public bool EqualsAttackedUnit(string _name) {
        return (currentAttackedUnit != null && currentAttackedUnit.name.Equals(_name)) || (currentAttackedFiringUnit != null && currentAttackedFiringUnit.name.Equals(_name));
    }
    #endregion

    #region переменные
    /// <summary>
    /// Cached route length beyond the current point; see lengthPath.
    /// </summary>
    float calculateLengthPath = 0;
    /// <summary>
    /// Time before which lengthPath returns its cached value.
    /// </summary>
    float lastGetLengthPathTime = 0;
    public int Id;//если состоишь из маленьких монстров
    

    //-------------------------------------------------------
	public bool Boss = false;

    /// <summary>
    /// Overwritten with settings.health by StartInit; 50 only matters before that.
    /// </summary>
    float currentHealth = 50f;
    /// <summary>
    /// Map point id last reached; -1 until StartInit.
    /// </summary>
    int currentPoint = -1;

    float intervalFindTime = 0f;
    /// <summary>
    /// Index into path of the point being walked to, so path[targetIndexPath - 1] is the one last
    /// reached.
    /// </summary>
    int targetIndexPath = 1;//текущая цель
    float currentSpeed = 1;  

    //-------------------getLength
    float _lengthPath = 1000f;
    //-------------------

    bool stopped = true;
    /// <summary>
    /// Poison spiders drain energy for the first time once Time.time passes this.
    /// </summary>
    float startBonusTime = 2;

    [HideInInspector]
    public int IndexTile = -1;//номер тайла к которому принадлежит монстр
    public bool isAvailableFiring = false;//доступна ли для данного монстра атака на дистанции (например по деревянному дракону)
    
    bool isAttackDragon = false;
    bool isAttackFiring = false;
	/// <summary>
	/// Squared arrival radius compared with sqrMagnitudeToTarget.
	/// </summary>
	float nearToPos = 0.02f;
	bool Visible = true;

    /// <summary>
    /// Absolute Time.time before which Update does nothing.
    /// </summary>
    public float delay;
    float currentTime;
    bool isStartUpdate;
    /// <summary>
    /// Shared cooldown end for spawn-minions, eggs and the shield.
    /// </summary>
    float startTimeCooldDown = 1f;
    float startTimeSkillEffect = 1f;
    /// <summary>
    /// Shared cooldown end for turret switch-off and crystals.
    /// </summary>
    float startTimeCoolDown2 = 2f;
    float intervalUpdateFindAttackedTarget;
    float intervalUpdateCorrectAttackedTarget;
    float sqrMagnitudeToTarget;
    float lasttimeUpdateAnim;
    TurretUnit currentAttackedUnit;
    TurretUnit currentAttackedFiringUnit;
    EggsSkill prefabEggs;
    infoActiveObjectsSettings.smShield shieldEffect;
    bool activateShieldEffect;
    infoActiveObjectsSettings.smAura auraEffect;
    bool effectColor;

    //эффекты
    [SerializeField]
    int indexEffectDeath = -1;

	public bool effectDead = false;

	[SerializeField]
	infoActiveObjectsSettings.infoEnabledSkill enabledSkill = null;

    public string currentName = string.Empty;

    //------------------------hideInspector
    [HideInInspector]public bool isPoison = false;
    private infoActiveObjectsSettings.stPoison poisonInfo = null;

    //маршрут
    public MapRoutes.Location currentLocation;

    #region Hiden
    //******************РАЗДЕЛ УРОНА****************
    private ParticleSystem effectPoison = null;
    private ParticleSystem effectSleepyHollow = null;
    private ParticleSystem effectShieldBreak = null;
    /// <summary>
    /// Reduced damage collected until the shield takes damageSumActivate out of it.
    /// </summary>
    float sumDamage = 0.0f;
    /// <summary>
    /// True while a stop effect runs; it blocks new stops and freezes.
    /// </summary>
    bool playEffectStop = false;

    /// <summary>
    /// Cleared both by index 2 of playEffectStopped and when any stop effect ends.
    /// </summary>
    public bool isImpactTrapper = false;
    bool isFirstActivePosion = false;
    bool isArmorDamage = false;
    //*****************ОБЩИЕ НАСТРОЙКИ************
    #endregion

    //типы монстров (головные тоже типы монстров)

    [SerializeField]
    infoActiveObjectsSettings.Monstr settings = null;

    //***********РАЗДЕЛ ДВИЖЕНИЯ И АНИМАЦИИ*******
    public Monsters typeMonstres = Monsters.None;
	/// <summary>
	/// Key passed to currentAnim.Set, kept apart from typeMonstres, which drives the game logic.
	/// </summary>
	[SerializeField]

    Monsters typeMonstresForAnim = Monsters.None;

    [SerializeField]
    Bullet prefabBullet = null;

    /// <summary>
    /// Animation controller; also the parent for attached effects and the source of the renderer
    /// used for shells.
    /// </summary>
    [SerializeField]
    mPlayAnim currentAnim = null;
   
	Vector3 finishtargetPos = Vector3.zero;//конечная точка (если положение динамично)
    /// <summary>
    /// Point the monster moves toward this frame: a route point for walkers, the dragon or finish
    /// for flyers.
    /// </summary>
    Vector3 targetPos = Vector3.zero;

	public bool isFly = false;

    //компонент для поворота монстра
    Vector3 direct = Vector3.zero;

	Vector3 targetRotate = Vector3.zero;

    /// <summary>
    /// Freeze particles; their emission is switched off 0.5 s before the freeze ends.
    /// </summary>
    [SerializeField]
    ParticleSystem effectFreeze = null;
    [SerializeField]
    ParticleSystem effectSplashDamage = null;
    [SerializeField]
    ParticleSystem effectShield = null;
    /// <summary>
    /// Public so other monsters' blood-lust deaths can start it, and the boss uses it to show
    /// crystals exist.
    /// </summary>
    public ParticleSystem effectBloodLust = null;
    //вёрстка

    [SerializeField]
    Transform centrTarget = null;
    #endregion
}
