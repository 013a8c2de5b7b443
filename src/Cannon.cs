/*
 * Runs a turret with cannon, siege and rocket subtypes. Each frame, Update moves every projectile
 * already in flight, searches for a target and locks onto it, turns the rotator toward it, and
 * calls Firing once the scheduled start time passes. Firing spawns a projectile, records it in the
 * one array, sets the times for the next lock and shot, and triggers the catapult and
 * tactical-charge skills. Cannon shells and catapult stones follow arcs built by posFlyBullet.
 * Rockets fly straight until they come close to posTargetRocket, and only then steer. CatapultUnit
 * follows such an arc on its own and spawns a TurretUnit where it lands.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Cannon : Turret {

	/// <summary>
	/// Target yaw for infoFiring.Rotator, built in Update. The heading is stored in the z Euler
	/// angle, the same axis the idle spin turns about.
	/// </summary>
	private Quaternion relativeRotation = Quaternion.identity;
	private Vector3 forwardDirect = Vector3.one;
	private Vector3 moved = Vector3.zero;
	private Vector3 direction = Vector3.zero;
	private infoActiveObjectsSettings.stImmolate immolate = new infoActiveObjectsSettings.stImmolate(); // Поджигатели
	/// <summary>
	/// Cached rotation of the immolate effect prefab. Identity means it has not been read yet.
	/// </summary>
	private Quaternion bufRotate = Quaternion.identity;
	private float speedRocket = 2.0f;
	/// <summary>
	/// Per-frame scratch flag for controlFlyBullets. It is cleared when any live projectile is
	/// seen, copied into delete, and then set back to true.
	/// </summary>
	private bool allIsEmpty = true;
	private Transform targetRotate;
	private bool rotate = false, targetLock = false, cleaned = false;
	/// <summary>
	/// findTimeTarget limits target searches to one every 0.15 s. yieldRotate holds back aiming
	/// until 0.25 s after each shot.
	/// </summary>
	private float findTimeTarget = 0.0f, currentTime = 0.0f, yieldRotate = 0.5f;
	private int countbufClean = 0;
	private infoActiveObjectsSettings.stSchrapnel schrapnel = new infoActiveObjectsSettings.stSchrapnel(); // Щрапнель: после взрыва снаряда в небе рвётся щрапнель
	/// <summary>
	/// Re-entry guards for the second SkillsControl, indexed by its case: 0 is tactical charge, 1
	/// is catapult. Each flag is set and cleared within one call.
	/// </summary>
	private bool[] blockedSkills = new bool[4];
	private infoActiveObjectsSettings.stTacticalCharge tacticalCharge = new infoActiveObjectsSettings.stTacticalCharge();
	private HeavyMissile prefabHeavyMissel;
	private infoActiveObjectsSettings.stCatapult catapult = new infoActiveObjectsSettings.stCatapult();
	private CatapultUnit prefabCatapultBullet;
	private infoActiveObjectsSettings.stBarrage barrage = new infoActiveObjectsSettings.stBarrage();
	/// <summary>
	/// Scratch list used to compact one when more than 19 projectiles are tracked.
	/// </summary>
	private List<AttackedGunandBullet> bufClean;
	/// <summary>
	/// timeLastFiring is when the rocket muzzle particles switch off. startTimeFiring is the
	/// earliest time a new lock may start. startTime is when the locked shot fires.
	/// </summary>
	private float timeLastFiring = 0.0f, startTimeFiring = 0.0f, startTime = 0.0f;
	public override void Click () {
		base.Click ();
		showRadiusFinder = settings.radiusAttacs;
		Turret.selectedArcanePillar = null;
		Turret.selectedLookout = null;
		Turret.selectedType = Turret.listTurret.Cannon;
		Turret.selectedCannon = this;
	}

	#region Global funcs
	/// <summary>
	/// Write-only trigger. Any assigned value, true or false, clears the attack mode, the lock, the
	/// rotation target and the cached enemy. It also sets findTimeTarget to 0, so the next Update
	/// searches at once.
	/// </summary>
	public bool resetTargetLock {
		set{
			modeAttack = modesAttack.None;
			findTimeTarget = 0;
			targetLock = false;
			rotate = false;
			targetRotate = null;
			bufFindEnemy = null;
		}
	}
	/// <summary>
	/// Rocket barrel counter. It is incremented at lock time, so Firing uses currentIndexShoot - 1
	/// as a zero-based barrel. For cannons it stays 0, and posFiring clamps the resulting -1 to 0.
	/// </summary>
	private int currentIndexShoot = 0;
	/// <summary>
	/// Set when a rocket salvo has used its last barrel. The next shot then waits a full
	/// timePeriodAttacs instead of timeFireRate.
	/// </summary>
	private bool firingAllBullet = false;
	/// <summary>
	/// Stops tracking all projectiles without destroying their objects. Those objects still expire
	/// through the lifetime Destroy set in Firing.
	/// </summary>
	public override void Reset (){
		one = new AttackedGunandBullet[0];
		count = 0;
		resetTargetLock = true;
	}
	/// <summary>
	/// The index is first clamped to 0..maxCountBullet-1, so extra Barrage shots beyond that reuse
	/// the last muzzle. Cannon and siege subtypes fire from the first muzzle whatever the index.
	/// Rocket subtypes fall back to the first muzzle, with a warning, if pointFiring is shorter
	/// than maxCountBullet.
	/// </summary>
	public override Vector3 posFiring(int index){
		int maxCount = infoFiring.maxCountBullet;
		if (index < 0)
			index = 0;
		else if (index >= maxCount)
			index = maxCount - 1;
		switch (subtype) {
		case listSubTypeTurret.Cannon: case listSubTypeTurret.CannonSuper: case listSubTypeTurret.Sieger: case listSubTypeTurret.SiegerSuper:
            return infoFiring.pointFiring[0].position;
		case listSubTypeTurret.Rockets: case listSubTypeTurret.RocketArtillery:
			Vector3 pos;
			try {
				pos = infoFiring.pointFiring[index].position;
			} catch {
				Debug.LogWarning ("Error: " + index + " Max: " + maxCount);
				pos = infoFiring.pointFiring[0].position;
			}
			return pos;
		default:
			return base.posFiring (index);
		}
	}
	/// <summary>
	/// Aim point captured at lock time. Cannon arcs end near this fixed point and do not follow the
	/// enemy afterwards.
	/// </summary>
	private Vector3 targetEndPos = Vector3.zero;
	private bool killtarget = false;
	/// <summary>
	/// Number of valid entries in one. Firing grows the array by one per shot, and
	/// controlFlyBullets compacts it.
	/// </summary>
	private int count = 0;
	/// <summary>
	/// Builds an arc of points spaced 0.1875 apart from startPos to a landing point at startPos
	/// height. It also fills targetToScale with one scale per point: half of startScale at both
	/// ends and the full startScale at the middle point. The height at each point is startPos.y +
	/// sqrt(altitude), where altitude rises linearly to distance/10 at the middle and falls again
	/// after it.
	/// </summary>
	public static Vector3[] posFlyBullet(Vector3 startPos, Vector3 endPos, ref Vector3[] targetToScale, Vector3 startScale){
		const float disBetween = 6f / 32; // 0.1875
		Vector3 targetPos = endPos; 
		targetPos.y = startPos.y;
		// The landing point keeps the launcher's height and is shifted by a fixed offset, so the
		// arc does not end exactly on endPos.
		targetPos += new Vector3(-64f / 100f, 0, -0.7f); //-0.64  -0.7
		float distance = Vector3.Distance(startPos, targetPos);
		Vector3 pathEndPos2 = startPos;
		Vector3 pathEndScale2 = startScale;
		
		// Example for distance 1.875: countBetween = 10, giving 11 points. disTop = 0.1875 and
		// countTop = 6, so index 5 is the peak, changeStepScale = 0.1 and angleTop = 0.0375.
		// Indices 1..5 climb to scale 1.0 and altitude 0.1875. Indices 6..9 descend to scale 0.6
		// and altitude 0.0375. Index 10 is targetPos at scale 0.5.
		int countBetween = Mathf.RoundToInt(distance / disBetween);
		int count = countBetween + 1;
		float disTop = distance/10f;
		int countTop = (count / 2) + 1;
		
		Vector3[] path = new Vector3[count];
		
		// Фиксируем начало и конец
		path[0] = startPos;
		path[countBetween] = targetPos;
		targetToScale = new Vector3[count];
		float startMaxScale = 0.5f; 
		float changeStepScale = (1f - startMaxScale) / (countTop - 1);
		targetToScale[0] = startScale * startMaxScale;
		targetToScale[countBetween] = startScale * startMaxScale;
		Vector3 direction = (targetPos - startPos).normalized;
		
		float angleTop = disTop / (countTop - 1);
		float altitude = 0, maxLength = 0;
		float nextScale = startMaxScale;
		int indexInver = countTop - 1;
		for (int i = 1, needTopCount = countTop; i < needTopCount; ++i){
			altitude += angleTop;
			maxLength += disBetween;
			path[i] = startPos + direction * maxLength;
			path[i].y = startPos.y + Mathf.Sqrt(altitude);
			nextScale += changeStepScale;
			targetToScale[i] = startScale * nextScale;
		}
		// The peak is set to exactly startScale, so float drift from the repeated additions does
		// not reach it.
		targetToScale[indexInver] = startScale;
		nextScale = 1;
		// Обратная сторона
		for (int i = countTop; i < countBetween; ++i){
			altitude -= angleTop;
			maxLength += disBetween;
			path[i] = startPos + direction * maxLength;
			path[i].y = startPos.y + Mathf.Sqrt(altitude);
			nextScale -= changeStepScale;
			targetToScale[i] = startScale * nextScale;
		}
		return path;
	}
	#endregion

	// Поджигатели
	private IEnumerator StartArsonAreaEffect(float delay, Vector3 posInst){
		// Waits for delay, then spawns the effect prefab for the current Immolate level (index 32
		// + level) at posInst. Every 0.1 s it damages all monsters inside that level's radius
		// until the level's duration has passed. The duration is counted from after the delay.
		// Settings are copied from infoBattle.skillsTurret when the init flag is unset.
		if (!immolate.init) {
			immolate.init = true;
			immolate = infoBattle.skillsTurret.siegerImmolate;
		}
		yield return new WaitForSeconds (delay);
		int level = levelSkill.Immolate;
		int indexPrefab = 32 + level;
		infoFiring.prefabEffect2 = infoBattle.prefab(indexPrefab);
		if (bufRotate == Quaternion.identity)
			bufRotate = infoFiring.prefabEffect2.transform.rotation;
		Object.Destroy (Object.Instantiate (infoFiring.prefabEffect2, posInst, bufRotate), immolate.time[level] + 0.1f);
		float endTimeEffect = Time.time + immolate.time[level];
		damageInfo damage = new damageInfo(immolate.damage[level], false);
		SoundManager.PlayOneShot ("SkillTurret", "ImmolateFire");
		// The area is queried again on every tick, so monsters that walk in later are also burned,
		// and damage applies once per 0.1 s tick.
		while (Time.time < endTimeEffect) {
			yield return new WaitForSeconds (0.1f);
			UnitEnemy[] find = Battle.NearnessAllMonsters (posInst, immolate.radius [level], true);
			if (find != null)
				for (int i = 0; i < find.Length; ++i)
					find [i].Damage (TypeImpactInBattle.physical, damage);
		}
	}

	/// <summary>
	/// Does not destroy the tower at once. It marks isDelete and moves the tower far off the field.
	/// Update destroys the object only after controlFlyBullets reports nothing in flight, so shells
	/// already fired still land and deal damage.
	/// </summary>
	public override void Delete ()
	{
		isDelete = true;
		current.position = new Vector3 (5000, 5000, Random.Range (-1000f, 1000f));
	}
	/// <summary>
	/// Cannon shell impact. It plays the hit effect and, after 0.1 s, deals damage × forceSplash to
	/// every monster within radiusSpleshAttack. There is no separate direct hit.
	/// </summary>
	private void HitShootMonster(Vector3 posBullet){
		Object.Destroy (Object.Instantiate (infoFiring.prefabEffect, posBullet, Quaternion.identity), 1.2f);
		UnitEnemy[] search = Battle.NearnessAllMonsters (posBullet, settings.radiusSpleshAttack, true);
		if (search != null) {
			for (int i = 0; i < search.Length; ++i)
				search[i].DelayDamage (damage * settings.forceSplash, 0.1f, settings.typedamage);
		}
	}

	// Щрапнель/Щрапнелии
	private IEnumerator fragmentShrapnelFly(Vector3 endPos, float time, float radiusSplash, Transform bullet, float _damage){
		// Moves one shrapnel fragment in a straight line to endPos over time seconds. After one
		// frame it shows the explosion prefab, and after another frame it damages every monster
		// within radiusSplash of the final position. t snaps to 1 above 0.99, so the last step
		// lands exactly on endPos.
		float rate = 1f / time;
		float t = 0;
		Destroy (bullet.gameObject, time + 0.05f);
		Vector3 startPos = bullet.position;
		Vector3 pos = startPos;
		while (t < 1) {
			yield return null;
			t += Time.smoothDeltaTime * rate;
			pos = Vector3.Lerp (startPos, endPos, t);
			bullet.position = pos;
			if (t > 0.99f)
				t = 1;
			
		}
		yield return null;
		Object.Destroy (Object.Instantiate (infoBattle.prefab (35), pos, Quaternion.identity), 2f);
		yield return null;
		UnitEnemy[] find = Battle.NearnessAllMonsters (pos, radiusSplash);
		if (find != null) {
			damageInfo damage = new damageInfo (_damage, false);
			for (int i = 0; i < find.Length; ++i)
				find [i].Damage (TypeImpactInBattle.physical, damage);
		}
	}

	/// <summary>
	/// On-hit skills for cannon shells; nothing happens when bulletHit is false. Immolate needs a
	/// skill level of 0 or more and a siege subtype (typeSiegers). Schrapnel needs a level of 0 or
	/// more and typeSiegerSuper.
	/// </summary>
	private void SkillsControl(Vector3 pos, bool bulletHit){
		if (bulletHit) {
			if (levelSkill.Immolate > -1) { // Поджигатели
				if (typeSiegers)
					StartCoroutine (StartArsonAreaEffect (0.1f, pos));
			}
			if (levelSkill.Schrapnel > -1) { // Щрапнель
				if (typeSiegerSuper) {
					if (!schrapnel.init) {
						schrapnel.init = true;
						schrapnel = infoBattle.skillsTurret.siegerSchrapnel;
					}
					int lev = levelSkill.Schrapnel;
					Object.Destroy (Object.Instantiate (infoBattle.prefab (35), pos, Quaternion.identity), 2f);
					int countFragments = schrapnel.countFragments [lev];
					// The first fragment gets a random angle from -180 to 179. Each later fragment
					// turns a further random 0..359 degrees, so directions are random rather than
					// evenly spaced.
					int angle = Random.Range (-180, 180);
					SoundManager.PlayOneShot ("SkillTurret", "Schrapnel");
					for (int i = 0; i < countFragments; ++i){
						Transform bullet = (Instantiate (infoBattle.prefab (36), pos, Quaternion.identity) as GameObject).transform;
						Vector3 endPos = myTools.retVectorAngle (angle, schrapnel.radiusFly [lev], pos);
						angle += Random.Range (0, 360);
						// Rotation orientation
						bullet.right = -Vector3.Slerp (-bullet.right, (endPos - pos).normalized, 1000);
						StartCoroutine(fragmentShrapnelFly(endPos, 0.45f, schrapnel.radiusSplash[lev], bullet, schrapnel.damage(lev)));
					}
				}
			}
		}
	}

	/// <summary>
	/// Works like HitShootMonster but takes the radius, damage and damage type as arguments. Rocket
	/// impacts use it.
	/// </summary>
	private void splashDamage(Vector3 posBullet, float radius, float damage, TypeImpactInBattle typeImpact){
		Object.Destroy (Object.Instantiate (infoFiring.prefabEffect, posBullet, Quaternion.identity), 1.2f);
		UnitEnemy[] search = Battle.NearnessAllMonsters (posBullet, radius, true);
		if (search != null) {
			for (int i = 0; i < search.Length; ++i)
				search [i].DelayDamage (damage, 0.1f, typeImpact);
		}
	}
    /// <summary>
    /// Projectiles in flight; only the first count entries are valid.
    /// </summary>
    private AttackedGunandBullet[] one = new AttackedGunandBullet[0];
    /// <summary>
    /// True once a controlFlyBullets pass finds no live projectile. Update uses it to finish a
    /// pending Delete.
    /// </summary>
    private bool delete = false;
    /// <summary>
    /// Advances every tracked projectile by one frame. A cannon shell turns toward its current path
    /// point, spins 65°/s about z, eases toward that point's scale and moves at speedofBullet. Once
    /// it is within sqrt(0.05) ≈ 0.22 units and nextPoint is false, it explodes and the on-hit
    /// skills run.
    /// </summary>
    private void controlFlyBullets(){
		if (count > 0) {
			// Compaction only happens above 19 entries. Below that, finished entries stay in one
			// until the count grows.
			cleaned = count > 19;
			if (cleaned) {
				countbufClean = 0;
				bufClean = new List<AttackedGunandBullet>();
			}
			for (int i = 0; i < count; ++i){
				if (!one [i].isBulletEmpty){
					allIsEmpty = false;
					if (one [i].Cannon) {
						direction = one [i].targetCurrentPos - one [i].bullet.position;
						one [i].bullet.right = -Vector3.Slerp (-one [i].bullet.right, direction.normalized, Time.smoothDeltaTime * 7.5f);
						one[i].bullet.rotation *= Quaternion.Euler (0f, 0f, 65f * Time.smoothDeltaTime);
						one [i].bullet.localScale = Vector3.Slerp (one [i].bullet.localScale, one [i].targetScale, Time.smoothDeltaTime * 4.5f);
						if (direction.sqrMagnitude > 0.05f)
							one [i].bullet.Translate (direction.normalized * settings.speedofBullet * Time.smoothDeltaTime, Space.World);
						else if (!one [i].nextPoint) {
							one [i].isTargetPos = true;
							Vector3 currPos = one [i].bullet.position;
							HitShootMonster (currPos);
							Destroy (one [i].bullet.gameObject, 0.05f);
							one[i].bullet = null;
							SkillsControl (currPos, true);
						}
					} else if (one [i].Rocket) {
						// Rockets always move along -right. Before isFinishToTarget is set, they
						// fly straight at speedofUpRockets until within sqrt(0.05) of
						// posTargetRocket. After that they move at speedofBullet and turn toward
						// posTargetRocket. finishToTarget is read before the flag changes, so the
						// switch takes effect on the next frame.
						forwardDirect = -one [i].bullet.right;
						bool finishToTarget = one [i].isFinishToTarget;
						speedRocket = finishToTarget ? settings.speedofBullet : settings.speedofUpRockets;
						moved = forwardDirect * speedRocket * Time.smoothDeltaTime;
						one [i].bullet.position += moved;
						if (finishToTarget) {
							direction = one [i].posTargetRocket - one [i].bullet.position;
							float maxDegre = 360f * Time.smoothDeltaTime;
							float angle = Vector3.Angle (forwardDirect, direction);
							// Slerping by maxDegre/angle turns the rocket by exactly maxDegre
							// degrees. At 60 fps maxDegre is 6, so a 30° error gives t = 0.2.
							// Smaller errors are not corrected here.
							if (angle > maxDegre)
								one [i].bullet.right = -Vector3.Slerp (forwardDirect, direction.normalized, maxDegre / angle);
						}
						if (!finishToTarget) {
							if ((one [i].posTargetRocket - one [i].bullet.position).sqrMagnitude < 0.05f) {
								one [i].isFinishToTarget = true;
							}
						} 
						if (finishToTarget) {
							float dist = (one [i].posTargetRocket - one [i].bullet.position).sqrMagnitude;
							if (dist < 0.05f) {
								one [i].isTargetPos = true;
								Vector3 currPos = one [i].bullet.position;
								one [i].Hit (damage, 0.05f);
								splashDamage (currPos, settings.radiusSpleshAttack, damage * settings.forceSplash, settings.typedamage);
							} else if (one [i].isTargetBestEmpty && !one [i].findEnemy) {
								UnitEnemy target = Battle.FindInRadiusMaxDistanceMonster (current.position, radiusAttacs, typeRockets ? true : false);
								one [i].findEnemy = true;
								if (target != null) {
									one [i].Init (target, one [i].bullet);
								}
							}
						}
					}
				}
				// Ремонтим счётчик и массив до начала полёта ракет и снарядов, флагов таких пока один остаётся true
				if (cleaned)
					if (!one [i].isBulletEmpty){
						bufClean.Add (one [i]);
						countbufClean++;
					}
			}
			// After compaction, count and one shrink to the surviving entries, which keep their
			// order.
			if (cleaned) {
				count = countbufClean;
				one = null;
				one = bufClean.ToArray ();
				bufClean = null;
				if (count == 0)
					allIsEmpty = true;
			}
			// delete becomes true only if no entry was live during this pass.
			delete = allIsEmpty;
			allIsEmpty = true;
		} else
			delete = true;
	}
	/// <summary>
	/// The order of steps matters. Projectiles advance first, so they keep flying while the tower
	/// is being deleted or is silenced. A pending delete and the silenced state (until
	/// timeSwitchOff) both return before any aiming or firing. After that the rotator turns, idle
	/// effects and skill cooldowns update, a target search runs every 0.15 s, the lock is taken
	/// after startTimeFiring, and Firing runs after startTime.
	/// </summary>
	void Update(){ 
		if (!isStartUpdate) //Чтобы не норовил обновиться прежде чем башня перейдет в позицию на постройку
			return;
		controlFlyBullets ();
		// Update desctroy
		if (isDelete) {
			if (delete) {
				Destroy (gameObject);
			}
			return;
		}
		currentTime = Time.time;
		if (stateSwitchOff) {
			if (currentTime > timeSwitchOff) {
				stateSwitchOff = false;
				effectSilence.Stop (true);
			}
			return;
		}
		// Set rotation target
		if (rotate) 
			if (targetRotate != null) {
				// The yaw comes from a horizontal look rotation, flipped 180° for non-rocket
				// models, and is moved into the z Euler angle before slerping at speedofRotation.
				if (currentTime > yieldRotate) {
                    direction = targetRotate.position - infoFiring.Rotator.position;
					direction.y = 0;
					direction = (Quaternion.LookRotation (direction, Vector3.up) * (typeRockets ? Quaternion.identity : Quaternion.Euler (0f, 180f, 0f))).eulerAngles;
					direction.z = direction.y;
					direction.y = 0;
					direction.x = 0;
					relativeRotation = Quaternion.Euler (direction);
                        infoFiring.Rotator.localRotation = Quaternion.Slerp (infoFiring.Rotator.localRotation, relativeRotation, settings.speedofRotation * Time.smoothDeltaTime);
					direction = targetRotate.position - infoFiring.Rotator.position;
					direction.y = 0;
					direction = (Quaternion.LookRotation (direction, Vector3.up) * (typeRockets ? Quaternion.identity : Quaternion.Euler (0f, 180f, 0f))).eulerAngles;
					direction.z = direction.y;
					direction.y = 0;
					direction.x = 0;
					relativeRotation = Quaternion.Euler (direction);
				}
			}
		// Rotator by default:
		if (typeRockets) {
			// Clearing firingAllBullet here, once the salvo pause has passed, makes the next shot
			// count as the start of a new salvo.
			if (!targetLock)
				if (currentTime > startTimeFiring)
					if (firingAllBullet)
						firingAllBullet = false;
			// Rocket towers with no rotation target spin slowly at 5°/s.
			if (!rotate || targetRotate == null)
                infoFiring.Rotator.Rotate (0, 0, 5f * Time.smoothDeltaTime, Space.Self);
			// TacticalCharge
			if (levelSkill.TacticalCharge > -1)
				if (currentTime > levelSkill.timeCoolDownTCharge)
					if (!levelSkill.isAvailableTacticalCharge) {
						levelSkill.isAvailableTacticalCharge = true;
				}
			// Rockets particle emit false:
			if (currentTime > timeLastFiring)
				if (infoFiring.addEffectFiring [0].enableEmission) {
					infoFiring.addEffectFiring [0].enableEmission = false;
					infoFiring.addEffectFiring [1].enableEmission = false;
			}
		} else if (typeSiegerSuper) {
			if (levelSkill.Catapult > -1) { // Скил Катапульта: Враги могут быть вне зоны битвы
				if (currentTime > levelSkill.timeCoolDownCatapult)
					if (!levelSkill.isAvailableCatapult) {
						levelSkill.isAvailableCatapult = true;
					}
			}
		}
		// Если пулемёт не заточен, то выполняется попытка наведения
		if (!targetLock)
			if (currentTime > findTimeTarget) {
				findTimeTarget = currentTime + 0.15f;
				// Поиск прав. цели
				if (correctResourceTarget) {
					modeAttack = modesAttack.Resource;
				} else if (!correctEnemyTarget) {
					bufFindEnemy = typeRockets ? Battle.FindMonsterForTurret (current.position, radiusAttacs, radiusAttacs) : Battle.FindMonsterForTurret (current.position, radiusAttacs);
					modeAttack = bufFindEnemy != null ? modesAttack.Monstr : modesAttack.None;
				}
				if (modeAttack != modesAttack.None) {
					rotate = true;
					targetRotate = modeAttack == modesAttack.Monstr ? bufFindEnemy.current : primaryTarget.transform;
				} else {
					resetTargetLock = true;
					return;
				}
			}
        

		// Цель - захвачена:
		if (!targetLock)
			if (currentTime > startTimeFiring) {
				if (modeAttack != modesAttack.None) {
					targetLock = true;
					// Выставит анимации
					if (typeRockets) {
						++currentIndexShoot;
					} else if (typeCannons) {
						startTime = currentTime + infoFiring.delayFiring;
						infoFiring.Play(currentIndexShoot);
					}
					// The aim point is frozen here; later movement of the monster does not change
					// it.
					targetEndPos = modeAttack == modesAttack.Monstr ? bufFindEnemy.pos : primaryTarget.transform.position;
				} else {
					Debug.LogWarning ("None Target");
				}
			}

		if (targetLock)
			if (currentTime > startTime) {
				Firing ();
			}
	}
	/// <summary>
	/// Active skills triggered from Firing: case 1 is the Catapult on cannon shots, and case 0 is
	/// the TacticalCharge on rocket shots. Each needs its availability flag, which Update sets when
	/// the cooldown expires, and a suitable enemy. If no enemy is found, the skill stays available
	/// for the next shot. The posTarget argument is replaced by the enemy's position.
	/// </summary>
	private void SkillsControl(float currentTime, int index, Vector3 posTarget){
		switch (index) {
		case 1: { // Проверка и применение Catapult:
				if (!blockedSkills [1]) {
					blockedSkills [1] = true;
					if (levelSkill.isAvailableCatapult) {
						UnitEnemy enemy = Battle.FindEnemyRemote (pos, radiusAttacs);
						if (enemy != null) {
							posTarget = enemy.pos;
							int level = levelSkill.Catapult;
							if (!catapult.init) {
								catapult.init = true;
								catapult = infoBattle.skillsTurret.siegerCatapult;
							}
							// Проверка на наличии префаба
							if (prefabCatapultBullet == null) {
								prefabCatapultBullet = infoBattle.prefab (38).GetComponent<CatapultUnit>();
							}
							Vector3 startPos = infoFiring.additionalPointPosition(0);
							CatapultUnit copyCatapultBullet = Instantiate (prefabCatapultBullet, startPos, Quaternion.identity) as CatapultUnit;
							Vector3 startScale = copyCatapultBullet.current.localScale;
							copyCatapultBullet.current.localScale = 0.5f * startScale;
							Vector3[] scales = null;
							// The stone follows the same arc as a cannon shell, from the extra
							// firing point to the enemy, starting at half scale.
							Vector3[] path = posFlyBullet (startPos, posTarget, ref scales, startScale);
							infoFiring.BlendAnim (1);
							copyCatapultBullet.StartInit (path, scales);
							levelSkill.isAvailableCatapult = false;
							levelSkill.timeCoolDownCatapult = currentTime + catapult.coolDown [level];
						}
					}
					blockedSkills [1] = false;
				}
			}
			break;
		case 0: { // Проверка и применение TacticalCharge:
				if (!blockedSkills [0]) {
					blockedSkills [0] = true;
					if (levelSkill.isAvailableTacticalCharge) {
						int level = levelSkill.TacticalCharge;
						if (!tacticalCharge.init) {
							tacticalCharge.init = true;
							tacticalCharge = infoBattle.skillsTurret.rocketTacticalCharge;
						}
						UnitEnemy enemy = Battle.FindEnemyStrongest (pos, tacticalCharge.distance [level]);
						if (enemy != null) {
							posTarget = enemy.pos;
							// Уст. cooldown:
							levelSkill.timeCoolDownTCharge = currentTime + tacticalCharge.coolDown [level];
							// Начинаем полёт
							Vector3 startPos = infoFiring.additionalPointPosition (0);
							// Проверка на наличии префаба
							if (prefabHeavyMissel == null) {
								prefabHeavyMissel = infoBattle.prefab (37).GetComponent<HeavyMissile> ();
							}
							HeavyMissile missel = Instantiate (prefabHeavyMissel, startPos, Quaternion.identity) as HeavyMissile;
							// Point from additionalPointDirectFiring with a random 3–4.25
							// argument. The missile is oriented toward it and receives it as
							// fireTo.
							Vector3 fireTo = infoFiring.additionalPointDirectFiring (0, Random.Range (3f, 4.25f)); 
							// Rotation orientation
							missel.current.right = -Vector3.Slerp (-missel.current.right, (fireTo - startPos).normalized, 1000);
							// Проверка бафа HalfLife:
							int indexAttack = levelSkill.HalfLife;
							// HalfLife levels above 2 use the level-2 values. Without HalfLife
							// (-1), both the duration and the multiplier are 0. The multiplier is
							// read only when the duration is positive.
							if (indexAttack > 2)
								indexAttack = 2;
							float timeAttack = indexAttack > -1 ? infoBattle.skillsTurret.rocketHalfLife.timeImmolate [indexAttack] : 0;
							float forceAttack = 0;
							if (timeAttack > 0)
								forceAttack = infoBattle.skillsTurret.rocketHalfLife.damageMulty [indexAttack];
							missel.StartInit (posTarget, fireTo, 2.25f, 6f,  
							                  tacticalCharge.damage(level), tacticalCharge.radiusSplash [level],
							                 timeAttack, forceAttack);
							// Отключаем
							levelSkill.isAvailableTacticalCharge = false;
						}
					}
					blockedSkills [0] = false;
				}
			}
			break;
		}
	}
	public override ResourceBattle resourceTarget {
		get {
			return primaryTarget;
		}
		// Shifts the old primary target into lastTarget. Before that, the previous lastTarget gets
		// processStart cleared unless Battle.AttacsResource(lastTarget, true) returns true.
		// killtarget records whether a target is now set.
		set {
			if (lastTarget != null) {
				if (!Battle.AttacsResource (lastTarget, true)) {
					lastTarget.processStart = false;
				}
			}
			lastTarget = primaryTarget;
			primaryTarget = value;
			killtarget = (value != null ? true : false);
		}
	}
	private ResourceBattle primaryTarget;
	private ResourceBattle lastTarget;

	#region Firing - Cannon and Rocket behavior
	private UnitEnemy bufFindEnemy;
	/// <summary>
	/// Spawns one projectile and schedules the next shot. Cannons always fire at targetEndPos,
	/// while rockets need correctTarget. The array grows and count rises only when a projectile was
	/// spawned, but the timing below runs either way.
	/// </summary>
	private void Firing(){
		bool cannon = typeCannons;
		bool rockets = typeRockets;
		bool correctTarg = (cannon) || (rockets && correctTarget);
		if (correctTarg) {
			Transform bullet = (Instantiate (infoFiring.bullet, posFiring (currentIndexShoot - 1), Quaternion.identity) as GameObject).transform;
			Vector3 startScale = bullet.localScale;
			System.Array.Resize<AttackedGunandBullet> (ref one, count + 1);
			one [count] = new AttackedGunandBullet ();
			// Эффекты расходования (Мягкий хлопок):
			bool availableSouls = infoBattle.canAccessSoulShots;
			if (availableSouls)
				if (effectSoulConsumable != null)
					effectSoulConsumable.Emit (1);
			if (cannon) {
				bullet.localScale = startScale * 0.5f;
				one[count].Init (bullet);
				Vector3[] targetToScale = null;
				// The arc starts at the first muzzle. Its scales start at half, matching the
				// halved spawn scale set just above.
				one [count].SetPath = posFlyBullet (posFiring(0), targetEndPos, ref targetToScale, startScale);
				one [count].SetScale = targetToScale;
				SkillsControl (currentTime, 1, targetEndPos);
			} else if (rockets) {
				if (modeAttack == modesAttack.Resource) {
					one[count].Init (resourceTarget, bullet);
				} else if (modeAttack == modesAttack.Monstr) {
					one[count].Init (bufFindEnemy, bullet);
					one [count].InitInfoDamage (settings.typedamage, infoDamage);
				}
				// Используется для ракет:
				one [count].SetBufPos = infoFiring.pointDirectFiring (currentIndexShoot - 1, Random.Range (1.15f, 1.75f));
				one [count].SetTargetPos = targetEndPos; 
				SkillsControl (currentTime, 0, targetEndPos);
				infoFiring.addEffectFiring [0].enableEmission = true;
				infoFiring.addEffectFiring [1].enableEmission = true;
				timeLastFiring = currentTime + 1f; // отключение показа частиц от выстрелов
			}
			// Init Bullet 
			direction = (cannon ? one [count].targetCurrentPos : one [count].posTargetRocket) - one [count].bullet.position;
			one[count].bullet.right = -Vector3.Slerp(-one[count].bullet.right, direction.normalized, 1000);
			one[count].speedFly = settings.speedofBullet;
			// Дополнительный модификатор во время ивентов
			one [count].multyDamage = availableSouls ? infoBattle.consumables.SoulShots.valueMultyDamage : 1;
			if (cannon) {
				// FIX cannon
				one [count].bullet.rotation *= Quaternion.Euler(0f, 0f, 25f);
			}
			float tLBullet = settings.timeLifeBullet;
			if (levelSkill.Barrage > -1) { // Бафф Барражирования
				if (!barrage.init) {
					barrage.init = true;
					barrage = infoBattle.skillsTurret.rocketBarrage;
				}
				tLBullet = barrage.timeLifeRocket[levelSkill.Barrage];
			}
			// Every projectile is destroyed when its lifetime runs out, even mid-flight. Barrage
			// replaces the lifetime with its own per-level value.
			Destroy (bullet.gameObject, tLBullet);
			Battle.addRemove = (bullet.gameObject);
			infoFiring.PlaySoundShot ();
		}
		// Control StartTime
		startTime = currentTime + timePeriodAttacs;
		if (cannon) { // Пушки и облавные пушки:
			if (correctTarg) {
				one [count].Cannon = true;
				if (typeSiegers)
					one[count].Sieger = true;
			}
			// The next lock comes at startTime - delayFiring, and the lock adds delayFiring back,
			// so cannon shots are timePeriodAttacs apart. Example: a shot at 10 s with period 2
			// and delay 0.5 gives startTimeFiring 11.5, and the lock at 11.5 sets startTime to 12.
			startTimeFiring = startTime - infoFiring.delayFiring;
			if (settings.timeFireRate < infoFiring.delayFiring) {
				Debug.LogWarning ("Время скорострельности меньше времени анимации на выстрел");
			}
		} else if (rockets) { // Ракетные тарены:
			if (correctTarg) {
				one [count].Rocket = true;
				// Salvo size is maxCountBullet, minus 3 for rocket artillery, plus Barrage level +
				// 1. Example: 4 barrels and no skills. Shots with counter 1–3 are timeFireRate
				// apart. At counter 4 the salvo ends, the counter returns to 0, and the next shot
				// waits timePeriodAttacs.
				int maxFireRockets = infoFiring.maxCountBullet;
				if (typeRocketArtillery)
					maxFireRockets -= 3;
				if (levelSkill.Barrage > -1)
					maxFireRockets += levelSkill.Barrage + 1;
				if (currentIndexShoot > maxFireRockets - 1)
					firingAllBullet = true;
				if (currentIndexShoot > 0) {
					if (!firingAllBullet)
						startTime = currentTime + settings.timeFireRate;
					else {
						currentIndexShoot = 0;
					}
				}
			}
			startTimeFiring = startTime;
		}
		// isFire
		if (correctTarg)
			count++;
		// Reset target lock
		resetTargetLock = false;
        yieldRotate = currentTime + 0.25f;
	}
	#endregion

	/// <summary>
	/// Valid only while a resource was assigned and is still visible.
	/// </summary>
	bool correctResourceTarget {
		get {
			return killtarget && resourceTarget != null && resourceTarget.isVisible;
		}
	}
	/// <summary>
	/// Allows 5% beyond radiusAttacs. For example, with radius 4 an enemy stays valid up to 4.2.
	/// </summary>
	bool correctEnemyTarget {
		get {
			return bufFindEnemy != null && !bufFindEnemy.isDead && Vector3.Distance (current.position, bufFindEnemy.pos) < radiusAttacs * 1.05f && bufFindEnemy.isVisible;
		}
	}
	public bool correctTarget {
		get {
			return correctResourceTarget || correctEnemyTarget;
		}
	}
}

/// <summary>
/// Projectile for the Catapult skill. After StartInit it waits 1 s, then follows its path point by
/// point with the shell's steering, spin and scaling at a fixed 3 units/s. At the end it spawns its
/// TurretUnit and removes itself.
/// </summary>
public class CatapultUnit : MonoBehaviour {
	[SerializeField] private TurretUnit unit;
	private bool startInit = false;
	private Transform myTrans;
	private float yieldTime = 0, smooth = 0;
	private Vector3[] scaleTarget, pathPosition;
	private int indexTargetPos, indexTargetScale, countTargetScale, countPathPosition;
	private Vector3 direct = Vector3.zero;
	/// <summary>
	/// Nothing moves until StartInit has run and the 1 s wait is over. The end test matches the
	/// shell logic in controlFlyBullets.
	/// </summary>
	void Update(){
		if (!startInit || Time.time < yieldTime)
			return;
		direct = targetPos - current.position;
		smooth = Time.smoothDeltaTime;
		current.right = -Vector3.Slerp (-current.right, direct.normalized, smooth * 7.5f);
		current.rotation *= Quaternion.Euler (0f, 0f, 65f * smooth);
		current.localScale = Vector3.Slerp (current.localScale, targetScale, smooth * 4.5f);
		if (direct.sqrMagnitude > 0.05f)
			current.Translate (direct.normalized * 3f * smooth, Space.World);
		else if (!nextPoint) {
			HitTargetPos (current.position);
			startInit = false;
		}
	}

	private void HitTargetPos(Vector3 posHit){
		SoundManager.PlayOneShot ("SkillTurret", "CatapultHit");
		// The unit is placed at a fixed height of 4 and shifted 0.35 on x and z from the landing
		// point; 60 is passed to its StartInit.
		posHit.y = 4;
		posHit.x += 0.35f;
		posHit.z += 0.35f;
		(Instantiate (unit, posHit, Quaternion.identity) as TurretUnit).StartInit (60);
		Destroy (gameObject, 0.05f);
	}
	/// <summary>
	/// Stores the arrays through setScale and setPath and delays motion by 1 s. startInit is set
	/// last, so Update never reads arrays that are not yet set.
	/// </summary>
	public void StartInit(Vector3[] path, Vector3[] scale){
		SoundManager.PlayOneShot ("SkillTurret", "CatapultShot");
		setScale = scale;
		setPath = path;
		yieldTime = Time.time + 1;
		startInit = true;
	}
	/// <summary>
	/// Clamps to the last point, so after nextPoint runs past the end the unit keeps homing on the
	/// final point. The path must not be empty.
	/// </summary>
	public Vector3 targetPos {
		get {
			return indexTargetPos < countPathPosition ? pathPosition [indexTargetPos] : pathPosition [countPathPosition - 1];
		}
	}
	public Vector3 targetScale {
		get {
			return indexTargetScale < countTargetScale ? scaleTarget [indexTargetScale] : scaleTarget [countTargetScale - 1];
		}
	}
	public Vector3[] setScale {
		set{
			scaleTarget = value;
			countTargetScale = scaleTarget.Length;
			// Starts at index 1 because index 0 is the spawn point and spawn scale.
			indexTargetScale = 1;
		}
	}
	public Vector3[] setPath {
		set{
			pathPosition = value;
			countPathPosition = pathPosition.Length;
			indexTargetPos = 1;
		}
	}
	public Transform current {
		get {
			if (myTrans == null)
				myTrans = transform;
			return myTrans;
		}
	}
	/// <summary>
	/// Getter with side effects: each read moves both indices forward while points remain. On
	/// reaching the last point it still advances once more and returns true. Only the next read
	/// returns false, which ends the flight.
	/// </summary>
	public bool nextPoint {
		get {
			if (indexTargetPos < countPathPosition) {
				indexTargetPos++;
				indexTargetScale++;
				return true;
			}
			return false;
		}
	}
}
