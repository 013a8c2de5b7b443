/*
 * An order puzzle shared by sibling mushrooms: the static idCurrent counts correct clicks, and a
 * mushroom advances it only when its value equals that count. After three correct clicks (values
 * 0, 1, 2), the combination quest finishes, the artefact quest starts and the glow on all siblings
 * stops. A wrong click resets the count to 0 and emits seven error particles.
 */
using UnityEngine;

public class MushroomIsland : EnvironmentIslandWorld ,IEnvironmentIslandWorld
{
	[SerializeField] private AudioClip correctClick=null;
	[SerializeField] private AudioClip incorrectClick=null;
	public static int idCurrent=0;

	public ParticleSystem[] effects=new ParticleSystem[2];

	// Реализация интерфеса //////////////////////////////
	public Vector3 posEffect{get{ return new Vector3(-7.59f,0.3448f,-13.6119f); } }

	private void ResetProgress(){
		// Siblings are found through the shared parent, so all mushrooms must sit under one
		// parent.
		MushroomIsland [] islands=transform.parent.GetComponentsInChildren<MushroomIsland>();
		int c=islands==null?0:islands.Length;
		for (int i=0;i<c;i++)
			islands[i].effects[0].Stop();
	}
	public static void ClickAttention(){
		if (!listQuests.Get(listQuests.listIdQuest.CombinationMushrooms).isFinish)
			sWin.indexQuestOpen = listQuests.IndexQuest (listQuests.listIdQuest.CombinationMushrooms);
		else
			sWin.indexQuestOpen = listQuests.IndexQuest (listQuests.listIdQuest.PickUpArtefact);
	}
	public void Click () {
		// Clicks are ignored once the puzzle is solved.
		if (idCurrent > 2) return;
		if (idCurrent == value) {
			effects[0].Play(); idCurrent++;
			if(idCurrent>2){
				listQuests.Get(listQuests.listIdQuest.CombinationMushrooms).isFinish=true;
				listQuests.Get(listQuests.listIdQuest.PickUpArtefact).isStart=true;
				PlayEffectClick(posEffect); ResetProgress();
				IslandWorld.data.AttentionMushroom.transform.localScale*=1.4f;
			}else SoundManager.PlayOneShot(SoundManager.typeAudioSource.Sounds,correctClick);
		} else {
			idCurrent=0; ResetProgress();
			effects[1].Emit(7);
			SoundManager.PlayOneShot(SoundManager.typeAudioSource.Sounds,incorrectClick);
		}
	}
	public void Delete () {}
}
