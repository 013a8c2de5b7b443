/*
 * Runs the quest dialog through statics over one registered instance. indexRun selects a quest,
 * and ApplyCurrent marks it started, shows its title and condition, and enters its start scenario.
 * idShowScenario fills in the description and up to four answer options. idInput handles clicks:
 * values of 100 and up pick a quest from the slider list. Smaller values are answer indexes whose
 * idNextScenario moves to another scenario, closes the dialog or ends the quest.
 */
using UnityEngine;

public class mQuest : MonoBehaviour {
    static mQuest use;

    [SerializeField]
    tSliderQuest slider;
    [SerializeField]
    UITexture Icon;

    [SerializeField]
    UILabel[] Labels;
    [SerializeField]
    Collider[] clLabels;
    [SerializeField]
    UISprite[] dcLabels;
    [SerializeField]
    UILabel textCondition;

    /// <summary>
    /// The quest and scenario on screen, shared by idInput and idShowScenario.
    /// </summary>
    static int indexCurrent = -1;
    static int idScenario = -1;

    public static void Effect(string id, int indexEffet, bool play) {
        use.slider.Effect(id, indexEffet, play);
    }

    public static void Reset() {
        use.slider.Clear();
    }

    public static string isActivateButtonQuest {
        set {
            use.slider.Add(value);
        }
    }

    public static int idInput {
        set {
            if (value >= 100) {
                // Example: 103 selects slider entry 3. When mHelp.idSave is 25, it also clears
                // mHelp.isWaitForResponse and sets sWin.enabledHelpId to -1.
                int ID = value - 100;
                if (mHelp.idSave == 25) {
                    mHelp.isWaitForResponse = false;
                    sWin.enabledHelpId = -1;
                }
                sWin.indexQuestOpen = use.slider.IndexQuest(ID);				
                return;
            }
			
            listQuests.InfoQuest Data = listQuests.Get(indexCurrent);
            // value must be an answer index of the current scenario.
            listQuests.textScenario Ref = Data.scenario[idScenario].idText[value];
            


            // A value of zero or more shows that scenario and keeps the dialog open.
            if (Ref.idNextScenario > -1) {
                use.idShowScenario = Ref.idNextScenario;
            } else {
                // -100 closes the dialog. The story line is told the quest ended only when its
                // condition is met, and its slider entry is removed only if the quest is finished.
                if (Ref.idNextScenario == -100) {
                    if (Data.isMadeCondition)
                        IslandWorld.UpdateStoryLine(IslandWorld.TypeUpdateStoryLine.QuestEnded, indexCurrent);

                    if (listQuests.Get(indexCurrent).isFinish) {						
                        use.slider.Delete(listQuests.Get(indexCurrent).id.ToString());
                    }
					
                    sWin.indexQuestOpen = -1;
                    return;
                } else {
                    // For any other negative value with an unmet condition, the absolute value
                    // becomes the next scenario; for example, -3 shows scenario 3. Otherwise the
                    // quest is closed, ended and removed.
                    if (Data.isCondition && !Data.isMadeCondition) {	
                        use.idShowScenario = Mathf.Abs(Ref.idNextScenario);
                        return;
                    } else {
                        sWin.indexQuestOpen = -1;
                        IslandWorld.UpdateStoryLine(IslandWorld.TypeUpdateStoryLine.QuestEnded, indexCurrent);
                        use.slider.Delete(listQuests.Get(indexCurrent).id.ToString());
                    }
                }
            }
        }
    }

    public static int indexRun {
        set {
            indexCurrent = value;
            ApplyCurrent();
        }
    }

    static void ApplyCurrent() {
        // A negative index falls back to quest 0.
        if (indexCurrent < 0)
            indexCurrent = 0;

        listQuests.InfoQuest Data = listQuests.Get(indexCurrent);
        if (!Data.isStart) {            
            Data.isStart = true;
            // Saves only the first time a quest is opened.
            Player.Save(7);
        }
        use.Labels[0].text = LangXML.Label(Data.idTitle);
        use.textCondition.enabled = Data.isCondition;
        if (Data.isCondition) {
            use.textCondition.color = Data.isMadeCondition ? cColors.correct : cColors.incorrect;            
            use.textCondition.text = Data.textCondition;
        }
        use.idShowScenario = Data.idStart;
    }
	
    int idShowScenario {
        set {
            idScenario = value;
            listQuests.InfoQuest Data = listQuests.Get(indexCurrent);
            use.Labels[1].text = LangXML.Label(Data.scenario[idScenario].idDescription);
            int count = Data.scenario[idScenario].idText.Length;
            for (int i = 0; i < count; i++) {
                // A finished quest shows label 765 on every option.
                use.Labels[i + 2].text = !Data.isFinish ? LangXML.Label(Data.scenario[idScenario].idText[i].id) : LangXML.Label(765);
                ShowSelect(i, true);
            }
			
            // Any of the four option slots not used by this scenario are hidden.
            for (int i = count; i < 4; i++) ShowSelect(i, false);
			
            use.Icon.material = Data.scenario[idScenario].material;
        }
    }
	
    public void ShowSelect(int id, bool state) {
        // Labels is offset by 2 because slots 0 and 1 hold the title and description. Colliders
        // and sprites are indexed directly.
        Labels[id + 2].enabled = state;
        clLabels[id].enabled = state;
        dcLabels[id].enabled = state;
    }
	
    public void StartInit() {
        use = this;		
    }
}
