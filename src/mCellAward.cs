/*
 * Represents one award row that holds its current and required amounts. It shows the award icon
 * once the amount reaches the requirement and a placeholder before that, and it exposes Y, reset
 * and show so mAwards can scroll it. UpdateInfoData fills it from a '*'-separated record of name,
 * label id and required amount.
 */
using UnityEngine;
public class mCellAward : MonoBehaviour {
	private Transform mTrans;	
	public string Name{
		get{
			return nameAward;
		}
	}
	[SerializeField]
	private UISprite[] decorElements;
	[SerializeField]
	private string nameAward = string.Empty;

	[SerializeField]
	private UILabel txtCounter;
	[SerializeField]
	private UILabel txtDescription;

	[SerializeField]
	private UISprite mainIcon;
	[SerializeField]
	private int requiredAmount;

	public int currentAmount;
	public int idXML;
	
	public string iconName = string.Empty;
	private string iconBlock = "Aw_question";

	public int indexPos;

	[SerializeField]
	private Vector3 posStart = Vector3.zero;

	public Color colorText = Color.white;
	
	public float Y{
		get{ return current.localPosition.y; }
		set{
			Vector3 temp = current.localPosition;
			temp.y = value;
			current.localPosition = temp;
		}
	}
	
	
	/// <summary>
	/// Sets the row index and returns the row to the position captured in UpdateInfoData.
	/// </summary>
	public int reset{
		set{
			indexPos = value;
			current.localPosition = posStart;
		}
	}
	
	public bool show{
		set{
			// Acts only when the state changes, judged by the main icon. decorElements must hold
			// at least two sprites.
			if(mainIcon.enabled != value){
				mainIcon.enabled = value;
				txtCounter.enabled = value;
				txtDescription.enabled = value;
				decorElements[0].enabled = value;
				decorElements[1].enabled = value;
			}
		}
	}
	
	public Transform current{
		get{
			if (!mTrans) mTrans = transform;
			return mTrans;
		}
	}
	
	public void Localize (){
		txtDescription.text = LangXML.Label(idXML);
	}

	bool _isGetting = false;

	public void UpdateInfo(){
		txtCounter.text = currentAmount + "/" + requiredAmount;
		_isGetting = currentAmount >= requiredAmount;
		mainIcon.spriteName = _isGetting ? iconName : "Aw_question";
		txtDescription.color = _isGetting ? cColors.correct : colorText; 
	}

	/// <summary>
	/// Once the award is earned, reading returns false and adds nothing. Otherwise it adds one and
	/// returns true only if that step earns the award. With 2 of 3, a read makes it 3/3 and returns
	/// true, and the next read returns false.
	/// </summary>
	public bool isGetting{
		get{
			if(_isGetting){
				return false;
			}
			++currentAmount;
			UpdateInfo();
			return _isGetting;
		}
	}

	public void UpdateInfoData(int index, string _info){
		gameObject.name = "Cell_"+index;
		iconName = "Aw"+(index+1).ToString();
		mainIcon.spriteName = iconBlock;
		string[] numbers = _info.Split(new char[]{'*'});
		nameAward = numbers[0];
		// A failed parse leaves 0 in idXML or requiredAmount.
		int.TryParse(numbers[1], out idXML);
		requiredAmount = 0;
		currentAmount = 0;
		int.TryParse(numbers[2],out requiredAmount);
		colorText = txtDescription.color;
		indexPos = index;
		posStart = transform.localPosition;
		txtCounter.text = currentAmount + "/" + requiredAmount;
		// Rows after index 6 start 500 units lower and hidden, and that lowered spot becomes their
		// start position.
		if(index > 6){
			posStart.y -= 500F;
			transform.localPosition = posStart;
			show = false;
		}
	}
}
