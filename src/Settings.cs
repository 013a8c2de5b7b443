/*
 * Builds the paged grids of GUI cells for the shop, skills, awards, collections, teleport, kitchen
 * and vehicle windows from XML settings, and holds a small damage value type. Each Update method
 * loads its settings and removes the Page children left by an earlier build. It then lays out one
 * clone of its cell prefab per entry, row by row and page by page, and stores the new cells in the
 * matching window component's array. The window components and cell prefabs are serialized fields,
 * and InitEditor can fill the storage and shop ones from the scene and from Resources.
 */
using UnityEngine;
using System;

public class Settings : MonoBehaviour
{
	/// <summary>
	/// Each window has a pair of fields: the cell prefab that is cloned once per entry, and the
	/// window component whose transform parents the pages and whose cell array receives the clones.
	/// </summary>
	[SerializeField]
	private mCellStorage cloneCellStorage;
	[SerializeField]
	private mStorage mControlStorage;

	[SerializeField]
	private mCellVehicle cloneCellVehicle;
	[SerializeField]
	private mVehicle mControlVehicle;

	[SerializeField]
	private mCellTeleport cloneCellTeleport;
	[SerializeField]
	private mTeleport mControlTeleport;

	[SerializeField]
	private mCellCollection cloneCellCollection;
	[SerializeField]
	private mCollections mControlCollection;

	[SerializeField]
	private mCellAward cloneCellAward;
	[SerializeField]
	private mAwards mControlAwards;

	[SerializeField]
	private mCellSkill cloneCellSkill;
	[SerializeField]
	private mSkills mControlSkills;

	[SerializeField]
	private mCellKitchen cloneCellKitchen;
	[SerializeField]
	private mKitchen mControlKitchen;

	[SerializeField]
	private mShop mControlShop;
	[SerializeField]
	private mCellShop cloneCellShop;

	/// <summary>
	/// Each read creates a new GameObject named Empty in the open scene and returns its transform,
	/// so a caller reads it once per page and keeps the result; every extra read leaves another
	/// object behind.
	/// </summary>
	private Transform emptyTransform
	{
		get{ return new GameObject("Empty").transform; }
	}

	/// <summary>
	/// Called right after a page is parented: assigning Transform.parent keeps the world placement,
	/// so local position, scale and rotation are reset here to put the page on its parent's origin,
	/// and the name is set to the PageN form that ChildClear later searches for.
	/// </summary>
	private void ResetTransform (ref Transform buf, string setName)
	{
		buf.localPosition = Vector3.zero;
		buf.localScale = Vector3.one;
		buf.localEulerAngles = Vector3.zero;
		buf.name = setName;
	}

	/// <summary>
	/// Gives the int value of the second-to-last GameResources member in the order Enum.GetValues
	/// returns them (sorted by underlying value); for values 0 to 5 it gives 4. It returns 0 when
	/// mControlStorage is unassigned or the enum has fewer than two values.
	/// </summary>
	private int lastEnum
	{
		get
		{
			if(mControlStorage != null)
			{
				var all = Enum.GetValues(typeof(GameResources)) as GameResources[];
				if(all != null && all.Length > 1)
				{
					return (int)all[all.Length - 2];
				}
			}
			return 0;
		}
	}

	public void UpdateDataStorage()
	{
	}
    
	/// <summary>
	/// Runs from the component's context menu in the Inspector and asks mXMLInfoSettings to write
	/// the shop XML.
	/// </summary>
	[ContextMenu("Создать XML для магазиана")]
	void InitSter()
	{
		mXMLInfoSettings.TesShopXML ();
	}

	#region shop

	/// <summary>
	/// Turns a resource name into its GameResources value. A null or empty name, or one that does
	/// not exactly match a member name (the string form of Enum.IsDefined is case-sensitive),
	/// yields GameResources.None, which the kitchen and vehicle builds treat as a skip.
	/// </summary>
	private GameResources isParse (string nameResources)
	{
		GameResources res = GameResources.None;
		if (!string.IsNullOrEmpty (nameResources) && Enum.IsDefined (typeof(GameResources), nameResources)) {
			res = (GameResources)Enum.Parse (typeof(GameResources), nameResources);
		} 
		return res;
	}

	/// <summary>
	/// Rebuilds the shop grid. The settings give the first cell position (X, Y), the cell size and
	/// the gaps between cells. cw counts cells in the current row and ch counts row wraps on the
	/// current page.
	/// </summary>
	public void UpdateShop()
	{
		var InfoSettings = mXMLInfoSettings.LoadInfoSetting<mXMLInfoSettings.InfoWindowGUIShop>("ShopSettings.xml");
		// A missing file or a file without cells returns before ChildClear, so the previous cells
		// and pages stay as they were.
		if(InfoSettings == null || InfoSettings.cells == null)
		{
			Debug.LogWarning("Нет описанных яечеек в файле ресуорсов");
			return;
		}

		int count = InfoSettings.cells.Length;
		// One slot per settings entry, filled by index i in the loop below.
		mControlShop.cells = new mCellShop[InfoSettings.cells.Length];

		// Pages from Page1 up to the current child count are removed, so no page from an earlier,
		// longer build stays in the scene.
		ChildClear("Page", mControlShop.transform);
		var width = InfoSettings.infoWindow.mainCell.WindowWidth;
		var height = InfoSettings.infoWindow.mainCell.WindowHeight;

		// Column step is gap plus width: with X 10, offsetX 5 and WindowWidth 100, the columns
		// fall at x = 10, 115 and 220.
		var wOffCell = InfoSettings.infoWindow.mainPosCell.offsetX + width;
		var xCell = InfoSettings.infoWindow.mainPosCell.X;
		var hOffCell = InfoSettings.infoWindow.mainPosCell.offsetY + height;
		var yCell = InfoSettings.infoWindow.mainPosCell.Y;
		// z stays 1 for every cell; only x and y change during layout.
		Vector3 newPos = new Vector3 (xCell, yCell, 1);

		var maxWidth = InfoSettings.infoWindow.MaxCellWidth;
		int cw = 0;
		var maxHeidth = InfoSettings.infoWindow.MaxCellHeigth;
		int ch = 0;
		int indPage = 1;

		Transform parentPage = emptyTransform;
		parentPage.parent = mControlShop.transform;
		ResetTransform(ref parentPage, "Page"+indPage);

		for(int i = 0; i < count; i ++)
		{
			// Worked example with MaxCellWidth 3 and MaxCellHeigth 2: cells 1 to 3 fill row 0,
			// cell 4 pushes cw to 4 and wraps to row 1 (ch 1), cell 7 starts row 2 (ch 2), and
			// cell 10 makes ch 3, which is above 2, so it opens Page2. A page therefore holds
			// MaxCellWidth times (MaxCellHeigth + 1) cells, here 9.
			++cw;
			if(cw > maxWidth)
			{
				cw = 1;
				// x goes back to X and y drops one row step; with Y 0, offsetY 10 and WindowHeight
				// 90, the second row sits at y = -100.
				newPos.x = xCell;
				newPos.y -= hOffCell;
				ch ++;
				if(ch > maxHeidth)
				{
					// ch goes back to 0, its starting value, so every later page gets the same
					// number of rows as the first.
					ch = 0;
					newPos.y = yCell;
					newPos.x = xCell;
					++indPage;

					// The new page is zeroed by ResetTransform and then moved 1500 units right per
					// page after the first, so Page3 sits at x = 3000; the cells that follow are
					// parented to it.
					parentPage = emptyTransform;
					parentPage.parent = mControlShop.transform;
					ResetTransform(ref parentPage, "Page"+indPage);

					// сдвиг страницы

					parentPage.localPosition += new Vector3(1500* (indPage - 1) , 0, 0);
				}
			}
			
			mCellShop tmp_CellStorage = Instantiate(cloneCellShop) as mCellShop;
			var parent = tmp_CellStorage.transform;
			// The cell is parented to the current page, so newPos is relative to that page rather
			// than to the window.
			parent.parent = parentPage;
			parent.localPosition = newPos;
			parent.localScale = Vector3.one;
			newPos.x += wOffCell;

			// The cell receives its settings entry and index i, the same index as its slot in
			// mControlShop.cells.
			tmp_CellStorage.UpdateInfodata(InfoSettings.cells[i], i);

			mControlShop.cells[i] = tmp_CellStorage;
		}
	}
	#endregion

	#region Skills

	/// <summary>
	/// Same layout as UpdateShop, driven by SkillsSettings.xml through the typed InfoWindowGUISkill
	/// loader; clones keep unit scale and get the entry before the index.
	/// </summary>
	public void UpdateSkills()
	{
		var InfoSettings = mXMLInfoSettings.LoadInfoSetting<mXMLInfoSettings.InfoWindowGUISkill>("SkillsSettings.xml");
		if(InfoSettings == null || InfoSettings.cells == null)
		{
			Debug.LogWarning("Нет описанных яечеек в файле ресуорсов");
			return;
		}
		int count = InfoSettings.cells.Length;
		mControlSkills.cells = new mCellSkill[count];

		// ChildClear must run before this build's Page1 is created, because the new Page1 would
		// otherwise match its search and be destroyed.
		ChildClear("Page", mControlSkills.transform);
		var width = InfoSettings.infoWindow.mainCell.WindowWidth;
		var height = InfoSettings.infoWindow.mainCell.WindowHeight;

		var wOffCell = InfoSettings.infoWindow.mainPosCell.offsetX + width;
		var xCell = InfoSettings.infoWindow.mainPosCell.X;
		var hOffCell = InfoSettings.infoWindow.mainPosCell.offsetY + height;
		var yCell = InfoSettings.infoWindow.mainPosCell.Y;
		Vector3 newPos = new Vector3 (xCell, yCell, 1);

		var maxWidth = InfoSettings.infoWindow.MaxCellWidth;
		int cw = 0;
		var maxHeidth = InfoSettings.infoWindow.MaxCellHeigth;
		int ch = 0;
		int indPage = 1;

		Transform parentPage = emptyTransform;
		parentPage.parent = mControlSkills.transform;
		ResetTransform(ref parentPage, "Page"+indPage);

		for(int i = 0; i < count; i ++)
		{
			// описание структуры
			// верстка по страницам и абзацам

			++cw;
			if(cw > maxWidth)
			{
				cw = 1;
				newPos.x = xCell;
				newPos.y -= hOffCell;
				ch ++;
				if(ch > maxHeidth)
				{
					ch = 0;
					newPos.y = yCell;
					newPos.x = xCell;
					++indPage;

					parentPage = emptyTransform;
					parentPage.parent = mControlSkills.transform;
					ResetTransform(ref parentPage, "Page"+indPage);

					// сдвиг страницы

					parentPage.localPosition += new Vector3(1500* (indPage - 1) , 0, 0);
				}
			}

			// описание ячейки

			mCellSkill tmp_CellStorage = Instantiate(cloneCellSkill) as mCellSkill;
			var parent = tmp_CellStorage.transform;
			parent.parent = parentPage;
			parent.localPosition = newPos;
			parent.localScale = Vector3.one;
			newPos.x += wOffCell;

			tmp_CellStorage.UpdateInfoData(InfoSettings.cells[i], i);

			mControlSkills.cells[i] = tmp_CellStorage;
		}
	}

	#endregion 

	#region Awards

	/// <summary>
	/// Same page and row layout as UpdateShop, loaded through the untyped Load; it differs in
	/// giving every clone the prefab's own local scale and in passing the index before the entry.
	/// </summary>
	public void UpdateAwards()
	{
		var InfoSettings = mXMLInfoSettings.Load("AwardsSettings.xml");
		if (InfoSettings == null || InfoSettings.cells == null) {
			Debug.LogWarning ("Нет описанных яечеек в файле ресуорсов");
			return;
		}

		int count = InfoSettings.cells.Length;
		mControlAwards.cells = new mCellAward[count];
		ChildClear("Page", mControlAwards.transform);

		var width = InfoSettings.infoWindow.mainCell.WindowWidth;
		var height = InfoSettings.infoWindow.mainCell.WindowHeight;

		var wOffCell = InfoSettings.infoWindow.mainPosCell.offsetX + width;
		var xCell = InfoSettings.infoWindow.mainPosCell.X;
		var hOffCell = InfoSettings.infoWindow.mainPosCell.offsetY + height;
		var yCell = InfoSettings.infoWindow.mainPosCell.Y;
		Vector3 newPos = new Vector3 (xCell, yCell, 1);

		var maxWidth = InfoSettings.infoWindow.MaxCellWidth;
		int cw = 0;
		var maxHeidth = InfoSettings.infoWindow.MaxCellHeigth;
		int ch = 0;

		var indPage = 1;
		Transform parentPage = emptyTransform;
		parentPage.parent = mControlAwards.transform;
		ResetTransform(ref parentPage, "Page"+indPage);

		// Read once before the loop and applied to each clone after parenting, so the cells keep
		// the prefab's local scale instead of unit scale.
		var scale = cloneCellAward.transform.localScale;

		for(int i = 0; i < count; i ++)
		{
			// описание структуры
			// верстка по страницам и абзацам

			++cw;
			if(cw > maxWidth)
			{
				cw = 1;
				newPos.x = xCell;
				newPos.y -= hOffCell;
				++ch;
				if(ch > maxHeidth)
				{
					ch = 0;
					newPos.y = yCell;
					newPos.x = xCell;
					++indPage;

					parentPage = emptyTransform;
					parentPage.parent = mControlAwards.transform;
					ResetTransform(ref parentPage, "Page"+indPage);

					// сдвиг страницы

					parentPage.localPosition += new Vector3(1500* (indPage - 1) , 0, 0);
				}
			}

			// описание ячейки

			mCellAward tmp_CellStorage = Instantiate(cloneCellAward) as mCellAward;
			var parent = tmp_CellStorage.transform;
			parent.parent = parentPage;
			parent.localPosition = newPos;
			parent.localScale = scale;
			newPos.x += wOffCell;

			tmp_CellStorage.UpdateInfoData(i, InfoSettings.cells[i]);

			mControlAwards.cells[i] = tmp_CellStorage;
		}
	}
	#endregion

	#region Collection

	/// <summary>
	/// Same layout as UpdateShop, except that extra pages stack downward instead of sideways and
	/// the page transforms are handed to mControlCollection.ListPage.
	/// </summary>
	public void UpdateCollections()
	{
		var InfoSettings = mXMLInfoSettings.Load("CollectionSettings.xml");
		if (InfoSettings == null || InfoSettings.cells == null) {
			Debug.LogWarning ("Нет описанных яечеек в файле ресуорсов");
			return;
		}

		int count = InfoSettings.cells.Length;
		mControlCollection.cells = new mCellCollection[count];
		ChildClear("Page", mControlCollection.transform);

		var width = InfoSettings.infoWindow.mainCell.WindowWidth;
		var height = InfoSettings.infoWindow.mainCell.WindowHeight;

		var wOffCell = InfoSettings.infoWindow.mainPosCell.offsetX + width;
		var xCell = InfoSettings.infoWindow.mainPosCell.X;
		var hOffCell = InfoSettings.infoWindow.mainPosCell.offsetY + height;
		var yCell = InfoSettings.infoWindow.mainPosCell.Y;
		Vector3 newPos = new Vector3 (xCell, yCell, 1);

		var maxWidth = InfoSettings.infoWindow.MaxCellWidth;
		int cw = 0;
		var maxHeidth = InfoSettings.infoWindow.MaxCellHeigth;
		int ch = 0;

		var indPage = 1;
		Transform parentPage = emptyTransform;
		parentPage.parent = mControlCollection.transform;
		ResetTransform(ref parentPage, "Page"+indPage);

		var scale = cloneCellCollection.transform.localScale;
		// Collects every page in creation order, starting with Page1, so ListPage[k] ends up as
		// Page(k+1).
		var listParPages = new System.Collections.Generic.List<Transform>();
		listParPages.Add(parentPage);

		for(int i = 0; i < count; i ++)
		{
			// описание структуры
			// верстка по страницам и абзацам

			++cw;
			if(cw > maxWidth)
			{
				cw = 1;
				newPos.x = xCell;
				newPos.y -= hOffCell;
				++ch;
				if(ch > maxHeidth)
				{
					ch = 0;
					newPos.y = yCell;
					newPos.x = xCell;
					++indPage;

					parentPage = emptyTransform;
					parentPage.parent = mControlCollection.transform;
					ResetTransform(ref parentPage, "Page"+indPage);

					// Each page after the first moves 1000 units down, so Page3 sits at y = -2000.
					parentPage.localPosition += new Vector3(0 , -1000 * (indPage - 1), 0); // сдвиг страницы
					listParPages.Add(parentPage);
				}
			}

			// описание ячейки

			mCellCollection tmp_CellStorage = Instantiate(cloneCellCollection) as mCellCollection;
			var parent = tmp_CellStorage.transform;
			parent.parent = parentPage;
			parent.localPosition = newPos;
			parent.localScale = scale;
			newPos.x += wOffCell;

			// The third argument starts at 570 and grows by 6 per entry: entry 2 gets 582.
			tmp_CellStorage.UpdateInfoData(i, InfoSettings.cells[i], 570 + i * 6);
			mControlCollection.cells[i] = tmp_CellStorage;
		}
		// Replaced after the loop, so ListPage holds only the pages of this build.
		mControlCollection.ListPage = null;
		mControlCollection.ListPage = listParPages.ToArray();
	}
	#endregion

	#region Teleport

	/// <summary>
	/// Same layout as UpdateShop for TeleportSettings.xml, with unit-scale clones and the index
	/// passed before the entry.
	/// </summary>
	public void UpdateTeleport()
	{
		var InfoSettings = mXMLInfoSettings.Load("TeleportSettings.xml");
		if(InfoSettings == null || InfoSettings.cells == null)
		{
			Debug.LogWarning("Нет описанных яечеек в файле ресуорсов");
			return;
		}

		int count = InfoSettings.cells.Length;
		mControlTeleport.cells = new mCellTeleport[count];

		ChildClear("Page", mControlTeleport.transform);
		var width = InfoSettings.infoWindow.mainCell.WindowWidth; 
		var height = InfoSettings.infoWindow.mainCell.WindowHeight; 
		
		var wOffCell = InfoSettings.infoWindow.mainPosCell.offsetX + width;
		var xCell = InfoSettings.infoWindow.mainPosCell.X;
		var hOffCell = InfoSettings.infoWindow.mainPosCell.offsetY + height; 
		var yCell = InfoSettings.infoWindow.mainPosCell.Y; 
		Vector3 newPos = new Vector3 (xCell, yCell, 1);
		
		var maxWidth = InfoSettings.infoWindow.MaxCellWidth;  
		int cw = 0;
		var maxHeidth = InfoSettings.infoWindow.MaxCellHeigth;
		int ch = 0;
		int indPage = 1;
		
		Transform parentPage = emptyTransform;
		parentPage.parent = mControlTeleport.transform;
		ResetTransform(ref parentPage, "Page"+indPage);
		
		for(int i = 0; i < count; i ++)
		{
			// описание структуры
			// верстка по страницам и абзацам
			
			++cw;
			if(cw > maxWidth)
			{
				cw = 1;
				newPos.x = xCell;
				newPos.y -= hOffCell;
				ch ++;
				if(ch > maxHeidth)
				{
					ch = 0;
					newPos.y = yCell;
					newPos.x = xCell;
					++indPage;
					
					parentPage = emptyTransform;
					parentPage.parent = mControlTeleport.transform;
					ResetTransform(ref parentPage, "Page"+indPage);

					// сдвиг страницы

					parentPage.localPosition += new Vector3(1500* (indPage - 1) , 0, 0);
				}
			}
			
			// описание ячейки
			
			mCellTeleport tmp_CellStorage = Instantiate(cloneCellTeleport) as mCellTeleport;
			var parent = tmp_CellStorage.transform;
			parent.parent = parentPage;
			parent.localPosition = newPos;
			parent.localScale = Vector3.one;
			newPos.x += wOffCell;
			
			tmp_CellStorage.UpdateInfoData(i, InfoSettings.cells[i]);
			
			mControlTeleport.cells[i] = tmp_CellStorage;
		}
	}
	#endregion

	#region kitchen

	/// <summary>
	/// Builds the kitchen grid, but first resolves each settings entry through the resources XML to
	/// a GameResources value. Only resolved entries take a grid position, so skipped entries leave
	/// no gap in the layout.
	/// </summary>
	public void UpdateKitchen()
	{
		var InfoResources = mXMLResources.Load();
		var InfoSettings = mXMLInfoSettings.Load("KitchenSettings.xml");
		// Both the resources data and the window settings are required; if either is missing,
		// nothing in the scene changes.
		if(InfoSettings == null || InfoResources == null || InfoSettings.cells == null)
		{
			Debug.LogWarning("Нет описанных яечеек в файле ресуорсов");
			return;
		}
		
		int count = InfoSettings.cells.Length;
		mControlKitchen.kitchenCells = new mCellKitchen[count];
		
		ChildClear("Page", mControlKitchen.transform);
		var width = InfoSettings.infoWindow.mainCell.WindowWidth; 
		var height = InfoSettings.infoWindow.mainCell.WindowHeight; 
		
		var wOffCell = InfoSettings.infoWindow.mainPosCell.offsetX + width;
		var xCell = InfoSettings.infoWindow.mainPosCell.X;
		var hOffCell = InfoSettings.infoWindow.mainPosCell.offsetY + height; 
		var yCell = InfoSettings.infoWindow.mainPosCell.Y; 
		Vector3 newPos = new Vector3 (xCell, yCell, 1);
		
		var maxWidth = InfoSettings.infoWindow.MaxCellWidth;  
		int cw = 0;
		var maxHeidth = InfoSettings.infoWindow.MaxCellHeigth;
		int ch = 0;
		int indPage = 1;
		
		Transform parentPage = emptyTransform;
		parentPage.parent = mControlKitchen.transform;
		ResetTransform(ref parentPage, "Page"+indPage);
		
		for(int i = 0; i < count; i ++)
		{
			// A null lookup result and a name that isParse cannot map both end with res as None,
			// which sends the entry to the warning branch below.
			var resInf = InfoResources.InfoCellResource(InfoSettings.cells[i]);
			GameResources res = GameResources.None;
			if(resInf != null){
				res = isParse(resInf.nameRes);
			}else{
				Debug.LogWarning("Ошибка при обновлении окна GUI . Не удалось получить информацию по ресурсу : " + InfoSettings.cells[i]);
			}
			if(res != GameResources.None)
			{
				// описание структуры
				// верстка по страницам и абзацам
				
				++cw;
				if(cw > maxWidth)
				{
					cw = 1;
					newPos.x = xCell;
					newPos.y -= hOffCell;
					ch ++;
					if(ch > maxHeidth)
					{
						ch = 0;
						newPos.y = yCell;
						newPos.x = xCell;
						++indPage;
						
						parentPage = emptyTransform;
						parentPage.parent = mControlKitchen.transform;
						ResetTransform(ref parentPage, "Page"+indPage);

						// сдвиг страницы

						parentPage.localPosition += new Vector3(1500* (indPage - 1) , 0, 0);
					}
				}
				
				// описание ячейки
				
				mCellKitchen tmp_CellStorage = Instantiate(cloneCellKitchen) as mCellKitchen;
				var parent = tmp_CellStorage.transform;
				parent.parent = parentPage;
				parent.localPosition = newPos;
				parent.localScale = Vector3.one;
				newPos.x += wOffCell;
				
				tmp_CellStorage.UpdateInfoData(res, resInf, i);
				
				// Stored at i, not at the count of placed cells, so a skipped entry leaves its
				// slot null. Example: if entry 1 of 3 is skipped, slots 0 and 2 hold cells and the
				// second cell sits in the second column.
				mControlKitchen.kitchenCells[i] = tmp_CellStorage;
			} 
			else
			{
				Debug.LogWarning("При обновлении структуры не получены данные для склада на ресурс: "+InfoSettings.cells[i] + " или нет типа в Enum");
			}
		}
	}
	#endregion

	#region Vehicle
	/// <summary>
	/// Same resolve-then-layout steps as UpdateKitchen, reading VehicleSettings.xml and filling
	/// vehicleCells, which likewise keeps null slots for skipped entries.
	/// </summary>
	public void UpdateVehicle()
	{
		var InfoResources = mXMLResources.Load();
		var InfoSettings = mXMLInfoSettings.Load("VehicleSettings.xml");
		if(InfoSettings == null || InfoResources == null || InfoSettings.cells == null)
		{
			Debug.LogWarning("Нет описанных яечеек в файле ресуорсов");
			return;
		}
		
		int count = InfoSettings.cells.Length;
		mControlVehicle.vehicleCells = new mCellVehicle[count];

		ChildClear("Page", mControlVehicle.transform);
		var width = InfoSettings.infoWindow.mainCell.WindowWidth; 
		var height = InfoSettings.infoWindow.mainCell.WindowHeight; 
		
		var wOffCell = InfoSettings.infoWindow.mainPosCell.offsetX + width;
		var xCell = InfoSettings.infoWindow.mainPosCell.X;
		var hOffCell = InfoSettings.infoWindow.mainPosCell.offsetY + height; 
		var yCell = InfoSettings.infoWindow.mainPosCell.Y; 
		Vector3 newPos = new Vector3 (xCell, yCell, 1);
		
		var maxWidth = InfoSettings.infoWindow.MaxCellWidth;  
		int cw = 0;
		var maxHeidth = InfoSettings.infoWindow.MaxCellHeigth;
		int ch = 0;
		int indPage = 1;

		Transform parentPage = emptyTransform;
		parentPage.parent = mControlVehicle.transform;
		ResetTransform(ref parentPage, "Page"+indPage);
		
		for(int i = 0; i < count; i ++)
		{
			var resInf = InfoResources.InfoCellResource(InfoSettings.cells[i]);
			GameResources res = GameResources.None;
			if(resInf != null){
				res = isParse(resInf.nameRes);

			}else{
				Debug.LogWarning("Ошибка при обновлении окна GUI . Не удалось получить информацию по ресурсу : " + InfoSettings.cells[i]);
			}
			if(res != GameResources.None)
			{
				// описание структуры
				// верстка по страницам и абзацам
				
				++cw;
				if(cw > maxWidth)
				{
					cw = 1;
					newPos.x = xCell;
					newPos.y -= hOffCell;
					++ch;
					if(ch > maxHeidth)
					{
						ch = 0;
						newPos.y = yCell;
						newPos.x = xCell;
						++indPage;

						parentPage = emptyTransform;
						parentPage.parent = mControlVehicle.transform;
						ResetTransform(ref parentPage, "Page"+indPage);

						// сдвиг страницы

						parentPage.localPosition += new Vector3(1500* (indPage - 1) , 0, 0);
					}
				}
				
				// описание ячейки
				
				mCellVehicle tmp_CellStorage = Instantiate(cloneCellVehicle) as mCellVehicle;
				var parent = tmp_CellStorage.transform;
				parent.parent = parentPage;
				parent.localPosition = newPos;
				parent.localScale = Vector3.one;
				newPos.x += wOffCell;
				
				tmp_CellStorage.UpdateInfoData(res, resInf, i);

				mControlVehicle.vehicleCells[i] = tmp_CellStorage;
			} 
			else
			{
				Debug.LogWarning("При обновлении структуры не получены данные для склада на ресурс: "+InfoSettings.cells[i] + " или нет типа в Enum");
			}
		}
	}

	#endregion

	/// <summary>
	/// Destroys children named nameChild1 up to nameChild plus the child count, a bound taken
	/// before any destruction; with 3 children it looks for Page1, Page2 and Page3. An absent name
	/// is passed over, and children with other names are left alone. DestroyImmediate removes them
	/// at once, which also works outside play mode.
	/// </summary>
	private void ChildClear(string nameChild, Transform par)
	{
		int maxCount = par.childCount + 1;
		for(int i = 1; i < maxCount; i ++)
		{
			var tr = par.Find(nameChild+i);
			if(tr)
			{
				DestroyImmediate(tr.gameObject);
			}
		}
	}
	#region Storage
	public void UpdateStorage()
	{
	}
	#endregion

	#region Component
	/// <summary>
	/// Returns the first T found on go or its descendants, inactive ones included, or null when go
	/// is null or no such component exists.
	/// </summary>
	private T FindComponent<T> (GameObject  go)  where T : Component
	{
		if(go == null){
			return null;
		}

		T[] all = go.GetComponentsInChildren<T> (true);

		if (all != null && all.Length > 0) {
			return all[0];
		}
		return null;
	}

	/// <summary>
	/// Fills only references that are still empty: the storage and shop windows from components
	/// under the scene object named GUI, and the storage and shop cell prefabs from Resources under
	/// CellsGUI. A failed lookup logs a warning and leaves the field empty, and the method returns
	/// true in every case.
	/// </summary>
	public bool InitEditor()
	{
		if(!mControlStorage){
			mControlStorage = FindComponent<mStorage>(GameObject.Find ("GUI"));
			if(!mControlStorage){
				Debug.LogWarning ("В сцене нет объекта со скриптом скрипта mStorage");
			}
		}

		if(!mControlShop){
			mControlShop = FindComponent<mShop>(GameObject.Find ("GUI"));
			if(!mControlShop){
				Debug.LogWarning ("В сцене нет объекта со скриптом скрипта mVehicle");
			}
		}

		if(!cloneCellStorage)
		{
			var buf = Resources.Load("CellsGUI/cloneCell", typeof(mCellStorage)) as mCellStorage;
			if(buf != null){
				cloneCellStorage = buf;
			}else{
				Debug.LogWarning("Не удалось найти объект со криптом mCellStorage по пути Resources/Storage/cloneCell");
			}
		}

		if(!cloneCellShop)
		{
			cloneCellShop = Resources.Load("CellsGUI/cellShop", typeof(mCellShop)) as mCellShop; 
			if(!cloneCellShop){
				Debug.LogWarning("Не удалось найти объект со криптом mCellShop по пути Resources/CellsGUI/cloneCellSHop");
			}
		}

		return true;
	}
	#endregion
}

public struct damageInfo{
	public float value;
	public bool critical;
	
	/// <summary>
	/// Keeps the damage as given; critical defaults to false.
	/// </summary>
	public damageInfo(float damage, bool  iscritical = false)
	{
		value = damage;
		critical = iscritical;
	}
	
	/// <summary>
	/// Rolls for a critical hit: a random number in [0, 1] below chanceCriticalDamage marks the hit
	/// critical and scales the damage by 1 + valueCriticalDamage. Example: damage 10 with
	/// valueCriticalDamage 0.5 becomes 15 on a critical hit, and a chance of 0 never gives one.
	/// </summary>
	public damageInfo(float damage, float chanceCriticalDamage, float valueCriticalDamage)
	{
		value = damage;
		critical = false;
		
		if(UnityEngine.Random.Range(0.0f, 1.0f) < chanceCriticalDamage)
		{
			critical = true;
			value *= 1.0f + valueCriticalDamage;
		}
	}
	
}
