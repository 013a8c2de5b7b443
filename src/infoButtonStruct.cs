/*
 * Gives one on-screen button a small state model over its collider, background, label, icons, fill
 * bar and level pips. Show turns the widgets on or off and sets isBlocked to the opposite, so
 * isAvailable is true only while the button is shown and nothing has blocked it since. The value
 * setter writes the label text, and the Active overloads recolour the label and toggle the
 * lock-style icon. Hide runs Show, Active and pos in turn and also switches off every level pip.
 */
using UnityEngine;

[System.Serializable]
public class infoButtonStruct
{
	public string myName;
	[HideInInspector]
	public bool isDragonLink = false;
	[HideInInspector]
	public bool isConsumable = false;
	public Collider myCol;
	public UISprite myBack;
	public UILabel myText;
	public UISprite myIcon;
	public UISprite myOtherIcon;
	public UISprite myOtherIcon2;
	[SerializeField]private bool _isActive;
	public UIFilledSprite myFill;
	[SerializeField]private int _value;
	private bool _Show = false;
	public bool isBlocked = false;

	public UISprite[] levelToggle;
	public UISprite[] levelToggleBack; 
	public bool notBlockedFilling = false;
	
	public bool isAvailable
	{
		get
		{
			return _Show && !isBlocked;
		}
	}
	
	public bool Show
	{
		get
		{
			return _Show;
		}
		set
		{
			// myCol is used without a null check, so it must be assigned before Show is set; all
			// the other widgets are optional.
			myCol.enabled = value;
			if(myBack!=null)myBack.enabled = value;			
			if(myIcon!=null)myIcon.enabled = value;			
			if(myText!=null)myText.enabled = value;			
			if(myFill!=null)myFill.enabled= value;
			if(myOtherIcon!=null)myOtherIcon.enabled= value;
			if(myOtherIcon2!=null)myOtherIcon2.enabled= value;

			// Showing a button also clears isBlocked, so updateInfo or InActive must run after
			// Show if the button should stay blocked.
			isBlocked = !value;
			_Show = value;
		}
	}

	/// <summary>
	/// Each array index stands for one level. For example, with currentLevel 2 and maxLevel 3 over
	/// five sprites each, backs 0–2 and toggles 0–1 are enabled. The arrays must not be null here,
	/// unlike in Hide.
	/// </summary>
	public void updateLevelShow(int currentLevel, int maxLevel)
	{
		for(int i=0;i<levelToggleBack.Length;i++)
		{			
			levelToggleBack[i].enabled = (i<maxLevel)?true:false;
		}

		for(int i=0;i<levelToggle.Length;i++)
		{			
			levelToggle[i].enabled = (i<currentLevel)?true:false;
		}
	}
	
	public float timeCoolDown = 10f;
	
	public bool ActiveNotBlocked
	{
		get
		{
			// True only when the stored number is positive. Assignments are ignored.
			return value>0;
		}
		set{}
	}
	
	public bool isActive
	{
		get
		{
			return _isActive;			
		}
		set
		{
			_isActive = value;
			// Needs both myBack and myOtherIcon2 assigned: the background shows while active and
			// the second extra icon shows while inactive.
			myBack.enabled = isActive;
			myOtherIcon2.enabled = !isActive;
		}
	}

	public int value
	{
		get
		{
			return _value;
		}
		set
		{			
			// A negative value only blanks the label and keeps the stored number. After value=5
			// then value=-1, value still reads 5 and ActiveNotBlocked stays true.
			if(value>-1)
			{
				_value = value;
				Text = value.ToString();
			}
			else Text = string.Empty;
		}
	}
	
	public string Text
	{
		set
		{
			if(myText!=null)myText.text = value;
		}
	}

	public void Hide(Vector3 offsetPos)
	{
		Show = false;
		Active(false);
		// Moves the collider's transform, which is presumably the button's root.
		pos = offsetPos;

		if(levelToggleBack!=null)
		{
			for(int i=0;i<levelToggleBack.Length;i++)
			{			
				levelToggleBack[i].enabled = false;
			}
		}
		if(levelToggle!=null)
		{
			for(int i=0;i<levelToggle.Length;i++)
			{			
				levelToggle[i].enabled = false;
			}
		}
	}
	
	private Transform myTrans;
	public Vector3 pos
	{
		set
		{
			// The transform is cached on first use, so myCol must be assigned before the first
			// move.
			if(myTrans==null)
			{
				myTrans = myCol.transform;
			}
			
			myTrans.localPosition = value;
		}
	}

	/// <summary>
	/// Обновление информации о кнопках
	/// только как Инфо рамки
	/// </summary>	
	/// <param name="blocked">true кнопка заблокирована, false работает</param>
	/// <param name="valuesave">цена</param>
	/// <param name="text">Описание</param>
	/// <param name="showothericon">If set to <c>true</c> показать замочек.</param>
	public void updateInfo(bool blocked, int valuesave, string text, bool showothericon)
	{
		// This does not change Show, so isAvailable also needs the button to have been shown.
		isBlocked = blocked;
		value = valuesave;
		Text = text;
		myOtherIcon.enabled = showothericon;
	}
	
	/// <summary>
	/// When allow is false, the button is blocked, the extra icon is shown, the label turns
	/// red-toned and is blanked through value=-1, and the fill bar is always hidden.
	/// </summary>
	public void InActive(bool allow, int _value)
	{
		isBlocked = !allow;
		myOtherIcon.enabled = !allow;
		Active(allow,0.35f,true);		
		value = (allow)?_value:-1;
		if(myFill!=null)myFill.enabled = false;
	}
	
	public void Active(bool value)
	{
		Active(value,0.35f,false);
	}
	
	public void Active(bool value, float minalpha, bool showlookicon)
	{
		Active(value,minalpha,showlookicon,true);
	}

	/// <summary>
	/// Only the label colour and myOtherIcon change. When inactive, the icon shows only if
	/// showlookicon is true; when active, it is always hidden.
	/// </summary>
	public void Active(bool value, float minalpha, bool showlookicon, bool changebackgr)
	{
		if(myText!=null)myText.color = (value)?Color.white:cColors.incorrect;

		if(myOtherIcon!=null)myOtherIcon.enabled = (!value)?showlookicon:false;
	}
}
