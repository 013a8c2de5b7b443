/*
 * Defines XML-serializable records that pair a gadget or consumable type, or a turret subtype,
 * with a show flag, an allow flag or an added count; the XmlAttribute names set the attribute
 * names written to the XML.
 */
using UnityEngine;
using System.Xml;
using System;
using System.Xml.Serialization;

[Serializable]
public class ShowActiveElement
{
	[XmlAttribute("Тип_гаджета")]
    public infoBattle.listActiveElements type;

	[XmlAttribute("Показывать")]
	public bool show;

	public ShowActiveElement(infoBattle.listActiveElements _type, bool  _allow)
	{
		type = _type;
		show = _allow;
	}

	/// <summary>
	/// XmlSerializer needs a public parameterless constructor to create each record while reading;
	/// the other three classes have one for the same reason.
	/// </summary>
	public ShowActiveElement(){}
}

[Serializable]
public class AllowActiveElement
{
    [XmlAttribute("Тип_гаджета")]
    public infoBattle.listActiveElements type;

	[XmlAttribute("Разрешение")]
	public bool allowed;

	public AllowActiveElement(infoBattle.listActiveElements _type, bool  _allow)
	{
		type = _type;
		allowed = _allow;
	}

	public AllowActiveElement(){}
}


[Serializable]
public class CountBonusConsumables
{
	[XmlAttribute("Тип_расходника")]
	public infoBattle.listActiveElements type;
	
	[XmlAttribute("Количество")]
	public int countadd;
	
	public CountBonusConsumables(infoBattle.listActiveElements _type, int  _add)
	{
		type = _type;
		countadd = _add;
	}

	public CountBonusConsumables(){}
}

[Serializable]
public class AllowUpgradeTurret
{
	[XmlAttribute("Тип_турели")]
	public Turret.listSubTypeTurret type;
	
	[XmlAttribute("Разрешение")]
	public bool allowed;
	
	public AllowUpgradeTurret(Turret.listSubTypeTurret _type, bool  _allow)
	{
		type = _type;
		allowed = _allow;
	}

	public AllowUpgradeTurret(){}
}
