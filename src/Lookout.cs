/* 
ссылается:
 - Battle
 - infoActiveObjectsSettings
 - infoActiveObjectsSettings.stIceThomsWave
 - infoActiveObjectsSettings.stZeroCold
 - infoActiveObjectsSettings.stGlazier
 - infoBattle
 - ResourceBattle
 - SoundManager
 - Turret
 - UnitEnemy
*/

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Turret controller for the Lookout family of subtypes. Each frame it moves its bullets in flight,
/// aims the Rotator and RotatorUp parts, searches for a target every 0.15 s, locks on, and spawns
/// bullets. Bullets in flight are kept in the array one, and only its first count entries are used.
/// </summary>
public class Lookout : Turret 
{
	Transform targetRotate;
	bool rotate;
	/// <summary>
	/// Earliest time of the next target search. Setting it to 0 through resetTargetLock makes the
	/// next frame search at once.
	/// </summary>
	float findTimeTarget;
	float currentTime;
	/// <summary>
	/// targetLock is set once the turret commits to firing at the current target. startWarmingUp
	/// and startCooling mark the spin-up and spin-down phases, which only the CatcherSuper subtype
	/// uses.
	/// </summary>
	bool targetLock, startWarmingUp, startCooling;
	/// <summary>
	/// startTimeFiring is the time after which a lock, or the end of warm-up, is allowed.
	/// startTimeCooling ends the spin-down. currentSpeedRotateRight is the spin of RotatorRight in
	/// degrees per frame.
	/// </summary>
	float startTimeFiring, startTimeCooling, currentSpeedRotateRight;
	Quaternion relativeRotation = Quaternion.identity;
	/// <summary>
	/// Firing point index used by the Catcher subtype. It is incremented after each animation play,
	/// so bullets are spawned at posFiring(currentIndexShoot - 1).
	/// </summary>
	int currentIndexShoot;
	Vector3 targetEndPos = Vector3.zero;
	/// <summary>
	/// Set after a Catcher volley of maxCountBullet shots, so that all bullets are shown again
	/// before the next lock.
	/// </summary>
	bool firingAllBullet;
	/// <summary>
	/// The spin rises or falls by boostRotateRight per second, so going from 0 to the maximum of 30
	/// takes 30 / 15 = 2 s.
	/// </summary>
	float maxSpeedRotateRight = 30;
	float boostRotateRight = 15;
	/*Наводчики*/
	bool allIsEmpty = true;
	/// <summary>
	/// Skill settings are copied from infoBattle on first use, and their init flag records that the
	/// copy was made.
	/// </summary>
	infoActiveObjectsSettings.stIceThomsWave infoITWave = new infoActiveObjectsSettings.stIceThomsWave();
	infoActiveObjectsSettings.stZeroCold infoZCold = new infoActiveObjectsSettings.stZeroCold();
	infoActiveObjectsSettings.stGlazier infoGlazier = new infoActiveObjectsSettings.stGlazier();
	/// <summary>
	/// Re-entry guards for SkillsControl cases 0 and 1.
	/// </summary>
	bool[] blockedTestSkill = new bool[5];
	Vector3 forwardDirect = Vector3.one;
	Vector3 moved = Vector3.zero;
	Vector3 direction = Vector3.zero;
	/// <summary>
	/// Bullets in flight. The array grows by one element per shot through Array.Resize and is
	/// compacted in controlFlyBullets once count exceeds 19.
	/// </summary>
	AttackedGunandBullet[] one = new AttackedGunandBullet[0];
	UnitEnemy bufMonstr, bufFindEnemy;
	/// <summary>
	/// Time at which the next bullet may be spawned once targetLock is set.
	/// </summary>
	float startTime = 0.25f;
	/// <summary>
	/// True when no bullet is left in flight. After Delete, Update destroys the object only when
	/// this is true.
	/// </summary>
	bool delete;
	Transform targetRunWave;
	ResourceBattle primaryTarget, lastTarget;
	/// <summary>
	/// True whenever resourceTarget was last set to a non-null value.
	/// </summary>
	bool killtarget;
	bool cleaned; int countbufClean;
	List<AttackedGunandBullet> bufClean;
	int count;

    /// <summary>
    /// Shows the attack radius and makes this the selected Lookout, clearing the Cannon and
    /// ArcanePillar selections.
    /// </summary>
    public override void Click()
    {
        base.Click();
        showRadiusFinder = settings.radiusAttacs;
		Turret.selectedCannon = null;
        Turret.selectedArcanePillar = null;
        Turret.selectedType = listTurret.Lookout;
        Turret.selectedLookout = this;
    }

    /// <summary>
    /// Forgets all tracked bullets without destroying their GameObjects. Each bullet already
    /// received a timed Destroy when it was spawned.
    /// </summary>
    public override void Reset()
    {
        one = new AttackedGunandBullet[0];
        count = 0; bufFindEnemy = null;
    }

    /// <summary>
    /// Clamps index into 0..maxCountBullet-1 before it is used. For example, with 3 points, index
    /// -1 becomes 0 and index 5 becomes 2.
    /// </summary>
    public override Vector3 posFiring(int index) 
	{
        if (updatePosFiring) { return base.posFiring(index); }
		
        int max = infoFiring.maxCountBullet;
		if (index < 0) 
		{ 
			index = 0; 
		}
		else 
		if (index >= max) 
		{ 
			index = max - 1; 
		}
		
		// Lookout and Watchtower use a single stored point. The freeze subtypes always use the
		// first point, Catcher uses the requested point, and CatcherSuper picks a random point.
		switch (subtype) 
		{
			case listSubTypeTurret.Lookout: 
			
			case listSubTypeTurret.Watchtower:
				return _posFiring;
				
			case listSubTypeTurret.FreezeShooter: 
			
			case listSubTypeTurret.FreezeDart: 
				return infoFiring.pointFiring[0].position;
				
			case listSubTypeTurret.Catcher: 
				return infoFiring.pointFiring[index].position;
				
			case listSubTypeTurret.CatcherSuper: 
				// The integer overload of Random.Range excludes max, so the result is always a
				// valid index.
				return infoFiring.pointFiring[Random.Range(0, max)].position;

			default:
				break;
		}
		return base.posFiring(index);
	}
	
	/// <summary>
	/// Assigning either value clears the lock and the warm-up, and it forces an immediate new
	/// search. Assigning true also drops the aim target and the found enemy.
	/// </summary>
	public bool resetTargetLock 
	{
		set 
		{
			modeAttack = modesAttack.None;
			startWarmingUp = false;
			findTimeTarget = 0;
			targetLock = false;
			if (value) 
			{
				rotate = false;
				targetRotate = null;
				bufFindEnemy = null;
			} 
		}
	}

	bool correctResourceTarget 
	{
		get
		{
			return killtarget && resourceTarget != null && resourceTarget.isVisible;
		}
	}

	bool correctEnemyTarget 
	{
		get
		{
			// A 5% margin keeps a target that sits near the edge. With a radius of 4, the enemy
			// stays valid up to 4.2. Catchers measure flying enemies against radiusFlyTargetAttacs
			// instead.
			return bufFindEnemy != null && !bufFindEnemy.isDead && bufFindEnemy.isVisible && 
                (Vector3.Distance(current.position, bufFindEnemy.pos) < ((typeCatchers && bufFindEnemy.isFly) ? (radiusFlyTargetAttacs * 1.05f) : (radiusAttacs * 1.05f)));
		}
	}

	public bool correctTarget 
	{
		get 
		{
			return correctResourceTarget || correctEnemyTarget;
		}
	}
	
	/// <summary>
	/// Marks the turret as deleted and moves it far out of the field. Update keeps advancing the
	/// remaining bullets and destroys the object only after all of them are gone.
	/// </summary>
	public override void Delete() 
	{
		isDelete = true;
		current.position = new Vector3(5000, 5000, Random.Range(-1000f, 1000f));
	}

	/// <summary>
	/// Case 2 runs on each catcher bullet hit and is the only case that uses enemy. Case 1 is
	/// triggered from Update for CatcherSuper and case 0 for the freeze subtypes. Each cooldown is
	/// stored as an absolute time.
	/// </summary>
	void SkillsControl(float currentTime, int index, UnitEnemy enemy)
	{
		switch (index) 
		{
			case 2: //Всплеск сети
				// Poison is applied on every hit while its level is set, whether or not the
				// Trapper skill is ready.
				if (levelSkill.Poison > -1)
				{
					enemy.PoisonActive = levelSkill.Poison;
				}
				if (levelSkill.isAvailableTrapper)
				{
					SoundManager.PlayOneShot("SkillTurret", "Net");

					int level = levelSkill.Trapper;
					infoActiveObjectsSettings.stTrapper Trapper = infoBattle.skillsTurret.catcherTrapper;
                    // Update sets isAvailableTrapper back to true once currentTime passes this
                    // stored time.
                    levelSkill.timeCoolDownTrapper = currentTime + Trapper.coolDown[level];
					levelSkill.isAvailableTrapper = false;
                    enemy.StoppedTime(Trapper.duration[level], 2);
				}
				break;
				
			case 1: //Удар по паразитам
			{
				if (blockedTestSkill[1]) { break; }
				blockedTestSkill[1] = true;
				UnitEnemy[] Poisons = Battle.DamagePoisonMonsters;
				if (Poisons != null) 
				{
					int level = levelSkill.SleepyHollow;
					// The level is capped at 2 for indexing the SleepyHollow tables.
					if (level > 2) { level = 2; }
					
					Destroy(Instantiate(infoBattle.prefab(22), pos, Quaternion.Euler(270, 0, 0)), 3);
					
					levelSkill.timeCoolDownSHollow = currentTime + infoBattle.skillsTurret.catcherSleepyHollow.coolDown[level];
					float time = infoBattle.skillsTurret.catcherSleepyHollow.time[level];
					
					SoundManager.PlayOneShot("SkillTurret", "SleepCast");

					for (int l = 0, max = Poisons.Length; l < max; l++) 
					{
						Poisons[l].StoppedTime(time, 0);
					}
				} 
				else 
				{
					// With no poisoned monsters, the check is retried in 1 s instead of starting
					// the full cooldown.
					levelSkill.timeCoolDownSHollow = currentTime + 1;
				}
				blockedTestSkill[1] = false;
				break;
			}
				
			case 0: //Ледяная волна
			{
				if (blockedTestSkill[0]) { break; }
				blockedTestSkill[0] = true;

				if (!infoITWave.init) 
				{
					infoITWave = infoBattle.skillsTurret.shooterThomsWave;
					infoITWave.init = true;
				}
				
				int level = levelSkill.IceThomsWave;

				// A null result means no monster is in range. In that case no effect plays and the
				// check retries after 0.25 s.
				UnitEnemy[] Monsters = Battle.NearnessAllMonsters(pos, infoITWave.radius[level]);
				if (Monsters != null) 
				{
					Destroy(Instantiate(infoBattle.prefab(20), pos, Quaternion.Euler(270, 0, 0)), 3);
					SoundManager.PlayOneShot("SkillTurret", "IceWave");

					levelSkill.timeCoolDownITWave = currentTime + infoITWave.coolDown[level];
					
					for (int k = 0, max = Monsters.Length; k < max; k++)
					{
						Monsters[k].DelayDamageFreeze(infoITWave.damage(level), 0.1f, infoITWave.freeze[level], infoITWave.time[level], TypeImpactInBattle.physical);
					}
				}
				else
				{ 
					levelSkill.timeCoolDownITWave = currentTime + 0.25f;
				}
				blockedTestSkill[0] = false;
				break;
			}
			
			default:
				break;
		}
	}
	
	/// <summary>
	/// Write-only property: assigning an impact point spawns the effect there and freezes every
	/// monster within radius 2. With ZeroCold, a forceFreeze of 2 and an addforce of 0.5 give a
	/// force of 2 * 1.5 = 3, and the duration is added to the freeze time.
	/// </summary>
	Vector3 damageSplashIceBallista 
	{
		set 
		{
			Destroy(Instantiate(infoFiring.prefabEffect, value, Quaternion.identity), 1.2f);
			UnitEnemy[] Monsters = Battle.NearnessAllMonsters(value, 2, true);
             
			if (Monsters != null)
			{
                float force = settings.forceFreeze;
                float time = settings.timeFreeze;
                int level = levelSkill.ZeroCold;
                if (level > -1)
                {
                    if (!infoZCold.init)
                    {
                        infoZCold = infoBattle.skillsTurret.dartZeroCold;
                        infoZCold.init = true;
                    }
                    force *= (1 + infoZCold.addforce[level]);
                    time += infoZCold.duration[level]; 
                }
				
                int glazier = levelSkill.Glazier;
				// With Glazier at any level, a monster is either stopped or damaged and frozen,
				// depending on isFreeze. The armor damage is checked separately.
				bool control = glazier > -1;
				if (control && !infoGlazier.init)
				{
					infoGlazier.init = true;
                    infoGlazier = infoBattle.skillsTurret.dartGlazier;
				}
				
                for (int l = 0, max = Monsters.Length; l < max; l++) 
                {
					if (control)
					{
						if (infoGlazier.isFreeze(glazier))
						{ 
							Monsters[l].StoppedTime(infoGlazier.timeFreeze[glazier], 1); 
						}
						else
						{ 
							Monsters[l].DelayDamageFreeze(damage, 0.05f, force, time, settings.typedamage);
						}
						
						if (infoGlazier.isDamageArmor(glazier))
						{
							Monsters[l].damageArmor = infoGlazier.damageArmor[glazier];
							SoundManager.PlayOneShot("SkillTurret", "BrokeArmor");
						}
					}
					else
                    { 
                        Monsters[l].DelayDamageFreeze(damage, 0.05f, force, time, settings.typedamage); 
                    }
                }
			}
		}
	}

	/// <summary>
	/// Moves each live bullet along its -right axis by speedFly * smoothDeltaTime. Homing bullets
	/// turn at most 360 degrees per second. At 60 fps that is about 6 degrees per frame, so a
	/// bullet 30 degrees off course slerps 6/30 = 0.2 of the way. A bullet within 0.1 of its target
	/// triggers the subtype's hit effect and then Hit.
	/// </summary>
	void controlFlyBullets() 
	{
        if (count > 0) 
		{
			// Compaction happens only with more than 19 entries. Otherwise empty entries stay in
			// the array and are skipped through isBulletEmpty.
			cleaned = count > 19;
			if (cleaned) 
			{
				countbufClean = 0;
				bufClean = new List<AttackedGunandBullet>();
			}
			for (int i = 0; i < count; i++) 
			{
				if (!one[i].isBulletEmpty)
				{
					allIsEmpty = false;
					forwardDirect = -one[i].bullet.right;
					moved = forwardDirect * one[i].speedFly * Time.smoothDeltaTime;
					one[i].bullet.position += moved;
					if (!one[i].isFixPos) 
					{
						direction = (one[i].posTarget - one[i].bullet.position);
						// The Slerp fraction angle / n limits the turn to angle degrees. When the
						// bullet is already within that angle, its heading is left unchanged.
						float angle = (360 * Time.smoothDeltaTime);
						float n = Vector3.Angle(forwardDirect, direction);
						if (n > angle) 
						{
							one[i].bullet.right = -Vector3.Slerp(forwardDirect, direction.normalized, angle / n);
						}
					}
					if (one[i].NearTarget < 0.1f) 
					{
						one[i].isTargetPos = true;
						// Bullets bound to a fixed position, as set for FreezeDart, skip homing
						// and apply the splash on arrival.
						if (!one[i].isFixPos) 
						{
							if (typeFreezeShooter) 
							{
								bufMonstr = one[i].enemy;
								if (bufMonstr != null && !bufMonstr.isDead) 
								{
									bufMonstr.Freeze(settings.forceFreeze, settings.timeFreeze, true);
								}
							}
							else
							if (typeCatchers) 
							{
								if (typeCatcherSuper) 
								{
									Destroy(Instantiate(infoFiring.prefabEffect, one[i].bullet.position, Quaternion.identity), 0.5f);
								}
								if (one[i].enemy != null)
								{
									SkillsControl(currentTime, 2, one[i].enemy);
								}
							}
						} 
						else
						if (typeFreezeDart) 
						{
							Vector3 pos = one[i].bullet.position;
							damageSplashIceBallista = pos; 
						}
                        infoFiring.PlaySoundHit();
						one[i].Hit(damage, 0.1f);
					} 
					else
					if (!typeFreezeDart && one[i].isTargetEmpty) 
					{
						Destroy(one[i].bullet.gameObject, 0.1f);
						one[i].bullet = null;
                        infoFiring.PlaySoundHit();
					}
					
					// Only bullets still alive after this frame's processing are copied into the
					// compacted array.
					if (cleaned && !one[i].isBulletEmpty) 
					{
						bufClean.Add(one[i]);
						countbufClean++;
					}
				}
			}
			if (cleaned) 
			{
				count = countbufClean;
				one = null;
				one = bufClean.ToArray();
				bufClean = null;
				if (count == 0) 
				{
					allIsEmpty = true;
				}
			}
			// delete becomes true only when this pass found no live bullet.
			delete = allIsEmpty;
			allIsEmpty = true;
		} else
			delete = true;
	}

    /// <summary>
    /// Bullets are advanced before any early return, so they keep flying while the turret is
    /// deleted or switched off. After that the order is: silence check, aiming, per-subtype upkeep,
    /// a search throttled to 0.15 s, lock, and fire.
    /// </summary>
    void Update()
    {
        if (!isStartUpdate) { return; }
			
		controlFlyBullets();
		if (isDelete) 
		{
			if (delete) 
			{
				Destroy(gameObject);
			}
            return;
        }
		
		currentTime = Time.time;
		
        // While switched off, the turret does nothing until timeSwitchOff, then stops the silence
        // effect.
        if (stateSwitchOff) 
		{
			if (currentTime > timeSwitchOff) 
			{ 
				stateSwitchOff = false; 
				effectSilence.Stop(true);
			}
			return;
		}

		/*УПРАВЛЕНИЕ ПРИЦЕЛОМ*/
		if (!typeLookoutSimple) 
		{
			if (rotate && targetRotate != null) 
			{
				// The yaw toward the target is taken in the horizontal plane, turned by an extra
				// 270 degrees, and moved into the local z Euler component, which is the axis the
				// Rotator turns about.
				direction = (targetRotate.position - infoFiring.Rotator.position);
				direction.y = 0;
				direction = ((Quaternion.LookRotation(direction, Vector3.up) * Quaternion.Euler(0, 270, 0)).eulerAngles);
				direction.z = direction.y;
				direction.y = 0;
				direction.x = 0;
				relativeRotation.eulerAngles = direction;
				infoFiring.Rotator.localRotation = Quaternion.Slerp(infoFiring.Rotator.localRotation, relativeRotation, settings.speedofRotation * Time.smoothDeltaTime);
				
				// angleUp is the squared distance to the target, clamped to 1..15. The goal pitch
				// is 3.5 * sign * (15 - angleUp). For example, a squared distance of 5 gives 35
				// degrees. Beyond the clamp the goal is 0. Pitch moves at 9 degrees per second
				// until it is within 3.5 degrees of the goal, then snaps to it.
				float angleUp = (infoFiring.RotatorUp.position - targetRotate.position).sqrMagnitude;
				direction = infoFiring.RotatorUp.localEulerAngles;
				float angle = direction.y;
                if (angleUp > 15) 
				{ 
					angleUp = 15; 
				} 
				else if (angleUp < 1) 
				{ 
					angleUp = 1; 
				}
				float sign = Mathf.Sign(Vector3.Cross(infoFiring.RotatorUp.position, targetRotate.position).z);
				float angleSafe = 3.5f * (sign * (15 - angleUp));
				angleUp = angleSafe - angle;
				if (Mathf.Abs(angleUp) > 3.5f) 
				{
					angle += ((sign * Time.smoothDeltaTime) * 9);
					direction.y = angle;
				}
				else
				{
					direction.y = angleSafe;
				}
				direction.x = 0;
				direction.z = 0;
				// Local Euler angles lie in 0..360, so these two checks keep the pitch between
				// -17.5 and 35 degrees.
				if (direction.y < 90 && direction.y > 35)
                {
                    direction.y = 35;
                }
                else if (direction.y > 270 && direction.y < 342.5f)
                {
                    direction.y = 342.5f;
                }
				infoFiring.RotatorUp.localEulerAngles = direction;	
				
				direction = (targetRotate.position - infoFiring.Rotator.position);
				direction.y = 0;
				direction = ((Quaternion.LookRotation(direction, Vector3.up) * Quaternion.Euler(0, 270, 0)).eulerAngles);
				direction.z = direction.y;
				direction.y = 0;
				direction.x = 0;
				relativeRotation.eulerAngles = direction;
				
				// The rest of Update, including firing, is skipped while the Rotator is still more
				// than 10 degrees from facing the target.
				if (Quaternion.Angle(infoFiring.Rotator.localRotation,  relativeRotation) > 10) {
					return;
				}
			} 
			else 
			{
				// The aim target was lost during rotation, so the lock is fully reset.
				if (rotate)
				{
					resetTargetLock = true;
				}

				// Without a target, the pitch returns to 0 at 9 degrees per second. Angles below
				// 45 decrease and larger ones increase toward 360, and the angle snaps to 0 when
				// it leaves 0..359.
				direction = infoFiring.RotatorUp.localEulerAngles;
				float angle = direction.y;
                if (angle > 0.05f)
				{
					float cash = angle < 45 ? -1 : 1;
					angle += ((cash * Time.smoothDeltaTime) * 9);
                    if (angle < 0 || angle > 359)
                    {
                        angle = 0;
                    }
					direction.y = angle;
					infoFiring.RotatorUp.localEulerAngles = direction;
				}

				// Unity's object test also treats a destroyed transform as missing, so the idle
				// facing point is fetched again from Battle.
				if (!targetRunWave)
				{
					targetRunWave = Battle.current.targetRunWave(pos);
				}

				if (targetRunWave != null) 
				{
					direction = (targetRunWave.position - infoFiring.Rotator.position);
					direction.y = 0;
					direction = ((Quaternion.LookRotation(direction, Vector3.up) * Quaternion.Euler(0, 270, 0)).eulerAngles);
					direction.z = direction.y;
					direction.y = 0;
					direction.x = 0;
					relativeRotation.eulerAngles = direction;
					infoFiring.Rotator.localRotation = Quaternion.Slerp(infoFiring.Rotator.localRotation, relativeRotation, settings.speedofRotation * Time.smoothDeltaTime);
				}
			}
		}
			
		if (typeFreezes) 
		{ 
			// Freeze subtypes show the loaded bullet while they are unlocked and past
			// startTimeFiring.
			if (!targetLock && currentTime > startTimeFiring) 
			{ 
				infoFiring.showBullet(0, true);
			}
			
			if (levelSkill.IceThomsWave > -1) 
			{
				if (currentTime > levelSkill.timeCoolDownITWave) { SkillsControl(currentTime, 0, null); }
			}
		} 
		else
		if (typeCatcher) 
        {
	        if (!targetLock && currentTime > startTimeFiring)
            {
				// After a full Catcher volley, all bullets are shown once, and the flag is
				// cleared.
				if (firingAllBullet)
                {
                    infoFiring.showAllBullet = true;
                    firingAllBullet = false;
                }
            }
        }
        else
        if (typeCatcherSuper)
        {
            // During spin-down, the speed falls by 15 per second until startTimeCooling passes or
            // the speed reaches 0. The frame that ends cooling returns early.
            if (startCooling) 
			{
                if (currentTime < startTimeCooling && currentSpeedRotateRight > 0)
                {
                    currentSpeedRotateRight -= Time.smoothDeltaTime * boostRotateRight;
                }
                else
                {
                    startCooling = false;
                    currentSpeedRotateRight = 0;
                    return;
                }
				infoFiring.RotatorRight.Rotate(currentSpeedRotateRight, 0, 0, Space.Self);
			}
			
			if (levelSkill.SleepyHollow > -1) 
			{
				if (currentTime > levelSkill.timeCoolDownSHollow) 
				{
					SkillsControl(currentTime, 1, null);
				}
			}
			
			if (levelSkill.Trapper > -1 && !levelSkill.isAvailableTrapper) 
			{
				if (currentTime > levelSkill.timeCoolDownTrapper) 
				{ 
                    levelSkill.isAvailableTrapper = true; 
				}
			}
        }
		
        if (!targetLock) 
		{
			// A still-valid enemy is kept without a new search, and modeAttack keeps its previous
			// value. A resource target always takes priority.
			if (currentTime > findTimeTarget) 
			{
				findTimeTarget = currentTime + 0.15f;
		
				if (correctResourceTarget) 
				{
					modeAttack = modesAttack.Resource;
				} 
				else
				if (!correctEnemyTarget) 
				{
					if (typeCatchers)
					{
						bufFindEnemy = Battle.FindMonsterForTurret(current.position, radiusAttacs, radiusFlyTargetAttacs); 
					}
					else 
					if (!typeFreezeDart)
					{
						bufFindEnemy = Battle.FindMonsterForTurret(current.position, radiusAttacs, radiusAttacs);
					}
					else
					{
						bufFindEnemy = Battle.FindMonsterForTurret(current.position, radiusAttacs);
					}
					modeAttack = bufFindEnemy != null ? modesAttack.Monstr : modesAttack.None; 
				}
			
				if (modeAttack != modesAttack.None) 
				{
					if (typeFreezes || typeCatcher) 
					{
                        // Freeze and Catcher subtypes only set the aim target here. The lock and
                        // the firing happen in a later frame.
                        rotate = true;
						targetRotate = modeAttack == modesAttack.Monstr ? bufFindEnemy.current : primaryTarget.current;
						return;
					}
					else
					if (typeCatcherSuper)
					{
						rotate = true;
						targetRotate = modeAttack == modesAttack.Monstr ? bufFindEnemy.current : primaryTarget.current;

						// If the turret is still spinning down, it relocks at full spin at once.
						// Otherwise a warm-up of timeWarmingUp starts from zero spin.
						if (startCooling) 
						{
							currentSpeedRotateRight = maxSpeedRotateRight;
							startCooling = false;
							targetLock = true;
							startWarmingUp = false;
						} 
						else 
						if (!startWarmingUp && !targetLock) 
						{
							startWarmingUp = true;
							startTimeFiring = currentTime + settings.timeWarmingUp;
                            currentSpeedRotateRight = 0;
						}
						return;
					}
				}
				else 
				{
					resetTargetLock = true;
					return;
				}
			}
		}
		
		if (!typeCatcherSuper) 
		{
            // For the other subtypes, the lock waits for startTimeFiring. Freeze and Catcher then
            // play the firing animation and delay the first bullet by delayFiring. The target
            // position is recorded for fixed-position bullets.
            if (!targetLock && currentTime > startTimeFiring) 
            {
				if (modeAttack != modesAttack.None) 
				{
					targetLock = true;
					if (typeFreezes) 
					{
                        infoFiring.Play(currentIndexShoot);
						startTime = currentTime + infoFiring.delayFiring;
					} 
					else
					if (typeCatcher) 
					{
                        infoFiring.Play(currentIndexShoot);
						currentIndexShoot++;
						startTime = currentTime + infoFiring.delayFiring;
					}
					targetEndPos = modeAttack == modesAttack.Monstr ? bufFindEnemy.pos : primaryTarget.transform.position;
				}
				else 
				{
					Debug.LogWarning("None Target");
				}
			}
		} 
		else 
		{
			if (startWarmingUp && !targetLock) 
			{
				// When the warm-up ends, CatcherSuper locks only if the target is still valid.
				// Until then the spin accelerates toward its maximum.
				if (currentTime > startTimeFiring) 
				{
					if (correctTarget) 
					{
						targetLock = true;
						startWarmingUp = false;
						targetEndPos = modeAttack == modesAttack.Monstr ? bufFindEnemy.pos : primaryTarget.transform.position;
						currentSpeedRotateRight = maxSpeedRotateRight;
					}
					else 
					{
						resetTargetLock = true;
					}
				} 
				else
				if (currentSpeedRotateRight < maxSpeedRotateRight) 
				{
					currentSpeedRotateRight += Time.smoothDeltaTime * boostRotateRight;
				}
			}
			
			if (startWarmingUp || targetLock)
			{
				infoFiring.RotatorRight.Rotate(currentSpeedRotateRight, 0, 0, Space.Self);
			}
		}
		
        //Open Fire
        if (targetLock && currentTime > startTime) 
		{
			
			// With the lock set and startTime passed, a bullet is spawned at firing point
			// currentIndexShoot - 1, which posFiring clamps.
			Transform newBullet = (Instantiate(infoFiring.bullet, posFiring(currentIndexShoot-1), infoFiring.transform.rotation) as GameObject).transform;
			
			System.Array.Resize<AttackedGunandBullet>(ref one, count + 1);
			one[count] = new AttackedGunandBullet();
			bool soulshots = infoBattle.canAccessSoulShots;
			if (soulshots && effectSoulConsumable != null) 
			{ 
				effectSoulConsumable.Emit(1);
			}
			
            // FreezeDart bullets fly to a fixed position. The other subtypes follow the resource
            // or the monster.
            if (!typeFreezeDart)
            {
                if (modeAttack == modesAttack.Resource) 
                {
                    one[count].Init(resourceTarget, newBullet);
                }
                else
                if (modeAttack == modesAttack.Monstr) 
                {
                    one[count].Init(bufFindEnemy, newBullet);
					one[count].InitInfoDamage(settings.typedamage, infoDamage);
                }
            }
            else
            {
				one[count].Init(newBullet);
				one[count].SetTargetPos = targetEndPos;				
            }
			
			// If Init left no bullet, the shot is dropped before count is incremented.
			if (!one[count].bullet) 
			{
				resetTargetLock = true;
				Destroy(newBullet.gameObject);
				return;
			}
			
			// If target initialisation failed, the bullet falls back to the stored target
			// position.
			if (one[count].errorInit) { one[count].SetTargetPos = targetEndPos; }
			
			direction = one[count].posTarget - newBullet.position;
			// Vector3.Slerp clamps t to 1, so the bullet faces the target immediately. right is
			// negated because bullets fly along -right.
			newBullet.right = -Vector3.Slerp(-newBullet.right, direction.normalized, 1000);
			
			one[count].speedFly = settings.speedofBullet;
			one[count].multyDamage = soulshots ? infoBattle.consumables.SoulShots.valueMultyDamage : 1;
			
			Battle.addRemove = newBullet.gameObject;
			
			// The next shot is due after timePeriodAttacs. The bullet is destroyed after
			// timeLifeBullet even if it has not hit.
			startTime = currentTime + timePeriodAttacs;
			Destroy(newBullet.gameObject, settings.timeLifeBullet);
			
			infoFiring.PlaySoundShot();

			if (typeLookoutSimple) 
			{
				startTimeFiring = startTime;
            }
			else
            if (typeFreezes) 
			{
				// Starting the lock delayFiring early makes the firing animation end at startTime.
				startTimeFiring = startTime - infoFiring.delayFiring;
                if (subtype == listSubTypeTurret.FreezeDart) 
                {
                    one[count].FreezeDart = true;
                }
                if (subtype == listSubTypeTurret.FreezeShooter) 
                {
                    one[count].FreezeShooter = true;
                }

			} 
			else 
			if (typeCatcher) 
			{
				// Within a volley, shots are spaced by timeFireRate. For example, with
				// maxCountBullet 3, the first two shots use timeFireRate. After the third,
				// currentIndexShoot resets to 0 and the gap is timePeriodAttacs.
				if (currentIndexShoot == infoFiring.maxCountBullet) 
				{
					firingAllBullet = true;
				}
				if (currentIndexShoot > 0 && !firingAllBullet) 
				{
					startTime = currentTime + settings.timeFireRate;
				}
				else 
				if (firingAllBullet) 
				{
					currentIndexShoot = 0;
				}
				startTimeFiring = startTime - infoFiring.delayFiring;
				if (settings.timeFireRate < infoFiring.delayFiring) 
				{
					Debug.LogWarning("Время скорострельности меньше времени анимации на выстрел");
				}
			} 
			else 
			{
				if (typeCatcherSuper) 
				{
					// The child effect gets a random offset of up to 0.135 along local z.
					Transform arcan = one[count].bullet.GetChild(0);
					Vector3 rand = Vector3.zero;
					rand.z = Random.Range(-0.135f, 0.135f);
					arcan.localPosition = rand;
					infoFiring.addEffectFiring[0].Emit(1);
				}
				// If the target is lost mid-burst, a spin-down of timeWarmingUp starts. count is
				// still incremented, so the bullet just spawned stays tracked.
				if (!correctTarget) 
				{
					resetTargetLock = true;
					startCooling = true;
					startTimeCooling = currentTime + settings.timeWarmingUp;
					currentSpeedRotateRight = maxSpeedRotateRight;
					count++;
                    return;
				}
				else 
				{
					targetEndPos = modeAttack == modesAttack.Monstr ? bufFindEnemy.pos : (primaryTarget.transform.position);
				}
			}
			count++;
			// Other subtypes drop the lock after every shot so that each shot repeats the search
			// and lock. CatcherSuper keeps firing every timePeriodAttacs while it stays locked.
			if (!typeCatcherSuper) 
			{
				resetTargetLock = false;
			}
		}
	}

    public override ResourceBattle resourceTarget 
	{
		get 
		{
			return primaryTarget;
		}
		// Before shifting, the target remembered from the earlier assignment has processStart
		// cleared when Battle.AttacsResource reports false for it. The current target then becomes
		// lastTarget.
		set
		{
			if (lastTarget != null && !Battle.AttacsResource(lastTarget, true)) 
			{
				lastTarget.processStart = false;
			}
			lastTarget = primaryTarget;
			primaryTarget = value;
			killtarget = value != null;
		}
	}
}
