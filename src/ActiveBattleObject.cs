using UnityEngine;

/// <summary>
/// Battle object that towers, the dragon and spells can break: Damage takes health, Dead at zero
/// plays the effect and drops the bonus; reset makes it whole again.
/// </summary>
public abstract class ActiveBattleObject : BattleObject {
	public float health = 100f;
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
		if(addbonus) infoBattle.GetArtefact(pos, false);
	}

	public virtual bool reset{ set{
		destroyed = false;
		damaged = 0f;
	}}
}
