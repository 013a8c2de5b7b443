/*
 * Tracks which of 56 artefacts the player owns, grouped four per collection into 14 collections,
 * and turns that state into bonus multipliers and a scrollable collections window. The ownership
 * arrays are static and shared by every caller. ApplySave fills them from a save, GetArtefact
 * changes them one artefact at a time, and Save writes them back as text. The static calls that
 * touch the UI go through the single instance registered by StartInit, so StartInit must run
 * before updateCells or titleArtefact. The window shows its cells on pages that a slider, arrow
 * buttons or the mouse wheel shift vertically.
 */
using UnityEngine;
using System.Collections;

public class mCollections : MonoBehaviour
{
	public   mCellCollection[] cells;
	private  static mCollections use;
	
	public   Transform[] ListPage;
	private  Vector3[] startPosListPage;
	
	[SerializeField]
	private  UISlider slider;
	[SerializeField]
	private  UILabel[] localizeLabels = new UILabel[0];
	
	private  float openTime = 0;
	private  bool isLocalize = false;
	/// <summary>
	/// Collection n is complete when all four artefacts 4n to 4n+3 in stateArtefacts are owned;
	/// this array caches that result, and ApplySave and GetArtefact keep it in step.
	/// </summary>
	private  static bool[] stateCollections = new bool[14];
	/// <summary>
	/// Indexed by typeArtefactId, so artefact Cn_m sits at (n-1)*4 + (m-1); for example, C3_2 is at
	/// 9.
	/// </summary>
	private  static bool[] stateArtefacts = new bool[56];
	
	public  int countCells = 0;
	public  int showCountCells = 5;
	/// <summary>
	/// Number of pages laid out by pageUpdatePosition; it must not exceed four, the length of
	/// indexPos and the number of pages updatePosCell handles.
	/// </summary>
	public  int maxCountShowCells = 1;
	[SerializeField]
	private  int[] indexPos = new int[]{0, 1,2,3};
	/// <summary>
	/// Vertical spacing between pages, measured in StartInit from the first two pages.
	/// </summary>
	private  float offsetY = 0 ;	
	private  float YfirstCell = 0;
	
	public enum typeArtefactId 
	{
		none = -1,
		C1_1 = 0, C1_2, C1_3, C1_4,
		C2_1, C2_2, C2_3, C2_4, 
		C3_1, C3_2, C3_3, C3_4,
		C4_1, C4_2, C4_3, C4_4, 
		C5_1, C5_2, C5_3, C5_4,
		C6_1, C6_2, C6_3, C6_4,
		C7_1, C7_2, C7_3, C7_4,
		C8_1, C8_2, C8_3, C8_4,
		C9_1, C9_2, C9_3, C9_4,
		C10_1, C10_2, C10_3, C10_4,
		C11_1, C11_2, C11_3, C11_4,
		C12_1, C12_2, C12_3, C12_4,
		C13_1, C13_2, C13_3, C13_4,
		C14_1, C14_2, C14_3, C14_4
	}
	public enum typeId 
	{
		none = -1,
		C1 = 0, C2,	C3, C4, C5,
		C6, C7, C8, C9, C10,
		C11, C12, C13, C14
	}
	public static bool isGetCollection(typeId id)
	{
		int i = (int)id;
		// none (-1) yields false instead of indexing the array.
		return i > -1 ? stateCollections[i] : false;
	}
	public static bool isGetArtefact(typeArtefactId id)
	{
		int i = (int)id;
		return i > -1 ? stateArtefacts[i] : false;
	}
    /// <summary>
    /// Sums or multiplies a per-artefact bonus over the four artefacts of the given collection, and
    /// counts owned artefacts even while the set is incomplete. Some cases start at 1 and add a
    /// fraction (C1 with all four owned gives 1.4). Others start at 0 and add a flat amount (C9
    /// with two owned gives 60). C8 and C14 compound (C14 with all four gives 1.5^4, about 5.06).
    /// </summary>
    public static float kefAddArtefacts(typeId id)
    {
        switch (id)
        {
            case typeId.C1:
                float C1 = 1;
                for (int k = 0; k < 4; k++)
                {
                    if (stateArtefacts[k])
                        C1 += 0.1f;
                }
                return C1;
            case typeId.C2:
                
                float C2 = 0;
                for (int k = 4; k < 8; k++)
                {
                    if (stateArtefacts[k])
                        C2 += 5;
                }

               
                return C2;
            case typeId.C3:

                float C3 = 1;
                for (int k = 8; k < 12; k++)
                {
                    if (stateArtefacts[k])
                        C3 += 0.05f;
                }
                return C3;

            case typeId.C4:
                float C4 = 0;
                for (int k = 12; k < 16; k++)
                {
                    if (stateArtefacts[k])
                        C4 += 5;
                }
                return C4;
            case typeId.C5:
                
                float C5 = 1;
                for (int k = 16; k < 20; k++)
                {
                    if (stateArtefacts[k])
                        C5 += 0.01f;
                }
                return C5;



            case typeId.C6:
                float C6 = 0;
                for (int k = 20; k < 24; k++)
                {
                    if (stateArtefacts[k])
                        C6 += 20;
                }
                return C6;
            case typeId.C7:
                float C7 = 0;
                for (int k = 24; k < 28; k++)
                {
                    if (stateArtefacts[k])
                        C7 += 10;
                }
                return C7;
            case typeId.C8:
                float C8 = 1;
                for (int k = 28; k < 32; k++)
                {
                    if (stateArtefacts[k])
                        C8 *= 1.25f;
                }
                return C8;
            case typeId.C9:
                float C9 = 0;
                for (int k = 32; k < 36; k++)
                {
                    if (stateArtefacts[k])
                        C9 += 30;
                }
                return C9;
            case typeId.C10:
                float C10 = 0;
                for (int k = 36; k < 40; k++)
                {
                    if (stateArtefacts[k])
                        C10 += 3;
                }
                return C10;

            case typeId.C11:
                float C11 = 0;
                for (int k = 40; k < 44; k++)
                {
                    if (stateArtefacts[k])
                        C11 += 5;
                }
                return C11;

            case typeId.C12:
                float C12 = 1;
                for (int k = 44; k < 48; k++)
                {
                    if (stateArtefacts[k])
                        C12 += 0.1f;
                }
                return C12;
            case typeId.C13:
                float C13 = 0;
                for (int k = 48; k < 52; k++)
                {
                    if (stateArtefacts[k])
                        C13 += 1;
                }
                return C13;

            case typeId.C14:
                float C14 = 1;
                for (int k = 52; k < 56; k++)
                {
                    if (stateArtefacts[k])
                        C14 *= 1.5f;
                }
                return C14;
            // none and any unlisted value give a neutral 1.
            default:
                return 1;
        }
    }
    /// <summary>
    /// Returns the bonus of a completed collection, or 1 while it is incomplete or id is none.
    /// </summary>
    public static float kefAdd(typeId id)
    {
        bool a = isGetCollection(id);

        if (!a)
            return 1;
        switch (id)
        {
            case typeId.C1:
                return 1.5f;
            case typeId.C2:
                // Scales with the number of active turrets, capped at 15, so it returns 0 rather
                // than a neutral 1 when no turret is active.
                int c2Kef = Battle.countActiveTurret;
                if (c2Kef > 15)
                    c2Kef = 15;
                return c2Kef * 1f;
            case typeId.C3:
                return 1.1f;

            case typeId.C4:
                return 1.3f;
            case typeId.C5:
                return 1.4f;
            case typeId.C6:
                return 1.3f;
            case typeId.C7:
                return 1.8f;
            case typeId.C8:
                return 1.3f;
            case typeId.C9:
                return 1.2f;
            case typeId.C10:
                return 1.1f;
            case typeId.C11:
                return 1.3f;

            case typeId.C12:
                return 1.3f;
            case typeId.C13:
                // Doubles only while a current dragon exists, is dead and has one of its two
                // collection effects flagged; every other situation falls through to 1.
                if (battleDragon.current != null)
                {
                    if (battleDragon.current.isDead)
                    {
                        if (battleDragon.current.effectCollectionC12_1 || battleDragon.current.effectCollectionC12_2)
                            return 2f;
                    }
                }
                return 1;
            case typeId.C14:
                return 1.4f;

            default:
                return 1;
        }
    }
	
	/// <summary>
	/// Reads the number between the leading letter and the trailing underscore and digit, then
	/// makes it zero-based; for example, "C12_3" yields "12" and returns 11. TryParse leaves 0 when
	/// parsing fails, so a name such as none returns -1.
	/// </summary>
	private static int indexCollection(string nameIdArtefact)
	{
		int index = 0;
		int.TryParse(nameIdArtefact.Substring(1, nameIdArtefact.Length - 3), out index);
		return index - 1; 
	}
	/// <summary>
	/// Takes the last character as the artefact's place within its collection; for example, "C12_3"
	/// returns 2.
	/// </summary>
	private static int indexArtefact(string nameIdArtefact)
	{
		int index = 0;
		int.TryParse(nameIdArtefact.Substring(nameIdArtefact.Length - 1, 1), out index);
		return index - 1; 
	}
	/// <summary>
	/// Relies on use, set by StartInit, to fetch the title from the cell of the artefact's
	/// collection.
	/// </summary>
	public  static string titleArtefact(typeArtefactId id)
	{
		string name = id.ToString();
		
		return use.cells[indexCollection(name)].titleArtefact(indexArtefact(name));
		
	}
	/// <summary>
	/// Writes all 56 ownership flags as 1 or 0, separated by commas, with no trailing comma.
	/// </summary>
	public static string Save
	{
		get
		{
			string save = string.Empty;
			
			for(int i = 0; i < 56; i++)
			{
				save += stateArtefacts[i] ? 1 : 0;
				if(i < 55)
					save += ",";
			}
			return save;
		}
	}
	/// <summary>
	/// Accepts exactly 56 values, and any positive value means owned; null or any other length
	/// leaves the current state untouched. Completion is rebuilt in the same pass. i counts through
	/// each group of four, and collection stays true only while every flag seen in that group is
	/// owned; for example, 1,1,0,1 marks the collection incomplete.
	/// </summary>
	public static int[] ApplySave
	{
		set
		{
			if(value != null)
			{
				if(value.Length == 56)
				{
					int i, iCollect;
					i = iCollect = 0;
					bool collection = true;
	
					for(int k = 0; k < 56; k++)
					{
						stateArtefacts[k] = value[k] > 0;
						i++;
						if(collection)
							collection = stateArtefacts[k];
						// After the fourth flag of a group, the result is stored and the counters
						// reset for the next collection.
						if(i == 4)
						{
							stateCollections[iCollect] = collection;
							iCollect++;
							collection = true;
							i = 0;
							
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Grants one artefact and returns the collection it belongs to; an artefact that is already
	/// owned returns none and changes nothing. The collection is returned whether or not this grant
	/// completed it, so callers check isGetCollection for completion. Each new grant saves through
	/// Player.Save(3).
	/// </summary>
	public static typeId GetArtefact(typeArtefactId id)
	{
		int i = (int)id;
		
		if(stateArtefacts[i])
		{
			return typeId.none;
		}
		stateArtefacts[i] = true;
		string name = id.ToString();
		int Icollection = indexCollection(name);
		
		if(Icollection > -1)
		{
			int start = Icollection * 4;
			// Completion is recomputed from this collection's four flags; for example, C5_3 gives
			// collection 4, which checks flags 16 to 19.
			bool isPerfect = stateArtefacts[start] && stateArtefacts[start + 1] && stateArtefacts[start + 2] && stateArtefacts[start + 3];
			stateCollections[Icollection] = isPerfect;
			
			if(isPerfect)	
			{
                // The extra infoBattle.GetArtefact call happens only when skill 31 gives more than
                // a neutral 1.
                if (mSkills.kefAdd(31) > 1)
                    infoBattle.GetArtefact(Vector3.zero, true);
				mAwards.UpdateCounter(new string[]{"КОЛЛЕКЦИОНЕР"});
				BrameroSpeak.ShowMessage("Вы получили коллекцию: "+(typeId)Icollection);
				sWin.PlayEffect(3,0);
				sWin.PlayEffect(0,0);
				SoundManager.PlayOneShot("GUISounds", "GetCollection");
			}
			
			else
				SoundManager.PlayOneShot("GUISounds", "GetArtefact");
			Player.Save(3);
			return (typeId)Icollection;
		}

		SoundManager.PlayOneShot("GUISounds", "GetArtefact");
		
		Player.Save(3);

		return typeId.none;
	}
	/// <summary>
	/// Offers three unowned artefacts and pads with none when fewer than three remain. With more
	/// than three, the unowned list is split into thirds and one artefact is drawn from each, so
	/// the three never repeat. With 10 left, step is 3 and the draws come from indices 0-2, 3-5 and
	/// 6-9, with the last range taking the remainder.
	/// </summary>
	public static typeArtefactId[] GetListRandomArtefacts
	{
		get
		{
			ArrayList list = new ArrayList();
			for(int i = 0; i< 56; i++)
				if(!stateArtefacts[i])
					list.Add(i);
			
			typeArtefactId[] ids = new typeArtefactId[]{typeArtefactId.none, typeArtefactId.none, typeArtefactId.none};
			int count = list.Count;
			
			if(count == 0)
				return ids;
			
			if(count <= 3)
			{
				for(int i = 0; i < count; i++)
					ids[i] = (typeArtefactId)(int)list[i];
				return ids;
			}
			
			int step = Mathf.FloorToInt(count / 3);
			int r0 = Random.Range(0, step);
			int r1 = Random.Range(step, 2 * step);
			int r2 = Random.Range(2 * step, count);
			
			ids[0] = (typeArtefactId)(int)list[r0];
			ids[1] = (typeArtefactId)(int)list[r1];
			ids[2] = (typeArtefactId)(int)list[r2];
			
			return ids;
		}
	}
	
	/// <summary>
	/// Draws one unowned artefact other than the first two ids passed, so callers must pass at
	/// least two; passing none in a position excludes nothing there. Returns none when no candidate
	/// is left.
	/// </summary>
	public static typeArtefactId GetArtefactFilter(params typeArtefactId[] excludeId)
	{
		ArrayList list = new ArrayList();
		for(int i = 0; i< 56; i++)
			if(!stateArtefacts[i] && i != (int)excludeId[0] && i != (int)excludeId[1])
				list.Add(i);
		
		int count = list.Count;
		if(count == 0)
			return typeArtefactId.none;
		
		int r0 = Random.Range(0, count);
		
		return (typeArtefactId)(int)list[r0];
	}
	/// <summary>
	/// Draws uniformly from all unowned artefacts, or returns none once all 56 are owned.
	/// </summary>
	public static typeArtefactId GetRandomArtefact
	{
		get
		{
			ArrayList list = new ArrayList();
			for(int i = 0; i< 56; i++)
				if(!stateArtefacts[i])
					list.Add(i);
			
			int count = list.Count;
			if(count == 0)
				return typeArtefactId.none;
			
			int r0 = Random.Range(0, count);
			
			return (typeArtefactId)(int)list[r0];
		}
	}
	
	/// <summary>
	/// Rebuilds the window. It puts the pages back at their start positions, refreshes every cell
	/// from the ownership state, recomputes the slider's step count and lays the pages out again
	/// for the current slider value. Setting openTime first makes OnSliderChange ignore slider
	/// events for the next quarter second.
	/// </summary>
	private void _updateCells()
	{
		openTime = Time.realtimeSinceStartup + 0.25f;
		indexPos = new int[]{0, 1,2,3};
		
		for(int i = 0; i < 4; i++)
			ListPage[i].localPosition = startPosListPage[i];
		
		int index = 0;
		bool[] activeToN = new bool[]{true, true, true, true};
		
		for(int i = 0;i < countCells; i++)
		{
			// A complete collection shows all four artefacts; otherwise each cell gets its own
			// four flags, with index advancing four per cell.
			cells[i].Active(stateCollections[i], stateCollections[i] ? activeToN : new bool[]{stateArtefacts[index], stateArtefacts[index + 1], stateArtefacts[index + 2], stateArtefacts[index + 3]});
			index +=4;
		}
		// One step per possible top page; for example, 4 pages with 3 visible gives 2 steps.
		slider.numberOfSteps = maxCountShowCells - showCountCells + 1;
		
		pageUpdatePosition();
		
		if(!isLocalize)
		{
			isLocalize = true;
			localizeLabels[0].text = LangXML.Label(135, "Закрыть окно коллекций");
		}
		change = false;
	}
	/// <summary>
	/// Requires StartInit to have set use.
	/// </summary>
	public static void updateCells()
	{
		use._updateCells();
	}
	
	public float pageYGet(int index)
	{
		return ListPage[index].localPosition.y;
	}
	public void pageYSet(int index, float value)
	{
		Vector3 p = ListPage[index].localPosition;
		p.y = value;
		ListPage[index].localPosition = p;
	}
	/// <summary>
	/// Registers this instance for the static calls and records the page layout that _updateCells
	/// restores and updatePosCell offsets from. At least two pages are needed to measure offsetY.
	/// </summary>
	public void StartInit()
	{
		use = this;
		countCells = cells.Length; 
		
		YfirstCell = pageYGet(0);
		offsetY = pageYGet(1) - YfirstCell;
		
		startPosListPage = new Vector3[ListPage.Length];
		for(int i = 0; i < ListPage.Length; i++)
			startPosListPage[i] = ListPage[i].localPosition;
		
		openTime = Time.realtimeSinceStartup + 0.25f;
		
		// If this reset raises OnSliderChange, the event arrives within the quarter-second window
		// just set and is ignored.
		slider.sliderValue = 0;
				
	}
	
	/// <summary>
	/// Moves page value to its slot. Its Y is YfirstCell plus slot times offsetY, and a page
	/// outside slots 0 to showCountCells-1 is pushed 1000 units further away: upward for negative
	/// slots and downward for slots past the view. For example, slot -1 gives YfirstCell - offsetY
	/// + 1000. The page's cells are told whether they are in view; page 3 holds only cells 12 and
	/// 13.
	/// </summary>
	private int updatePosCell{
		set{
			int position = indexPos[value];
			int step = position < 0 ? -1 : 1;
			
			bool active = position > -1 && position < showCountCells;
			
			float addY = active ? 0 : -(float)step * 1000;
			
			switch(value)
			{
				case 0:
				cells[0].Localize(active);
				cells[1].Localize(active);
				cells[2].Localize(active);
				cells[3].Localize(active);
				break;
				case 1:
				cells[4].Localize(active);
				cells[5].Localize(active);
				cells[6].Localize(active);
				cells[7].Localize(active);
				break;
				case 2:
				cells[8].Localize(active);
				cells[9].Localize(active);
				cells[10].Localize(active);
				cells[11].Localize(active);
				break;
				case 3:
				cells[12].Localize(active);
				cells[13].Localize(active);
				break;
			}
			pageYSet(value, YfirstCell + (float)position * offsetY + addY);
		}
	}
	
	
	/// <summary>
	/// Converts the slider fraction into the number of pages scrolled past and shifts every page by
	/// that amount. For example, with 4 pages, 3 visible and the slider at 1, posValue is 1 and
	/// indexPos becomes -1,0,1,2, which hides page 0.
	/// </summary>
	private void pageUpdatePosition()
	{
		int maxValue = maxCountShowCells - showCountCells;
		int posValue = Mathf.FloorToInt(slider.sliderValue * maxValue);
		for(int i = 0; i < maxCountShowCells; i++)
		{
			indexPos[i] = i - posValue;
			updatePosCell = i;
		}
	}
	private bool change = false;
	/// <summary>
	/// The change flag blocks a nested call while repositioning is under way, and openTime drops
	/// events that arrive right after the window opens or refreshes.
	/// </summary>
	private void OnSliderChange()
	{
		if(!change && Time.realtimeSinceStartup > openTime)
		{
			change = true;
			pageUpdatePosition();
			change = false;
		}
	}
	/// <summary>
	/// Moves the slider up one step, which is 1/(steps-1) of its range; for example, half the range
	/// with three steps.
	/// </summary>
	private void UpOnClick()
	{
		float speed = 1f/(slider.numberOfSteps - 1);
		if(slider.sliderValue > 0)
			slider.sliderValue-=speed;
	}
	/// <summary>
	/// Mirror of UpOnClick, moving the slider one step down.
	/// </summary>
	private void DownOnClick()
	{
		float speed = 1f/(slider.numberOfSteps - 1);
		if(slider.sliderValue < 1)
			slider.sliderValue+=speed;
	}
	private float scrollValue;
	private float timeLastScroll = 0;
	/// <summary>
	/// Turns mouse-wheel movement into single-step scrolls, with the wheel forward scrolling up.
	/// timeLastScroll is stored 0.15 s ahead and must then be exceeded by a further 0.15 s, so
	/// accepted steps are at least 0.3 s apart; for example, a step at 1.0 s allows the next one
	/// only after 1.3 s.
	/// </summary>
	void Update()
	{
		scrollValue = Input.GetAxis("Mouse ScrollWheel");
		if(Mathf.Abs(scrollValue) > 0)
		{
			if(Time.time - timeLastScroll > 0.15f)
			{
				timeLastScroll = Time.time + 0.15f;
				if(scrollValue > 0)
					UpOnClick();
				else
					DownOnClick();
			}
		}
	}
	
}
