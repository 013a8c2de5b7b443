/*
 * A leech that takes value clicks to remove. Each click plays the normal effect, the last one
 * plays the death effect and deletes it, and the leech is removed outright once SavePoint passes
 * 10.
 */
using UnityEngine;

public class LeechIsland : EnvironmentIslandWorld, IEnvironmentIslandWorld 
{
	[SerializeField] private AudioClip clipDie=null;
	[SerializeField] private GameObject effectDie=null;
	
	void Start()
	{
		// удаляем если прошли эту игру
		if(IslandWorld.SavePoint>10) Destroy(gameObject);
	}

	// Реализация интерфеса //////////////////////////////
	public Vector3 posEffect{
		get{ Vector3 pos=transform.position; pos.y+=0.25f;
			return pos; }
	}
	public void Click () {
		if (value <= 0) return;
		if (--value == 0) {
			PlayEffectClick(posEffect,clipDie,effectDie);
			Delete ();
		} else PlayEffectClick(posEffect);
	}
	public void Delete () {
		mainDelete ();
	}
}
