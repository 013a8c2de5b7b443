/*
 * Keeps the most recently awakened egg in a static. Broken disables its collider, waits 1 s, plays
 * a sound, spawns the Dragon prefab and a 3 s effect, and destroys the egg 0.1 s later. With no
 * egg, Broken spawns the dragon at once. Click opens the egg quest.
 */
using UnityEngine;
using System.Collections;

public class DragonEgg : Icon {
	static DragonEgg current;
	public GameObject	prefabEffect;
	public AudioClip	clip;
	
	/// <summary>
	/// new hides the Icon member of the same name.
	/// </summary>
	new public static void Delete(){
		if(current != null)
			Destroy(current.gameObject);
	}
	
	public static void Birth(){		
		Instantiate(Resources.Load("Prefabs/InGame/Dragon", typeof(GameObject)));
	}
	
	IEnumerator _Broken(float delay){		
		collider.enabled = false;
		
		yield return new WaitForSeconds(delay);	//{ Задержка для проигрывания анимации		
		SoundManager.PlayOneShot(SoundManager.typeAudioSource.Sounds, clip);
		
		Birth();
		yield return null;
		Destroy(Instantiate(prefabEffect, transform.position, Quaternion.Euler(270, 0, 0)), 3);
		
		Destroy(current.gameObject, .1f);
		current = null;
	}
	
	new public static void Broken(){		
		if(current != null)
			current.StartCoroutine(current._Broken(1f));
		else
			DragonEgg.Birth();
	}
	
	void Awake(){
		current = this;
	}
	
	public override void Click(){
		int id = listQuests.IndexQuest(listQuests.listIdQuest.EggDragon);		
		sWin.indexQuestOpen = id;
	}
}
