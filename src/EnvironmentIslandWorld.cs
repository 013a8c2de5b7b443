/*
 * Base for clickable island objects: each one registers itself with IslandWorld on Awake and plays
 * a sound and a timed effect where it is clicked. On removal it reports a story-line update and
 * then destroys itself.
 */
using UnityEngine;

public abstract class EnvironmentIslandWorld : MonoBehaviour {
	[SerializeField] private AudioClip clip=null;
	[SerializeField] private GameObject effect=null;
	// подаркок для любимого файтардовца
	[SerializeField] private int idSend=0;
	// задержка 
	[SerializeField] private float timePlayEffect=2f;
	// был=0 или не был=1
	public int value=1;
	// причина подарка (по умолчанию писать не надо)
	[SerializeField] private IslandWorld.TypeUpdateStoryLine typeUpdateStoryLine
		=IslandWorld.TypeUpdateStoryLine.ResponseForHelpWindow;

	void Awake(){IslandWorld.AddEnvironment=this;}
	// з фектом клика по элементу островка
	public virtual void PlayEffectClick(Vector3 pos)
	{PlayEffectClick (pos, null, null); }
	public virtual void PlayEffectClick(Vector3 pos,AudioClip _clip, GameObject _effect){
		// A null or destroyed argument falls back to the clip and effect set in the inspector.
		if (!(bool)_clip) _clip = clip;
		if (!(bool)_effect) _effect = effect;
		
		SoundManager.PlayOneShot(SoundManager.typeAudioSource.Sounds,_clip);
		Destroy(Instantiate(_effect,pos,Quaternion.identity),timePlayEffect);
	}
	public virtual void mainDelete(){
		// None skips the story-line report, but the object is destroyed either way.
		if(typeUpdateStoryLine!=IslandWorld.TypeUpdateStoryLine.None)
			IslandWorld.UpdateStoryLine (typeUpdateStoryLine,idSend,1f);

		Destroy (gameObject);
	}
}
