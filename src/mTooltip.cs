/*
 * Shows a hover tooltip through the shared mHelpPromt after the pointer has stayed on the object
 * for _delayTimeShow seconds. At that point UpdateInformation fills the text fields or XML indexes
 * for the tooltip's typeInfo, and the prompt is shown either from XML indexes or from plain
 * strings. A session key is written into mHelpPromt so Hide only closes the prompt while it still
 * shows this tooltip. Leaving the object hides it, but waits out _minTimeShow when that is set,
 * and enabling or disabling the object also hides it.
 */
using UnityEngine;
public class mTooltip : MonoBehaviour
{
	public typeMain typeInfo=typeMain.None;
	public mHelpPromt.typeTooltip type;
	public typeControlSetPosition typeSetPos;
	[SerializeField] private string idKey=string.Empty;
	/// <summary>
	/// Seconds the pointer must stay over the object before the tooltip appears.
	/// </summary>
	[HideInInspector] public float _delayTimeShow=0.3f;
	/// <summary>
	/// Minimum seconds the tooltip stays after appearing; zero or less means it hides as soon as
	/// the pointer leaves.
	/// </summary>
	[HideInInspector] public float _minTimeShow=-1f;
	public bool useXML=true, changeColor, showInGUI=true;
	[HideInInspector] public bool onEnableShow;
	[HideInInspector] public string title="Заголовок", desciption="Описание", param1Txt="Параметр 1", param2Txt="Параметр 2", param3Txt="Параметр 3", valTxt1=string.Empty, valTxt2=string.Empty, valTxt3=string.Empty;
	public Color colorParam1=Color.white, colorParam2=Color.white, colorParam3=Color.white;
	/// <summary>
	/// Generated on first show and compared with mHelpPromt.sessiaKey, so one tooltip cannot hide a
	/// prompt opened by another.
	/// </summary>
	private string sessiaKey=string.Empty;
	public Vector3 offsetShowPos=Vector3.zero;
	private float timeendShow;
	public enum typeControlSetPosition 
	{
		None=-1, BorderAreaScreen, BorderAreaOffsetUpY
	}
	private float startTimeHelp;
	private bool startShowHelp;
	private bool initstartShowHelp;
	public enum typeMain
	{
		None=-1, ShopArtefact, Skill, DragonSkillActive, DragonSkillPassive,
	    TurretUnit, Turret, TurretUpgrade, TurretSkillUpgrade, TurretSkillInfo,
		LevelInfo, SelectLevelBattle, IconDragon
	}
	public struct InfoWriteIn
	{
		public int indexTitle, indexDescription, indexParameter1, indexParameter2, indexParameter3;
		public string valueParameter1, valueParameter2, valueParameter3;
		public InfoWriteIn(int _indexTitle, int _indexDescription, int _indexParameter1, string _valueParameter1, int _indexParameter2, string _valueParameter2, int _indexParameter3, string _valueParameter3)
		{
			indexTitle=_indexTitle;
			indexDescription=_indexDescription;
			indexParameter1=_indexParameter1;
			valueParameter1=_valueParameter1;
			indexParameter2=_indexParameter2;
			valueParameter2=_valueParameter2;
			indexParameter3=_indexParameter3;
			valueParameter3=_valueParameter3;
		}
	}
	public int titleXML, desciptionXML, paramtTxt1, paramTxt2, paramTxt3;
	private bool infoGet, mintimeshow;
	public bool _fixElement;
	/// <summary>
	/// For a fixed element offsetShowPos is used as the position itself; otherwise it is added to
	/// the local position.
	/// </summary>
	public Vector3 pos { get { return (!_fixElement) ? current.localPosition+offsetShowPos : offsetShowPos; } }
	private void OnEnable()
	{
		Hide();
	}
	private void Hide()
	{
		// The shared prompt is closed only if this tooltip opened it and is still its current
		// owner; the local timing state is reset either way.
		if (startShowHelp && mHelpPromt.sessiaKey.Equals(sessiaKey))
		{
			mHelpPromt.Hide();
		}	
		initstartShowHelp=false;
		startShowHelp=false;
	}
	private void OnDisable()
	{
		Hide();
	}
	private InfoWriteIn setInfo
	{
		set
		{
			titleXML=value.indexTitle;
			desciptionXML=value.indexDescription;
			paramtTxt1=value.indexParameter1;
			paramTxt2=value.indexParameter2;
			paramTxt3=value.indexParameter3;
			valTxt1=value.valueParameter1;
			valTxt2=value.valueParameter2;
			valTxt3=value.valueParameter3;
		}
	}
	private bool UpdateInformation()
	{
		// Only the TurretSkillInfo case sets infoGet, so only that type fetches its data once and
		// reuses it.
		if (infoGet) return true;
		switch (typeInfo)
		{
			case typeMain.SelectLevelBattle:
				valTxt1=mSkills.allCountStar+"/"+mTeleport.countStarUnLockMaxLevel;
				// Returns false when enough stars are collected, which keeps the tooltip hidden;
				// it appears only while the hard difficulty is locked and shows stars over the
				// required count, such as "5/7".
				return (mSkills.allCountStar<mTeleport.countStarUnLockMaxLevel);
			case typeMain.LevelInfo:
				valTxt1=mLevelInfo.txtCurrentRank;
				break;
			case typeMain.DragonSkillActive:
			case typeMain.DragonSkillPassive:
				setInfo=infoBattle.GetInfoToolTip(typeInfo, name);
				break;
			case typeMain.IconDragon:
				// Concatenating with the empty string turns the damage value into text.
				valTxt1 = string.Empty + battleDragon.current.infoDamage;
				int[] lnameXML = new int[]{ 224, 225, 226 };
				// The title comes from 224, 225 or 226 according to the dragon selected in
				// mTeleport.
				titleXML = lnameXML[mTeleport.selectDragonIndex];
				break;
			case typeMain.TurretSkillInfo:
				InfoWriteIn infoSkill = infoBattle.GetInfoToolTip(typeMain.TurretSkillUpgrade, idKey);
				titleXML=infoSkill.indexTitle;
				desciptionXML=infoSkill.indexDescription;
				// Setting the parameter indexes to -1 leaves this tooltip with only a title and a
				// description.
				paramtTxt1=-1;
				paramTxt2=-1;
				paramTxt3=-1;
				infoGet=true;
				break;
			case typeMain.TurretSkillUpgrade:
				// The text after the first three characters of the object name is turned into a
				// number by myTools.IntNoCorrect, and 18 is subtracted to get the button index.
				int index = myTools.IntNoCorrect(name.Substring(3,gameObject.name.Length-3))-18;
				setInfo=infoBattle.GetInfoToolTip(typeInfo, infoBattle.IdOnHoverSkillTurretButton(index));
				break;
			case typeMain.TurretUpgrade:
				OnHoverButton getOpen = gameObject.GetComponent<OnHoverButton>();
				setInfo=infoBattle.GetInfoToolTip(typeMain.Turret, infoBattle.IdOnHoverTurretButton(getOpen.index));
				break;
			case typeMain.Turret:
				Turret getTurret = gameObject.GetComponent<Turret>();
				setInfo=infoBattle.GetInfoToolTip(typeInfo, getTurret.subtype.ToString());
				break;
			case typeMain.TurretUnit:
				TurretUnit getTurretUnit = gameObject.GetComponent<TurretUnit>();
				setInfo=infoBattle.GetInfoToolTip(typeInfo, getTurretUnit.subtype.ToString());
				break;
			case typeMain.ShopArtefact:
				mCellShop getShopArtefact = gameObject.GetComponent<mCellShop>();
				title=getShopArtefact.title;
				desciption=getShopArtefact.description;
				// The shop item gives only a title and a description, so the parameter captions
				// are cleared.
				param1Txt=string.Empty;
				param2Txt=string.Empty;
				param3Txt=string.Empty;
				break;
			case typeMain.Skill:
				break;
		}
		return true;
	}
	private void OnMouseOver()
	{
		// Does nothing before mHelpPromt is ready, or while a window is open unless this tooltip
		// is allowed in the GUI.
		if (!mHelpPromt.init || (DragCamera.ShowWindow && !showInGUI)) return;
		if (!startShowHelp)
		{
			if (!initstartShowHelp)
			{
				// The delay starts on the first frame of hovering and is kept until Hide resets
				// it.
				startTimeHelp = Time.time+_delayTimeShow;
				initstartShowHelp=true;
			}
			if (initstartShowHelp && Time.time>startTimeHelp)
			{
				// Set before the data check, so a tooltip that declines to show is not tried again
				// until the pointer leaves.
				startShowHelp=true;
				if (!UpdateInformation()) return;
				Vector3 pos = (!_fixElement) ? mHelpPromt.posLocal(offsetShowPos, current.position, showInGUI) : this.pos;
				if (useXML) mHelpPromt.Show(current.position, type, typeSetPos, pos, titleXML, desciptionXML, paramtTxt1, paramTxt2, paramTxt3, valTxt1, valTxt2, valTxt3, changeColor, colorParam1, colorParam2, colorParam3);
				else mHelpPromt.Show(type, pos, title, desciption, param1Txt, param2Txt, param3Txt, valTxt1, valTxt2, valTxt3, changeColor, colorParam1, colorParam2, colorParam3);
				// Built once from two random numbers joined as text, such as 4521 and 88 giving
				// "452188".
				if (string.IsNullOrEmpty(sessiaKey)) sessiaKey=Random.Range(100,10000)+string.Empty+Random.Range(65,122);
				mHelpPromt.sessiaKey=sessiaKey;
				mintimeshow=(_minTimeShow>0);
				if (mintimeshow) timeendShow=Time.time+_minTimeShow;
			}
		}
	}
	private void OnMouseExit()
	{
		if (mintimeshow)
		{
			// If the minimum time plus a 0.05 second margin has passed, the tooltip hides at once;
			// otherwise Hide runs after the rest of it plus 0.1 seconds, so with timeendShow at
			// 5.0 and an exit at 4.6 it runs 0.5 seconds later.
			if (Time.time>timeendShow+0.05f) Hide();
			else Invoke("Hide",timeendShow-Time.time+0.1f);
		}
		else
		{
			Hide();
		}
	}
	private Transform myTrans;
	/// <summary>
	/// Looks up the transform once and keeps it for later calls.
	/// </summary>
	private Transform current { get { if (myTrans==null) myTrans=transform; return myTrans; } }
}
