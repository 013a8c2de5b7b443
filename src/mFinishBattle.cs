/*
 * Drives the end-of-battle windows. updateInfo fills the win window with earned stars and award
 * resources, StartInit prepares the losing window, and the static Input property carries out the
 * button the player picks. Both setup methods record the consumables used in the battle, and Input
 * later charges them as negative resource amounts whether the player claims a win or leaves after
 * a loss. Per-arena star levels live in the static Stars array, which Save and ApplySave persist.
 * Input does nothing until one of the setup methods has run once and set use.
 */
using UnityEngine;
using System.Collections;

public class mFinishBattle : MonoBehaviour
{
	[SerializeField]
	private UISprite[] awardsIconInfo;
	[SerializeField]
	private UILabel[] awardsInfo;
	[SerializeField]
	private UILabel[] localizeTxt;
	[SerializeField]
	private UISprite iconMain;
	[SerializeField]
	private UISprite[] awardStars;
	[SerializeField]
	private UISprite[] shadeStars;
	[SerializeField]
	private GameObject losingWin;
	[SerializeField]
	private UISprite liconMain;
	private bool isLocalize = false;
	
	private static mFinishBattle use;
	private mInfoResource[] bonusWinBattle = null;
	private int countAwards;
	/// <summary>
	/// Best level reached per arena, indexed by battle index minus one; ApplySave also reads slot
	/// 17 as the teleport's highest open level.
	/// </summary>
	public static int[] Stars = new int[18]; 
	/// <summary>
	/// Held between updateInfo and the claim button, which applies them.
	/// </summary>
	private static int countWinStar = 0;
	private static int maxLevelWin = 0;
	
	/// <summary>
	/// Writes the 18 values separated by commas, with no trailing comma.
	/// </summary>
	public static string Save
	{
		get
		{
			string save = string.Empty;
			
			for(int i = 0; i < 17; i++)
				save += Stars[i] + ",";
			
			save+=Stars[17];
			
			return save;
		}
	}
	/// <summary>
	/// Keeps the given array itself, so the caller's array and Stars are the same object. Anything
	/// other than 18 values resets every level to 0 and leaves maxOpenLevel unchanged.
	/// </summary>
	public static int[] ApplySave
	{
		set
		{
			if(value != null && value.Length == 18)
			{
				Stars = value;
				mTeleport.maxOpenLevel = Stars[17];
			}
			else
			{
				Stars = new int[18];
			}
		}
	}
	private void Localize()
	{
		localizeTxt[0].text = LangXML.Label(26);
		localizeTxt[1].text = LangXML.Label(27);
		localizeTxt[2].text = LangXML.Label(28);
		localizeTxt[3].text = LangXML.Label(29);
		localizeTxt[4].text = LangXML.Label(30);
		localizeTxt[5].text = LangXML.Label(31);
		localizeTxt[6].text = LangXML.Label(401);
		localizeTxt[7].text = LangXML.Label(139);
		localizeTxt[8].text = LangXML.Label(777);
		localizeTxt[9].text = LangXML.Label(778);
		localizeTxt[10].text = LangXML.Label(30);
	}
	
	/// <summary>
	/// Closes whichever end window is showing; the assigned value is ignored, so hide = false also
	/// closes it.
	/// </summary>
	private bool hide{
		set
		{
			if(this.gameObject.active)
				sWin.DisablePanel(3);
			else if(losingWin.active)
				sWin.DisablePanel(4);
		}
	} 
	
	/// <summary>
	/// Prepares the losing window. usedResources must hold at least five counts, which are
	/// reordered into the CostConsumables slots that Input charges.
	/// </summary>
	public void StartInit(string icon, params int[] usedResources)
	{
		Battle.Starting = true;
		Battle.isPlay = false;
		if(!isLocalize)
		{
			isLocalize = true;
			use = this;
			Localize();		
		}		
		liconMain.spriteName = icon;
		
		 CostConsumables = new int[5];
		 CostConsumables[0] = usedResources[1];//Elemental
		 CostConsumables[1] = usedResources[4];//EnergyPoition
		 CostConsumables[2] = usedResources[0];//FireballScroll
		 CostConsumables[3] = usedResources[3];//HealingSalve
		 CostConsumables[4] = usedResources[2];//Fodder
		
		sWin.ActivatedPanel(4);
	}

	private static int[] CostConsumables = new int[5];
	
	/// <summary>
	/// Codes 22 and 24 close the window and restart the selected battle; 21 claims a win and 23
	/// leaves after a loss. Only 21 grants bonus awards, stars and level progress, while both 21
	/// and 23 pass the consumable costs to Player.AddResources as negative amounts.
	/// </summary>
	public static int Input
	{ 
		set{
			if(use != null)
			{
				if(value == 22)
				{
					use.hide = true;
					Battle.Starting = false;
					infoBattle.ToBattle(mTeleport.selectBattleIndex);
				}
				else 
				if(value == 21)
				{
					SoundManager.PlayOneShot("GUISounds", "ApplyWinBattle");
					DragCamera.Stopped = false;
					Battle.Starting = false;
					
					// Arena slot in Stars for the selected battle; for example, battle 3 uses slot
					// 2.
					int iArena = mTeleport.selectBattleIndex - 1;
					int bonusCount = use.bonusWinBattle != null ? use.bonusWinBattle.Length : 0;
					
					// The first five entries charge the consumables, followed by any bonus awards
					// from updateInfo, including the princess fireball scrolls.
					mInfoResource[] teleport = new mInfoResource[5 + bonusCount];
					teleport[0] = new mInfoResource(GameResources.Apples, -CostConsumables[0]);
					teleport[1] = new mInfoResource(GameResources.EnergyPoition, -CostConsumables[1]);
					teleport[2] = new mInfoResource(GameResources.FireballScroll, -CostConsumables[2]);
					teleport[3] = new mInfoResource(GameResources.HealingSalve, -CostConsumables[3]);
					teleport[4] = new mInfoResource(GameResources.Ammunition, -CostConsumables[4]);
					
					for(int i = 0; i < bonusCount; i++)
					{
						teleport[i + 5] = new mInfoResource();
						teleport[i + 5] = use.bonusWinBattle[i];
					}
					
					mSkills.CountStar+=countWinStar;
					
					// The stored arena level only ever rises, and so do the passed levels that the teleport lists.
					if(maxLevelWin > Stars[iArena])
						Stars[iArena] = maxLevelWin;
					if(mTeleport.selectBattleIndex > mTeleport.maxOpenLevel)
						mTeleport.maxOpenLevel = mTeleport.selectBattleIndex;
					
					
					use.hide = true;
					
					IslandWorld.UpdateStoryLine(IslandWorld.TypeUpdateStoryLine.ApplyWinBattle, mTeleport.selectBattleIndex);
					IslandWorld.UpdateStoryLine(IslandWorld.TypeUpdateStoryLine.QuestProcessing, 5, (float)infoBattle.countKillMonsters);
					
					Player.AddResources(teleport, true);
				}
				else if(value == 24)
				{
					use.hide = true;
					Battle.Starting = false;
					infoBattle.ToBattle(mTeleport.selectBattleIndex);
				}
				else if(value == 23)
				{
					DragCamera.Stopped = false;
					Battle.Starting = false;
					use.hide = true;
					mInfoResource[] teleport = new mInfoResource[5 ];
					teleport[0] = new mInfoResource(GameResources.Apples, -CostConsumables[0]);
					teleport[1] = new mInfoResource(GameResources.EnergyPoition, -CostConsumables[1]);
					teleport[2] = new mInfoResource(GameResources.FireballScroll, -CostConsumables[2]);
					teleport[3] = new mInfoResource(GameResources.HealingSalve, -CostConsumables[3]);
					teleport[4] = new mInfoResource(GameResources.Ammunition, -CostConsumables[4]);
					Debug.Log("ammution: " + CostConsumables[4]);
					Player.AddResources(teleport, true);
				}
			}
		}
	}
	
	
	/// <summary>
	/// Shows or hides the shade stars; label 6 is visible only while they are hidden.
	/// </summary>
	private bool showShadeStars{
		set{
			for(int i = 0; i < shadeStars.Length; i++)
				shadeStars[i].enabled = value;
			localizeTxt[6].enabled = !value;
			
		}
	}
	/// <summary>
	/// Blinks award slot index against label 7, with each phase lasting delay seconds. The loop
	/// never ends on its own and stops only when the coroutine is stopped or the object is
	/// deactivated.
	/// </summary>
	IEnumerator playEffectBonus(float delay, int index)
	{
		while(true)
		{
			yield return new WaitForSeconds(delay);
			showAward(index, false);
			localizeTxt[7].enabled = true;
			yield return new WaitForSeconds(delay);
			localizeTxt[7].enabled = false;
			showAward(index, true);
		}
	}

	
	/// <summary>
	/// Fills the win window and then activates panel 3. Stars below currentLevel appear only when
	/// countStars is positive, and those under the previous maxLevel are dimmed; for example,
	/// currentLevel 3 with maxLevel 1 shows one dim star and two bright ones.
	/// </summary>
	public void updateInfo(int currentLevel,int maxLevel,int countStars,mInfoResource[] bonusAwards, string iconBattle, int countFierball, int countElemental, int countSoulShots, int countHealth, int countEnergy)
	{
		Battle.Starting = true;
		Battle.isPlay = false;
		if(!isLocalize)
		{
			isLocalize = true;
			use = this;
			Localize();		
		}
		iconMain.spriteName = iconBattle;
		CostConsumables = new int[5];
		CostConsumables[0] = countElemental;
		CostConsumables[1] = countEnergy;
		CostConsumables[2] = countFierball;
		CostConsumables[3] = countHealth;
		CostConsumables[4] = countSoulShots;
		
		bool show = countStars > 0;
		for(int i = 0; i < awardStars.Length; i++ )
		{
			bool alive = show && i < currentLevel; 
			awardStars[i].enabled = alive;
			if(alive) awardStars[i].alpha = i < maxLevel ? 0.65f : 1;
		}
		countWinStar = countStars;
		maxLevelWin = currentLevel > maxLevel ? currentLevel : maxLevel;
		showShadeStars = show;
		
		localizeTxt[7].enabled = false;
		bonusWinBattle = null;
		
		int aresnal = mTeleport.selectLevelIndex;
		int iBattle = mTeleport.selectBattleIndex;
		// Reads the award entries for the selected battle and level index, keeping at most three;
		// missing data leaves the award list empty.
		mData.valueGet[] m = mData.valuesGet("AwardApplyWinBattle", iBattle + "_Battle", aresnal);
		
		countAwards = m != null ? m.Length : 0;
		if(countAwards > 3) countAwards = 3;
		
		bonusWinBattle = new mInfoResource[countAwards];
		
		for(int i = 0; i < countAwards; i++)
		{
			bonusWinBattle[i] = new mInfoResource((GameResources)(int)m[i].isType(typeof(GameResources)), m[i].value);
		}
		
		if(countAwards > 0)
			bonusWinBattle[0].count = Mathf.RoundToInt(bonusWinBattle[0].count * mCollections.kefAdd(mCollections.typeId.C4));
		
		for(int i = 0; i < countAwards; i++ )
		{
			awardsInfo[i].text = bonusWinBattle[i].count.ToString();
			awardsIconInfo[i].spriteName = bonusWinBattle[i].name;
			showAward(i, true);
		}
		// Hides the unused award slots, including slot 3 until the princess bonus fills it.
		if(countAwards < 3)
		{
			for(int i = countAwards; i < awardsInfo.Length; i++ )
				showAward(i, false);
		}
		
		// A fully healthy princess adds fireball scrolls in slot 3: 2 up to battle 4, 4 after it,
		// and 6 after it when the level index is above 0.
		if(infoBattle.isFullHealthPrincess)
		{
			System.Array.Resize(ref bonusWinBattle, countAwards+1);
			
			int count = 2;
			if(iBattle > 4)
			{
				count = 4;
				if(aresnal > 0)
					count = 6;
			}
			awardsIconInfo[3].spriteName = "FlameScroll";
			awardsInfo[3].text = count.ToString();
			
			bonusWinBattle[countAwards] = new mInfoResource(GameResources.FireballScroll, count);
			countAwards++;
		}
		
		sWin.ActivatedPanel(3);
	}
	
	/// <summary>
	/// With the princess bonus, slot 3 blinks every 2.5 s while countAwards is at most 3, which
	/// happens when fewer than three regular awards were found. With four awards it stays shown.
	/// </summary>
	private void OnEnable()
	{
		if(infoBattle.isFullHealthPrincess)
		{
			if(countAwards <= 3)
				StartCoroutine(playEffectBonus(2.5f,3));
			else
				showAward(3, true);
		}
	}
	public void showAward(int i,bool show)
	{
		awardsIconInfo[i].enabled = show;
		awardsInfo[i].enabled = show;
	}
}
