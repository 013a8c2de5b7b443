/*
 * Represents one shop item whose price comes from reqInfo[0], optionally scaled by a skill factor.
 * UpdateState recolours the price by whether the player can pay and localizes the labels once. Buy
 * deducts the price and refreshes, and Show hides every visual and the button collider together.
 */
using UnityEngine;

public class mCellShop : MonoBehaviour {
	[SerializeField]
	private bool updateCost;

	[SerializeField]
	private mXMLInfoSettings.CostsCellShop[] reqInfo;

	[SerializeField]
	private bool isLocalize;
	public bool isEnoughMoney;
	[SerializeField]
	private UILabel textButton;
	[SerializeField]
	private UILabel textTitle;
	[SerializeField]
	private UISprite fIcon;
	[SerializeField]
	private UISprite[] fDecors;
	[SerializeField]
	private Collider fColButton;
	[SerializeField]
	private UISprite[] requiredIcon;
	[SerializeField]
	private UILabel[] requiredText;
	private bool isShow = true;
	public int indexTitle = -1;
	public string description = string.Empty;
	public string title = string.Empty;
	public void Buy(){
		Player.Money -= Cost;
		UpdateState();
	}

	public int Cost{
		get{
			// With updateCost set, the price is scaled by mSkills.kefAdd(27) and rounded, so 100
			// at a factor of 0.9 costs 90.
			return updateCost ? Mathf.RoundToInt(reqInfo[0].Costs * mSkills.kefAdd(27)) : reqInfo[0].Costs;
		}
	}

	public void UpdateState(){
		// Hidden items skip the money check, so isEnoughMoney keeps its last value.
		if(!isShow)
			return;
		isEnoughMoney = Player.Money >= Cost;
		requiredText[0].color = isEnoughMoney ? cColors.correct : cColors.incorrect;
		if(updateCost)
			requiredText[0].text = Player.txtMoney(Cost);
		if(!isLocalize)
			Localize();
	}
	
	public bool Show{
		get{
			return isShow;
		}
		set{
			// Acts only when the state changes.
			if(isShow != value){
				textButton.enabled = value;
				textTitle.enabled = value;
				fIcon.enabled = value;
				for(int i = 0, e = fDecors.Length; i < e; ++i)
					fDecors[i].enabled = value;
				fColButton.enabled = value;
				requiredIcon[0].enabled = value;
				requiredText[0].enabled = value;
				
				isShow = value;
			}
		}
	}

	public void InfoUpdate(string _title, string _description, int cost, string icon){
		reqInfo[0].Costs = cost;
		requiredText[0].text = Player.txtMoney(cost);

		fIcon.spriteName = icon;

		title = _title;
		// The title label gets the text before the first '.'. When indexTitle is set, the
		// description is the whole string; otherwise it is the second segment, so "Axe.Sharp"
		// gives the title Axe and the description Sharp.
		textTitle.text =_description.Split(new char[]{'.'})[0];
		description = indexTitle > -1 ? _description : _description.Split(new char[]{'.'})[1];

		UpdateState();
	}

	void Localize(){
		isLocalize=true;
		// A set indexTitle replaces the title with its localized label.
		if(indexTitle > -1){
			title = LangXML.Label(indexTitle);
			textTitle.text =title;
		}
		textButton.text = LangXML.Label(569);
	}


	public void notEnoughMoney(){
		StartCoroutine(ieEffects.blinkScale(requiredText[0].cachedTransform, 0.35f, 0.45f, ieEffects.repeatStopped.RotateX, 0));
	}


	public void UpdateInfodata(mXMLInfoSettings.CellInfoShop info, int currentIndex){
		
	}
}
