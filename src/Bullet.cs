/*
 * Moves a homing projectile toward a target and damages it on arrival. One of three StartInit
 * overloads must run first; it stores an enemy, boss dragon or turret, the speed, the damage info
 * and the impact type. Update then steers and moves the bullet each frame until it is close enough
 * to hit.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

	// "Инициализация"
	bool startInit;
	// Скорость пули
	float speed = 3;
	// Мое перемещение
	Transform myTrans;
	// Куда лечу
	Vector3 direct = Vector3.forward;
	// Эффект при достижении цели
	[SerializeField] GameObject effect;
	// Мишень
	Transform target;
	// Враг
	UnitEnemy enemy;
	// Враг - БОСС
	battleDragon dragon;
	// Кос эффект
	TypeImpactInBattle impact = TypeImpactInBattle.none;
	// Сиплренная инфа
	damageInfo infoDamage;
	// Туррелька
	TurretUnit unit;
	
	// Прямо
	Vector3 forwardDirect;
	
	/// <summary>
	/// Every overload also destroys the bullet after 6 seconds, so a missed target cannot leave it
	/// alive forever.
	/// </summary>
	public void StartInit(UnitEnemy _enemy,float _speed,damageInfo info,TypeImpactInBattle _impact){
		enemy = _enemy; target = _enemy.current;
		speed = _speed; startInit = true;
		infoDamage = info;
		impact = _impact;
		Destroy(gameObject,6);
	}
	
	public void StartInit(battleDragon _dragon,float _speed,damageInfo info,TypeImpactInBattle _impact){
		dragon = _dragon; target = _dragon.transform;
		speed = _speed; startInit = true;
		infoDamage = info;
		impact = _impact;
		Destroy(gameObject,6);
	}
	
	public void StartInit(TurretUnit _unit,float _speed,damageInfo info,TypeImpactInBattle _impact){
		unit = _unit; target = _unit.current;
		speed = _speed; startInit = true;
		infoDamage = info;
		impact = _impact;
		Destroy(gameObject,6);
	}
	
	Transform current{
		get{if(!myTrans) myTrans = transform; return myTrans;}
	}

	void Update () {
		if(!startInit) return;
		// If the target's object is destroyed mid-flight, the bullet removes itself without
		// dealing damage.
		if(!target){
			startInit = false;
			Destroy(gameObject);
			return;
		}
		direct = target.position - current.position;
		// A squared distance of 0.05 means a hit within about 0.22 units.
		if(direct.sqrMagnitude>0.05f){
			// Поворот обекта в стороны врага:
			forwardDirect = -current.right; // Куда смотрит мой нос!
			float max = 360 * Time.smoothDeltaTime; // Максимальный разворот за единицу времени
			float gr = Vector3.Angle(forwardDirect,direct); // Угол на который мне необходимо повернуться
			direct.Normalize();
			// Turning is capped at 360 degrees per second: at 60 fps max is 6, so a 30-degree gap
			// slerps 0.2 of the way.
			if(gr > max) current.right = -Vector3.Slerp(forwardDirect,direct,max/gr);
			direct *= speed;
			current.Translate(direct*Time.smoothDeltaTime,Space.World);
		}else{
			// Clearing startInit stops Update, so the hit is applied once.
			startInit = false;
			if(effect!=null)
				Destroy(Instantiate(effect,current.position,Quaternion.identity),1.5f);
			// Only the first assigned target that is still alive takes damage.
			if(enemy!=null && !enemy.isDead){
				enemy.Damage(impact,infoDamage);
			}else if(unit!=null && !unit.isDead){
				unit.Damage(infoDamage.value,impact);
				if(unit.health <= 0.01f) unit.Dead();
			}else if(dragon!=null && !dragon.isDead){
				dragon.Damage(infoDamage.value,impact);
			}
			Destroy(gameObject,1f);
		}
	}
}
