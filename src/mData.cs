/*
 * Looks up balance values from a serialized gameData tree of sections, subsections and value lists
 * through a static instance. StartInit must run first to set that instance. After that, the static
 * valuesGet overloads search the sections by description and then the subsections by id, with or
 * without a name.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

public class mData : MonoBehaviour
{
	[SerializeField]private gameData dataIslandWorld;
	
	[SerializeField]
	private mData _use;
	
	private static mData use = null;
	
	/// <summary>
	/// Until this runs, use is null and every static valuesGet call fails. A different instance set
	/// in _use takes priority over this one.
	/// </summary>
	public void StartInit()
	{
		use = (_use!=null)?_use:this;
	}

	public static valueGet[] valuesGet(string description, string nameId, int id)
	{
		return 	use._valuesGet(description,nameId,id);
	}

	/// <summary>
	/// Only the first section whose description matches is searched. If none of its subsections
	/// match, the result is null even when a later section has the same description.
	/// </summary>
	private valueGet[] _valuesGet(string description, string nameId, int id)
	{
		// A null data or dataSection array is treated as empty instead of failing.
		int iMax1 = (dataIslandWorld.data!=null)?dataIslandWorld.data.Length:0;
		for(int i=0;i<iMax1;i++)
		{
			if(dataIslandWorld.data[i].description.Equals(description))
			{
				int iMax2 = (dataIslandWorld.data[i].dataSection!=null)?dataIslandWorld.data[i].dataSection.Length:0;
				for(int j=0;j<iMax2;j++)
				{
					if(dataIslandWorld.data[i].dataSection[j].idName.Equals(nameId) && dataIslandWorld.data[i].dataSection[j].id==id)
					{	
						return dataIslandWorld.data[i].dataSection[j].values;
					}
				}
				return null;
			}
		}
		return null;
	}

	public static valueGet[] valuesGet(string description, int id)
	{
		return 	use._valuesGet(description,id);
	}
	
	/// <summary>
	/// Same search as the three-argument overload, but it matches on id alone, so the first
	/// subsection with that id wins whatever its name.
	/// </summary>
	private valueGet[] _valuesGet(string description, int id)
	{
		int iMax1 = (dataIslandWorld.data!=null)?dataIslandWorld.data.Length:0;
		for(int i=0;i<iMax1;i++)
		{
			if(dataIslandWorld.data[i].description.Equals(description))
			{
				int iMax2 = (dataIslandWorld.data[i].dataSection!=null)?dataIslandWorld.data[i].dataSection.Length:0;
				for(int j=0;j<iMax2;j++)
				{
					if(dataIslandWorld.data[i].dataSection[j].id==id)
					{	
						return dataIslandWorld.data[i].dataSection[j].values;
					}
				}
				return null;
			}
		}
		return null;
	}
	
	[System.Serializable]
	public class valueGet
	{
		[XmlAttribute("Id_значения")] public string id;
		[XmlAttribute("Значение")] public int value;

		public object isType(System.Type t)
		{
			// Enum.IsDefined with a string checks names case-sensitively. If the id names no
			// member of t, the result is null instead of an exception from Enum.Parse.
			if(System.Enum.IsDefined(t,id))
			{
				return System.Enum.Parse(t,id);
			}
			
			return null;
		}
	}

	[System.Serializable]
	[XmlRootAttribute("Балансовые_настройки")]
	public class gameData
	{
		[XmlArrayAttribute("Список")]
		public sectionData[] data;

		[System.Serializable]
		public class sectionData
		{
			[XmlAttribute("Раздел")]
			public string description;

			[XmlElement("Связанные_данные")]
			public subData[] dataSection;

			[System.Serializable]
			public class subData
			{
				[XmlAttribute("Имя_объекта")]
				public string idName;

				[XmlAttribute("Id_объекта")]
				public int id;

				[XmlElement("Возвращаемые_данные")]
				public valueGet[] values;
			}
		}
	}
}
