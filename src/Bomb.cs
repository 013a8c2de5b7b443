using UnityEngine;

public class Bomb : MonoBehaviour {

	public GameObject effectExplose,effectCast;

	// Id Бомбы
	public string nameBomb = "Bomb_";
	Vector3 _pos;

	// Радиус активации бомбы
	public float radiusActivate = 0.2f;
	
	// Радиус разлета повреждения
	public float radiusSpleshDamage = 2.0f;
	
	// Повреждения
	public float damage = 10;
	
	// Продолжительность заморозки
	public float timeFreeze = 3;
	
	// Сила заморозки
	public float forceFreeze = 0.5f;
	
	// Состояние инииализации
	bool startInit;

	// Период активации
	float timePeriodFind = 0.25f;

	// Переносимые данные
	infoActiveObjectsSettings.skillFrostMine frostMine;
		
	void ToFixPos(){
		transform.position = _pos;
		startInit = true;

		// The mine explodes by itself after timeLife even if no enemy comes near.
		Invoke("Explose",frostMine.timeLife);
	}

	public void StartInit(){
	    _pos = transform.position;
		// Возведение мины в подземье с последующим выстрелом
		frostMine = battleDragon.skillFrostMine;
		if(frostMine!=null){
			// The mine is lifted 100 units up for one second, then ToFixPos drops it back to its
			// saved position.
			Vector3 _posEff = _pos; _posEff.y += 100;
			transform.position = _posEff;
			_posEff = _pos; _posEff.y += 2.4f;
			Destroy(Instantiate(effectCast,_posEff,effectCast.transform.rotation),2.5f);

			radiusActivate = frostMine.radiusActivate;
			radiusSpleshDamage = frostMine.radiusSplesh;
			// Damage is the base plus the C6 artefact bonus, then scaled by the skill power and
			// the C11 and C13 factors; for example (10 + 2) * 1.5 * 1 * 1 = 18.
			damage = (frostMine.Damage + mCollections.kefAddArtefacts(mCollections.typeId.C6))*(1f + mSkills.powerAdd) * mCollections.kefAdd(mCollections.typeId.C11) * mCollections.kefAdd(mCollections.typeId.C13);
			timeFreeze = frostMine.timeFreeze;
			forceFreeze = frostMine.forceFreeze;
			// Play
			Battle.addRemove = gameObject;
			Invoke("ToFixPos",1f);
			// Setting startInit here lets Update start checking for enemies while the mine is
			// still raised, because the check uses the saved position.
			startInit = true;
		}else{
		    // Это что еще за херня???
			Destroy(gameObject);
		}
	}

	// Выплеск бомбы!
	bool isExplose;
	void Explose(){
		// Explose can come from both the timer and Update, so the flag makes it run only once.
		if(isExplose) return;
		isExplose = true;
		// Слудка
		SoundManager.PlayOneShot("DragonBattle","ExplodeFrostMine");
		// Весфект
		Destroy(Instantiate(effectExplose,_pos,Quaternion.identity),3);
		// Ищем для наносим повреждения, делаем заморозку ;)
		UnitEnemy[] aNear = Battle.NearnessAllMonsters(_pos,radiusSpleshDamage);
		if(aNear!=null) for(int i = 0; i < aNear.Length; i++) aNear[i].DelayDamageFreeze(damage,0.1f,forceFreeze,timeFreeze,TypeImpactInBattle.magical);
		// Наносим повреждения по оболочка, вокруг мины!
		Battle.current.damageActiveBattleObjects(damage,radiusSpleshDamage,_pos);
		// корректируем отображеник шкал и так далее
		Destroy(gameObject);
	}

	void Update () {
		if(!startInit || isExplose) return;
		// The search runs every 0.2 s, not every frame, and ignores flying enemies.
		if(Time.time > timePeriodFind){ // Высчитываем расстояние - ресурсо не емкое дело!
			timePeriodFind = Time.time+0.2f;
			UnitEnemy nearunit = Battle.FindNearnessNotFlyMonster(_pos,radiusActivate);
			if(nearunit!=null) Explose();
		}
	}

}
