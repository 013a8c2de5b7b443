/*
 * Keeps award progress for the whole game through one scene instance that the static members reach
 * via use. It counts progress per award cell, shows a popup when an award is earned, and writes
 * the counts plus three recorded dragon ids to a comma-separated save. It also scrolls a window of
 * cells using a slider and the mouse wheel. StartInit must run before any static member, because
 * those members dereference use and rely on countCells matching the cell array.
 */
using UnityEngine;

public class mAwards : MonoBehaviour {
	private float YfirstCell;
	public int maxCountShowCells = 6;
	public int showCountCells = 5;
	private float offsetY = 84F;
	[SerializeField]
	private UISlider slider;

	private bool change=false;
	private float openTime;
	private float scrollValue;
	private float timeLastScroll;
	public mCellAward[] cells;
	 
	private static mAwards use;
	private bool isLocalize;
	/// <summary>
	/// Holds up to three dragon ids, with -1 marking a free slot. The field is static, so the ids
	/// persist between calls, and Save writes them after the cell counts.
	/// </summary>
	private static int[] idDragonWinBatle = new int[]{-1, -1, -1};
	/// <summary>
	/// This is the default slot count. StartInit replaces it with cells.Length, and Save, ApplySave
	/// and _updateCells each walk this many cells.
	/// </summary>
	private static int countCells = 32;
	
	public static string Save{
		get{
			string temp = string.Empty;
			for(int i = 0; i < countCells; ++i)
				temp += use.cells[i].currentAmount + ",";
			// Each id is stored plus one, so a free slot (-1) saves as 0. For ids {-1, 4, -1} the
			// tail is "0,5,0".
			temp += (idDragonWinBatle[0]+1) + "," + (idDragonWinBatle[1]+1) + "," + (idDragonWinBatle[2]+1);
			return temp;
		}
	}

	public static int[] ApplySave{
		set{
			// The dragon ids are cleared first, so a null or wrong-length array still wipes them
			// while leaving cell amounts untouched. A valid array holds countCells amounts
			// followed by three ids, and each id is reduced by one.
			idDragonWinBatle = new int[]{ -1, -1, -1};
			if(value!=null){
				if(value.Length == countCells + 3){
					for(int i = 0; i<countCells; ++i){
						use.cells[i].currentAmount = value[i];
						use.cells[i].UpdateInfo();
					}
					idDragonWinBatle[0] = value[countCells] - 1;
					idDragonWinBatle[1] = value[countCells+1] - 1;
					idDragonWinBatle[2] = value[countCells+2] - 1;
				}
			}
		}
	}

	/// <summary>
	/// Forwards each name to the instance handler, then saves through Player.Save(2) unless
	/// Manager.isChange is set.
	/// </summary>
	public static void UpdateCounter(params string[] nameId){
		for(int i = 0; i < nameId.Length; ++i)
			use.UpdateCounter(nameId[i]);
		if(!Manager.isChange)
			Player.Save(2);
	}

	/// <summary>
	/// Returns true if the id is already recorded. Otherwise it records the id in the first free
	/// slot and returns false, so the first call for a new id is false and a repeat is true. When
	/// all three slots are taken, a new id is neither recorded nor reported.
	/// </summary>
	public static bool isContainsIdDragon(int id){
		for(byte i = 0; i < 3; ++i){
			if(idDragonWinBatle[i] == id)
				return true;
		}
		for(byte i = 0; i < 3; ++i){
			if(idDragonWinBatle[i] < 0){
				idDragonWinBatle[i] = id;
				return false;
			}
		}
		return false;
	}

	/// <summary>
	/// Maps a name to a cell index, and unknown names leave -1 and do nothing. The indices follow
	/// the cell order, not the order of the cases, so one case maps to 25 between those for 13 and
	/// 14.
	/// </summary>
	void UpdateCounter (string nameId){
		if(string.IsNullOrEmpty(nameId))
			return;
		
		int index = -1;
		switch (nameId){
		case "ВОССТАНОВИТЕЛЬ": index = 0;
			break;
		case "ОБЪЕДИНЕННЫЕ_ОСТРОВА": index = 1;
			break;
		case "ВОЕВОДА": index = 2;
			break;
		case "ПОЛКОВОДЕЦ": index = 3;
			break;
		case "ГЛАВНОКОМАНДУЮЩИЙ": index = 4;
			break;
		case "ПЕРВЫЙ_ОТПОР": index = 5;
			break;
		case "НЕБЕСНЫЙ_ПУТЕШЕСТВЕННИК": index = 6;
			break;
		case "МИРОТВОРЕЦ": index = 7;
			break;
		case "СОБИРАТЕЛЬ": index = 8;
			break;
		case "ИСКАТЕЛЬ": index = 9;
			break;
		case "КОЛЛЕКЦИОНЕР": index = 10;
			break;
		case "ОРНИТОЛОГ": index = 11;
			break;
		case "ДРАКОНЫ_И_ДИНОЗАВРЫ": index = 12;
			break;
		case "СПЕЦИАЛИСТ": index = 13;
			break;
		case "ВСТРЕЧА_С_ВРАГОМ": index = 25;
			break;
		case "БОЕЦ": index = 14;
			break;
		case "ЗАЩИТНИК_ДРАКОНОВ": index = 15;
			break;
		case "ЩИТ_НЕБЕС": index = 16;
			break;
		case "ТАКТИК": index = 17;
			break;
		case "СТРАТЕГ": index = 18;
			break;
		case "ВЕЛИКИЙ_СТРАТЕГ": index = 19;
			break;
		case "ИНЖЕНЕРНЫЕ_ТЕХНОЛОГИИ": index = 20;
			break;
		case "СТАРШИЙ_ИНЖЕНЕР": index = 21;
			break;
		case "ЗАКЛИНАТЕЛЬ": index = 22;
			break;
		case "ВЕЛИКИЙ_ВОЛШЕБНИК": index = 23;
			break;
		case "РАДУГА_ДРАКОНОВ": index = 24;
			break;
		case "ИНДИГО" : index =26;
			break;
		case "ЛАБОРАНТ": index =27;
			break;
		case "АЛХИМИК":index =28;
			break;
		case "ЭКСПЕРИМЕНТАТОР":index =29;
			break;
		case "СВЕРХСКОРОСТЬ": index = 30;
			break;
		case "СКОРОСТЬ_СВЕТА": index =31;
			break;
		}
		if(index >-1){
			// Reading isGetting adds one to the cell's amount, so each call counts once. The popup
			// and effect fire only when that increment completes the award.
			if(use.cells[index].isGetting){
				sWin.enabledGetAward(use.cells[index].iconName, LangXML.Label(use.cells[index].idXML));
				sWin.PlayEffect (3,0);
			}
		}
	}

	public void StartInit(){
		use = this;
		// countCells follows the inspector array from here on. Row spacing comes from the first
		// two cells, so at least two are required.
		countCells = cells.Length;
		YfirstCell = cells[0].Y;
		offsetY = cells[1].Y - YfirstCell;
		// Slider callbacks are ignored for 0.25 s after opening, so resetting sliderValue below
		// does not move any cells.
		openTime = Time.realtimeSinceStartup + 0.25f;
		slider.sliderValue = 0F;
		slider.numberOfSteps = maxCountShowCells - showCountCells + 1;
	}

	/// <summary>
	/// Places a cell by its indexPos. Rows 0 to showCountCells-1 sit at YfirstCell + index*offsetY,
	/// a negative row is lifted 500 units, and a row past the window is dropped 500. With 5 shown,
	/// indexPos 5 gives YfirstCell + 5*offsetY - 500.
	/// </summary>
	private int updatePosCell{
		set{
			int index = cells[value].indexPos;
			int triger = index < 0 ? -1 : 1;
			bool isShow = index > -1 && index < showCountCells;
			float offsetX= isShow ? 0 : -triger * 500F;
			cells[value].Y = YfirstCell + index * offsetY + offsetX;
		}
	}


	void Update () {
		scrollValue = Input.GetAxis("Mouse ScrollWheel");
		// timeLastScroll is set 0.15 s ahead and must then fall 0.15 s behind, so wheel steps are
		// at least 0.3 s apart. Wheel up scrolls toward the start of the list.
		if(Mathf.Abs(scrollValue) > 0F && Time.time - timeLastScroll >0.15F){
			timeLastScroll = Time.time + 0.15F;
			if(scrollValue > 0F)
				UpOnClick();
			else DownOnClick();
		}
	}

	void CalculatePositionCells(){
		int difCountCells = maxCountShowCells - showCountCells;
		// The slider sets how many rows the window is shifted. With 6 and 5, a value of 1 gives an
		// offset of 1, so cell 0 gets indexPos -1 and is moved out above.
		int offsetCell = Mathf.FloorToInt(slider.sliderValue * difCountCells);
		for(int i = 0; i < maxCountShowCells; ++i){
			cells[i].indexPos = i - offsetCell;
			updatePosCell = i;
		}
	}

	void OnSliderChange () {
		// change guards against the slider firing again while the cells are being moved.
		if (change || (Time.realtimeSinceStartup > openTime) == false) return;
		change = true;
		CalculatePositionCells();
		change = false;
	}

	void UpOnClick(){
		// numberOfSteps is difCountCells + 1, so with 6 and 5 a step is the whole slider range.
		float step = 1F/(slider.numberOfSteps - 1);
		if(slider.sliderValue > 0F)
			slider.sliderValue -= step;
	}

	void DownOnClick(){
		float step = 1F/(slider.numberOfSteps - 1);
		if(slider.sliderValue < 1F)
			slider.sliderValue += step;
	}


	void _updateCells(){
		// Restarting openTime keeps the slider quiet while the list is rebuilt.
		openTime = Time.realtimeSinceStartup + 0.25f;
		int count = cells == null ? 0 : cells.Length;
		// Descriptions are localized only on the first rebuild.
		if(!isLocalize){
			isLocalize = true;
			for(int i = 0; i < count; i++)
				cells[i].Localize();
		}

		// Every cell returns to its stored start position, and only the first maxCountShowCells
		// cells are made visible.
		for(int i = 0; i < countCells; i++){
			cells[i].reset = i;
			cells[i].show = i < maxCountShowCells;
		}
		change = false;
	}

	public static void updateCells(){
		use._updateCells();
	}
}
