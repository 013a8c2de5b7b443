/*
 * Wraps an NGUI sprite and label that show one reward amount; every setter writes straight through
 * to those widgets.
 */
using UnityEngine;

[System.Serializable]
public class AwardsInit {
	[SerializeField]
	UISprite icon;
	[SerializeField]
	UILabel count;
	[SerializeField]
	GameObject Parent;
	
	private AwardsInit(){
	}
	
	public Transform labelTransform{
		get{
			return count.cachedTransform;
		}	
	}
	
	public Vector3 pos{
		set{
			Parent.transform.localPosition=value;
		}	
	}

	
	bool _show;
	public bool show{
		set{
			// Enables or disables the label and icon together; Parent stays active.
			count.enabled=icon.enabled=value;
			_show=value;
		}
		get{
			return _show;	
		}
	}
	
	public Color color{
		set{
			count.color=value;
		}
		get{
			return count.color;	
		}	
	}
	
	public int value{
		set{
		// Any value below 0 shows a fixed message instead of a number, so -1 gives the message and
		// 0 gives "0".
		count.text=(value > -1)? value.ToString() : "Награда не может быть меньше 0";}
	}
	
	public void init(string _icon, int _count){
		count.text=_count.ToString();
		icon.spriteName=_icon;	
	}

 	public string iconshow{
		set{
			icon.spriteName=value;
		}
	}
	
	public void showActive(int _value,Color _color,string _icon){
		count.text=_value.ToString();
		icon.spriteName=_icon;
		count.color=_color;
		show=true;
	}

}
