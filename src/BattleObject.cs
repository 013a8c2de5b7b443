using UnityEngine;

/// <summary>
/// Активый объект на уровне для Мадинга
/// </summary>
public abstract class BattleObject : MonoBehaviour {

	/// <summary>
	/// The random suffix keeps duplicate instances apart by name when debugging.
	/// </summary>
	void Start(){
		// Что бы при необходимости меня можно было быстро найти при отладке!
		name += "-" + Random.Range(100,10000);
	}

	/// <summary>
	/// инициализации объекта при старте сражения на уровне, после старта этой оболочки!
	/// </summary>
	public virtual void StartInit(){}

	/// <summary>
	/// выбор этого объекта 
	/// </summary>
	public virtual void Click(){}
}
