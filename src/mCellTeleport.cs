/*
 * Represents one teleport row, scrolled like the award rows through Y, reset and show. It shows up
 * to three stars for its rating.
 */
using UnityEngine;

public class mCellTeleport : MonoBehaviour {
	private Transform mTrans;
	public int indexPos;
	[SerializeField]
	private UILabel[] localizeTxt;
	[SerializeField]
	private UISprite[] stars;
	public int countStars;
	[SerializeField]
	private UISprite mainIcon;
	[SerializeField]
	private UISprite[] decorElements;
	[SerializeField]
	private Collider buttonCol;
	public int[] indexXMLLocalize = new int[]{382, 383};
	[HideInInspector]
	[SerializeField]
	private Vector3 posStart = Vector3.zero;

	public void Localize(){
		// The two labels are filled in reverse: label 1 gets the first id and label 0 the second.
		localizeTxt[1].text = LangXML.Label(indexXMLLocalize[0]);
		localizeTxt[0].text = LangXML.Label(indexXMLLocalize[1]);
	}
	
	public float Y{
		get{ return current.localPosition.y; }
		set{
			Vector3 temp = current.localPosition;
			temp.y = value;
			current.localPosition = temp;
		}
	}
	
	public int reset{
		set{
			indexPos = value;
			current.localPosition = posStart;
		}
	}
	
	public bool updateStars{
		set{
			for(int i = 0; i < 3; ++i){
				// The first countStars of the three stars are shown; with 2, stars 0 and 1 show
				// and star 2 hides. A false value hides all three.
				stars[i].enabled = value ? i < countStars : false;
			}
		}
	}

	public bool show{
		set{
			// Unlike the award row, this applies every time rather than only on a change, and it
			// also toggles the button collider and the stars.
			mainIcon.enabled = buttonCol.enabled = localizeTxt[0].enabled = localizeTxt[1].enabled = value;
			updateStars = value;
			mainIcon.enabled = value;
			decorElements[0].enabled = value;
			decorElements[1].enabled = value;
			decorElements[2].enabled = value;
			decorElements[3].enabled = value;
		}
	}
	
	public Transform current{
		get{
			if (!mTrans) mTrans = transform;
			return mTrans;
		}
	}

	public void UpdateInfoData(int index, string spritename){
		gameObject.name = "Cell_"+index;
		// The button collider is renamed Tl_ followed by the index, separately from the cell's own
		// name.
		buttonCol.name = "Tl_"+index;
		mainIcon.spriteName = spritename;
		indexPos = index;
		posStart = transform.localPosition;
		
		// Rows after index 4 start 500 units lower, and that spot becomes their start position.
		if(index > 4){
			posStart.y -= 500F;
			transform.localPosition = posStart;
		}
	}
}
