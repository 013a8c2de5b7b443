/*
 * Runs a panel of purchase cells. Each cell prices a delivery of one resource in another resource,
 * and a slider multiplies the amount from 1 to 5. StartEnableCar localizes the titles once, calls
 * curVehicleCorrect and refreshes each cell's affordability. GetWorkingCar checks one cell after
 * each enable and caps the amount by the player's balance and, for cell 0, by its remaining
 * counter. Cell 0 also serves as a quest slot: AddQuestResources fills it and it is cleared when
 * its counter reaches zero.
 */
using UnityEngine;

public class CommandCar : MonoBehaviour 
{
	[SerializeField]
	private myComCar[] CarCommand;
	public static CommandCar use;
	
	//локалные параметры отображения компонента
	////////////////////////////////////////
	private bool resetCostProducts;
	public Color DisableColor = Color.gray;
	public bool Show;
	[SerializeField]
	[HideInInspector]
	private UILabel TitleEnded;
	[SerializeField]
	[HideInInspector]
	private UILabel TitleStart;
	
	public string curPlayerName = string.Empty;
	////////////////////////////////////////
	
	//работа со стоимотью продуктов
	////////////////////////////////////////
	[SerializeField]
	private int[] startCostProducts = new int[5];
	
	[ContextMenu("Фиксация стартовой стоимости объектов")]
	void ChangeSetCostProducts()
	{
		// Context-menu action: copies each cell's current Cost in as its base price and resizes
		// the array to the cell count.
		startCostProducts = new int[CarCommand.Length];
		for(int i = 0; i < startCostProducts.Length; i++)
		{
			startCostProducts[i] = CarCommand[i].GetCost;
		}
	}
	
	void _UpdateSellSlider( int index)
	{
		CarCommand[index].UpdateSellInfo();
	}
	
	public static int UpdateSellSlider
	{
		set
		{
			// Indices outside 0..7 are dropped; an index inside that range must still exist in
			// CarCommand.
			if(value > -1 && value < 8)
				use._UpdateSellSlider(value);
		}
	}

	void ChangeCurrentCostProducts(int val)
	{
		// Each price becomes its base plus val; for example, base 30 with val -10 gives 20. A
		// negative result is rejected by the GetCost setter, which leaves the old price.
		int length = CarCommand.Length;
		for(int i = 0; i < length; i++)
		{
			CarCommand[i].GetCost = startCostProducts[i] + val;
		}
	}
	
	void curVehicleCorrect()
	{
		int indexVehicle = -1;
		switch( indexVehicle )
		{
		case 1:
			ChangeCurrentCostProducts(-10);
			resetCostProducts = true;
			break;
		case 3:
			ChangeCurrentCostProducts(-5);
			resetCostProducts = true;
			break;
		case 2:
			CarCommand[2].GetCost = startCostProducts[2] - 200;
			resetCostProducts = true;
			break;
		default:
			// The resetCostProducts flag makes prices return to base only once after an
			// adjustment.
			if(resetCostProducts)
			{
				resetCostProducts = false;
				ChangeCurrentCostProducts(0);
			}
			break;
		}
	}
	////////////////////////////////////////
	
	//Работа с параметрами менюшки
	////////////////////////////////////////
	public static Vector3 LocalGUIPosition(int indexCell)
	{
		// An out-of-range or null cell yields Vector3.zero, not an exception.
		return indexCell > -1 && indexCell < use.CarCommand.Length 
			&& use.CarCommand[indexCell] != null ? use.CarCommand[indexCell].GetLocalPos : Vector3.zero;
	}
	////////////////////////////////////////

	//класс работы отображения и функционирования одной вкладки управления активностями игрока 
	//не надо путать (это не класс: рыбалки, погрузщики и откачки) !!!
	////////////////////////////////////////
	[System.Serializable]
	public class myComCar
	{
		[SerializeField]
		private string nameCommand;
		public int indexAr;
		[HideInInspector]
		public bool ShowCell;
		/// <summary>
		/// -1 means no counter has been set.
		/// </summary>
		[SerializeField]
		private int _Counter = -1;
		[HideInInspector]
		public bool StateGood;
		[SerializeField]
		private int Cost;
		/// <summary>
		/// Cached type index of the delivered resource, copied from myTypeResoutces by StartEnable;
		/// -1 until then.
		/// </summary>
		private int in_Res = -1;
		public GameResources TypeCostResources;
		private bool isLocalize;
		[SerializeField]
		private GameResources myTypeResoutces = GameResources.None;
		[SerializeField]
		private int DeliveryCount;
		[HideInInspector]
		[SerializeField]
		private UILabel countBuy;
		[HideInInspector]
		[SerializeField]
		private UILabel TextButton;
		[HideInInspector]
		[SerializeField]
		private UILabel infoSellSlider;
		
		public int indexXML;
		
		[HideInInspector]
		public int ValueSlider = 1;
		private float lastVal;
		[HideInInspector]
		[SerializeField]
		private UISlider sellSlider;
		[SerializeField]
		[HideInInspector]
		private GameObject linkParent;
		[HideInInspector]
		[SerializeField]
		private GameObject sliderSell;
		
		[SerializeField]
		[HideInInspector]
		private UISprite BackFonButton;
		[SerializeField]
		[HideInInspector]
		private UISprite IconFace;
		
		public void SetQuestResources(GameResources myRes, int CountDelievery, string nameRes, int BuyCell, int _Count)
		{
			// A None resource hides the cell and leaves its earlier data in place.
			if(myRes == GameResources.None)
			{
				ShowCell = false;
				return;
			}
			
			myTypeResoutces = myRes;
			_Counter = _Count;
			DeliveryCount = CountDelievery;
			
			// The price goes through the setter, so a negative value is ignored and the cost label
			// is rewritten.
			GetCost = BuyCell;
			
			IconFace.spriteName = myRes.ToString();
			TextButton.text = nameRes;
			
			ShowCell = true;
		}
		
		public void ShowStruct(bool flag)
		{
			linkParent.SetActiveRecursively(flag);
			sliderSell.SetActiveRecursively(flag);
		}
		
		public int GetTypeRes
		{
			get{return in_Res;}
		}
		
		public int GetCountTypeRes
		{
			get{return DeliveryCount;}
		}

		public void UpdateState()
		{
			// The price scales with the slider multiplier. For example, Cost 20 at multiplier 3
			// needs 60 of TypeCostResources, and StateGood is true only if the player holds at
			// least that. A cell the player cannot afford gets a 0.6-alpha background and a red
			// cost label.
			int cost = Cost * ValueSlider;
			StateGood = Player.CountResource(TypeCostResources) >= cost;
			countBuy.text = cost.ToString();
			BackFonButton.alpha = StateGood ? 1f : 0.6f;
			countBuy.color = !StateGood ? Color.red : Color.white;
		}
		
		public void StartEnable()
		{
			if(ShowCell)
			{
				// A cell with indexAr 0 re-reads its type on every enable; other cells keep the
				// first value read.
				if(in_Res < 0 || indexAr == 0)
				{
					in_Res = (int)myTypeResoutces;
				}
				
				// The button text is localized once, and only when indexXML is positive.
				if(!isLocalize && indexXML > 0)
				{
					isLocalize = true;
					TextButton.text = LangXML.Label(indexXML);
				}
				
				UpdateState();
			}
			else
			{
				ShowStruct(false);
			}
		}
		
		public int GetCount
		{
			get{ return _Counter;}
			set
			{
				if(value > -1 )
				{
					_Counter = value;
					// The counter and the price both write to countBuy, so whichever setter runs
					// last decides what the label shows.
					countBuy.text = value.ToString();
				}
			}
		}
		
		public int GetCost
		{
			get{ return Cost;}
			set
			{
				if(value > -1 )
				{
					Cost = value;
					countBuy.text = value.ToString();
				}
			}
		}
		public Vector3 GetLocalPos
		{
			get{ return linkParent.transform.localPosition;}
		}
		
		public void ResetSliderInfo()
		{
			// The reset runs only when the multiplier was above 1; at 1 the labels are left as
			// they are.
			if(ValueSlider > 1)
			{
				ValueSlider = 1;
				lastVal = 0;
				sellSlider.sliderValue = 0f;
				infoSellSlider.text = "1";
				countBuy.text = Cost.ToString();
			}
		}
		
		public void UpdateSellInfo()
		{
			// Runs only when the slider has moved since the last call. Slider values 0..1 map to
			// multipliers 1..5: 0.3 gives floor(1.2)+1 = 2, and 1.0 gives 5.
			if(lastVal != sellSlider.sliderValue)
			{
				lastVal = sellSlider.sliderValue;
				ValueSlider = Mathf.FloorToInt(lastVal * 4f) + 1;
				infoSellSlider.text = ValueSlider.ToString();
				UpdateState();
				countBuy.text = (Cost * ValueSlider).ToString();
			}
		}
	}
	////////////////////////////////////////
	
	//работа с основными параметрами скриота
	////////////////////////////////////////
	public void StartInit()
	{
		if(use)
			Debug.Log("НЕ может быть несколько ссылок на CommandCar");
		
		use = this;
	}
	
	//активация компонента
	public void StartEnableCar()
	{
		if(!Show)
		{
			Show = true;
			// The titles are localized only the first time the panel opens.
			if(!TextInit)
			{
				TitleEnded.text = LangXML.Label(44);
				TitleStart.text = LangXML.Label(408);
				TextInit = true;
			}	
			//меняем отслеживаемый параметр (от работы/использования какого-либо другого компонента)
			curVehicleCorrect();
			
			for(int i = 0; i < CarCommand.Length; i++)
			{
				CarCommand[i].StartEnable();
			}
			// Clearing startTrue makes the next GetWorkingCar call check a cell again.
			startTrue = false;
		}
	}
	
	//дезактивация компонента
	void DisableObject()
	{
		gameObject.SetActiveRecursively(false);
	}

	public void DeleteQuestResources()
	{
		// Hides the quest cell and sets its base price to zero, so a later reset to base prices
		// gives it 0.
		CarCommand[0].ShowCell = false;
		
		startCostProducts[0] = 0;
	}
	
	public void AddQuestResources(GameResources myRes, int CountDelievery, string nameRes, int BuyCell, int counter)
	{
		CarCommand[0].SetQuestResources(myRes, CountDelievery, nameRes, BuyCell, counter);
		
		// Keeps the base price in step with the quest, so a reset to base prices restores the
		// quest price.
		startCostProducts[0] = BuyCell;
	}
	
	private bool TextInit;
	private bool startTrue;
	
	void OnDisable()
	{
		Show = false;
	}
	
	public bool GetWorkingCar(int index)
	{
		// Callers pass 1-based cell numbers, so 1 maps to cell 0, the quest slot.
		index--;
		
		bool stateGood = true;
		
		// Only the first call after StartEnableCar checks a cell. Once startTrue is set, later
		// calls skip the check and return true.
		if(!startTrue)
		{
			stateGood = CarCommand[index].StateGood ? true : false;
			
			if(stateGood)
			{
				startTrue = true;
				//получаем положительное количество отправляемых продуктов
				int NumberGet = AllowableNumber(index);
		
				if(index == 0)
				{
					// A negative counter is left unchanged. AllowableNumber has already capped
					// NumberGet at the counter, so the subtraction cannot go below zero.
					if(CarCommand[index].GetCount > -1)
					{
						CarCommand[index].GetCount -= NumberGet;
					}
					// если количество продутов ровно 0, то деактивируем слот квеста
					if(CarCommand[index].GetCount == 0)
					{
						DeleteQuestResources();
					}
				}
			}
		}
		
		return stateGood;
	}
	
	int AllowableNumber( int indexType)
	{
		// Starts from the slider multiplier and lowers it to what the balance covers. For example,
		// multiplier 4 at cost 25 with 70 in hand gives floor(70/25) = 2. For cell 0 the result is
		// also capped by the remaining counter.
		int intent = CarCommand[indexType].ValueSlider;
		int cost = CarCommand[indexType].GetCost;
		int sumPlayerHave = Player.CountResource(CarCommand[indexType].TypeCostResources);
		
		//проверка на доступное количество
		if(sumPlayerHave < intent * cost)
		{
			intent = Mathf.FloorToInt((float)((float)sumPlayerHave / (float)cost));
		}
		
		//проверка на доступное количество объектов по отправке
		if(indexType == 0)
		{
			if(intent > CarCommand[indexType].GetCount)
				intent = CarCommand[indexType].GetCount;
		}
		
		return intent;
	}
}
