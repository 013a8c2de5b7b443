using UnityEngine;

public class BattleShellControl : MonoBehaviour {

	// Папочка для Оболочек
	static BattleShellControl use;
	
	// Время восстановления оболочый
	[SerializeField] float _RechargeTime = 2;
	
	/// <summary>
	/// This throws until some BattleShellControl has run Awake, because use stays null until then.
	/// </summary>
	public static float RechargeTime {
		get{
			return use._RechargeTime; }
	}
	
	// При создании
	void Awake(){ use = this; }
}
