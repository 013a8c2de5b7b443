/*
 * Spawns an effect prefab by index at a position with identity rotation, through static methods.
 * StartInit must run first to register the instance they use. The timed overload destroys the
 * clone after timeLife seconds.
 */
using System;
using UnityEngine;

public class cEffects : MonoBehaviour
{
	private static cEffects use;

	[SerializeField]
	cEffects _use;
	
	[SerializeField]
	GameObject[] prefabsEffect;
		
	public void StartInit()
	{
		use = _use != null? _use : this;
	}
	
	public static GameObject Clone(int index,Vector3 position)
	{
		return (GameObject)Instantiate(use.prefabsEffect[index],position,Quaternion.identity);
	}
	
	public static void Clone(int index,Vector3 position,float timeLife)
	{
		UnityEngine.Object effect = Instantiate(use.prefabsEffect[index],position,Quaternion.identity);
		Destroy(effect,timeLife);
	}
}
