/*
 * Runs a queued story: setting index picks an entry from listStories and, unless one is already
 * showing, opens panel 23 either at once or after that entry's delayBeforeShow. Each NextMessage
 * call then puts up the next message's localized text and speaker, at most once every 0.2 seconds.
 * After the last message it closes the panel and reports the entry's idHelpShow to IslandWorld.
 * The static Show flag and the indexCurrentStory value are shared by all calls, and StartInit must
 * run first so the static calls have an instance.
 */
using UnityEngine;
public class mStory : MonoBehaviour
{
	[System.Serializable]
	private class stInfoMessage
	{
		public stPersona persona;
		public int messageId;
	}
	
	[System.Serializable]
	private class InfoStory
	{
		public stInfoMessage[] message;
		/// <summary>
		/// Seconds to wait before the story opens; zero or less opens it at once.
		/// </summary>
		public float delayBeforeShow;
		public string editName = string.Empty;
		/// <summary>
		/// When true each message brings its own speaker; when false the entry's persona is shown
		/// for the whole story.
		/// </summary>
		public bool dialog = true;
		public stPersona persona = stPersona.None;
		/// <summary>
		/// Passed to IslandWorld when the story closes.
		/// </summary>
		public int idHelpShow = -1;
	}
	/// <summary>
	/// True from the moment a story is requested until its last message is dismissed, and shared
	/// across all calls.
	/// </summary>
	private static bool Show;
	private int i;
	/// <summary>
	/// Time.time before which the next message may not replace the current one.
	/// </summary>
	private float delayBeforeShowMessage;
	public static int indexCurrentStory;
	private bool isLocalize;
	/// <summary>
	/// Filled in the inspector; indexCurrentStory selects an entry from it.
	/// </summary>
	[SerializeField] private InfoStory[] listStories;
	[SerializeField] private UILabel labelMessage, labelButton;
	[SerializeField] private Transform transformIconFace;
	[SerializeField] private stShowPersona currentGUIPersona;
	/// <summary>
	/// Persona last drawn, so repeated speakers are not redrawn; -1 forces the next one to be
	/// applied.
	/// </summary>
	private int lastIdPerson = -1;
	[SerializeField] private stInfoTypePersona[] listPersons = new stInfoTypePersona[4];
	[SerializeField] private Vector3 standartPosIcon = Vector3.zero;
	[SerializeField] private Vector3 standartLocalScale = Vector3.zero;
	[SerializeField] private Vector3[] localPosOrientation = new Vector3[3];
	
	/// <summary>
	/// Instance set by StartInit; NextMessage and index go through it.
	/// </summary>
	static mStory use=null;
	public static void NextMessage()
	{		
		use._NextMessage();
	}
	
	public void StartInit()
	{
		use=this;
	}
	
	public static int index
	{
		set
		{
			// The index is stored even while another story is showing, so the open story continues
			// with the new entry's messages and settings.
			indexCurrentStory=value;
			if (Show) return;
			Show = true;
			// During a scene change the delay is forced below zero, so the story opens
			// immediately.
			float delayBeforeShow = (Manager.isChange) ?
					-1f					// если смена сцены, то не ждем
					:
					use.listStories[indexCurrentStory].delayBeforeShow; //иначе как задано

			if (delayBeforeShow > 0)
			{
				use.Invoke("startShow", delayBeforeShow);
			}
			else
			{
				use.startShow();
			}
		}
	}

	private void startShow()
	{
		// Restarts from the first message and forgets the last persona, so the first speaker is
		// always drawn.
		i = 0;
		lastIdPerson=-1;
		if (!listStories[indexCurrentStory].dialog)
		{
			SetIdPerson=(int)listStories[indexCurrentStory].persona;
		}
		// Shows message 0 straight away; with three messages, the second and third NextMessage
		// calls show messages 1 and 2 and the fourth closes the story.
		_NextMessage();
		sWin.ActivatedPanel(23);
	}

	public void _NextMessage()
	{
		if (!Show) return;
		if (i < countMessage)
		{
			// Clicks arriving within 0.2 seconds of the last shown message are ignored rather than
			// queued.
			if (Time.time >= delayBeforeShowMessage)
			{
				ShowIndexMessage=i;
				i++;
				delayBeforeShowMessage = Time.time + 0.2f;
			}
		}
		else
		{
			i=0;
			Show=false;
			sWin.DisablePanel(23);


			IslandWorld.UpdateStoryLine(
				IslandWorld.TypeUpdateStoryLine.CloseStoryWindow,
					listStories[indexCurrentStory].idHelpShow);
		}
	}

	private int ShowIndexMessage
	{
		set
		{
			int messageId = listStories[indexCurrentStory].message[value].messageId;
			labelMessage.text = LangXML.Label(messageId);
			if (!isLocalize)
			{
				isLocalize=true;
				// The button caption is localized once, on the first message shown.
				labelButton.text=LangXML.Label(410);
			}
			if (listStories[indexCurrentStory].dialog)
			{
				SetIdPerson=(int)listStories[indexCurrentStory].message[value].persona;
			}
		}
	}
	
	private int SetIdPerson
	{
		set
		{
			int idPersona = value;
			// Skips all visual updates when the same speaker continues.
			if (lastIdPerson!=idPersona)
			{
				lastIdPerson=idPersona;
				transformIconFace.localPosition=localPosOrientation[listPersons[idPersona].indexTypePos];
				currentGUIPersona.render.material=listPersons[idPersona].material;
				// A positive indexXML takes the localized name; otherwise the inspector's editName
				// is used. Labels are only set while playing.
				if (Application.isPlaying) currentGUIPersona.name.text=(listPersons[idPersona].indexXML>0) ? LangXML.Label(listPersons[idPersona].indexXML) : listPersons[idPersona].editName;
				transformIconFace.localPosition=standartPosIcon+listPersons[idPersona].offset;
				transformIconFace.localScale=listPersons[idPersona].scale;
			}
		}
	}

	private int countMessage
	{
		get { return listStories[indexCurrentStory].message.Length;}
	}

	private enum stPersona 
	{
		None = -1,
		Teroni,
		Ken,
		EvilGenius,
		Name4
	}
	
	[System.Serializable] 
	private class stShowPersona	// что показываем на сцене
	{
		public UILabel name;
		public UISprite icon;
		public Renderer render;
	}

	// требования к персонажу
	[System.Serializable]
	private class stInfoTypePersona
	{
		[SerializeField]
		private stOrientation typePos;
		public Material material;
		public string editName = string.Empty;
		public string nameIconFace = string.Empty;
		public int indexXML = -1;
		public Vector3 offset = Vector3.zero;
		/// <summary>
		/// Default size given to the face icon when none is set.
		/// </summary>
		public Vector3 scale = new Vector3(210f,1f,270f);
		public int indexTypePos { get { return (int)typePos; } }
	}
	// куда помещать икони лица персонажа
	private enum stOrientation 
	{
		Left,
		Right,
		Bottom
	}
	
	[ContextMenu("Add Story")]
	private void AddStory()
	{
		// Builds an array one longer in which the first story appears at indexes 0 and 1 and every
		// later story moves up one place.
		InfoStory[] newSt = new InfoStory[listStories.Length+1];
		newSt[0]=listStories[0];
		newSt[1]=listStories[0];
		for (int k=2;k<newSt.Length;k++) newSt[k]=listStories[k-1];
		System.Array.Resize(ref listStories, newSt.Length);
		listStories=newSt;
	}
}
