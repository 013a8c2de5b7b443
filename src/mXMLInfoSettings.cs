/*
 * Declares the XML-serializable settings for shop, skill and storage windows: window and cell
 * sizes, grid limits, cell start positions and per-cell data. Kitchen, vehicle and generic
 * resource descriptions are also declared here for use elsewhere. The static helpers write sample
 * shop and storage files and read any of these types back from a fixed folder under
 * Application.dataPath. Default field values act as the layout when the XML leaves an attribute
 * out. Classes that XmlSerializer builds keep a public parameterless constructor so they can be
 * deserialized.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;


public class mXMLInfoSettings : MonoBehaviour
{
	[System.Serializable]
	[XmlRoot("Магазин")]
	public class InfoWindowGUIShop
	{
		[XmlElement("Настройка")]
		public DescriptionGUIWindow infoWindow = new DescriptionGUIWindow();
		
		[XmlArray("Информация_о_ячейках")]
		public CellInfoShop[] cells;
	}
	
	[System.Serializable]
	[XmlRoot("Скиллы")]
	public class InfoWindowGUISkill
	{
		[XmlElement("Настройка")]
		public DescriptionGUIWindow infoWindow = new DescriptionGUIWindow();
		
		[XmlArray("Информация_о_ячейках")]
		public CellInfoSkill[] cells;
	}

	[System.Serializable]
	[XmlRoot("Склад")]
	public class InfoWindowGUI
	{
		[XmlElement("Настройка")]
		public DescriptionGUIWindow infoWindow = new DescriptionGUIWindow();
		
		[XmlArray("Информация_о_ячейках")]
		public string[] cells;

		/// <summary>
		/// Both objects need non-null cells arrays. Cells are compared in order as strings, and the
		/// layout is checked only when all cells match: floats use Mathf.Approximately and the grid
		/// limits must be exactly equal. A null argument or a different cell count gives false.
		/// </summary>
		public bool Equals(mXMLInfoSettings.InfoWindowGUI srt)
		{			
			bool eq = true;
			if(srt!=null)
			{
				if(cells.Length==srt.cells.Length)
				{					
					for(int i=0;i<cells.Length;i++)
					{
						// Once one cell differs, the later iterations skip their comparisons and
						// eq stays false.
						if(eq)eq = cells[i].Equals(srt.cells[i]);						
					}
					
					if(eq)
					{
						eq = Mathf.Approximately(infoWindow.mainCell.WindowHeight,srt.infoWindow.mainCell.WindowHeight) &&
							 Mathf.Approximately(infoWindow.mainCell.WindowWidth,srt.infoWindow.mainCell.WindowWidth) &&
							 Mathf.Approximately(infoWindow.mainPosCell.offsetX,srt.infoWindow.mainPosCell.offsetX) &&
							 Mathf.Approximately(infoWindow.mainPosCell.offsetY,srt.infoWindow.mainPosCell.offsetY) &&
							 Mathf.Approximately(infoWindow.mainPosCell.X,srt.infoWindow.mainPosCell.X) &&
							 Mathf.Approximately(infoWindow.mainPosCell.Y,srt.infoWindow.mainPosCell.Y) &&
							 Mathf.Approximately(infoWindow.mainWindow.WindowHeight,srt.infoWindow.mainWindow.WindowHeight) &&
							 Mathf.Approximately(infoWindow.mainWindow.WindowWidth,srt.infoWindow.mainWindow.WindowWidth) &&
							 infoWindow.MaxCellHeigth==srt.infoWindow.MaxCellHeigth &&
							 infoWindow.MaxCellWidth==srt.infoWindow.MaxCellWidth;
					}
				}					
				else eq=false;
			}
			else eq = false;
			
			return eq;
		}
	}

	[System.Serializable]
	public class CellInfoSkill
	{		
		[XmlAttribute("Название_скилла")]
		public string Name;
		
		[XmlAttribute("Скилл")]
		public mSkills.type type;
		
		[XmlAttribute("Название_иконки")]
		public string iconName;
		
		[XmlAttribute("Количество_звезд")]
		public int countStar;
		
		[XmlAttribute("Индекс_загаловка")]
		public int indexTitle = 0;
		
		[XmlAttribute("Индекс_описания")]
		public int indexDescription = 0;
		
		[XmlAttribute("Индексы_параметров")]
		public int[] indexParamTxt = {0,1,2};
		
		[XmlAttribute("Значения_параметров")]
		public float[] valueParam = {10,2.1f,3.1f};
	}

	[System.Serializable]
	public class CellInfoShop
	{		
		[XmlAttribute("Мин.левел")]
		public int minLevel;	
		
		[XmlAttribute("Название_ячейки")]
		public string Name = string.Empty;
		
		[XmlAttribute("Заголовок")]
		public int indexTitle = -1;
		
		[XmlIgnore]
		public string Description = "Описание будет взято из XML";

		[XmlAttribute("Описание")]
		public int indexDescription = -1;
		
		[XmlAttribute("Количество")]
		public int Count = 0;

		/// <summary>
		/// Each default cell costs 55 Money. A loaded file with Затраты elements replaces this
		/// array.
		/// </summary>
		[XmlElement("Затраты")]		public CostsCellShop[] currentCost = {new CostsCellShop(GameResources.Money,55)};

		[XmlAttribute("Вставить_иконку")]
		public string Icon = string.Empty;
		
		[XmlAttribute("Инстантить_объект_из")]
		public string Path = string.Empty;	
		
		[XmlArray("Вариации_сообщений")]
		public string[] message = {"Название кнопки","Не хвататет ресурсов","Не доступно","Используется"};
	}
	
	[System.Serializable]
	public class CostsCellShop
	{		
		/// <summary>
		/// Written as the element "resources".
		/// </summary>
		public GameResources resources = GameResources.None;
		
		[XmlAttribute("Сколько_платим")]
		public int Costs = 1;
		
		private int _id = -1;
		
		/// <summary>
		/// Required by XmlSerializer to deserialize cost entries.
		/// </summary>
		public CostsCellShop(){}
		
		/// <summary>
		/// Пополнение статей затрат
		/// </summary>
		/// <param name="res">Ресурс на съедении</param>
		/// <param name="cost">стоимость</param>
		public CostsCellShop(GameResources res, int cost)
		{
			Costs = cost;
			resources = res;
		}

		/// <summary>
		/// Id возвращает индекс типа ресурса
		/// </summary>
		/// <value>The identifier.</value>
		public int Id
		{
			get
			{
				// The enum value is cached on first read. If it is negative, it is recomputed on
				// each read. Once cached as non-negative, it does not follow later changes to
				// resources.
				if(_id<0)					
				{
					_id = (int)resources;
				}
				
				return _id;
			}
		}
	}
	
	[System.Serializable]
	public class DescriptionGUIWindow
	{		
		
		[XmlElement("Основное_окно")]
		public InfoWin mainWindow	= new InfoWin(1040,637); 

		[XmlElement("Ячейка")]
		public InfoWin mainCell		= new InfoWin(192,85);
		
		[XmlAttribute("Макс._ячеек_по_ширине")]
		public int MaxCellWidth 	= 5;
		
		[XmlAttribute("Макс._ячеек_по_высоте")]
		public int MaxCellHeigth 	= 4;
				
		[XmlElement("Размещение_ячейки")]
		public InfoSubWin mainPosCell	= new InfoSubWin();
	}
	
	[System.Serializable]
	public class InfoSubWin
	{		
	
		[XmlAttribute("Отступ_по_ширине")]
		public float offsetX 	= 7;
		
		[XmlAttribute("Отступ_по_высоте")]
		public float offsetY 	= 7;
		
		/// <summary>
		/// The default first cell sits at (-323, 188), with 7 units of spacing on each axis.
		/// </summary>
		[XmlAttribute("Старт_позиция_X")]
		public float X			= -323;
		
		[XmlAttribute("Старт_позиция_Y")]
		public float Y			= 188;
	}
	
	[System.Serializable]
	public class InfoWin
	{		
	
		[XmlAttribute("Ширина")]		
		public float WindowWidth 	= 1040;
		
		[XmlAttribute("Высота")]
		public float WindowHeight 	= 637;

		public InfoWin(){}
		/// <summary>
		/// x is the width and y is the height.
		/// </summary>
		public InfoWin(float x,float y)
		{
			WindowWidth 	= x;
			WindowHeight 	= y;
		}
	}

	[System.Serializable]
	public class CellInfoKitchen
	{
		[XmlAttribute("Название_рецепта")]
		public string Name;
		
		[XmlAttribute("Первый_ресурс")]
		public GameResources product1;
		
		[XmlAttribute("Требуется_первого_ресурса")]
		public int countProduct1 = 0;
		
		[XmlAttribute("Второй_ресурс")]
		public GameResources product2;
		
		[XmlAttribute("Требуется_второго_ресурса")]
		public int countProduct2 = 0;
		
		[XmlAttribute("Итоговый_продукт")]
		public GameResources productFinish;
		
		[XmlAttribute("Получаем_на_выходе")]
		public int countProductFinish = 0;
	}

	[System.Serializable]
	public class CellInfoVehicle
	{
		[XmlAttribute("Название")]
		public string Name;
		
		[XmlAttribute("Чем_платим")]
		public string NameCost;
		
		[XmlAttribute("Сколько_платим")]
		public int costUse = 0;	
	}

	/// <summary>
	/// Класс принимает информацию для любой группы ресурсов
	/// и ссылается на картинки, что в свою очередь формирует Порталы
	/// Однаковое для складских, кухонных, машинных ресурсов
	/// </summary>
 
	[System.Serializable]
	public class CellInfo
	{		
		[XmlAttribute("Название")]
		public string Name;
		
		[XmlAttribute("Выручка_с_продажи")]
		public int costBuy = 0;
		
		[XmlAttribute("Отнять_при_продаже")]
		public int countBuy = 0;	
		
		[XmlAttribute("Получение_с_использования")]
		public int costUse = 0;
		
		[XmlAttribute("Отнять_при_использовании")]
		public int countUse = 0;
		
		[XmlAttribute("Участие_в_акциях")]
		public bool SaleProduct;
		
		[XmlIgnore]
		public int idXMLName = -1;

		public CellInfo(string _name,int _costBuy,int _countBuy,int _costUse,int _countUse)
		{
			Name 		= _name;
			costBuy 	= _costBuy;
			countBuy 	= _countBuy;
			costUse 	= _costUse;
			countUse 	= _countUse;
		}

		/// <summary>
		/// Both counts are fixed at 1, so a sale or a use removes one item.
		/// </summary>
		public CellInfo(string _name,int _costBuy,int _costUse)
		{
			Name 		= _name;
			costBuy 	= _costBuy;
			countBuy 	= 1;
			costUse 	= _costUse;
			countUse 	= 1;
		}

		public CellInfo(){}

		public string txtName
		{
			get
			{
				// A non-negative idXMLName switches the shown name to the localized label from
				// LangXML.
				return (idXMLName>-1)?LangXML.Label(idXMLName):Name;
			}
		}
	}
	
	/// <summary>
	/// Writes a sample shop file with one cell (count 5) and the default window layout. Description
	/// is not written because it is XmlIgnore.
	/// </summary>
	public static void TesShopXML()
	{
		XmlSerializer serializer = new XmlSerializer( typeof(InfoWindowGUIShop) );
		string _path = Application.dataPath +"/Prefabs/_EditorUse/XML";
		if(!Directory.Exists(_path))
		{
			Directory.CreateDirectory(_path);
		}
		
		TextWriter textWriter = null;
		string pathFile= Path.Combine(_path,"ShopSettings.xml");
		// Both branches start an empty file. File.CreateText truncates an existing one, so earlier
		// contents are always replaced.
		if(!File.Exists(pathFile))
		{
			FileStream filestream = new FileStream(pathFile,FileMode.Create,FileAccess.Write);
			textWriter = new StreamWriter(filestream);
		}
		else
		{
			textWriter = File.CreateText(pathFile);
		}
		
		InfoWindowGUIShop so = new InfoWindowGUIShop();
		CellInfoShop cit = new CellInfoShop();
		cit.Count = 5;
		cit.Description = "Логово  дракона";
		cit.Icon = "Tower";
		cit.Name = "Башня";
		cit.Path = "Prefabs/Build/Tower";
		so.cells = new CellInfoShop[]{cit};
		serializer.Serialize( textWriter, so );
		textWriter.Close();
	}

	/// <summary>
	/// Writes a sample storage file with three cell names and the default layout, overwriting any
	/// existing file.
	/// </summary>
	public static void TestStorageXML()
	{
		XmlSerializer serializer = new XmlSerializer( typeof(InfoWindowGUI) );
		string _path = Application.dataPath +"/Prefabs/_EditorUse/XML";
		if(!Directory.Exists(_path))
		{
			Directory.CreateDirectory(_path);
		}
		
		TextWriter textWriter = null;
		string pathFile= Path.Combine(_path,"StorageSettings.xml");
		if(!File.Exists(pathFile))
		{
			FileStream filestream = new FileStream(pathFile,FileMode.Create,FileAccess.Write);
			textWriter = new StreamWriter(filestream);
		}
		else
		{
			textWriter = File.CreateText(pathFile);
		}
		
		InfoWindowGUI so = new InfoWindowGUI();
		so.cells = new string[]{"Ягоды","Апельсины","Арбузы"};
		serializer.Serialize( textWriter, so );
		textWriter.Close();
	}

	/// <summary>
	/// Returns null when the file is missing, or when the root does not deserialize to T because of
	/// the `as` cast. Parse errors from Deserialize reach the caller.
	/// </summary>
	public static T LoadInfoSetting<T>(string nameXML) where T : class
	{
		string _path = Application.dataPath +"/Prefabs/_EditorUse/XML" + "/" + nameXML;
		if(!File.Exists(_path))
			return null;

		Stream file = new FileStream(_path,FileMode.Open, FileAccess.Read);
		// The whole file is read into memory first, and the serializer reads from a copy in a
		// MemoryStream.
		byte[] xmlByteArray = new byte[ file.Length];
		file.Read( xmlByteArray, 0, (int)file.Length);
		XmlSerializer serializer = new XmlSerializer( typeof(T) );
		TextReader oStreamReader = new StreamReader( new MemoryStream( xmlByteArray));
		T x = serializer.Deserialize( oStreamReader) as T;
		oStreamReader.Close();
		file.Close();
		
		return x;
	}
	
	
	/// <summary>
	/// The same as LoadInfoSetting&lt;InfoWindowGUI&gt;.
	/// </summary>
	public static InfoWindowGUI Load(string nameXML)
	{
		string _path = Application.dataPath +"/Prefabs/_EditorUse/XML" + "/" + nameXML;
		if(!File.Exists(_path))
			return null;
		
		Stream file = new FileStream(_path,FileMode.Open, FileAccess.Read);
		byte[] xmlByteArray = new byte[ file.Length];
		file.Read( xmlByteArray, 0, (int)file.Length);
		XmlSerializer serializer = new XmlSerializer( typeof(InfoWindowGUI) );
		TextReader oStreamReader = new StreamReader( new MemoryStream( xmlByteArray));
		InfoWindowGUI x = serializer.Deserialize( oStreamReader) as InfoWindowGUI;
		oStreamReader.Close();
		file.Close();
		
		return x;
	}
}
