using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour
{
    private static SoundManager use;
	public static bool isChangeVolume;

	[SerializeField]
	AudioClip changeVolumeSound;

	[SerializeField]
	AudioSource[] listAudioSources;
	[SerializeField]
	AudioSource[] additionalSourceSounds;
	[SerializeField]
	AudioSource[] additionalSourceGUISounds;

	GameObject collectorSourcesSounds;
	GameObject collectorSourcesSoundsGUI;

    void Start()
	{
		StartInit();
	}

	public void StartInit()
	{
		use = this;
		currentPlayedAudio = "MainMenu";
		ApplyAudio();
	}

	float VolumeMusik
	{
		set
		{
			SmoothSound.SetVolume(listAudioSources[(int)typeAudioSource.Musik], value);
		}
	}
	float VolumeSound
    {
		set
		{
			float volumeSound = SmoothSound.Value(value);
			listAudioSources[(int)typeAudioSource.Sounds].volume = volumeSound;
            listAudioSources[(int)typeAudioSource.GUI].volume = volumeSound;
            listAudioSources[(int)typeAudioSource.Ambient].volume = volumeSound;

            int count = additionalSourceSounds != null? additionalSourceSounds.Length:0;
			for(int i = 0; i < count;i++)
				additionalSourceSounds[i].volume = volumeSound;

			count = additionalSourceGUISounds != null? additionalSourceGUISounds.Length:0;
			
			for(int i = 0; i < count;i++)
				additionalSourceGUISounds[i].volume = volumeSound;
		}
	}

	public static void PlayOneShot(string nameSection,string audioClip)
	{
		if(!use) return;

		InfoPlay info = use.GetInfo(nameSection,audioClip);

		if(!info.isCorrect)
		{
			Debug.LogError("Не удалось проиграть трек по названию: "+audioClip+ " из блока данных: "+ nameSection);
			return;
		}

		PlayOneShot(info.type,info.clip);
	}
	public static void PlayOneShot(typeAudioSource typeSource,AudioClip clip,float volumeKef)
	{
		if(!clip) return;

		AudioSource mSource = use.GetFreeSource(typeSource);
		mSource.clip = clip;

		SmoothSound.SetVolume(mSource,mOptions.volumeSound * volumeKef);

		mSource.Play();
	}
	public static void PlayOneShot(typeAudioSource typeSource,AudioClip clip)
	{
        PlayOneShot(typeSource, clip, 1.0f);
	}

	AudioSource GetFreeSource(typeAudioSource type)
	{
		switch(type)
		{
		case typeAudioSource.GUI :
			return FreeSourceGUISounds;
        case typeAudioSource.Ambient:
            return listAudioSources[(int)typeAudioSource.Ambient];
		case typeAudioSource.Musik :
            return listAudioSources[(int)typeAudioSource.Ambient];
		}


		return FreeSourceSounds;
	}

	AudioSource FreeSourceGUISounds
	{
		get
		{
			if(!listAudioSources[(int)typeAudioSource.GUI].isPlaying)
				return listAudioSources[(int)typeAudioSource.GUI];

			if(!collectorSourcesSoundsGUI)
			{

				collectorSourcesSoundsGUI = new GameObject("collectorSourcesGUI");
                collectorSourcesSoundsGUI.transform.parent = transform;
                collectorSourcesSoundsGUI.transform.localPosition = Vector3.zero;
            }

            int count = 0;
			if(additionalSourceGUISounds != null) count = additionalSourceGUISounds.Length;
			else
			{
				additionalSourceGUISounds = new AudioSource[0];
			}
			
			for(int i = 0; i < count;i++)
			{
				if(!additionalSourceGUISounds[i].isPlaying)
					return additionalSourceGUISounds[i];
			}
			
			System.Array.Resize<AudioSource>(ref additionalSourceGUISounds,count + 1);
			
			additionalSourceGUISounds[count] =  collectorSourcesSoundsGUI.AddComponent<AudioSource>();
			
			additionalSourceGUISounds[count].playOnAwake = false;
			SmoothSound.SetVolume(additionalSourceGUISounds[count], mOptions.volumeSound);
			return additionalSourceGUISounds[count];
		}
	}
	
	AudioSource FreeSourceSounds
	{
		get
		{
			if(!listAudioSources[(int)typeAudioSource.Sounds].isPlaying)
				return listAudioSources[(int)typeAudioSource.Sounds];
			
			if(!collectorSourcesSounds)
			{
				
				collectorSourcesSounds = new GameObject("collectorSources");
				collectorSourcesSounds.transform.parent = transform;
				collectorSourcesSounds.transform.localPosition = Vector3.zero;
			}
			
			int count = 0;
			if(additionalSourceSounds != null) count = additionalSourceSounds.Length;
			else
			{
				additionalSourceSounds = new AudioSource[0];
			}
			
			for(int i = 0; i < count;i++)
			{
				if(!additionalSourceSounds[i].isPlaying)
					return additionalSourceSounds[i];
			}
			
			System.Array.Resize<AudioSource>(ref additionalSourceSounds,count + 1);
			
			additionalSourceSounds[count] =  collectorSourcesSounds.AddComponent<AudioSource>();
			
			additionalSourceSounds[count].playOnAwake = false;
			SmoothSound.SetVolume(additionalSourceSounds[count],mOptions.volumeSound);
			return additionalSourceSounds[count];
		}
	}

    public enum typeAudioSource
    {
        GUI,
        Musik,
        Sounds,
        Ambient
	}

	#region Class/struct InfoScene

	struct InfoPlay
	{
		public AudioClip clip;
		public SoundManager.typeAudioSource type;

		public InfoPlay(AudioClip _clip,SoundManager.typeAudioSource _type)
		{
			clip = _clip;
			type = _type;
		}

		public bool isCorrect
		{
			get
			{
				return clip != null;
			}
		}
	}

	InfoPlay GetInfo(string nameSection,string audioClip)
	{
		int indexElement = -1;
		typeAudioSource _type = typeAudioSource.GUI;

		switch(nameSection)
		{
		case "GUISounds" : 
			indexElement = 2;
			_type = typeAudioSource.GUI;
			break;
			
			//Маяк
		case "GUISoundsMine" : 
			indexElement = 3;
			_type = typeAudioSource.Sounds;
			break;
			
			// бой
		case "GUISoundsBattle" : 
			indexElement = 4;
			_type = typeAudioSource.GUI;
			break;

            // Остров
        case "SoundsWorldIsland" :
            indexElement = 5;
			_type = typeAudioSource.Sounds;
			break;
        case "Turrets":
            indexElement = 6;
			_type = typeAudioSource.Sounds;
            break;

            // Защиты юнита
        case "SkillDefenceUnit":
            indexElement = 7;
            _type = typeAudioSource.Sounds;
            break;

            // Стреляющие скилы юнитов
        case "SkillTurret":
            indexElement = 8;
            _type = typeAudioSource.Sounds;
            break;

            //бой с драконом
        case "DragonBattle":
            indexElement = 9;
            _type = typeAudioSource.Sounds;
            break;

             //бой с юнитами
        case "EnemyBattle":
            indexElement = 10;
            _type = typeAudioSource.Sounds;
            break;
        default:
            break;
		}
		
		if(indexElement < 0 )
		{
			return new InfoPlay();
		}
		AudioClip _clip = null;
		
		int countAudio = listInfoPlayedAudio[indexElement].listAudioClip.Length;
		
		for(int i = 0; i < countAudio ;i++)
		{
			if(listInfoPlayedAudio[indexElement].listAudioClip[i].name.Equals(audioClip))
			{
				_clip = listInfoPlayedAudio[indexElement].listAudioClip[i].clip;
				break;
			}
		}
		
		InfoPlay info = new InfoPlay(_clip,_type);
		
		return info;		
	}
	#endregion

    public static void Volume(float value,bool soundSlider)
    {
        if (soundSlider)
        {
            mOptions.volumeSound = value;
            if (use != null)
            {
                use.VolumeSound = value;

                if (Manager.isLoadingGame && Time.realtimeSinceStartup > lastPlayClickButton)
                {
                    lastPlayClickButton = Time.realtimeSinceStartup + 0.2f;
                    PlayOneShot("GUISounds","ClickButton");
                }
            }
        }
        else
        {
            mOptions.volumeMusic = value;
            if (use != null) use.VolumeMusik = value;
        }
    }


    static float lastPlayClickButton = 0;
    // Кастомный метод вызова нужного трека 
    #region CustomMethod
    static string currentPlayedAudio = string.Empty;

	[SerializeField]
	smToggle toggle;

	public static void Play(string id)
	{
		currentPlayedAudio = id;
		use.ApplyAudio();
	}
	public static void FadeOut(bool fadeOut,float time)
	{
#if !NETFX_CORE
		use.toggle.ListenerFadeOut(fadeOut,time);
#endif
	}
	public static void Play(string _name,float delay)
	{
		currentPlayedAudio = _name;
		
		if(smToggle.isCheck) return;

		smToggle.isCheck = true;
#if !NETFX_CORE
		use.toggle.ListenerFadeOut(delay);
#endif
	}
	public static void Apply()
	{
		use.ApplyAudio();
	}
	public static void Apply(string infoName)
	{
		currentPlayedAudio = infoName;
		Apply();
	}

	public static bool Active
	{
		set
		{
			use.gameObject.active = value;
		}
	}

	void ApplyAudio()
	{
		
		int count = listInfoPlayedAudio!=null?listInfoPlayedAudio.Length:0;
		
		VolumeMusik = mOptions.volumeMusic;
		VolumeSound = mOptions.volumeSound;
		
		StopAllCoroutines();
		
		for(int i = 0; i < count;i++)
		{
			if(listInfoPlayedAudio[i].name.Equals(currentPlayedAudio))
			{
				StartCoroutine(PlayOnEnable(listInfoPlayedAudio[i]));
			}
		}
	}

	IEnumerator PlayOnEnable(InfoBlockPlayAudio info)
	{
		int index = (int)info.typeAudioSource;
		
		while(true)
		{
			listAudioSources[index].clip = info.randomClip;
			listAudioSources[index].Play();
			
			float _length = listAudioSources[index].clip.length;
			
			yield return new WaitForSeconds(_length);
		}
	}

	[System.Serializable]
	class InfoBlockPlayAudio
	{
		[System.Serializable]
		public class mAudioClip
		{
			public AudioClip clip;
			public string name = string.Empty;
		}
		
		public mAudioClip[] listAudioClip;
		public string name = string.Empty;
		public typeAudioSource typeAudioSource = typeAudioSource.Musik;
		
		public AudioClip randomClip
		{
			get
			{
				int l = listAudioClip.Length;
				if(l == 1) return listAudioClip[0].clip;
				
				int i = Random.Range(0,l);
				return listAudioClip[i].clip;
			}
		}
	}
	
	[SerializeField]
	InfoBlockPlayAudio[] listInfoPlayedAudio;

	#endregion
}
