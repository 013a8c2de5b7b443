/*
 * Keeps the game's resource catalogue, loaded from Resources/XML/InfoResources.xml, where each
 * entry pairs a short name and an in-game name with an optional numeric ID. Each entry also holds
 * its storage, vehicle and kitchen descriptions. CreateEnum loads that file and rebuilds a C#
 * source file that declares the GameResources enum from those entries. Save writes a two-entry
 * sample file in the same format.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;


public class mXMLResources : MonoBehaviour
{
	public enum GetTypeInfo
	{
		Storage,
		Kitchen,			
		Shop
	}

	[XmlRoot("Игровые_ресурсы")]
	public class InfoResources
	{
		[XmlArray("Список")]
		public List<subInfo> lresources = new List<subInfo>();

		/// <summary>
		/// Linear search by in-game name that returns the first match, or null.
		/// </summary>
		public subInfo InfoCellStorageType(string resName)
		{
			int iMax = lresources.Count;
			for(int i=0;i<iMax;i++)
			{
				if(lresources[i].nameRes.Equals(resName))
				{
					return lresources[i];				
				}
			}
			
			return null;	
		}

		/// <summary>
		/// Linear search by short name that returns the first match, or null.
		/// </summary>
		public subInfo InfoCellResource(string shortName)
		{
			int iMax = lresources.Count;
			for(int i=0;i<iMax;i++)
			{
				if(lresources[i].Name.Equals(shortName))
				{
					return lresources[i];				
				}
			}
			return null;
		}

		/// <summary>
		/// Возвращает список конечных идентификаторов ресурсов, для формирования
		/// Enum GameResources. Новый, не определенный идентификатор начинаюся с конца.
		/// </summary>		
		public string idList
		{
			get
			{
				string v = string.Empty;
				List<string> lstart = new List<string>();
				List<string> lfinish = new List<string>();				
				string newLine = System.Environment.NewLine;
				int iMax = lresources.Count;
				int onSave = 0;
				int onNew = 0;
				// New IDs start above the largest assigned ID, so they never clash with an
				// existing one.
				int maxID = -1; // Присваиваем максимальный ID для устраненеия совпадения.
				
				// Добавляем уже имеющиеся значения
				for(int i=0;i<iMax;i++)
				{
					if(lresources[i].ID>-1)
					{
						lfinish.Add(lresources[i].nameRes + " = " + lresources[i].ID + "," + newLine);
						onSave++;
						if(lresources[i].ID>maxID)
						{
							maxID = lresources[i].ID;
						}
					}
				}
				
				for(int i=0;i<iMax;i++)
				{
					if(lresources[i].ID<0)
					{
						onNew++;
						// A new ID is the entry's list index plus maxID+1. For entries A(ID 0),
						// B(ID -1), C(ID 3), maxID is 3 and B at index 1 gets 5.
						lstart.Add(lresources[i].nameRes + " = " + (i + (maxID+1)) + "," + newLine);
					}
				}
				
				lstart.AddRange(lfinish);
				// This is an ordinal string sort of whole lines, so members are ordered by name,
				// not by ID. The example gives "A = 0", "B = 5", "C = 3".
				lstart.Sort();
				
				// Each entry added exactly one line, so lstart holds iMax lines.
				for(int i=0;i<iMax;i++)
				{
					v = v + lstart[i];
				}
				return v;
			}

		}


		public string[] List
		{
			get
			{
				// Returns the in-game names sorted alphabetically, or null when the list is empty.
				if(lresources.Count>0)
				{
					List<string> listStr = new List<string>();
					int iMax = lresources.Count;
					for(int i=0;i<iMax;i++)
					{
						listStr.Add(lresources[i].nameRes);
					}
					
					listStr.Sort();
					
					return listStr.ToArray();
				}
				
				return null;
			}
		}

	}
	
	[System.Serializable]
	public class subInfo
	{		
		[XmlAttribute("Краткое_имя")]
		public string Name;

		[XmlAttribute("Внутриигровое_имя")]
		public string nameRes;

		/// <summary>
		/// -1 means no ID yet; idList gives the entry a new one.
		/// </summary>
		[XmlAttribute]
		public int ID = -1;
		
		[XmlElement("Описание_ресурса_для_склада")]
		public mXMLInfoSettings.CellInfo infoStorageResources = new mXMLInfoSettings.CellInfo();
		
		[XmlElement("Описание_ресурса_для_машины")]
		public mXMLInfoSettings.CellInfoVehicle infoVehicleResources = new mXMLInfoSettings.CellInfoVehicle();
		
		[XmlElement("Описание_ресурса_для_кухни")]
		public mXMLInfoSettings.CellInfoKitchen infoKitchenResources = new mXMLInfoSettings.CellInfoKitchen();
		
		public subInfo(string _name, string _nameRes)		
		{
			Name = _name;
			nameRes = _nameRes;
		}
		
		/// <summary>
		/// Required by XmlSerializer to deserialize entries.
		/// </summary>
		public subInfo(){}
	}
	
	/// <summary>
	/// Opening of the generated enum declaration. CreateEnum adds None=-1 and the member lines
	/// after it.
	/// </summary>
	private static string upTitle = "public enum GameResources {";
	
	public static InfoResources loadInfo = new InfoResources();
	
	/// <summary>
	/// Editor-side generation: the output path is inside Application.dataPath, and InfoData.cs is
	/// replaced whenever idList is non-empty.
	/// </summary>
	public static void CreateEnum()
	{
		InfoResources dt = Load();
		if(dt==null)
		{
			Debug.LogWarning("Не удалось загрузить файл с ресурсами");
			return;
		}
		
		string _path = Application.dataPath +"/Scripts/Caldevex/Info"; 
		if(!Directory.Exists(_path))
		{
			Directory.CreateDirectory(_path);
		}
		
		string pathFile= Path.Combine(_path,"InfoData.cs");
		string finish = dt.idList;
		
		if(!string.IsNullOrEmpty(finish))
		{
			// The result is the header, None=-1, one "name = id," line per resource, and a closing
			// "};". The trailing comma before the closing brace is valid C#.
			string text = upTitle + System.Environment.NewLine + "None=-1," + System.Environment.NewLine + finish +  "};";
			TextWriter textWriter = File.CreateText(pathFile);
			textWriter.WriteLine(text);
			textWriter.Close();
		}
		else
		{
			Debug.LogWarning("В файле данных нет описанных ресурсов");
		}
		
		UpdateDataStorage();
	}
	
	
	private static void UpdateDataStorage()
	{
	}
	
	public static InfoResources Load()
	{
		string _path = Application.dataPath +"/Resources/XML/" + "InfoResources.xml";
		if(!File.Exists(_path))
			return null;

		Stream file = new FileStream(_path,FileMode.Open, FileAccess.Read);
		byte[] xmlByteArray = new byte[ file.Length];
		file.Read( xmlByteArray, 0, (int)file.Length);
		XmlSerializer serializer = new XmlSerializer( typeof(InfoResources) );
		TextReader oStreamReader = new StreamReader( new MemoryStream( xmlByteArray));
		InfoResources x = null;
		// Parse errors are caught and logged, and null is returned, which CreateEnum reports as a
		// failed load.
		try
		{			
			 x = serializer.Deserialize( oStreamReader) as InfoResources;
		}
		catch
		{
			Debug.LogWarning("При загружке информации о ресурсах возникли ошибки. Проверьте закрытие скобок полей и название ресурсов в описаниях");
		}

		oStreamReader.Close();
		file.Close();

		return x;
	}
	
	/// <summary>
	/// Always overwrites the file with the two sample resources, IDs 0 and 1, each with storage
	/// data only.
	/// </summary>
	public static void Save()
	{
		XmlSerializer serializer = new XmlSerializer( typeof(InfoResources) );		
		string _path = Application.dataPath +"/Resources/XML";
		
		if(!Directory.Exists(_path))
		{
			Directory.CreateDirectory(_path);
		}
		
		TextWriter textWriter = null;
		string pathFile= Path.Combine(_path,"InfoResources.xml");
		if(!File.Exists(pathFile))
		{
			FileStream filestream = new FileStream(pathFile,FileMode.Create,FileAccess.Write);
			textWriter = new StreamWriter(filestream);
		}
		else
		{
			textWriter = File.CreateText(pathFile);
		}
		
		InfoResources so = new InfoResources();
	
		mXMLInfoSettings.CellInfo ci1 = new mXMLInfoSettings.CellInfo("Складские ягоды",10,25,23,56);
		
		subInfo si1 = new subInfo("Ягоды","Blueberry");
		si1.ID  = 0;
		si1.infoStorageResources = ci1;


		mXMLInfoSettings.CellInfo ci2 = new mXMLInfoSettings.CellInfo("Апельсины",24,36,5,7);
		
		subInfo si2 = new subInfo("Цитрусовые","Sopmsn");
		si2.ID  = 1;
		si2.infoStorageResources = ci2;
		
		so.lresources.Add(si1);
		so.lresources.Add(si2);
		
		serializer.Serialize( textWriter, so );
		textWriter.Close();
	}
}
