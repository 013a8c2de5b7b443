using UnityEngine;

/// <summary>
/// Base of the island buildings (Build, Vehicle): clicked through Click, moved between states
/// through ToState.
/// </summary>
public abstract class Fabric : MonoBehaviour, IEnvironmentIslandWorld {
	Transform myTrans;

	protected Transform current{ get{ if(!myTrans) myTrans = transform; return myTrans; } }
	protected Collider col{ get{ return collider; } }
	protected Renderer rend{ get{ return renderer; } }

	public virtual int costSell{ get{ return 0; } }
	public virtual void Click(){}
	public virtual void ToState(BuildingState newState){}
}
