/*
 * Inspector-serialized description of a building. It holds sell, upgrade and move flags, per-level
 * upgrade entries, the current level and the resource type it yields. Text is stored as indices
 * into LangXML and resolved on every read. initInfoUpgrade holds one level's sell and upgrade
 * costs, profit and process time.
 */
using UnityEngine;

[System.Serializable]
public class initInfoBuild {
	
	
	public bool Sell;
	public bool Upgrade;
	public bool Moved;
	public initInfoUpgrade[] infoUpgrade;
	
	public int currentLevel;
	
	public GameResources typeprofit;
	
	/// <summary>
	/// -1 marks a label that has not been assigned in the inspector.
	/// </summary>
	[SerializeField]
	private int indexTitle = -1; 
	public string title {
		get {
			return LangXML.Label(indexTitle);
		}
	}
	
	[SerializeField]
	private int indexDescription = -1; 
	public string description {
		get {
			return LangXML.Label(indexDescription);
		}
	}
	
	[SerializeField]
	private int indexTxtProfit = -1; 
	public string profit {
		get {
			return LangXML.Label(indexTxtProfit);
		}
	}

	[SerializeField]
	private int indexTxtLastUpgrade = -1; 
	public string lastupgrade {
		get {
			return LangXML.Label(indexTxtLastUpgrade);
		}
	}
	
	public string iconname = string.Empty;
	
}

[System.Serializable]
public class initInfoUpgrade {
	
	public int costsell = 120;
	public int costupgrade;
	public int profitupgrade = 100;
	public float timeprocess;
	public int profit;
}
