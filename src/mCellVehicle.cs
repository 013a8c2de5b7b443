/*
 * A UI cell for a vehicle command, priced at Cost × ValueSlider in the typeCost resource.
 * UpdateState compares that price with the player's stock to color the label and enable the
 * button. Data comes from UpdateInfoData or Create, and StartEnable then localizes once and
 * refreshes, or hides the cell when Show is false.
 */
using UnityEngine;

[System.Serializable]
public class mCellVehicle : MonoBehaviour {
	public int Cost =0;
	public GameResources typeCost;
	[SerializeField]
	private UILabel textCost;
	[SerializeField]
	private UILabel textButton;
	[SerializeField]
	private UILabel textSlider;
	[SerializeField]
	private UILabel textTitle;
	
	[SerializeField][HideInInspector]
	private GameObject parentCell;
	
	public GameResources typeDelievery = GameResources.Ammunition;
	public int indexXMLButton = -1;
	public int indexXMLTitle  = -1;
	
	[SerializeField]
	private Collider fColButton;
	
	private bool isLocalize=false;
	
	[HideInInspector]
	public bool 	Show = true;
	public int ValueSlider=1;
	
	public bool StateShow{
		set{
			parentCell.SetActiveRecursively(value);
			Show = value;
		}
	}
	
	public void StartEnable(){
		if(Show){
			Localize();
			UpdateState();
		}
		else StateShow = false;
	}
	
	public string title{
		get{
			return textTitle.text;
		}
	}
	
	void Localize(){
		// Runs once, and only when both label indices are above zero; it also resets the slider to
		// 1.
		if(!isLocalize && indexXMLButton>0 && indexXMLTitle>0){
			isLocalize = true;
			ResetSlider();
			textTitle.text = LangXML.Label(indexXMLTitle);
			textButton.text = LangXML.Label(indexXMLButton);
		}
	}
	
	#region Metods
	public void UpdateState(){
		int bufcost  = CostGet;
		// For example, Cost 5 with ValueSlider 3 needs 15; with less in stock the label turns red
		// and the button collider is disabled.
		bool bufEnable = Player.CountResource(typeCost)>= bufcost ? true : false;
		textCost.text  = bufcost.ToString();
		textCost.color = !bufEnable ? Color.red : Color.white;
		fColButton.enabled = bufEnable;

	}
	
	public int CostGet{
		get{ return Cost*ValueSlider; }
	}
	
	#endregion
	
	
	public void UpdateInfoData(GameResources typeRes, mXMLResources.subInfo bufData,int numberCell){
		if(bufData.infoVehicleResources!=null){
			Cost  = bufData.infoVehicleResources.costUse;
			textCost.text = Cost.ToString();
			textTitle.text = bufData.infoVehicleResources.Name;
			// The cost type changes only if NameCost is a defined GameResources name; otherwise a
			// warning is logged and the old type is kept.
			if(System.Enum.IsDefined(typeof(GameResources), bufData.infoVehicleResources.NameCost)){
				typeCost = (GameResources)(int)System.Enum.Parse(typeof(GameResources), bufData.infoVehicleResources.NameCost);
			}
			else Debug.LogWarning("Ошибка в установке типа в ячейке машины");
			typeDelievery = typeRes;
			parentCell.name = "Command_"+numberCell.ToString();
		}
	}
	
	public void ResetSlider(){
		ValueSlider = 1;
		textSlider.text = "1";
		textCost.text = Cost.ToString();
	}
	
	public void UpdateSlider(){
	}
	
	public void Create(GameResources myRes,int CountDelievery,string nameRes,int _Cost,int _Count){
		// None only clears Show; the cell is hidden when StartEnable runs next.
		if(myRes == GameResources.None){
			Show = false;
			return;
		}
		typeCost 		= myRes;
		Cost 		= _Cost;
		textButton.text	= nameRes;
		Show = true;
	}
}
