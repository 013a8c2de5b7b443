/*
 * Represents one skill-tree node that the player unlocks by clicking, which sets Input. Unlocking
 * spends stars from the shared mSkills.tempCountStar, but only when the node is available and not
 * yet unlocked. Locked nodes are drawn at half alpha.
 */
using UnityEngine;

public class mCellSkill : MonoBehaviour {
	public bool isLatest;
	public bool isAvailable = false;
	private bool isUnLock = false;
	[SerializeField]
	private UISprite icon;
	[SerializeField]
	private UISprite iconcountstar;
	[SerializeField]
	private UISprite background;
	[SerializeField]
	private UILabel txtstar;
	
	public bool UnLock{
		get{
			return isUnLock;
		}
		set{
			isUnLock = value;
			icon.alpha = value ? 1F : 0.5F;
			// Only an unlock of a non-latest node that has an index publishes Index + 1 as the
			// next available skill. Reset's false value does not publish anything.
			if(isLatest || Index <= -1 || !value)
				return;
			mSkills.skillAvailable = Index + 1;
		}
	}
	
	public bool Available{
		get{
			return isAvailable;
		}
		set{
			isAvailable = value;
			if(arrowAvailable != null)
				arrowAvailable.enabled = value;
		}
	}
	public UISprite arrowAvailable;
	
	public mSkills.type type = mSkills.type.None;
	
	public int countStar = 2;
	public int Index = -1;

	public int Input{
		set{
			Index = value;
			if(UnLock)
				return;
			// An unavailable node reports its index instead of spending stars.
			if(!isAvailable){
				mSkills.clickNotAvailableSkill = Index;
				return;
			}
			// With 3 stars and a cost of 2, one star remains and the node unlocks.
			if(mSkills.tempCountStar >= countStar){
				mSkills.tempCountStar-=countStar;
				UnLock = true;
				mSkills.isChanged =true;
				return;
			}
			mSkills.notEnoughStars();
		}
	}


	
	public string spriteBackground{
		set{
			background.spriteName = value;
		}
	}
	
	
	public void GetDataCell(int index, Color txtColor){
		if(iconcountstar != null)
			iconcountstar.spriteName = "numS_" + countStar;	
		if(txtstar != null)
			txtstar.text = "" + countStar;
	}

	public void Reset(){
		UnLock = false;
		Available = false;
	}

	[ContextMenu("Сменить состояние доступности")]
	void ChangeStateAvailable(){
		Available = !Available;
	}


	public void UpdateInfoData(mXMLInfoSettings.CellInfoSkill info, int index){
		
	}
}
