/*
 * A shared confirmation dialog whose content comes from one IndexLine per form, chosen by the
 * static typeForma. StartInit must run first to set use and CountForm; until then every form index
 * is rejected. Setting InitPanel fills the labels and cost slots and blocks OK when a resource is
 * short. Reading inputActionDialogPanel on confirm either flashes the short costs or runs the
 * form's action, then resets the shared price, sold object and form.
 */
using UnityEngine;
using System.Collections;

public class ActionDialogPanel : MonoBehaviour {
	GameObject Sell;
	public static int saveValueCost;
	public static GameResources saveTypeCost;
	
	[SerializeField]
	private Vector3[] posShowRequest3;
	[SerializeField]
	private Vector3[] posShowRequest2;
	[SerializeField]
	private Vector3[] posShowRequest1;
	
	/// <summary>
	/// Any count other than 2 or 3, zero included, places only slot 0.
	/// </summary>
	private void posCorrect(int count) {
		if(count == 3) {
			for(int i = 0; i < count; i++) 
				costs[i].pos = posShowRequest3[i];
		} else if(count == 2) {
			for(int i = 0; i < count; i++) 
				costs[i].pos = posShowRequest2[i];
		} else {
			costs[0].pos = posShowRequest1[0];
		}
	}

	public void initPanel(int typeForma) { InitPanel = typeForma; }
	/// <summary>
	/// clear zeroes saveValueCost and Sell, so it has to run before they are set here.
	/// </summary>
	public void initPanel(int typeForma, GameObject _SellObject, int Price) { 
		clear = true; 
		Sell = _SellObject; 
		saveValueCost = Price;
		InitPanel = typeForma; 
	}

	/// <summary>
	/// Out-of-range forms are ignored; form 1 skips the reset so a price saved beforehand reaches
	/// its request.
	/// </summary>
	public static int initFormaPanel { set { if(value > -1 && value < CountForm) {if(value != 1) use.clear = true; use.InitPanel = value;} } }
	
	[SerializeField]
	private UILabel[] labels;
	[SerializeField]
	private AwardsInit[] costs;
	
	/// <summary>
	/// Pulses the scale up and back. The x rotation marks a running pulse, so a second pulse on the
	/// same transform exits instead of stacking. With time 0.35 and value 0.5, each half takes
	/// 0.175 s and the peak is 1.5 times the start scale.
	/// </summary>
	private IEnumerator scaleBlink(Transform trans, float time, float value) {
		if(trans.localEulerAngles.x > 0.05f) yield break;
		Vector3 startScale = trans.localScale; 
		Vector3 endScale = startScale * (1 + value); 
		float t = 0.0f; 	
		time *= 0.5f;
		float rate = 1.0f/time;
		bool back = true;
		trans.localEulerAngles = new Vector3(0.1f, 0, 0);
		while (true) {
			while (t < 1.0f) {
				yield return null;
				t += Time.smoothDeltaTime * rate;
				trans.localScale = Vector3.Lerp(startScale, endScale, t);
			}
			if(!back) break;
			back = false;
			endScale = startScale;
			startScale = trans.localScale;
			t = 0;
		}
		trans.localScale = endScale;
		trans.localEulerAngles = Vector3.zero;
	}
	
	private bool blockedButtonOk = false;
	private bool initFirst;
	/// <summary>
	/// Only form 1 returns true; other actions, blocked calls and exceptions give false. Except on
	/// the blocked path, state is reset and panel 2 closed afterwards.
	/// </summary>
	public bool inputActionDialogPanel {
		get {
			bool ret = false;
			bool tempShow = false;
			try{
				IndexLine _line = myInitLine[typeForma];
				tempShow = _line.showRequest && _line.request != null && _line.request.Length > 0;
				// Flashes each shown cost the player cannot cover and returns before the reset,
				// keeping the dialog on its form.
				if(blockedButtonOk && tempShow) {
					for(int i = 0; i < _line.request.Length; i++) {
						if(costs[i].show && !_line.request[i].correct)
							StartCoroutine(scaleBlink(costs[i].labelTransform, 0.35f, 0.5f));
					}
					if(typeForma == 1) {
						if((int)myInitLine[typeForma].request[0].resource == 0) BrameroSpeak.ShowMessage(LangXML.Label(683));
						else BrameroSpeak.ShowMessage(LangXML.Label(684));
					}
					return false;
				}
				switch(typeForma) {
					case 10: {
						mTeleport.selectBattleIndex = IslandWorld.selectedIsland.NumberBattle;
						// Battles 13 and 14 use dragon 2 and others use dragon 1; an undiscovered
						// skill stops before ToBattle.
						mTeleport.selectDragonIndex = (mTeleport.selectBattleIndex == 13 || mTeleport.selectBattleIndex == 14) ? 2 : 1;
						if((mTeleport.selectDragonIndex == 2 && !mSkills.isDiscoveredBoulder) || (mTeleport.selectDragonIndex == 1 && !mSkills.isDiscoveredLightning)) { 
							BrameroSpeak.ShowMessage(LangXML.Label(109));
							break;
						}
						mTeleport.selectLevelIndex = 0;
						infoBattle.ToBattle(mTeleport.selectBattleIndex);
					} break;
						// Сброс Всех скилов
					case 9: {
						mSkills.tempReset();
					} break;
						// Телепорт на корабле
					case 1: {
						if(!AirDragon.main.Free) {
							BrameroSpeak.ShowMessage(LangXML.Label(102));
							break;
						}
						IslandWorld.UpdateStoryLine(IslandWorld.TypeUpdateStoryLine.ApplyConnectedIsland);
						BrameroSpeak.ShowMessage(LangXML.Label(415));
						MinusCosts();
						ret = true;
					} break;
						// Починка паруса
					case 7: {
						// Forms 7, 8 and 2 act only on a validated decor element; the flag is
						// cleared either way, so each confirm needs a new check.
						if(InputControl.correctInitDecorElement) {
							Transform go = IslandWorld.data.Sail.transform;
							go.gameObject.SetActiveRecursively(true);
							infoBattle.AddFirework(5, go.position);
							Destroy(IslandWorld.data.SailOld);
							Destroy(IslandWorld.data.RepairSail);
							MinusCosts();
							IslandWorld.SavePoint = 32; // 31st lines -> 32th lines
							sWin.showStory = 8;
							sWin.ActivatedPanel(36);
							BrameroSpeak.ShowMessage(LangXML.Label(522, "Парус отремонтирован"));
						}
						InputControl.correctInitDecorElement = false;
					}
						break;
						// Отправится в путешествие!
					case 8: {
						if(InputControl.correctInitDecorElement) {
							Debug.Log("Отправиться в путешествие. ");
							DragCamera.GoToTravel();
							Destroy(InputControl.elementDecor);
							MinusCosts();
							IslandWorld.SavePoint = 33; // 32th lines -> 33th lines 
						}
						InputControl.correctInitDecorElement = false;
					}
						break;
						// Починка моста
					case 2: {
						if(InputControl.correctInitDecorElement) {
							Transform go = IslandWorld.data.Bridge.transform;
							IslandWorld.data.Bridge.SetActiveRecursively(true);
							infoBattle.AddFirework(5, go.position);
							Destroy(IslandWorld.data.RepairBridge);
							MinusCosts();
							BrameroSpeak.ShowMessage(LangXML.Label(521, "Мост отремонтирован"));
							IslandWorld.UpdateStoryLine(IslandWorld.TypeUpdateStoryLine.QuestEnded, 10);	
						}						
						InputControl.correctInitDecorElement = false;
					}
						break;
						// Продать башню
					case 3: {
						// Needs Sell and saveValueCost from the three-argument initPanel; the
						// price is paid back as energy.
						var ret1 = Sell.GetComponent<Turret>();
						infoBattle.Energy(saveValueCost);
						battleDragon.current.SellTurret(Sell.name);
						ret1.placementCurrent.Free = true;
						ret1.Delete();
						if(Battle.current.countFreePointsTurret > 0) infoBattle.statePanelBuyTurret = true;
						SoundManager.PlayOneShot("Turrets", "Sell");
					}
						break;
						// Рестарт
					case 4: {
						infoBattle.Restart();
					} break;
						// Выход
					case 5: {
						infoBattle.ExitBattle(false, true);
					} break;
						// Умения
					case 6: {
						mSkills.Apply();
					} break;
					default: {
					} break;
				}
 
			} catch {
				ret = false;
			}
			clear = true;
			sWin.DisablePanel(2);
			return ret;
		}
	}
	
	public static void Clear() { use.clear = true; }
	
	/// <summary>
	/// Any assignment resets, whatever the value. With typeForma at -1, the next confirm throws on
	/// myInitLine[-1] and ends as false.
	/// </summary>
	private bool clear {
		set {
			saveValueCost = 0;
			Sell = null;
			blockedButtonOk = false;
			typeForma = -1;
		}
	}
	
	Color saveColor = Color.black;
	
	public static ActionDialogPanel use;
	/// <summary>
	/// Refreshes colours and the blocked flag after resource changes; with no form set, the -1 is
	/// ignored.
	/// </summary>
	public static void UpdateRequest() {
		use.InitPanel = typeForma;
	}
	/// <summary>
	/// Charges only the requests whose slot InitPanel left visible.
	/// </summary>
	private void MinusCosts() {
		var _line = myInitLine[typeForma];
		bool tempShow = _line.showRequest && _line.request != null;
		if(tempShow) {
			for(int i = 0; i < _line.request.Length; i++)
				if(costs[i].show) 
					Player.AddResource(_line.request[i].id, -_line.request[i].count);
		}
	}
	private static int CountForm = 0;
	private static int typeForma = -1; // Какой бокс, панельку юзаем
	private int InitPanel {
		set {
			if(value > -1 && value < CountForm) {
				// Caches slot 0's original colour so costs drawn red can return to it.
				if(!initFirst) {
					initFirst = true;
					saveColor = costs[0].color;
				}
				typeForma = value;
				IndexLine line = myInitLine[value];
				if(line.useXML ) {
					if(typeForma == 10) {
						mTeleport.selectLevelIndex = 0;
						line.indexDescription = (IslandWorld.selectedIsland.NumberBattle == 13 || IslandWorld.selectedIsland.NumberBattle == 14) ? 470 : 469;
					}
					labels[0].text = LangXML.Label(line.indexButton);
					labels[1].text = LangXML.Label(line.indexDescription);
					labels[2].text = LangXML.Label(2);
				} else
					labels[1].text = line.nameInitLine;
				
				blockedButtonOk = false;
				bool tempShow = line.showRequest && line.request != null;
				int length = 0;
				// A positive saved price overwrites request 0 in the IndexLine itself, so it stays
				// there for later openings.
				if(value == 1 || value == 9) {
					if(tempShow && saveValueCost > 0) {
						line.request[0].count = saveValueCost;
						line.request[0].resource = saveTypeCost;
						if(saveTypeCost == GameResources.Reagent_ico)
							labels[1].text = LangXML.Label(523);
					}
				}
				// Example: a form needs 3 and 2 while the player has 5 and 1, so slot 1 goes red,
				// OK is blocked and the two slots use posShowRequest2.
				for(int i = 0; i < costs.Length; i++) {
					if(tempShow && i < line.request.Length) {
						line.request[i].correct = (Player.CountResource(line.request[i].id) >= line.request[i].count);
						if(!line.request[i].correct)
							blockedButtonOk = true;
						costs[i].showActive(line.request[i].count, line.request[i].correct ? saveColor : Color.red, line.request[i].name);
						length++;
					} else
						costs[i].show = false;
				}
				// Other forms show a stored price alone in slot 0, labelled Energy for form 3 and
				// Money otherwise.
				if(value != 1 && value != 9 && saveValueCost > 0) {
					string name = "Money";
					if(value == 3) name = "Energy";
					costs[0].showActive(saveValueCost, saveColor, name);
					length = 1;
				}
				posCorrect(length);
			}
		}
	}
	public void StartInit(){
		use = this;
		CountForm = myInitLine.Length;
	}
	public IndexLine[] myInitLine;
	
	/// <summary>
	/// useXML picks labels by indexButton and indexDescription instead of nameInitLine; showRequest
	/// enables the cost list.
	/// </summary>
	[System.Serializable]
	public class IndexLine {
		public bool useXML; public bool showRequest;
		public mInfoResource[] request;
		public int indexButton, indexDescription;
		public string nameInitLine = string.Empty;
	}
	
}
