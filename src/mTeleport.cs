/*
 * Drives the teleport menu: a scrolling list of level cells limited to the opened levels, plus a
 * panel for picking a dragon and a difficulty before a battle. Button presses arrive as numeric
 * codes through tInput, which selects a battle, moves the selection markers, starts the battle or
 * closes panels 13 and 14. updateCells refreshes every cell from mFinishBattle.Stars and sets up
 * the slider when more levels are open than fit on screen. The slider, the mouse wheel and
 * CalculatePositionCells together shift the cells so a window of showCountCells levels is visible.
 * StartInit must run before any static member is used.
 */
using UnityEngine;
public class mTeleport : MonoBehaviour 
{
	/// <summary>
	/// Number of opened levels; cells at or beyond this index are hidden.
	/// </summary>
	public int maxCountShowCells;
	private static mTeleport use;
	[SerializeField][HideInInspector]private UISlider slider;
	[SerializeField] private Collider[] collidersSlider;
	[SerializeField] private UISprite[] decorSlider, iconDragons;
	[SerializeField] private Transform iconSelectDragon, iconSelectLevel;
	/// <summary>
	/// Stars needed to unlock the hardest difficulty, indexed by selectBattleIndex; battle 3 needs
	/// 7 stars.
	/// </summary>
	private static int[] unlockCountStar = new int[]{0,5,7,9,11,13,15,17,19,21,23,25,27};
	private bool isLocalizeSelectDragon;
	[SerializeField] private UISprite backgroundMaxLevel;
	public int countCells;
	public int showCountCells=5;
	public mCellTeleport[] cells;

	/// <summary>
	/// Dragon 0 is always available; the other two are refreshed from mSkills each time the panel
	/// opens.
	/// </summary>
	private bool[] availableDragons = new bool[] { true, true, true };
	private string locknameIconDragon = "Question";
	private string[] icondragon = new string[] { "Dragon_ico1", "Dragon_ico3", "Dragon_ico2" };
	private float YfirstCell;
	private bool activeSlider;
	private bool isLocalize;
	[SerializeField] private UILabel[] localizeTxtSDragon = new UILabel[7];
	private string[] levelBattle = new string[3];
	public static int maxOpenLevel
	{
	    get { return use.maxCountShowCells; }
	    set
		{
			// Capped at 12, and the value is also stored in mFinishBattle.Stars[17].
			if (value>12) value=12;
			use.maxCountShowCells = value;
			mFinishBattle.Stars[17]=value;
		}
	}

	private void LocalizeSelectDragon()
	{
	    localizeTxtSDragon[0].text = LangXML.Label(402, "!Выберете дракона");
	    localizeTxtSDragon[1].text = LangXML.Label(403, "!Выберете сложность");
	    levelBattle[0] = LangXML.Label(404, "!Легкая");
	    levelBattle[1] = LangXML.Label(405, "!Средняя");
	    levelBattle[2] = LangXML.Label(406, "!Сложная");
		localizeTxtSDragon[2].text = levelBattle[0];
		localizeTxtSDragon[3].text = levelBattle[1];
		localizeTxtSDragon[4].text = levelBattle[2];
		localizeTxtSDragon[5].text = LangXML.Label(407, "!Продолжить");
		localizeTxtSDragon[6].text = LangXML.Label(408, "!Вернуться");
	}

	public static int selectBattleIndex = 0;
	public static int selectDragonIndex = 0;
	public static int selectLevelIndex = 0;
	/// <summary>
	/// Y positions of the difficulty marker for easy, medium and hard.
	/// </summary>
	private static float[] posYSelectLevel = new float[]{ -160.5f, -210.5f, -263f };
	
	public static int countStarUnLockMaxLevel
	{
	    // Reads the threshold for the battle selected through tInput.
	    get { return unlockCountStar[selectBattleIndex]; }
	}

	private void updateInfoSelectDragonPanel()
	{
		availableDragons[1] = mSkills.isDiscoveredLightning;
		availableDragons[2] = mSkills.isDiscoveredBoulder;
		// Below the threshold the hard difficulty button is half transparent and its UIButton and
		// UIButtonScale are turned off.
		bool StarMaxReached = mSkills.allCountStar >= countStarUnLockMaxLevel;
		backgroundMaxLevel.alpha = StarMaxReached ? 1f : 0.5f;
		backgroundMaxLevel.cachedTransform.parent.GetComponent<UIButton>().enabled = StarMaxReached;
	    backgroundMaxLevel.cachedTransform.parent.GetComponent<UIButtonScale>().enabled = StarMaxReached;
		for (int i = 0; i < 3; i++) 
		{
			iconDragons[i].collider.enabled = availableDragons[i];
			iconDragons[i].spriteName = (availableDragons[i])
				? icondragon[i]
				: locknameIconDragon;
		}
		// Every opening resets the choice to the first dragon and the easy difficulty.
		iconSelectDragon.localPosition = iconDragons[0].cachedTransform.localPosition;
		selectDragonIndex = 0;
		Vector3 vcpos = iconSelectLevel.localPosition;
		vcpos.y = posYSelectLevel[0];
		iconSelectLevel.localPosition = vcpos;
		selectLevelIndex = 0;
		if (!isLocalizeSelectDragon)
		{
			isLocalizeSelectDragon=true;
			LocalizeSelectDragon();
		}
		// Stars earned earlier in the selected battle; selectBattleIndex is one above the cell
		// index, so this reads that cell's entry.
		int lastScore = mFinishBattle.Stars[selectBattleIndex - 1];

		// A difficulty gets a green V (NGUI colour tags) when the stored score is above its index;
		// a score of 2 marks easy and medium.
		localizeTxtSDragon[2].text = (0 < lastScore) ? levelBattle[0] + "[00FF00]  V[-]" : levelBattle[0];
		localizeTxtSDragon[3].text = (1 < lastScore) ? levelBattle[1] + "[00FF00] V[-]" : levelBattle[1];
		localizeTxtSDragon[4].text = (2 < lastScore) ? levelBattle[2] + "[00FF00] V[-]" : levelBattle[2];
	}

	public static void OpenPanelSelectDragon()
	{
		use.updateInfoSelectDragonPanel();
		sWin.ActivatedPanel(14);
	}

	public static int tInput
	{
		set
		{
			// Codes below 12 are cell presses; code 0 selects battle 1 and swaps panel 13 for the
			// dragon panel.
			if (value < 12) 
			{
				selectBattleIndex = value+1;
				sWin.DisablePanel(13);
				OpenPanelSelectDragon();
				return;
			}

			// Codes 20 to 22 select a dragon and move the marker onto its icon.
			if (value >= 20 && value <= 22)
			{
				int b = (value - 20);
				selectDragonIndex = b;
				use.iconSelectDragon.localPosition = use.iconDragons[b].cachedTransform.localPosition;
				return;
			}

			// Codes 30 to 32 select a difficulty and move the marker to the matching height in
			// posYSelectLevel.
			if (value >= 30 && value <= 32)
			{
				int b = (value - 30);
				selectLevelIndex = b;
				Vector3 vcpos = use.iconSelectLevel.localPosition;
				vcpos.y = posYSelectLevel[b];
				use.iconSelectLevel.localPosition = vcpos;
				return;
			}

			if (value==40) 
			{
				// The start button does nothing when hard is chosen without enough stars, matching
				// the disabled button.
				if (selectLevelIndex==2 && mSkills.allCountStar<countStarUnLockMaxLevel) return;
				sWin.DisablePanel(14);
				infoBattle.ToBattle(selectBattleIndex);
			}

			if (value==41)
			{
				sWin.DisablePanel(14);
				// When the menu was opened from the main island teleport, going back turns the
				// teleport on again.
				if (clickTeleportMainIsland) 
				{
					sWin.enabledTeleport=true;
				}
			}
			if (value==42)
			{
				sWin.DisablePanel(13);
				// Closing the cell list reports to IslandWorld with the value 130.
				IslandWorld.UpdateStoryLine(IslandWorld.TypeUpdateStoryLine.ChangeStateWindow, 130);
			}
		}
	}
	
	public static bool clickTeleportMainIsland=false;
	
	private bool enableSlider
	{
		set
		{
			// Indexes decorSlider with the same index, so it needs at least as many entries as
			// collidersSlider.
			for (int i=0;i<collidersSlider.Length;i++)
			{
				collidersSlider[i].enabled=value;
				decorSlider[i].enabled=value;
			}
		}
	}
	public void StartInit()
	{
		use=this;
		countCells=cells.Length;
		// The spacing between cells comes from the first two cells, so at least two cells are
		// needed.
		YfirstCell=cells[0].Y;
		offsetY = cells[1].Y-YfirstCell;
		// realtimeSinceStartup is not affected by time scale, so the 0.25 second guard against
		// slider events holds even while the game is paused.
		openTime=Time.realtimeSinceStartup+0.25f;
		slider.sliderValue=0;
	}
	private void _updateCells()
	{
		openTime=Time.realtimeSinceStartup+0.25f;
		// The slider is only used when more levels are open than the showCountCells slots can
		// hold.
		activeSlider = (maxCountShowCells > showCountCells);
		enableSlider = activeSlider;
		for (int i = 0; i < countCells; i++)
		{
			cells[i].reset=i;
			cells[i].countStars = mFinishBattle.Stars[i];
			cells[i].show=(i<maxCountShowCells);
		}
		if (activeSlider)
		{
			// One step per possible first visible cell; with 9 open levels and 5 slots there are 5
			// steps.
			slider.numberOfSteps = maxCountShowCells - showCountCells+1;
		}

		// With the slider at the top the cells keep their current positions; otherwise they are
		// laid out again for the new count.
		if (slider.sliderValue>0) CalculatePositionCells();

		if (!isLocalize)
		{
			isLocalize=true;
			for (int i=0;i<countCells;i++)  cells[i].Localize();
			localizeTxtSDragon[7].text=LangXML.Label(411,"Пройденный уровни");
			localizeTxtSDragon[8].text=LangXML.Label(412,"Назад");
			localizeTxtSDragon[9].text=LangXML.Label(697,"Легенда");
		}

		// When mHelp.idSave is 18, sWin.enabledHelpId is set to -1.
		if (mHelp.idSave==18) sWin.enabledHelpId=-1;

		change=false;
	}
	
	public static void updateCells()
	{
		use._updateCells();
	}
	private void CalculatePositionCells()
	{
		int CountActive = maxCountShowCells - showCountCells;
		// Turns the slider value into how many cells to skip; with 9 open levels, 5 slots and a
		// value of 0.5, step is floor(0.5 * 4) = 2.
		int step = Mathf.FloorToInt(slider.sliderValue*CountActive);
		for (int i=0;i<maxCountShowCells;i++)
		{
			// Cell i gets slot i - step, so with step 2 cell 2 lands in slot 0 and cells 0 and 1
			// get slots -2 and -1.
			cells[i].indexPos=i-step;
			updatePosCell=i;
		}
	}
	
	private float offsetY = 84f;
	private void OnSliderChange()
	{
		// Ignores slider events just after opening or updating, and blocks nested handling while
		// positions are recalculated.
		if (!change && Time.realtimeSinceStartup>openTime)
		{
			change=true;
			CalculatePositionCells();
			change=false;
		}
	}

	private int updatePosCell
	{
		set
		{
			int indexPos = cells[value].indexPos;
			int SymIndex = (indexPos<0) ? -1 : 1;
			// Cells in a visible slot stay in line; cells before the window are moved by +500 and
			// cells after it by -500, on top of their regular spacing.
			float posY = (indexPos>-1 && indexPos < showCountCells)
							? 0
							: -SymIndex*500f;
			cells[value].Y = YfirstCell+indexPos*offsetY+posY;
		}
	}
	private bool change;
	private float openTime;
	float scrollValue;
	float timeLastScroll;
	private void Update()
	{
		if (!activeSlider) return;
		scrollValue=Input.GetAxis("Mouse ScrollWheel");

		if (Mathf.Abs(scrollValue) > 0 && Time.time-timeLastScroll>0.15f)
		{
			// timeLastScroll is set 0.15 seconds ahead and then checked for a further 0.15, so
			// wheel steps come at least 0.3 seconds apart: a scroll at 1.0 allows the next one
			// after 1.3.
			timeLastScroll = Time.time+0.15f;
			if (scrollValue>0)
			{
				// Wheel up moves the slider toward 0, which shows the first levels.
				UpOnClick();
			}
			else
			{
				DownOnClick();
			}
		}
	}

	private void UpOnClick()
	{
		// One slider step; with 5 steps this is 0.25.
		float addVal = 1f/(slider.numberOfSteps - 1);

		if (slider.sliderValue>0) slider.sliderValue-=addVal;
	}

	private void DownOnClick()
	{
		float addVal = 1f/(slider.numberOfSteps - 1);

		if (slider.sliderValue<1f) slider.sliderValue+=addVal;
	}
}
