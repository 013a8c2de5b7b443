/*
 * Runs a resource market screen: AdminResources is a single scene component, reachable through the
 * static myThis set in Awake, that owns the label, sprite and text arrays, and each ShopRes is one
 * tradeable resource bound to the UI entries of its slot in the static twelve-entry arShopRes.
 * Every frame Update checks each resource's three deadlines to step its price, reroll its trend
 * and restock its shelf. Buy(bool, int) freezes those timers and hands price and amount to
 * mSale.PanelInit. Buy(int) settles the trade and lifts the freeze. The ShopRes constructor reads
 * AdminResources.myThis, so resources can only be created after Awake has run.
 */
using UnityEngine;

public class AdminResources : MonoBehaviour {
	public UILabel LRes, LCost, LOperation, LOnStorage, LExit;
	public UILabel[] arLCount = new UILabel[12];
	public UILabel[] arLCurCost = new UILabel[12];
	public UILabel[] arLInStorage = new UILabel[12];
	public UILabel[] arLNamesResources = new UILabel[12];
	public UILabel[] arLNamesProgress = new UILabel[12];
	public UISprite[] arSprArrow = new UISprite[12];
	public string[] arStrProgress = new string[3];
	public UISlicedSprite[] arSpirSprites = new UISlicedSprite[24];
	Ray r;
	RaycastHit hit;
	public Camera guiCam;
	/// <summary>
	/// StartPause is -1 while the market runs and holds the pause start time while a trade panel is
	/// open.
	/// </summary>
	float TimePause, StartPause = -1;
	/// <summary>
	/// The resource being traded. It is set by Buy(bool, int) and cleared again by Buy(int).
	/// </summary>
	public static ShopRes _curRes;
	bool BuyOn, PauseOn;
	BrameroSpirit CurScrSpirit;
	public static void CreateResource(int _StartCost, ShopResources _CurResource, int _CountToBuy, int _cost, int _CountToStorage)
	{
		// While the first-init flag is false a new ShopRes is built, and it registers itself in
		// the first free slot. Otherwise only the stored amount is refreshed, and arShopRes is
		// indexed straight by the enum value, which requires the resources to have been created in
		// enum order.
		if (StaticMethods.initFirstShopCell == false) {
			new ShopRes(_StartCost, _CurResource, _CountToBuy, _cost, _CountToStorage);
		}
		else
			ShopRes.arShopRes[(int)_CurResource].setStorage(_CountToStorage);
	}
	void Awake()
	{
		myThis = this;
	}
	public static AdminResources myThis = null;
	void Update () {
		if (!PauseOn)
		{
			if (StartPause != -1)
			{
				TimePause = Time.time - StartPause;
			}
			// Slots fill from index 0 without gaps, so the first null entry ends the list of live
			// resources.
			for (int i = 0; i < ShopRes.arShopRes.Length; i++)
			{
				if (ShopRes.arShopRes[i] == null)
					break;
				ShopRes sRes = ShopRes.arShopRes[i];
				// The frame that ends a pause does no ticking and only shifts the deadlines. For
				// example, a pause from 100 s to 130 s adds 30 s to all three timers, so none of
				// them fires at once because of the time spent in the panel.
				if (StartPause == -1)
				{
					if (sRes.TimeNextChangeCost < Time.time) {
						sRes.SetTimeChangeCost ();
						sRes.ChangeCost ();
					}
					if (sRes.TimeChangeStatus < Time.time)
						sRes.ChangeStatus();
					if (sRes.TimeAddCount < Time.time)
					{
						// The restock amount can be 0 to 29 units, and AddShop caps the shelf at
						// 300.
						sRes.SetTimeAddCount();
						sRes.AddShop(UnityEngine.Random.Range(0, 30));
					}
				}
				else
				{
					sRes.TimeNextChangeCost += TimePause;
					sRes.TimeChangeStatus += TimePause;
					sRes.TimeAddCount += TimePause;
				}
			}
			// Resetting StartPause here means the deadline shift is applied only once per pause.
			if (StartPause != -1)
			{
				TimePause = 0;
				StartPause = -1;
			}
		}
	}
	void SetSpirit(ShopResources _eCurResource, bool _buy)
{
		int numSpr = (int)_eCurResource;
		if(!_buy)
			numSpr += 12; //12 в Sprites 12 зеленых 12 красных
		if(CurScrSpirit != null)
		  CurScrSpirit.DeleteMe();
		// Any previous effect is deleted first, so only one resource sprite is highlighted at a
		// time.
		CurScrSpirit = arSpirSprites[numSpr].gameObject.AddComponent<BrameroSpirit>();
		CurScrSpirit.Init(arSpirSprites[numSpr]);
	}
	void Buy(bool _buy, int _NumResources)
	{
		// Freezing the timers keeps the price shown in the panel from changing while the player
		// decides.
		PauseOn = true;
		StartPause = Time.time;
		BuyOn = _buy;
		// Picks the first slot whose resource matches the requested enum value.
		for (int i = 0; i < ShopRes.arShopRes.Length; i++)
		{
			if ((int)ShopRes.arShopRes[i].CurResource == _NumResources)
			{
				_curRes = ShopRes.arShopRes[i];
				break;
			}
		}
		string lastStr = string.Empty;
		int CountToBuy = 0;
		if(BuyOn)
		{
            lastStr = LangXML.Label(116);
			// The buy offer is what the player's money covers, and it never exceeds what is on the
			// shelf.
			CountToBuy = Mathf.CeilToInt(Player.Money / _curRes.Cost);
			if(CountToBuy > _curRes.CountToBuy)
				CountToBuy = _curRes.CountToBuy;
			SetSpirit(_curRes.CurResource, true);
		}
		else
		{
			// When selling, the offer is the player's whole stored amount.
			CountToBuy = _curRes.CountToStorage;
			lastStr = LangXML.Label(118);
			SetSpirit(_curRes.CurResource, false);
		}
		string ss = myThis.arLNamesResources[(int)_curRes.CurResource].text;
		// The last character of the resource's name label is removed before the name is passed to
		// the panel.
		mSale.PanelInit(_curRes.Cost, CountToBuy, ss.Remove(ss.Length - 1), lastStr);
	}
	public void Buy(int _NeedCount)
	{
		// A count of 0 cancels the trade, but the timers are still released and the highlight is
		// still removed below.
		if (_NeedCount != 0)
		{
			if (BuyOn)
			{
				// Buying takes the shelf amount down, which AddShop stops at 0, and adds to the
				// player's stock. The storage label is then refreshed from the player's real count
				// instead of being adjusted by the count. Selling does not change the shelf.
				Player.Money -= _curRes.Cost * _NeedCount;
				_curRes.AddShop(-_NeedCount);
				Player.AddResource(StaticMethods.GameResource(_curRes.CurResource), _NeedCount);
				_curRes.setStorage(Player.CountResource(StaticMethods.GameResource(_curRes.CurResource)));
			}
			else
			{
				Player.Money += _curRes.Cost * _NeedCount;
				Player.AddResource(StaticMethods.GameResource(_curRes.CurResource), -_NeedCount);
				_curRes.setStorage(Player.CountResource(StaticMethods.GameResource(_curRes.CurResource)));
			}
		}
		PauseOn = false;
		_curRes = null;
		if(CurScrSpirit != null)
			CurScrSpirit.DeleteMe();
	}
	/// <summary>
	/// Logs the trade, then overwrites Player.Money with the value passed in.
	/// </summary>
	private void SaveBuyInfo(ShopRes _Res, int PlayerMoney, bool _Add, int _Count)
	{
		if (_Add)
			Debug.Log("Тут сохранил в Павла системе покупку " + _Count + " шт " + _Res.CurResource.ToString() + " и текущее кол-во денег " + PlayerMoney);
		else
			Debug.Log("Тут сохранил в Павла системе продажу " + _Count + " шт " + _Res.CurResource.ToString() + " и текущее кол-во денег " +  PlayerMoney);
		Player.Money = PlayerMoney;
	}
}
/// <summary>
/// Holds the state of one market resource: its shelf amount, current price, trend status and three
/// timers. It also writes these values to the labels of its slot.
/// </summary>
public class ShopRes
{
	public static ShopRes[] arShopRes = new ShopRes[12];
	public static string[] ArNamesSprites;
	public ShopResources CurResource;
	public int CountToBuy;
	public int Cost;
	public int CountToStorage;
	public float TimeNextChangeCost, TimeChangeStatus;
	public ResStatus CurStatus;
	public UILabel LCount;
	public UILabel LCost;
	public UISprite Spr;
	public int StartCost;
	public float TimeAddCount;
	public UILabel LCountInStorage;
	public UILabel LProgress;
	Color NeedColor;
	Color Up = new Color(0.1f, 1.0f, 0, 1);
	Color Standart = new Color(0, 0.97f, 1, 1);
	Color Down = new Color(1.0f, 0.03f, 0, 1);
	public ShopRes(int _StartCost, ShopResources _CurResource, int _CountToBuy, int _Cost, int _CountToStorage)
	{
		// The instance fills the first empty slot. If all twelve slots are full, the object is
		// never registered.
		for (int i = 0; i < arShopRes.Length; i++)
		{
			if (arShopRes[i] == null)
			{
				SetTimeAddCount();
				StartCost = _StartCost;
				// A cost of -1 asks for a random opening price within half of StartCost either
				// way. For example, a StartCost of 100 gives a price of about 50 to 150.
				if (_Cost == -1) {
					_Cost = _StartCost + (int)UnityEngine.Random.Range(-_StartCost * 0.5f, _StartCost * 0.5f);
				}
				LProgress = AdminResources.myThis.arLNamesProgress[i];
				LCost = AdminResources.myThis.arLCurCost[i];
				LCount = AdminResources.myThis.arLCount[i];
				Spr = AdminResources.myThis.arSprArrow[i];
				LCountInStorage = AdminResources.myThis.arLInStorage[i];
				CurResource = _CurResource;
				CountToStorage = _CountToStorage;
				// ChangeStatus runs first because it also schedules the first price change.
				ChangeStatus();
				AddShop(_CountToBuy);
				setStorage (_CountToStorage);
				arShopRes[i] = this;
				Cost = _Cost;
				// AddCost(0) applies the price limits and sets the trend text and colour for the
				// opening price.
				AddCost(0);
				break;
			}
		}
	}
	public void SetTimeAddCount()
	{
		// Random.Range with int arguments excludes the top value, so restock comes 5 to 299
		// seconds from now.
		TimeAddCount = UnityEngine.Time.time + UnityEngine.Random.Range(5, 300);
	}
	public void AddCost(int _AddCost)
	{
		Cost += _AddCost;
		// The price is held between 20% and 180% of StartCost. With a StartCost of 100 that is 20
		// to 180.
		if (Cost < StartCost * 0.2f)
			Cost = (int)(StartCost * 0.2f);
		
		if (Cost > StartCost * 1.8f)
			Cost = (int)(StartCost * 1.8f);
		
		LCost.text = Cost.ToString();
		string strProgress = string.Empty;
		// With a StartCost of 100, a price below 80 picks trend text 2 with the Down colour, and
		// above 120 picks text 0 with the Up colour. Anything in between is text 1 with Standart.
		if (Cost < StartCost * 0.8f)
		{
			strProgress = AdminResources.myThis.arStrProgress[2];
			NeedColor = Down;
		}
		else
		{
			if (Cost > StartCost * 1.2f)
			{
				strProgress = AdminResources.myThis.arStrProgress[0];
				NeedColor = Up;
			}
			else
			{
				strProgress = AdminResources.myThis.arStrProgress[1];
				NeedColor = Standart;
			}
		}
		// The colours are written only when the trend text actually changes.
		if (LProgress.text != strProgress)
		{
			LProgress.text = strProgress;
			LProgress.color = NeedColor;
			LCost.color = NeedColor;
		}
	}
	//Добавление\продажа ресурса на полку.
	public void AddShop(int _AddCount)
	{
		// The shelf amount is kept between 0 and 300.
		CountToBuy += _AddCount;
		if (CountToBuy < 0)
			CountToBuy = 0;
		if (CountToBuy > 300)
			CountToBuy = 300;
		LCount.text = CountToBuy.ToString();

	}
	public void setStorage (int _AddCount)
	{
		CountToStorage = _AddCount;
		//Это выводим на экран
		LCountInStorage.text = CountToStorage.ToString();
	}
	/// <summary>
	/// Picks one of five statuses at random. The sprite names are indexed by the same number, so
	/// their order must follow the numeric order of ResStatus.
	/// </summary>
	public void ChangeStatus()
	{
		int rnst = UnityEngine.Random.Range(0, 5);//0,4
		CurStatus = (ResStatus)rnst;
		// The name table is static and built once for all resources.
		if (ArNamesSprites == null) {
			ArNamesSprites = new string[5];
			ArNamesSprites[0] = "Price_grow_strong";
			ArNamesSprites[1] = "Price_grow_light";
			ArNamesSprites[2] = "Price_netural";
			ArNamesSprites[3] = "Price_drop_light";
			ArNamesSprites[4] = "Price_drop_strong";
		}
		Spr.spriteName = ArNamesSprites[rnst];
		// The next reroll comes 30 to 120 seconds from now. The price timer is rescheduled because
		// its interval depends on the new status.
		TimeChangeStatus = UnityEngine.Random.Range(30, 121) + UnityEngine.Time.time;
		SetTimeChangeCost();
	}
	/// <summary>
	/// Each tick moves the price by exactly one unit. Up statuses raise it, down statuses lower it,
	/// and UpDown tosses a coin.
	/// </summary>
	public void ChangeCost()
	{
		switch (CurStatus)
		{
			case ResStatus.UpStrong:
			case ResStatus.UpMelee:
				AddCost(1);
				break;
			case ResStatus.DownMelee:
			case ResStatus.DownStrong:
				AddCost(-1);
				break;
			case ResStatus.UpDown:
				if (UnityEngine.Random.Range(0, 2) > 0)
					AddCost(1);
				else
					AddCost(-1);
				break;
			default:
				UnityEngine.Debug.Log("Расширь");
				break;
		}
	}
	/// <summary>
	/// Strong trends tick every 3 to 8 s, light ones every 12 to 29 s, and UpDown every 10 to 39 s.
	/// </summary>
	public void SetTimeChangeCost()
	{
		switch (CurStatus)
		{
			case ResStatus.UpStrong:
				TimeNextChangeCost = UnityEngine.Random.Range(3, 9) + UnityEngine.Time.time;
				break;
			case ResStatus.UpMelee:
				TimeNextChangeCost = UnityEngine.Random.Range(12, 30) + UnityEngine.Time.time;
				break;
			case ResStatus.DownMelee:
				TimeNextChangeCost = UnityEngine.Random.Range(12, 30) + UnityEngine.Time.time;
				break;
			case ResStatus.DownStrong:
				TimeNextChangeCost = UnityEngine.Random.Range(3, 9) + UnityEngine.Time.time;
				break;
			case ResStatus.UpDown:
				TimeNextChangeCost = UnityEngine.Random.Range(10, 40) + UnityEngine.Time.time;
				break;
			default:
				UnityEngine.Debug.Log("Расширь");
				break;
		}
	}
}
