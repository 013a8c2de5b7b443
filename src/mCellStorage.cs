/*
 * Represents one storage slot showing how much of its resource the player holds. While the count
 * is zero, it greys the icon and buttons and disables the button colliders.
 */
using UnityEngine;

public class mCellStorage : MonoBehaviour {
	public GameResources resourceType = GameResources.None;
	public int Count;
	
	private int resIndex = -1;
	public int typeIndex{
		get{
			// The enum value is cached on the first read.
			if(resIndex < 0)
				resIndex = (int)resourceType;
			return resIndex;
		}
	}
	
	private bool FalseEnable = false;
	
	[SerializeField]
	private UISprite[] myBackgroundButton;
	[SerializeField]
	private Collider[] myColBut;
	[SerializeField]
	private UILabel buyTxt;
	[SerializeField]
	private UILabel useTxt;
	
	[SerializeField]
	private UILabel countTxt;
	[SerializeField]
	private UISprite curIcon;

	public mXMLInfoSettings.CellInfo infoData;
	
	public void UpdateState(){
		int curValue = Player.CountResource(typeIndex);
		// state is true when the player has none of the resource. SetState runs only on a change,
		// and because FalseEnable starts false, a stocked slot is not redrawn on the first call.
		bool state = curValue > 0 ? false : true;
		countTxt.text = string.Empty+curValue;
		if(state == FalseEnable)
			return;
		FalseEnable = state;
		SetState(FalseEnable);
	}
	
	private void SetState(bool state){ //state==true - user has none of the resource
		curIcon.alpha = state ? 0.5F : 1F;
		// The loop runs by collider count, so myBackgroundButton needs at least as many entries.
		for(int i = 0; i < myColBut.Length; ++i){
			if(myBackgroundButton[i] != null)
				myBackgroundButton[i].alpha = state ? 0.3F : 1F;
			if(myColBut[i] != null)
				myColBut[i].enabled = !state;
		}
	}

	bool ShowCellSale{
		set{
		}
	}

	public string LabelBuyButton{
		set{
			// Null or empty text leaves the label as it is.
			if(buyTxt != null && !string.IsNullOrEmpty(value))
				buyTxt.text = value;
		}
	}

	public string LabelUseButton{
		set{
			if(useTxt != null && !string.IsNullOrEmpty(value))
				useTxt.text = value;
		}
	}
}
