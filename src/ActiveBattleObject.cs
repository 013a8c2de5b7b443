using UnityEngine;

/// <summary>
/// Battle object that towers, the dragon and spells can break: Damage takes health, Dead at zero
/// plays the effect and pays the energy bonus; reset makes it whole again.
/// </summary>
public abstract class ActiveBattleObject : BattleObject {
	public float health = 100f;
	public int bonus = 50;
	public int indexEffectDead = 41;
	[SerializeField] protected Renderer myRend;

	float damaged;
	bool destroyed;

	public bool isDestroyed{ get{ return destroyed; } }
	public bool isVisible{ get{ return !destroyed; } }
	public Vector3 pos{ get{ return transform.position; } }

	public void Damage(float value){
		if(destroyed) return;
		damaged += value;
		if(damaged >= health) Dead(indexEffectDead, true);
	}

	public virtual void Dead(int indexEffect, bool addbonus){
		destroyed = true;
		Destroy(Instantiate(infoBattle.prefab(indexEffect), pos, Quaternion.identity), 3f);
		if(!addbonus) return;
		Vector3 p = pos;
		p.z -= 0.5f;
		p.y += 0.65f;
		infoBattle.Energy(Mathf.RoundToInt(bonus * mCollections.kefAddArtefacts(mCollections.typeId.C1)), p);
		Destroy(Instantiate(infoBattle.prefab(40), p, Quaternion.identity), 3.25f);
	}

	public virtual bool reset{ set{
		destroyed = false;
		damaged = 0f;
	}}
}
