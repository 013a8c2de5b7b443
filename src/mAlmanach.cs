/*
 * Keeps the in-game almanac of spells, monsters and turrets. Static arrays record which monsters
 * and turrets the player has found, and a three-page book UI shows locked or unlocked cells plus a
 * description of the selected entry. Most static members reach instance fields through the static
 * use reference, so Localize must set it first. Discoveries come in through isMonsterDiscovered
 * and isTurretDiscovered, are written out as comma-separated strings by the Save properties and
 * are read back by ApplySave, which resets everything first. updateInfoUnlockedPage rebuilds cell
 * states from those arrays, while tInput, ShowSelectedId and showPage turn a number or id into a
 * page switch and a call to selectedCell.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class mAlmanach : MonoBehaviour {
	/// <summary>
	/// Holds ids of entries not yet viewed. Adding or deleting through ToListNewEntity and
	/// ToListDeleteNewEntity calls Player.Save(10) only when Add or Delete returns true.
	/// </summary>
	[SerializeField] private tSliderNewEntity listNewEntity;
	
	/// <summary>
	/// Single instance used by the static members. It is null until Localize assigns it, and only
	/// ApplySave, Reset and SaveNewEntity check for that.
	/// </summary>
	private static mAlmanach use;
	
	/// <summary>
	/// Background sprite for an unselected cell, one per page index 0, 1 and 2, applied by
	/// unselectedCellsPage.
	/// </summary>
	private static string[] unselected = new string[]{"Tutorial_dragons_back", "Tutorial_enemy_back", "Info_win"};
	private static string selected = "Info_win_select";
	private static string lockcell = "Skill_Lock";
	
	#region save/load
	/// <summary>
	/// Monsters in discovery order: the first indexLastMonsterSet slots are filled and the rest
	/// stay None. There are 22 slots, matching the 22 monster cells walked on page 1.
	/// </summary>
	private static Monsters[] discoveredMonsters = new Monsters[]{
		Monsters.None,Monsters.None,Monsters.None,Monsters.None,
		Monsters.None,Monsters.None,Monsters.None,Monsters.None,
		Monsters.None,Monsters.None,Monsters.None,Monsters.None,
		Monsters.None,Monsters.None,Monsters.None,Monsters.None,
		Monsters.None,Monsters.None,Monsters.None,Monsters.None,
		Monsters.None,Monsters.None
	};
	
	/// <summary>
	/// Turrets in discovery order, 18 slots, filled by the same rule as discoveredMonsters;
	/// updateInfoUnlockedPage stops reading at the first None.
	/// </summary>
	private static Turret.listSubTypeTurret[] discoveredTurrets = new Turret.listSubTypeTurret[]{
		Turret.listSubTypeTurret.None,Turret.listSubTypeTurret.None,
		Turret.listSubTypeTurret.None,Turret.listSubTypeTurret.None,
		Turret.listSubTypeTurret.None,Turret.listSubTypeTurret.None,
		Turret.listSubTypeTurret.None,Turret.listSubTypeTurret.None,
		Turret.listSubTypeTurret.None,Turret.listSubTypeTurret.None,
		Turret.listSubTypeTurret.None,Turret.listSubTypeTurret.None,
		Turret.listSubTypeTurret.None,Turret.listSubTypeTurret.None,
		Turret.listSubTypeTurret.None,Turret.listSubTypeTurret.None,
		Turret.listSubTypeTurret.None,Turret.listSubTypeTurret.None
	};
	
	/// <summary>
	/// Set once every slot is filled, so the discovery setter returns at once instead of scanning.
	/// </summary>
	private static bool isAllDiscoveredMonster = false;//темная магия - не трогать)
	private static bool isAllDiscoveredTurret = false;
	
	/// <summary>
	/// Number of filled slots in each discovery array, which is also the index where the next
	/// discovery is written.
	/// </summary>
	private static int indexLastMonsterSet = 0;
	private static int indexLastTurretSet = 0;
	/// <summary>
	/// Book number of the last monster listed by updateInfoUnlockedPage (its info index plus 20),
	/// or -1 before any. showPage uses it to reopen that entry when page 1 is shown.
	/// </summary>
	private static int lastIndexCellDiscoveredMonsters = -1;
	
	/// <summary>
	/// Does nothing until Localize has set use. Reset runs first so loaded entries replace the
	/// current ones: the loaders overwrite only as many slots as were saved, and listNewEntity
	/// would otherwise keep growing.
	/// </summary>
	public static void ApplySave(){
		if(use != null){
			Reset();
			ApplySaveDiscoveredMonsters		= MySaveData.DataGame.GetArray<int>("AlmanachDiscoveredMonsters", false);
			ApplySaveDiscoveredTurrets		= MySaveData.DataGame.GetArray<int>("AlmanachDiscoveredTurrets", false);
			ApplySaveNewEntity				= MySaveData.DataGame.GetArray<string>("AlmanachNewEntity", false);
		}
	}
	
	static int[] ApplySaveDiscoveredMonsters{ // почему повторяю??? - потому-что нет int <=> enum в LitteIO=)))))
		set{
			if(value != null){
				// The array length becomes the filled count, so a save holding all 22 entries also
				// marks the list complete; each int is cast back to the enum.
				indexLastMonsterSet = value.Length;
				if(indexLastMonsterSet == discoveredMonsters.Length) isAllDiscoveredMonster = true;
				for(int i=0; i<indexLastMonsterSet; i++){
					discoveredMonsters[i] = (Monsters)value[i];
				}
			}
		}
	}
	
	/// <summary>
	/// Writes the filled slots as their enum ints joined by commas. For example, three slots
	/// holding 4, 7 and 2 give "4,7,2"; with no discoveries it returns an empty string.
	/// </summary>
	public static string SaveDiscoveredMonsters{
		get{
			int to = indexLastMonsterSet;
			string save = string.Empty;
			if(to > 0){
				// The last value is appended after the loop so that no comma follows it.
				to--;
				for(int i=0; i<to; i++) save += (int)discoveredMonsters[i] + ",";
				save += (int)discoveredMonsters[to];
			}
			return save;
		}
	}
	
	/// <summary>
	/// Same as the monster setter, for the 18 turret slots.
	/// </summary>
	static int[] ApplySaveDiscoveredTurrets{
		set{
			if(value != null){
				indexLastTurretSet = value.Length;
				if(indexLastTurretSet == discoveredTurrets.Length) isAllDiscoveredTurret = true;
				for(int i=0; i<indexLastTurretSet; i++){
					discoveredTurrets[i] = (Turret.listSubTypeTurret)value[i];
				}
			}
		}
	}
	
	/// <summary>
	/// Same format as SaveDiscoveredMonsters, over the filled turret slots.
	/// </summary>
	public static string SaveDiscoveredTurrets{
		get{
			int to = indexLastTurretSet;
			string save = string.Empty;
			if(to > 0){
				to--;
				for(int i=0; i<to; i++) save += (int)discoveredTurrets[i] + ",";
				save += (int)discoveredTurrets[to];
			}
			return save;
		}
	}
	
	/// <summary>
	/// Adds each saved id straight to listNewEntity rather than through ToListNewEntity, so loading
	/// triggers no Player.Save. use must be set, which ApplySave has already checked.
	/// </summary>
	static string[] ApplySaveNewEntity{
		set{
			if(value != null){
				int l = value.Length;
				for(int i=0; i<l; i++) use.listNewEntity.Add(value[i]);
			}
		}
	}
	
	/// <summary>
	/// Takes the serialized form from listNewEntity, or an empty string while no instance is set.
	/// </summary>
	public static string SaveNewEntity{
		get{
			return use != null ? use.listNewEntity.Save : string.Empty;
		}
	}
	
	/// <summary>
	/// Returns to new-game state: empty new-entity list, zero counts, cleared completion flags, and
	/// fresh arrays of None with the same sizes as the initial ones.
	/// </summary>
	public static void Reset(){
		if(use != null) use.listNewEntity.Clear();
		indexLastMonsterSet = indexLastTurretSet =  0;
		isAllDiscoveredMonster = isAllDiscoveredTurret = false;
		
		discoveredTurrets = new Turret.listSubTypeTurret[]{
			Turret.listSubTypeTurret.None,Turret.listSubTypeTurret.None,
			Turret.listSubTypeTurret.None,Turret.listSubTypeTurret.None,
			Turret.listSubTypeTurret.None,Turret.listSubTypeTurret.None,
			Turret.listSubTypeTurret.None,Turret.listSubTypeTurret.None,
			Turret.listSubTypeTurret.None,Turret.listSubTypeTurret.None,
			Turret.listSubTypeTurret.None,Turret.listSubTypeTurret.None,
			Turret.listSubTypeTurret.None,Turret.listSubTypeTurret.None,
			Turret.listSubTypeTurret.None,Turret.listSubTypeTurret.None,
			Turret.listSubTypeTurret.None,Turret.listSubTypeTurret.None
		};
		
		discoveredMonsters = new Monsters[]{
			Monsters.None,Monsters.None,Monsters.None,Monsters.None,
			Monsters.None,Monsters.None,Monsters.None,Monsters.None,
			Monsters.None,Monsters.None,Monsters.None,Monsters.None,
			Monsters.None,Monsters.None,Monsters.None,Monsters.None,
			Monsters.None,Monsters.None,Monsters.None,Monsters.None,
			Monsters.None,Monsters.None
		};
	}
	
	/// <summary>
	/// Adds an id to the new-entity list and saves only when Add returns true; use must be set.
	/// </summary>
	public static string ToListNewEntity{
		set{if(use.listNewEntity.Add(value)) Player.Save(10);}
	}
	
	/// <summary>
	/// Removes an id and saves only when Delete returns true; selectedCell calls it every time an
	/// entry is shown.
	/// </summary>
	public static string ToListDeleteNewEntity{
		set{if(use.listNewEntity.Delete(value)) Player.Save(10);}
	}
	#endregion
	
	/// <summary>
	/// Searches info entries 0 to 67 and returns -1 when no entry has that id.
	/// </summary>
	public static int indexIdEquals(string id){ return use.indexIdEquals(id,0,68); }

	/// <summary>
	/// Maps the info index to a page: 0 to 17 go to page 0, 20 to 42 go to page 1, and anything
	/// else, including turret entries 50 to 67, falls to page 2. It then switches to that page,
	/// clears its cell highlights and shows the entry.
	/// </summary>
	public static void ShowSelectedId(string id){ // поиск в информации
		int index = indexIdEquals(id);
		int page = 2;//по умолчанию
		
		if(index > -1 && index < 18) page=0;
		else if(index > 19 && index < 43) page=1;
		
		use.showPage = page;
		use.unselectedCellsPage = page;
		use.selectedCell(page,index);
	}
	
	/// <summary>
	/// Sprite name of the info entry at that index; the index must lie inside infoDescription.
	/// </summary>
	public static string spriteName(int index){ return use.infoDescription[index].spriteName; }
	
	/// <summary>
	/// Linear search over the half-open range startIndex to endIndex, returning the first matching
	/// index or -1.
	/// </summary>
	private int indexIdEquals(string id, int startIndex, int endIndex){
		for(int i=startIndex; i<endIndex; i++) if(infoDescription[i].id.Equals(id)) return i;
		return -1;
	}

	/// <summary>
	/// Appends a monster at the next free slot unless the list is full or already holds it. Because
	/// the scan also meets the empty None slots, passing None does nothing while any slot is free.
	/// Each new monster also goes into the new-entity list, which may save the game.
	/// </summary>
	public static Monsters isMonsterDiscovered{
		set{
			if(isAllDiscoveredMonster) return;
			for(int i=0; i<discoveredMonsters.Length; i++) if(discoveredMonsters[i] == value) return;
			
			discoveredMonsters[indexLastMonsterSet] = value;
			indexLastMonsterSet++;
			ToListNewEntity = value.ToString();
			if(indexLastMonsterSet == discoveredMonsters.Length) isAllDiscoveredMonster = true;
		}
	}
	
	/// <summary>
	/// Same as isMonsterDiscovered for turrets, except that the new-entity add, and any save it
	/// triggers, runs before indexLastTurretSet is incremented.
	/// </summary>
	public static Turret.listSubTypeTurret isTurretDiscovered{
		set{
			if(isAllDiscoveredTurret) return;
			for(int i=0; i<discoveredTurrets.Length; i++) if(discoveredTurrets[i] == value) return;
				
			discoveredTurrets[indexLastTurretSet] = value;
			ToListNewEntity = value.ToString();
			indexLastTurretSet++;
			if(indexLastTurretSet == discoveredTurrets.Length) isAllDiscoveredTurret = true;
		}
	}
	
#region Page
	/// <summary>
	/// Brings one page to the front: it goes to local zero with its bookmark at x 460. Each other
	/// page i moves off to y = -1000 - 500·i (page 2 goes to -2000) with its bookmark at x 425.
	/// </summary>
	private int showPage {
		set{
			// When opening page 1 after a monster has been listed, reselects that monster through
			// tInput, whose 40 to 61 range maps back to info index value minus 20.
			if(value == 1 && lastIndexCellDiscoveredMonsters > -1) tInput = lastIndexCellDiscoveredMonsters;
			
			pages[value].transPage.localPosition = Vector3.zero;
			Vector3 localPos = pages[value].transBookMark.localPosition;
			localPos.x = 460f;
			pages[value].transBookMark.localPosition = localPos;
			
			int l = pages.Length;
			for(int i = 0; i < l; i++){
				if(i != value){
					pages[i].transPage.localPosition = new Vector3(0f,-1000f-500f*i,0f);
					localPos = pages[i].transBookMark.localPosition;
					localPos.x = 425f;
					pages[i].transBookMark.localPosition = localPos;
				}
			}
		}
	}
	
	/// <summary>
	/// Enables or disables every description label and icon of one page at once.
	/// </summary>
	private void showPageDescriptions(bool show, int indexPage){
		int l = pages[indexPage].iconDescription.Length;
		for(int i = 0; i < l; i++) pages[indexPage].iconDescription[i].enabled = show;
		l = pages[indexPage].textDescription.Length;
		for(int i = 0; i < l; i++) pages[indexPage].textDescription[i].enabled = show;
	}
	
	/// <summary>
	/// Blinks skill label textDescription[4] on page 2. Every 3 seconds of real time it shows
	/// LangXML.Label(711) for 1 second and then restores the text read at start, looping until
	/// stopped. The text is captured on start, so selectedCell sets the label before starting it.
	/// Real time keeps the blink running whatever Time.timeScale is, and the clock is checked only
	/// every fourth frame.
	/// </summary>
	private IEnumerator textTurretLockSkill_3(){
		string str = pages[2].textDescription[4].text;
		while(true){
			float time = Time.realtimeSinceStartup+3f;
			while(time > Time.realtimeSinceStartup){yield return null; yield return null; yield return null;yield return null;};
			pages[2].textDescription[4].text = LangXML.Label(711);
			time = Time.realtimeSinceStartup+1f;
			while(time > Time.realtimeSinceStartup){yield return null; yield return null; yield return null;yield return null;};
			pages[2].textDescription[4].text = str;
		}
	}
	
	/// <summary>
	/// Same blink for skill label textDescription[3].
	/// </summary>
	private IEnumerator textTurretLockSkill_2(){
		string str = pages[2].textDescription[3].text;
		while(true){
			float time = Time.realtimeSinceStartup+3f;
			while(time > Time.realtimeSinceStartup){yield return null; yield return null; yield return null;yield return null;};
			pages[2].textDescription[3].text = LangXML.Label(711);
			time = Time.realtimeSinceStartup+1f;
			while(time > Time.realtimeSinceStartup){yield return null; yield return null; yield return null;yield return null;};
			pages[2].textDescription[3].text = str;
		}
	}
	
	/// <summary>
	/// Same blink for skill label textDescription[2].
	/// </summary>
	private IEnumerator textTurretLockSkill_1(){
		string str = pages[2].textDescription[2].text;
		while(true){
			float time = Time.realtimeSinceStartup+3f;
			while(time > Time.realtimeSinceStartup){yield return null; yield return null; yield return null;yield return null;};
			pages[2].textDescription[2].text = LangXML.Label(711);
			time = Time.realtimeSinceStartup+1f;
			while(time > Time.realtimeSinceStartup){yield return null; yield return null; yield return null;yield return null;};
			pages[2].textDescription[2].text = str;
		}
	}
	
	/// <summary>
	/// Becomes true once Localize has run.
	/// </summary>
	public static bool isLocalize = false;
	
	/// <summary>
	/// Builds twelve strings for a turret id. Index 0 is a range text; 1 and 2 are entries from the
	/// '#'-separated labels 723 and 724. For skill slot k from 0 to 2, index 3+k holds its title
	/// and text, 6+k its icon sprite, and 9+k "true" when mSkills.isAllowed agrees, else empty.
	/// Unknown ids leave all twelve empty.
	/// </summary>
	private string[] GetAdditionalInfoTurret(string id){
		string[] ret = new string[] {
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty
		};
		string[] statsE = LangXML.Label(723).Split('#');
		string[] statsT = LangXML.Label(724).Split('#');
		// The two label lists must split into exactly 6 and 5 parts, because the cases read statsE
		// up to index 5 and statsT up to index 4. Otherwise every field stays empty and
		// selectedCell hides the skill rows.
		bool check = statsE != null && statsE.Length == 6 && statsT != null && statsT.Length == 5;
		if(!check) return ret;
		//свойства и порядок характеристик башен
		switch(id){
			
			// Base turrets fill only the three stat fields and leave every skill slot empty.
			case "Lookout":
				ret[ 0] = "3-6";
				ret[ 1] = statsE[0];
				ret[ 2] = statsT[0];
				break;
				
			case "Watchtower":
				ret[ 0] = "6-12";
				ret[ 1] = statsE[1];
				ret[ 2] = statsT[1];
				break;
				
			// One-skill turrets fill slot 0 only, which is fields 3, 6 and 9.
			case "FreezeShooter":
				ret[ 0] = "12-24";
				ret[ 1] = statsE[2];
				ret[ 2] = statsT[2];
				ret[ 3] = LangXML.Label(331)+". "+LangXML.Label(332);
				ret[ 6] = "Radial_menu_BAS_SKIL_Ice_Thorns";
				ret[ 9] = mSkills.isAllowed("ThomsWave")? "true" : string.Empty;
				break;
				
			// Upgraded turrets fill all three skill slots: slot 1 uses fields 4, 7 and 10, and
			// slot 2 uses 5, 8 and 11.
			case "FreezeDart":
				ret[ 0] = "12-40";
				ret[ 1] = statsE[3];
				ret[ 2] = statsT[3];
				ret[ 3] = LangXML.Label(331)+". "+LangXML.Label(332);
				ret[ 6] = "Radial_menu_BAS_SKIL_Ice_Thorns";
				ret[ 9] = mSkills.isAllowed("ThomsWave")? "true" : string.Empty;
				
				ret[ 4] = LangXML.Label(333)+". "+LangXML.Label(334);
				ret[ 7] = "Radial_menu_BAS_SKIL_Glazier";
				ret[10] = mSkills.isAllowed("Glazier")? "true" : string.Empty;
				
				ret[ 5] = LangXML.Label(335)+". "+LangXML.Label(336);
				ret[ 8] = "Radial_menu_BAS_SKIL_Zero_Cold";
				ret[11] = mSkills.isAllowed("ZeroCold")? "true" : string.Empty;
				break;
				
			case "Catcher":
				ret[ 0] = "20-38";
				ret[ 1] = statsE[2];
				ret[ 2] = statsT[2];
				ret[ 3] = LangXML.Label(325)+". "+LangXML.Label(326);
				ret[ 6] = "Radial_menu_BAS_SKIL_Poison";
				ret[ 9] = mSkills.isAllowed("Poison")? "true" : string.Empty;
				break;
				
			case "CatcherSuper":
				ret[ 0] = "3-4.5";
				ret[ 1] = statsE[2];
				ret[ 2] = statsT[1];
				ret[ 3] = LangXML.Label(325)+". "+LangXML.Label(326);
				ret[ 6] = "Radial_menu_BAS_SKIL_Poison";
				ret[ 9] = mSkills.isAllowed("Poison")? "true" : string.Empty;
				
				ret[ 4] = LangXML.Label(327)+". "+LangXML.Label(328);
				ret[ 7] = "Radial_menu_BAS_SKIL_Sleep";
				ret[10] = mSkills.isAllowed("SleepyHollow")? "true" : string.Empty;
				
				ret[ 5] = LangXML.Label(329)+". "+LangXML.Label(330);
				ret[ 8] = "Radial_menu_BAS_SKIL_Net";
				ret[11] = mSkills.isAllowed("Trapper")? "true" : string.Empty;
				break;
			
			case "ArcanePillar":
				ret[ 0] = "1-4";
				ret[ 1] = statsE[5];
				ret[ 2] = statsT[0];
				break;
	
			case "ArcanePillarSuper":
				ret[ 0] = "2-8";
				ret[ 1] = statsE[5];
				ret[ 2] = statsT[0];
				break;
			
			case "Golem":
				ret[ 0] = "4-16";
				ret[ 1] = statsE[5];
				ret[ 2] = statsT[2];
				ret[ 3] = LangXML.Label(343)+". "+LangXML.Label(344);
				ret[ 6] = "Radial_menu_ARC_SKIL_Vengeance";
				ret[ 9] = mSkills.isAllowed("Vengeance")? "true" : string.Empty;
				break;
	
			case "Golems":
				ret[ 0] = "8-32";
				ret[ 1] = statsE[5];
				ret[ 2] = statsT[2];
				ret[ 3] = LangXML.Label(343)+". "+LangXML.Label(344);
				ret[ 6] = "Radial_menu_ARC_SKIL_Vengeance";
				ret[ 9] = mSkills.isAllowed("Vengeance")? "true" : string.Empty;
				
				ret[ 4] = LangXML.Label(345)+". "+LangXML.Label(346);
				ret[ 7] = "Radial_menu_ARC_SKIL_AdvReciept";
				ret[10] = mSkills.isAllowed("AdvancedReciept")? "true" : string.Empty;
				
				ret[ 5] = LangXML.Label(347)+". "+LangXML.Label(348);
				ret[ 8] = "Radial_menu_ARC_SKIL_Blade";
				ret[11] = mSkills.isAllowed("MechanizedAttack")? "true" : string.Empty;
				break;
	
			case "Captain":
				ret[ 0] = "10-15";
				ret[ 1] = statsE[3];
				ret[ 2] = statsT[3];
				ret[ 3] = LangXML.Label(349)+". "+LangXML.Label(350);
				ret[ 6] = "Radial_menu_ARC_SKIL_WarCry";
				ret[ 9] = mSkills.isAllowed("WarCry")? "true" : string.Empty;
				break;
	
			case "Commander":
				ret[ 0] = "25";
				ret[ 1] = statsE[3];
				ret[ 2] = statsT[2];
				ret[ 3] = LangXML.Label(349)+". "+LangXML.Label(350);
				ret[ 6] = "Radial_menu_ARC_SKIL_WarCry";
				ret[ 9] = mSkills.isAllowed("WarCry")? "true" : string.Empty;
				
				ret[ 4] = LangXML.Label(351)+". "+LangXML.Label(352);
				ret[ 7] = "Radial_menu_ARC_SKIL_6thSense";
				ret[10] = mSkills.isAllowed("SixthSense")? "true" : string.Empty;
				
				ret[ 5] = LangXML.Label(353)+". "+LangXML.Label(354);
				ret[ 8] = "Radial_menu_ARC_SKIL_Slam";
				ret[11] = mSkills.isAllowed("Slam")? "true" : string.Empty;
				break;
	
			case "Cannon":
				ret[ 0] = "18-24";
				ret[ 1] = statsE[1];
				ret[ 2] = statsT[2];
				break;
	
			case "CannonSuper":
				ret[ 0] = "24-36";
				ret[ 1] = statsE[2];
				ret[ 2] = statsT[2];
				break;
	
			case "Sieger":
				ret[ 0] = "36-54";
				ret[ 1] = statsE[2];
				ret[ 2] = statsT[3];
				ret[ 3] = LangXML.Label(355)+". "+LangXML.Label(356);
				ret[ 6] = "Radial_menu_CAN_SKIL_Immolate";
				ret[ 9] = mSkills.isAllowed("Immolate")? "true" : string.Empty;
				break;
	
			case "SiegerSuper":
				ret[ 0] = "64-96";
				ret[ 1] = statsE[3];
				ret[ 2] = statsT[4];
				ret[ 3] = LangXML.Label(355)+". "+LangXML.Label(356);
				ret[ 6] = "Radial_menu_CAN_SKIL_Immolate";
				ret[ 9] = mSkills.isAllowed("Immolate")? "true" : string.Empty;
				
				ret[ 4] = LangXML.Label(357)+". "+LangXML.Label(358);
				ret[ 7] = "Radial_menu_CAN_SKIL_Catapult";
				ret[10] = mSkills.isAllowed("Catapult")? "true" : string.Empty;
				
				ret[ 5] = LangXML.Label(359)+". "+LangXML.Label(360);
				ret[ 8] = "Radial_menu_CAN_SKIL_Schrapnel";
				ret[11] = mSkills.isAllowed("Schrapnel")? "true" : string.Empty;
				break;
	
			case "Rockets":
				ret[ 0] = "12";
				ret[ 1] = statsE[3];
				ret[ 2] = statsT[0];
				ret[ 3] = LangXML.Label(361)+". "+LangXML.Label(362);
				ret[ 6] = "Radial_menu_CAN_SKIL_Missile";
				ret[ 9] = mSkills.isAllowed("TacticalCharge")? "true" : string.Empty;
				break;
	
			case "RocketArtillery":
				ret[ 0] = "12";
				ret[ 1] = statsE[4];
				ret[ 2] = statsT[0];
				ret[ 3] = LangXML.Label(361)+". "+LangXML.Label(362);
				ret[ 6] = "Radial_menu_CAN_SKIL_Missile";
				ret[ 9] = mSkills.isAllowed("TacticalCharge")? "true" : string.Empty;
				
				ret[ 4] = LangXML.Label(365)+". "+LangXML.Label(366);
				ret[ 7] = "Radial_menu_CAN_SKIL_Barrage";
				ret[10] = mSkills.isAllowed("Barrage")? "true" : string.Empty;
				
				ret[ 5] = LangXML.Label(363)+". "+LangXML.Label(364);
				ret[ 8] = "Radial_menu_CAN_SKIL_Decay";
				ret[11] = mSkills.isAllowed("HalfLife")? "true" : string.Empty;
				break;
		}
		return ret;
	}
	
	/// <summary>
	/// Fills the description area of one page for info entry indexInfo and highlights its cell.
	/// Title and body come from the LangXML keys indexXML[0] and indexXML[1]. The cell index equals
	/// indexInfo on page 0, is found by id on page 1, and is indexInfo - 50 on page 2.
	/// </summary>
	private void selectedCell(int indexPage, int indexInfo){
		
		int indexInfoCell = indexInfo;

		pages[indexPage].iconDescription[0].spriteName = infoDescription[indexInfo].spriteName;
		
		string textCell = LangXML.Label(infoDescription[indexInfo].indexXML[0]);
		string textInfo = LangXML.Label(infoDescription[indexInfo].indexXML[1]);
		// The monster title text carries more after '#': "A#B#C" gives title "A" and body "B#C",
		// and with no '#' IndexOf returns -1, so both keep the whole string. The body key is split
		// into parts 0, 1 and 2, which fill labels 3, 2 and 4 in that order.
		if(indexPage == 1){//фикс - на случай обнуления БС и повторений
			string[] bufStr0 = textCell.Split('#');//фикс многострочного описания в Bastion
			string[] bufStr1 = textInfo.Split('#');//фикс для Bastion'а
			if(bufStr0 != null){
				textInfo = textCell.Substring(textCell.IndexOf('#') + 1);
				textCell = bufStr0[0];
			}
			if(bufStr1 != null){
				pages[indexPage].textDescription[2].text = bufStr1[1];
				pages[indexPage].textDescription[3].text = bufStr1[0];
				pages[indexPage].textDescription[4].text = bufStr1[2];
			}
			// Monster cells are filled in discovery order, so the cell is found by matching the id
			// that updateInfoUnlockedPage stored on it.
			int l = pages[1].cells.Length;
			string id = infoDescription[indexInfo].id;
			for (int i = 0; i < l; i++){
				if(id.Equals(pages[1].cells[i].id)){
					indexInfoCell = i;
					break;
				}
			}
		}
		pages[indexPage].textDescription[0].text = textCell;
		pages[indexPage].textDescription[1].text = textInfo;
		
		// Stops all three blinks before choosing which to restart, so a blink from the previous
		// entry cannot overwrite the new labels.
		if(indexPage == 2){//башни
			string[] bufStr = GetAdditionalInfoTurret(infoDescription[indexInfo].id);
			StopCoroutine("textTurretLockSkill_1");
			StopCoroutine("textTurretLockSkill_2");
			StopCoroutine("textTurretLockSkill_3");
			
			// Each skill row shows its text, icon and a running blink only when its text is
			// non-empty; otherwise the label and icon are hidden.
			if(!string.IsNullOrEmpty(bufStr[3])){
				pages[indexPage].textDescription[2].text = bufStr[3];
				pages[indexPage].textDescription[2].enabled = true;
				StartCoroutine("textTurretLockSkill_1");
				pages[indexPage].iconDescription[1].spriteName = bufStr[6];
				pages[indexPage].iconDescription[1].enabled = true;
			} else {
				pages[indexPage].textDescription[2].enabled = false;
				pages[indexPage].iconDescription[1].enabled = false;
			}
				
			if(!string.IsNullOrEmpty(bufStr[4])){
				pages[indexPage].textDescription[3].text = bufStr[4];
				pages[indexPage].textDescription[3].enabled = true;
				StartCoroutine("textTurretLockSkill_2");
				pages[indexPage].iconDescription[2].spriteName = bufStr[7];
				pages[indexPage].iconDescription[2].enabled = true;
			} else {
				pages[indexPage].textDescription[3].enabled = false;
				pages[indexPage].iconDescription[2].enabled = false;
			}
			
			if(!string.IsNullOrEmpty(bufStr[5])){
				pages[indexPage].textDescription[4].text = bufStr[5];
				pages[indexPage].textDescription[4].enabled = true;
				StartCoroutine("textTurretLockSkill_3");
				pages[indexPage].iconDescription[3].spriteName = bufStr[8];
				pages[indexPage].iconDescription[3].enabled = true;
			} else {
				pages[indexPage].textDescription[4].enabled = false;
				pages[indexPage].iconDescription[3].enabled = false;
			}
			
			// Labels 5 to 7 show the range and the two stat words. These and the main label and
			// icons are enabled here because updateInfoUnlockedPage hides every description on
			// page 2.
			pages[indexPage].textDescription[5].text = bufStr[0];
			pages[indexPage].textDescription[6].text = bufStr[1];
			pages[indexPage].textDescription[7].text = bufStr[2];
			pages[indexPage].iconDescription[4].enabled = true;
			pages[indexPage].iconDescription[5].enabled = true;
			pages[indexPage].iconDescription[6].enabled = true;
			pages[indexPage].textDescription[5].enabled = true;
			pages[indexPage].textDescription[6].enabled = true;
			pages[indexPage].textDescription[7].enabled = true;
			
			// Turret info entries 50 to 67 match cells 0 to 17 in the same order; for example,
			// info 53 is cell 3.
			indexInfoCell = indexInfo-50;
			
			pages[indexPage].textDescription[0].enabled = true;
			pages[indexPage].textDescription[1].enabled = true;
			pages[indexPage].iconDescription[0].enabled = true;
			pages[indexPage].iconDescription[7].enabled = true;
		}
		
		// Viewing an entry removes it from the new-entity list; callers clear the page's other
		// highlights through unselectedCellsPage beforehand.
		ToListDeleteNewEntity = infoDescription[indexInfo].id;//удаление информации о новой сущности
		pages[indexPage].cells[indexInfoCell].background.spriteName = selected;
	}
#endregion
	
	/// <summary>
	/// Decodes one number into a UI action. Values of 100 and above open page value-100; 10 to 27
	/// show spell cell value-10; 40 to 61 show monster info value-20 (20 to 41); 70 to 87 show
	/// turret info value-20 (50 to 67), so 75 becomes info 55 and cell 5. Other values are ignored.
	/// The "Al_" collider names set in this class use the same numbers.
	/// </summary>
	public static int tInput{//test input;
		set{
			if(value >= 100){ // перелистывание страниц
				int page = value - 100;
				use.showPage = page;
				return;
			}
			if(value >= 10 && value < 28){//показать описание первой страницы
				use.unselectedCellsPage = 0;
				int index = value - 10;
				use.selectedCell(0,index);
				return;
			}
			if(value >= 40 && value < 62){//показать описание второй страницы
				use.unselectedCellsPage = 1;
				int index = value - 20;
				use.selectedCell(1,index);
				return;
			}
			if(value >= 70 && value < 88){//показать описание третьей страницы
				use.unselectedCellsPage = 2;
				int index = value - 20;
				use.selectedCell(2,index);
				return;
			}
		}
	}
	
	/// <summary>Обновление текстов на всех страницах и описании на Common странице
	/// и открытых ячеек</summary>
	public static void updateInfoPages(){
		// Page 0 is refreshed and shown first, and tInput 10 clears its highlights and selects its
		// first spell. Pages 1 and 2 are refreshed afterwards, so showPage never takes its page-1
		// branch here.
		use.updateInfoUnlockedPage(0);
		use.showPage = 0; //просмотр скиллов
		tInput = 10; // а тут обнуление
		
		use.updateInfoUnlockedPage(1);
		use.updateInfoUnlockedPage(2);
	}

	/// <summary>
	/// Rebuilds the locked or unlocked state of a page's cells from the discovery data; any page
	/// number other than 0, 1 or 2 does nothing.
	/// </summary>
	private void updateInfoUnlockedPage(int indexPage){
		switch(indexPage){
			case 2:// башни
				// Turrets keep fixed cells: all 18 are locked, then each discovered turret unlocks
				// the cell at its info index minus 50. The loop ends at the first None by setting
				// i to 18, which relies on the array being filled in order.
				for(int i = 0;i < 18;i++) unlockedCellPage(false, indexPage, i, 0);
				int indexLastTurretCell = 0;
				for(int i = 0; i < 18; i++){
					bool iSTurretDiscovered = discoveredTurrets[i] != Turret.listSubTypeTurret.None;
					int index = -1;
					if(iSTurretDiscovered){
						string nameTurret = discoveredTurrets[i].ToString();
						index = indexIdEquals(nameTurret, 50,68);
						unlockedCellPage(true, indexPage, index-50, index);
						indexLastTurretCell++;
					} else i = 18;
				}
				showPageDescriptions(false, 2);
				break;
				
			case 0://заклинания
				// Spell cells come in three fixed groups of six, each group unlocked together by
				// one mSkills flag, and cell i shows info entry i.
				bool isDiscoveredSkill = mSkills.isDiscoveredHunter;
				for(int i = 0; i < 6; i++) unlockedCellPage(isDiscoveredSkill, indexPage, i, i);
				isDiscoveredSkill = mSkills.isDiscoveredLightning;
				for(int i = 6; i < 12; i++) unlockedCellPage(isDiscoveredSkill, indexPage, i, i);
				isDiscoveredSkill = mSkills.isDiscoveredBoulder;
				for(int i = 12; i < 18; i++) unlockedCellPage(isDiscoveredSkill, indexPage, i, i);
				break;
				
			case 1: // противники
				// Monsters are packed into the first cells in discovery order. Each cell stores
				// the monster id and gets the collider name "Al_" + (info index + 20); a monster
				// at info 25 placed in cell 0 gives "Al_45", which tInput maps back to info 25.
				int indexLastMonsterCell = 0;
				for(int i = 0; i < 22; i++){
					bool isMonsterDiscovered = discoveredMonsters[i] != Monsters.None;
					int index = -1;
					if(isMonsterDiscovered){
						string nameMonster = discoveredMonsters[i].ToString();
						index = indexIdEquals(nameMonster, 20,42);
						lastIndexCellDiscoveredMonsters = index + 20;
						pages[1].cells[indexLastMonsterCell].collider.name = "Al_"+lastIndexCellDiscoveredMonsters.ToString();
						pages[1].cells[indexLastMonsterCell].id = nameMonster;
						unlockedCellPage(true, indexPage, indexLastMonsterCell, index);
						indexLastMonsterCell++;
					} else {
						i = 22;
					}
				}
				// Cells after the last listed monster are locked and their id is set to "free",
				// replacing any id left from an earlier rebuild.
				for(int i = indexLastMonsterCell; i < 22; i++) {
					unlockedCellPage(false, indexPage, i, 0);
					pages[1].cells[i].id = "free";
				}
				// Descriptions on page 1 show only when at least one monster is listed.
				showPageDescriptions(indexLastMonsterCell > 0, 1);
				break;
				
			default:
				break;
		}
	}
	
	/// <summary>
	/// When unlocked, enables the cell's collider and shows the entry's sprite. When locked,
	/// disables the collider and shows the lock sprite; indexInfo is not read in that case.
	/// </summary>
	private void unlockedCellPage(bool unlock, int indexPage, int indexCell, int indexInfo){
		pages[indexPage].cells[indexCell].collider.enabled = unlock;
		pages[indexPage].cells[indexCell].icon.spriteName = unlock ? infoDescription[indexInfo].spriteName : lockcell;
	}
	
	/// <summary>
	/// One clickable cell as set in the inspector: icon, highlight background, collider, and the id
	/// of the entry shown, which is rewritten at runtime on page 1.
	/// </summary>
	[System.Serializable]
	private class cellAlmanach{
		public UISprite icon;
		public UISprite background;
		public Collider collider;
		public string id = string.Empty;
	}
	
	/// <summary>
	/// One book page: root transform, bookmark, cells, and the description labels and icons,
	/// addressed by position as selectedCell expects.
	/// </summary>
	[System.Serializable]
	private class pageAlmanach{
		public string name = string.Empty;
		public Transform transPage;
		public Transform transBookMark;
		public cellAlmanach[] cells;
		public UILabel[] textDescription;
		public UISprite[] iconDescription;
	}
	
	/// <summary>
	/// Sets every cell background on the given page to that page's unselected sprite.
	/// </summary>
	private int unselectedCellsPage{
		set{
			int l = pages[value].cells.Length;
			for(int i = 0;i < l;i++){
				pages[value].cells[i].background.spriteName = unselected[value];
			}
		}
	}
	
	/// <summary>
	/// Static labels filled by _Localize with consecutive keys from 471, so 44 labels take keys 471
	/// to 514.
	/// </summary>
	[SerializeField] private UILabel[] labels = new UILabel[44];
	/// <summary>
	/// Info table as the lookups here use it: entries 0 to 17 are spells, 20 to 41 monsters and 50
	/// to 67 turrets.
	/// </summary>
	[SerializeField] private infoCellPage[] infoDescription;
	[SerializeField] private pageAlmanach[] pages;
	
	/// <summary>
	/// Per-entry data: an id matched against enum names and cell ids, the cell sprite, and LangXML
	/// keys, with [0] for the title and [1] for the body.
	/// </summary>
	[System.Serializable]
	private class infoCellPage{
		public string id;
		public string spriteName;
		public int[] indexXML = new int[2];
	}
	
	/// <summary>
	/// Editor helper that copies each turret cell's id and sprite into info entries 50 upward and
	/// gives each a new zero-filled four-element indexXML. It also names the icon "Al_" + (70 + i),
	/// matching tInput's turret range, and adds a BoxCollider to it.
	/// </summary>
	[ContextMenu("Initiate cell")]
	private void editInitSettings(){
		int bi = 50;
		int nameIndex = 70;
		for(int i=0; i<pages[2].cells.Length; i++){
			infoDescription[i+bi].id = pages[2].cells[i].id;
			infoDescription[i+bi].spriteName = pages[2].cells[i].icon.spriteName;
			infoDescription[i+bi].indexXML = new int[4];
			
			pages[2].cells[i].icon.name = "Al_"+(nameIndex + i).ToString();
			pages[2].cells[i].collider = pages[2].cells[i].icon.gameObject.AddComponent<BoxCollider>();
		}
	}
	
	/// <summary>
	/// Registers the instance for all static members and applies the localized label texts; it must
	/// run before ApplySave or any UI call.
	/// </summary>
	public static void Localize(mAlmanach _use){
		isLocalize = true;
		use = _use;
		use._Localize();
	}
	
	/// <summary>
	/// Also callable from the inspector's context menu; every element of labels must be assigned.
	/// </summary>
	[ContextMenu("Localize")]
	private void _Localize(){
		int l = labels.Length;
		int from = 471;
		for(int i=0; i<l; i++){
			labels[i].text = LangXML.Label(from);
			from++;
		}
	}
	
}
