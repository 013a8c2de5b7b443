/*
 * Fills the building info panel and acts on its buttons. The static init forwards to the instance
 * registered by StartInit. _init localizes the fixed captions once, keeps the upgrade entry for
 * the building's level in current, writes the title, level, profit and icons, and hides the
 * upgrade, sell and move buttons that don't apply. The Input setter later charges or pays out
 * using that stored entry and InputControl.currentBuilding. OnDisable puts the buttons back at the
 * heights in heightsbut when changePosButton is set.
 */
using UnityEngine;

public class mInfoBuild : MonoBehaviour {
    static mInfoBuild use;
    public bool groupingButton;
    bool isLocalize;
    initInfoUpgrade current;
    bool changePosButton;
    /// <summary>
    /// Local y positions of the upgrade, move and sell buttons, in that order.
    /// </summary>
    float[] heightsbut = new float[] {-63, -116, -168};

    [SerializeField]
    GameObject buttonSell;
    [SerializeField]
    GameObject buttonMoved;
    [SerializeField]
    GameObject buttonUpgrade;

    [SerializeField]
    UILabel locLevel;
    [SerializeField]
    UILabel txtInfoBuild;
    [SerializeField]
    UILabel locProfit;
    [SerializeField]
    UILabel loclastUpgrade;
    [SerializeField]
    UILabel locUpgrade;
    [SerializeField]
    UILabel locMoved;
    [SerializeField]
    UILabel locSell;

    [SerializeField]
    UILabel countProfit;
    [SerializeField]
    UILabel countProfitlastUpgrade;
    [SerializeField]
    UILabel currentLevel;
    [SerializeField]
    UILabel txtTitle;

    [SerializeField]
    UISprite icon;
    [SerializeField]
    UISprite profitIcon;
    [SerializeField]
    UISprite profitIconUpgrade;

    string loctxtUpgrade  = "Улучшить: ";
    string loctxtSell = "Продать: ";

    public void StartInit() {
        use = this;
    }

    public static void init(initInfoBuild _initdata) {
        use._init(_initdata);
    }

    /// <summary>
    /// The panel's buttons (Ib_N) in the order of heightsbut: 0 upgrades the house whose panel is
    /// open for the level's price (refused without the money), 2 sells it for its sale price;
    /// both close the panel. Move (1) does nothing.
    /// </summary>
    public static int Input {
        set {
            Fabric house = InputControl.currentBuilding;
            if (value == 0) {
                // current is the entry kept by the last _init, so the price matches the level on
                // screen. With too little money nothing changes and the panel stays open.
                if (Player.Money < use.current.costupgrade) return;
                Player.Money -= use.current.costupgrade;
                house.ToState(BuildingState.Upgrade);
            } else if (value == 2) {
                Player.Money += house.costSell;
                Destroy(house.gameObject);
            } else return;
            sWin.disableInfoBuild();
        }
    }

    void _init(initInfoBuild init) {
        if (!isLocalize) {
            isLocalize = true;
            // Runs only on the first _init, so the captions written by Localize carry over to
            // later openings.
            Localize();
        }
        current = null;
        
        // Example: with three entries in infoUpgrade, level 1 gives 1 < 2 and shows the upgrade;
        // level 2 is the last entry and hides it.
        bool profitLastUprag = init.Upgrade && init.currentLevel < init.infoUpgrade.Length - 1;
        // currentLevel must be a valid index into infoUpgrade.
        current = init.infoUpgrade[init.currentLevel];

        txtTitle.text = init.title;
        // Levels are stored from 0 and displayed from 1.
        currentLevel.text = (init.currentLevel + 1).ToString();
        countProfit.text = current.profit.ToString();
        txtInfoBuild.text = init.description;
        locProfit.text = init.profit;
        loclastUpgrade.text = init.lastupgrade;

        int countButtonActive = 0;
        icon.spriteName = init.iconname;

        // The sprite name is the resource's enum name. With None, both profit icons are hidden.
        if (init.typeprofit != GameResources.None) {
            profitIcon.enabled = true;
            profitIconUpgrade.enabled = true;
            profitIcon.spriteName = init.typeprofit.ToString();
            profitIconUpgrade.spriteName = init.typeprofit.ToString();
        } else {
            profitIcon.enabled = false;
            profitIconUpgrade.enabled = false;
        }

        int active = 0;
        
        if (profitLastUprag) {
            countProfitlastUpgrade.enabled = locUpgrade.enabled = loclastUpgrade.enabled = true;
            countProfitlastUpgrade.text = current.profitupgrade.ToString();
            // Replaces the caption Localize put in locUpgrade with the upgrade price. locSell is
            // overwritten with the sale price in the same way below.
            locUpgrade.text = current.costupgrade.ToString();
            profitIconUpgrade.enabled = true;
            countButtonActive++;
        } else {
            buttonUpgrade.SetActiveRecursively(false);
            countProfitlastUpgrade.enabled = locUpgrade.enabled = loclastUpgrade.enabled = false;
            profitIconUpgrade.enabled = false;
            active++;
        }

        if (init.Sell) {
            locSell.text = current.costsell.ToString();
            countButtonActive++;
        } else {
            buttonSell.SetActiveRecursively(false);
        }
        
        if (!init.Moved) {
            buttonMoved.SetActiveRecursively(false);
        } else {
            countButtonActive++;
        }
    }

    void setLocalHeight(float y, ref GameObject obj) {
        // Only y changes, and a missing object is skipped.
        if (obj != null) {
            Vector3 temp = obj.transform.localPosition;
            temp.y = y;
            obj.transform.localPosition = temp;
        }
    }

    void OnDisable() {
        if (changePosButton) {
            setLocalHeight(heightsbut[0], ref buttonUpgrade);
            setLocalHeight(heightsbut[1], ref buttonMoved);
            setLocalHeight(heightsbut[2], ref buttonSell);
            changePosButton = false;
        }
    }

    void Localize() {
        locLevel.text = LangXML.Label(21);        
        locMoved.text = LangXML.Label(85);        
        locUpgrade.text = LangXML.Label(124);        
        locSell.text = LangXML.Label(83);
    }
}
