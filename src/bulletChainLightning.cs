/*
 * A lightning bolt that flies toward a target. Each time it arrives, it jumps to the nearest enemy
 * within a radius, or failing that a battle object, then a resource, and damages it. StartInit
 * uses the first non-null of its three target arguments. If the dragon's chain-lightning skill
 * activates at the given level, the skill's damage, loss per jump, jump count and radius replace
 * the defaults. Update moves the bolt each frame and holds it on the last target for delayJump
 * after every jump. It destroys the bolt after delayDestroy once the target is gone, the jumps run
 * out or nothing is found. filtrName carries the last target's name into each search.
 */
using UnityEngine;

public class bulletChainLightning : MonoBehaviour
{
    public TypeImpactInBattle impactDamage = TypeImpactInBattle.magical;
    bool isStartUpdate;
    [SerializeField]
    float
        speed = 20;
    [SerializeField]
    float
        delayDestroy = 0.35f,
        delayJump = 0.15f;
    Transform current, target;
    Vector3 direct = Vector3.zero;
    float damage = 10;
    string filtrName = string.Empty;

    int levelSkill = -1;
    infoActiveObjectsSettings.skillChainLightning skill;

    float losePower;
    float radius = 1;

    float wait;
    Transform lastTarget;
    int count;

    float lastnear = 10000;
    float near;

    public void StartInit(float _damage, UnitEnemy _target, ActiveBattleObject _target1, ResourceBattle _target2, int _levelSkill)
    {
        // An enemy takes precedence over a battle object, which takes precedence over a resource.
        target = (_target != null) ? _target.current : (_target1 != null) ? _target1.transform : _target2.current;

        filtrName = target.name;

        damage = _damage;

        current = transform;

        // Without an activated skill, count stays 0, so the bolt is destroyed at its first arrival
        // without jumping.
        if (_levelSkill > -1 && infoBattle.skillsDragon.ChainLightning.Activate(_levelSkill))
        {
            SoundManager.PlayOneShot("DragonBattle", "ChainLightning");

            levelSkill = _levelSkill;

            skill = infoBattle.skillsDragon.ChainLightning;

            damage = skill.Damage(levelSkill);

            // The bonus factor scales the kept share, so 1.25 keeps a quarter more.
            float k = mCollections.kefAdd(mCollections.typeId.C14);

            // For example, loseDamage 0.2 and factor 1 keep 80% per jump. A result outside 0..1
            // becomes 0, which together with the minimum below leaves damage at 1 after the first
            // arrival.
            losePower = (1f - skill.loseDamage[levelSkill]) * k;
            if (losePower < 0 || losePower > 1)
                losePower = 0;

            // The jump count is also scaled by the bonus factor and rounded, so 4 jumps at 1.25
            // become 5.
            count = Mathf.RoundToInt(skill.countJumps[levelSkill] * mCollections.kefAdd(mCollections.typeId.C14));

            radius = skill.radius;
        }

        isStartUpdate = true;
    }

    void Update()
    {
        if (!isStartUpdate)
            return;

        if (!target)
        {
            isStartUpdate = false;
            Destroy(gameObject, delayDestroy);
            return;
        }

        // During the pause the bolt stays pinned to the target it has just reached.
        if (Time.time < wait)
        {
            current.position = lastTarget.position;
            return;
        }

        direct = target.position - current.position;
        current.Translate(direct.normalized * Time.smoothDeltaTime * speed, Space.World);

        near = direct.sqrMagnitude;
        // A squared distance under 0.1, about 0.32 units, counts as arrival.
        if (near < 0.1f || near > lastnear)
        {
            count--;

            // Resetting the stored distance stops the next leg's distance from being read as an
            // overshot.
            lastnear = 10000;

            // With count 3 the bolt jumps three times, damaging each new target as it is chosen;
            // the arrival after the third jump ends it.
            if (count < 0)
            {
                isStartUpdate = false;
                Destroy(gameObject, delayDestroy);
                return;
            }

            lastTarget = target;
            wait = Time.time + delayJump;

            bool needNextJump = false;

            UnitEnemy a = Battle.NearestEnemyFiltrName(current.position, radius, filtrName);
            if (a != null)
            {
                target = a.current;
                filtrName = target.name;

                a.Damage(impactDamage, new damageInfo(damage, false));

                // The damage dealt also earns the dragon level points, and a killed enemy adds its
                // award as well.
                battleDragon.AddPointsLevel(damage, true);
                if (a.isDead)
                    battleDragon.AddPointsLevel(a.Award, false);

                needNextJump = true;
            }
            else
            {
                ActiveBattleObject t = Battle.current.findNearAttackedTarget(current.position, radius, filtrName);
                if (t != null)
                {
                    target = t.transform;
                    t.Damage(damage);
                    needNextJump = true;

                    filtrName = target.name;
                }
                else
                {
                    ResourceBattle s = Battle.current.findNearResource(current.position, radius, filtrName);
                    if (s != null)
                    {
                        target = s.current;
                        needNextJump = true;

                        s.Damage(damage);

                        filtrName = target.name;
                    }
                }
            }


            // Damage shrinks after every arrival, even one that finds nothing, and never drops
            // below 1; for example 10 with losePower 0.8 gives 8, then 6.4.
            damage *= losePower;
            if (damage < 1)
                damage = 1;

            if (!needNextJump)
            {
                isStartUpdate = false;
                Destroy(gameObject, delayDestroy);
                return;
            }
        }
    }
}
