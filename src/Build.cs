/*
 * A map building that moves between states. While busy, Click passes the current level's process
 * time to its progress icon; while idle, it opens the building's info panel. ToState(Upgrade)
 * finishes an upgrade at once: it raises the level stored in the panel data, lights the matching
 * upgrade star and shows a message. Sell price and process times come from the panel data's entry
 * indexed by currentLevel. Dragon anchor positions are found lazily among child transforms and
 * cached.
 */
using UnityEngine;

public class Build : Fabric
{
    [SerializeField]
       AdditionalEffects showAfterBuild;
    public GameObject   foundationBuild;
    public ProcessProgress myOnIcon;
    [SerializeField]
    initInfoBuild initPanelInfoBuild;
    [SerializeField]
    pSprite[] starsUpgrade;

    public enum type
    {
        None = -1, ArmorHouse = 0, Armory, Kitchen, Tower, TreeHouse, TurretStone, ConcessionStand
    }

    [HideInInspector]
    public AirDragon currentDragon;
    public type typemy = type.None;
    public BuildingState currentState = BuildingState.Stay;

    Transform _pointDragon;
    Transform _pointDragonBuild;

    [HideInInspector]
    public bool stay = true;

    [SerializeField]
    bool _freePointDragon = true;
    public bool freePointDragon
    {
        get
        {
            // A dragon point counts as free only when the stored flag is set, stay is true and the
            // building is not in the Building state; the setter changes only the stored flag.
            return (currentState != BuildingState.Building && _freePointDragon && stay);
        }
        set
        {
            _freePointDragon = value;
        }
    }

    /// <summary>
    /// The child named "PointDragon" is searched for once under current and cached; later reads
    /// return its world position.
    /// </summary>
    public Vector3 pointDragon { get { if (!_pointDragon) _pointDragon = current.FindChild("PointDragon"); return _pointDragon.position; } }
    public Vector3 pointDragonBuild { get { if (!_pointDragonBuild) _pointDragonBuild = current.FindChild("PointDragonBuild"); return _pointDragonBuild.position; } }

    void SetSettingsAfterBuild()
    {
        if (showAfterBuild != null)
            showAfterBuild.Show = true;
    }

    public override int costSell
    {
        get
        {
            // With panel data present, the sell price is the costsell of the current level's
            // entry, so level 1 reads infoUpgrade[1]. Otherwise the base Fabric price is used.
            if (initPanelInfoBuild != null)
                return initPanelInfoBuild.infoUpgrade[initPanelInfoBuild.currentLevel].costsell;
            else
                return base.costSell;
        }
    }

    public override void Click()
    {
        // Any state other than Stay passes the current level's process time to the progress icon,
        // with unit index 0 and no unit.
        if (currentState != BuildingState.Stay)
        {
            myOnIcon.Click(initPanelInfoBuild.infoUpgrade[initPanelInfoBuild.currentLevel].timeprocess, 0, null);
        }
        else if (initPanelInfoBuild != null)
        {
            // The house whose panel is open, which the panel's Upgrade and Sell act on.
            InputControl.currentBuilding = this;
            sWin.enableInfoBuild(initPanelInfoBuild);
        }


    }

    /// <summary>
    /// Only Upgrade triggers immediate completion; any other state is just stored.
    /// </summary>
    public override void ToState(BuildingState newState)
    {
        currentState = newState;
        switch (currentState)
        {
            case BuildingState.Upgrade: 
                EndedProcess(); 
                break;
        }
    }

    public bool StayFixed { get { return currentState == BuildingState.Stay; } }

    /// <summary>
    /// Completes the process named by currentState and returns the building to Stay. The Build case
    /// removes the foundation object and shows the renderer, the collider and the extra effects.
    /// </summary>
    void EndedProcess()
    {
        switch (currentState)
        {
            case BuildingState.Build:
                Destroy(foundationBuild);
                rend.enabled = true;
                col.enabled = true;
                SetSettingsAfterBuild();
                currentState = BuildingState.Stay;
                break;
            case BuildingState.Upgrade:
                // The level is raised before the star is shown, so going from level 0 to 1 lights
                // starsUpgrade[0].
                initPanelInfoBuild.currentLevel += 1;
                ShowStar(true,initPanelInfoBuild.currentLevel, true);
                currentState = BuildingState.Stay;
                BrameroSpeak.ShowMessage(LangXML.Label(155));
            	break;
        }

    }

    /// <summary>
    /// With setcount true and a positive count, only the star at position count is set, so count 3
    /// touches starsUpgrade[2]. Otherwise the first count stars are set. count is capped at the
    /// array length, and 0 or less changes nothing.
    /// </summary>
    void ShowStar(bool setcount, int count, bool state)
    {
        if (starsUpgrade != null)
        {
            if (count > starsUpgrade.Length)
                count = starsUpgrade.Length;

            if (setcount && count > 0)
            {
                starsUpgrade[count - 1].enabled = state;
                starsUpgrade[count - 1].UpdateUVs(state);
            }
            else
                for (int i = 0; i < count; i++)
                {
                    starsUpgrade[i].enabled = state;
                    starsUpgrade[i].UpdateUVs(state);
                }
        }
    }
   
    /// <summary>
    /// Only the Building state reacts: it forwards the current level's process time, together with
    /// the unit and its index, to the progress icon. Stay and other states do nothing.
    /// </summary>
    public void StartInit(int indexMan, UnitMan man)
    {
        switch (currentState)
        {
            case BuildingState.Stay:break;
            case BuildingState.Building:
                myOnIcon.Click(initPanelInfoBuild.infoUpgrade[initPanelInfoBuild.currentLevel].timeprocess, indexMan, man);
                break;
        }
    }

    void Start()
    {
    }
}
