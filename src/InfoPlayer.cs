using UnityEngine;

//структура информации о игроке
//содержат информацию о добываемом, складируемом и получаемом ресурсов
//а так же заработанные монеты, эмблемы и даже рейтинг
public struct InfoPlayer
{
	//тип данных о хранение информации о ресурсах
	////////////////////////////////////////
	private myResStorageCounter[] myResources;
	private int CountAllResources;
	
	public struct myResStorageCounter
	{
		public int Count;
		public GameResources Resource;
		public string Name;
		
		public GameResources Type
		{
			set
			{
				Resource = value;
				Name = Resource.ToString();
			}
		}
	}
	////////////////////////////////////////
	
	//обревиатура фуекций доступный и меняющих (вычитающих и добавляющих) ресурсы или их количество
	////////////////////////////////////////
	public void Add(int index, int count)
	{
		_Add(index, count);
	}
	
	public void Add(GameResources type, int count)
	{
		_Add((int)type, count);
	}
	
	private void _Add(int index, int count)
	{
		if(index > -1 && index < CountAllResources)
		{
			// Additions always apply. A subtraction applies only if the count stays at 0 or above;
			// otherwise it is dropped silently, and 0 does nothing.
			if(count > 0 || (count < 0 && (myResources[index].Count + count) > -1))
			{
				myResources[index].Count += count;
				
				//информация о соответствующем ресурсе игрока проходит проверку в обновленени информации
				//в главном интерфейсе игрока
				
				updateLabels(index, myResources[index].Count);
				// Every change arms the timed save (5 s ahead).
				Player.Save(1);
			}
		}
	}
	
	public void Set(int indexStorage, int Value)
	{
		_Set(indexStorage, Value);
	}
	
	public void Set(GameResources resources, int Value)
	{
		_Set((int)resources, Value);
	}
	////////////////////////////////////////
	
	//обревиатура функции доступный запроса информации
	//доступа чтения значений
	////////////////////////////////////////
	public int Count(GameResources type)
	{
		return _Get((int)type);
	}
	public int Count(int index)
	{
		return _Get(index);
	}
	
	private int _Get(int index)
	{
		return index > -1 && index < CountAllResources ? myResources[index].Count : 0;
	}
	////////////////////////////////////////
	
	//обревиатура функции сохранения и применения текущих значений
	////////////////////////////////////////
	public string Save
	{
		get
		{
			if(CountAllResources < 1)
			{
				// With no data loaded, eight zero counts are written so the format always holds
				// eight values.
				return "0,0,0,0,0,0,0,0";
			}
			
			string newStr = string.Empty;
			for(int i = 0; i < CountAllResources; i++)
			{
				newStr += myResources[i].Count;
				// The commas assume eight counts; ApplySave only ever sets CountAllResources to 8.
				if(i < 7)
					newStr += ",";
			}
			return newStr;
		}
	}
	
	public int[] ApplySave
	{
		set
		{
			// Anything other than exactly eight values is ignored, leaving the old state
			// untouched.
			if(value != null && value.Length == 8)
			{
				CountAllResources = 8;
				myResources = new myResStorageCounter[CountAllResources];
				for( int i = 0; i < CountAllResources; i++)
				{
					// The slot index doubles as the GameResources value, so the enum order must
					// match the save order.
					myResources[i].Type = (GameResources)i;
					myResources[i].Count = value[i];
				}
			}
		}
	}
	////////////////////////////////////////
	
	//обновляем информацию о количестве ресурсов
	public void updateLabels(int index, int count)
	{
		// A negative index refreshes money, experience and reagent from the Player values instead
		// of using count.
		if(index < 0)
		{
			sWin.txtMoney = Player.txtMoney(Player.Money);
			sWin.txtExp = Player.Exp;
			sWin.txtReagent = Player.Reagent;
			return;
		}
		switch(index)
		{
			case 0:
				sWin.txtMoney = Player.txtMoney(count);
				if(sWin.isActivePanel(2))
				{
					ActionDialogPanel.UpdateRequest();
				}
				break;
			case 1:
				sWin.txtExp = count;
				break;
			case 7:
			{
				sWin.txtReagent = count;
				break;
			}
			default:
				break;
		}
	}
	
	private void _Set(int index, int Value)
	{
		// Negative values and indices outside the loaded counts are ignored.
		if(index > -1 && index < CountAllResources && Value > -1)
		{
			myResources[index].Count = Value;
			
			updateLabels(index, myResources[index].Count);
			Player.Save(1);
		}
	}
}
