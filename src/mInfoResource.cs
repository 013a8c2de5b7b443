/*
 * Pairs a resource type with an amount, stored as two XML attributes; id and name derive from the
 * enum value.
 */
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class mInfoResource {
	[XmlAttribute("Количество")]
	public int count;
	[XmlAttribute("Тип_ресурса")]
	public GameResources resource;
	[HideInInspector]
	public bool correct;
	
	public int id{
		get{
			return (int)resource;
		}
	}
	
	public string name{
		get{
			return resource.ToString();
		}
	}
	
	/// <summary>
	/// XmlSerializer requires a public parameterless constructor.
	/// </summary>
	public mInfoResource(){
		
	}
	
	public mInfoResource(GameResources _set, int _count){
		count=_count;
		resource=_set;	
	}
}
