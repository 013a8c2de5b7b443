using UnityEngine;

/// <summary>
/// UniqueId lets one shell be duplicated in the inventory; the virtual hooks do nothing by default.
/// </summary>
public abstract class BattleShell : MonoBehaviour {

	/// <summary>
	/// The unique identifier.
	/// </summary>
	[HideInInspector] public string UniqueId = string.Empty; // для дублирования в инвентаре!

	public virtual void InitStart(){}
	public virtual void Hit(){}
	public virtual void Reset(){}
	public virtual void Delete(){}

	public virtual void Moved(){}
}
