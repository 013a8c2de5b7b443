/*
 * Tracks one island through locked, active, teleport, waiting-to-dock, docking and connected
 * stages, and turns that stage into a one-digit save string and back. Save reads the flags from
 * the highest stage down. ApplySave replays a stored digit through the same setters that gameplay
 * uses, so a restore can also start quests, delete the teleport or reveal fog. Being active is the
 * same as the collider being enabled. Docking runs as a coroutine started by ToMating, which turns
 * the dragon, pulls a rope, moves the island to endPos, then marks it connected. Connected sets
 * the same end state at once, with no animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Island : MonoBehaviour
{
    public bool isApplyConnected;
    public bool isConnected;
    [SerializeField]
    private Attention attention;
    public bool AddToList;
    public int NumberQueue;
    [SerializeField]
    private IslandsData.Teleport MainTeleport;
    [SerializeField]
    private Transform cachedTransform;
    [SerializeField]
    private Renderer[] activateDecorAfterDocking;
    [SerializeField]
    private GameObject[] deleteAfterDocking;
    [SerializeField]
    private FogOfWarRevealer[] Revealers;
    private Transform arrowHelpConnector;
    public bool isWaitingConnected;
    private Transform _decor;
    public UpDown AnimIdle;
    private AirDragon currentDragon;
    [HideInInspector]
    public bool isConnectionProcess;
    [SerializeField]
    private Collider _collider;
    public int NumberBattle = -1;
    public listQuests.listIdQuest IdQuest = listQuests.listIdQuest.None;
    [SerializeField]
    private Renderer[] rendConnector = new Renderer[2];
    public Vector3 startPos = Vector3.zero;
    public Vector3 endPos = Vector3.zero;

    public string Save
    {
        get
        {
            // Checks run from the highest stage down, so after Connected, which also sets
            // isApplyConnected and isWaitingConnected, the result is still "6".
            if (isConnected) return "6";
            if (isApplyConnected) return "5";
            if (isWaitingConnected) return "4";
            // Digit 3 covers battle numbers 0 to 12 whose teleport object no longer exists; a
            // battle island with a live, activated teleport falls through to "2".
            if (NumberBattle > -1 && NumberBattle < 13 && !MainTeleport.Current) return "3";
            if (NumberBattle > -1 && MainTeleport.Activate) return "2";
            if (Activate) return "1";
            return "0";
            
        }
    }
    public int ApplySave
    {
        set
        {
            // Values below 1, such as a stored "0", leave the island in its defaults.
            if (value < 1) return;
            // For 4, isWaitingConnected is set before WaitingConnected, so that setter sees no
            // change and skips Player.Save(8) during a restore. For 5, the main dragon is claimed
            // only if it is free; otherwise only the flag is set.
            if (value == 1) Activate = true;
            else if (value == 2) MainTeleport.Activate = true;
            else if (value == 3) MainTeleport.Delete();
            else if (value == 4) {isWaitingConnected = true; WaitingConnected = true;}
            else if (value == 5) { isApplyConnected = true; if (AirDragon.main.Free){ isConnectionProcess = true; AirDragon.main.Free = false; AirDragon.main.myIsland = this; }}
            else if (value == 6) Connected();
        }
    }
    public bool WaitingConnected
    {
        get { return rendConnector[0].enabled; }
        set
        {
                // True only when switching from not waiting to waiting; for example false to true
                // saves once, and a repeated true does not save again.
                bool newGame = value && !(isWaitingConnected == value);
                isWaitingConnected = value;
                if (newGame) Player.Save(8);
                if (value) MainTeleport.Delete();
                ShowConnector = value;
                // Setting this to false destroys the attention object for good, so the Play call
                // that Activate makes right after finds nothing to play.
                if (value) isShowAttention = false;
                Activate = value;
        }
    }

    private bool isShowAttention
    {
        set {
            if (attention != null)
            {
                if (value)attention.Play();
                else
                {
                    Destroy ( attention.gameObject );
                    attention = null;
                }
            }
        }
    }
    
    public bool Activate
    {
        get { return _collider.enabled; }
        set
        {
            // The early return stops the quest start, the save and the reveal from running again
            // when the state does not change.
            if (_collider.enabled == value) return;
            
            _collider.enabled = value;
            isShowAttention = value;
            if (value)
            {
                // Вот это проверка на доступность квеста уже квесты имеются в наличии можно выполнять
                
                if ( (int)IdQuest > -1 && !listQuests.Get(IdQuest).isStart )   
                {
                    // The quest is marked started only once, and Player.Save(7) stores that
                    // change.
                    listQuests.Get(IdQuest).isStart = true;   
                    Player.Save(7); 
                }
                
                

                // OpenArea is called through Invoke by its string name, so renaming the method
                // breaks the reveal. The delay is 3 s when Manager.isChange is set, otherwise 0.15
                // s.
                Invoke("OpenArea", Manager.isChange ? 3f : 0.15f);
            }
        }
    }
    public bool ActivateTeleport
    {
        
        set
        {
            if ( !value ) MainTeleport.Delete();
            else
            {
                // The tutorial panel opens once, and only when SavePoint is at least 18 and the
                // first tutorial flag is still below 1.
                if (IslandWorld.SavePoint >= 18 && sWin.isShowTutorial[0] < 1)
                {
                    sWin.isShowTutorial[0] = 1;
                    sWin.ActivatedPanel(31);
                }
                MainTeleport.Activate = true;
            }
        }
    }

    public void OpenArea ()
    {
        if (Revealers != null)
            for (int i=0; i<Revealers.Length; i++)
                Revealers[i].InitialReveal();
    }
    public void Connected()
    {
        if (AnimIdle != null)
        {
            AnimIdle.PlayStart = false;
            AnimIdle.Stop();
        }
        
        // Sets all three flags so that Save reports "6", matching the end of StartDocking.
        cachedTransform.position = endPos;
        isConnected = true;
        isApplyConnected = true;
        
        isWaitingConnected = true;
        MainTeleport.Delete();
        DecorShow = true;
    }
    public void ToStartPos()
    {
        cachedTransform.position = startPos;
    }

    [ContextMenu("Получить данные")]
    private void GetData()
    {
        cachedTransform = this.gameObject.transform;
    }
    
    private bool DecorShow
    {
        set
        {
            // False only disables the renderers. The deleteAfterDocking objects are destroyed only
            // when the value is true, and they cannot be brought back.
            int num = activateDecorAfterDocking != null ? activateDecorAfterDocking.Length : 0;
            for (int i=0; i<num; i++)
                if (activateDecorAfterDocking[i] != null)
                    activateDecorAfterDocking[i].enabled = value;

            if (value && deleteAfterDocking != null)
            {
                num = deleteAfterDocking.Length;
                for (int i=0; i<num; i++)
                    if (deleteAfterDocking[i] != null)
                        Destroy(deleteAfterDocking[i]);
            }
        }
    }
    public void DestroyTeleport()
    {
        // Needs MainTeleport.Current to still exist, because its position is read first. The
        // spawned effect removes itself after 5 s.
        Vector3 pos = MainTeleport.Current.transform.position;
        Destroy(Instantiate(infoBattle.prefab(42), pos, Quaternion.identity), 5f);
        infoBattle.effectShakeCamera(0.5f);
        MainTeleport.Delete();
        BrameroSpeak.ShowMessage(LangXML.Label(519));
        SoundManager.PlayOneShot("GUISoundsBattle", "BreakTeleport");
    }
    public bool ShowConnector
    {
        set
        {
            // Both connector renderers always switch together, and rendConnector[0] also drives
            // the WaitingConnected getter.
            if (rendConnector[0].enabled != value)
            {
                rendConnector[0].enabled = value;
                rendConnector[1].enabled = value;

                Transform parent = rendConnector[0].transform.parent.parent;

                if (!arrowHelpConnector && value)
                {
                    // Стрелочка указывающая на место стыковки
                    arrowHelpConnector = cEffects.Clone(4, new Vector3(0, -1000, 0)).transform;
                    arrowHelpConnector.parent = parent;
                    arrowHelpConnector.localScale = new Vector3(1.4f, 1.4f, 1.4f);
                    arrowHelpConnector.localEulerAngles = new Vector3(-35, 105, -45);
                    arrowHelpConnector.localPosition = new Vector3(0.7266327f, 0.5370994f, -0.194774f);
                    arrowHelpConnector.GetComponent<ArrowHelp>().StartInit(new Vector3(0.7266327f, 0.5370994f, -0.194774f), new Vector3(1.145589f, 0.8422775f, -0.3149078f));
                    arrowHelpConnector.name = "ConnectorArrowCursor";
                }
                // Hiding destroys the arrow; showing again after that builds a new one.
                if (!value && arrowHelpConnector != null) Destroy(arrowHelpConnector.gameObject);
            }
        }
    }
    //--					Позиции для стыковки дракона
    public Vector3 MatingPoint // Вычисление позиции дракона
    {
        // FindChild runs on every read, and if the named child is missing, reading .position
        // throws.
        get { return transform.FindChild("MatingPoint").position; }
    }
    public Vector3 DragonPoint // Вычисление позиции в которую должен встать дракон
    {
        get { return transform.FindChild("DragonPoint").position; }
    }
    
    public Transform Decor
    {
        get {
            // The lookup happens once, then the cached child is returned.
            if (_decor == null) _decor = cachedTransform.FindChild("Decor");
            return _decor;
        }
    }
    
    public AirDragon ToMating
    {
        set
        {
            if (value != null)
            {
                // Docks AirDragon.main; the dragon that is passed in only has to be non-null.
                currentDragon = AirDragon.main;
                
                StartCoroutine(StartDocking());
                
            }
            else
                Debug.Log("Нет дракона на стыковку");
        }
    }

    private void Awake()
    {
        // Registration happens in Awake, so the island is listed before any Start logic runs.
        if (AddToList) IslandWorld.AddIsland = this;
    }

    private IEnumerator StartDocking()
    {
        float timeEnd = Time.time + 2f;
        Vector3 toPos = endPos;
        currentDragon.startoutAnim = true;
        currentDragon.Play = string.Empty;
        // This hides the connector and turns Activate off, which disables the collider so the
        // island cannot be clicked again mid-dock.
        WaitingConnected = false;
        while (Time.time < timeEnd)
        {
            // For 2 s the dragon slerps toward the direction from the island to endPos, turned by
            // 90° of yaw.
            currentDragon.current.rotation = Quaternion.Slerp(currentDragon.current.rotation, Quaternion.LookRotation(toPos - cachedTransform.position, Vector3.up) * Quaternion.Euler(0.0f, 90f, 0.0f), 2.5f * Time.smoothDeltaTime);
            yield return null;
        }
        Transform rope = Instantiate(Resources.Load("Prefabs/InGame/Rope", typeof (Transform))) as Transform;
        Transform pointRope = rope.FindChild("Dummy01").FindChild("Top_Point");
        rope.parent = cachedTransform;
        rope.position = currentDragon.current.position;
        // The pull phase lasts 1.25 s at 0.75 units/s along the dragon's left, about 0.94 units in
        // total, while the rope tip follows the dragon's hand.
        timeEnd = Time.time + 1.25f;
        currentDragon.Play = "D3_pull";
        currentDragon.PlayEffect(1, true);
        SoundManager.PlayOneShot("GUISounds", "DragonGetIsland");
        while (Time.time < timeEnd)
        {
            currentDragon.current.Translate(-currentDragon.current.right * 0.75f * Time.smoothDeltaTime, Space.World);
            pointRope.position = currentDragon.Hand.position;
            yield return null;
        }
        if (AnimIdle != null)
            AnimIdle.Stop();
        // Waits for the island move to finish before the dragon is released.
        yield return StartCoroutine(pCor.movedToPos2(cachedTransform, toPos, 1.15f, 0.005f, 0.35f, 0.15f, 0.05f, true));
        currentDragon.startoutAnim = false;
        // The dragon is released only after the move finishes, then the island is connected so
        // Save and restore see docking as done ("6").
        currentDragon.UnFree();
        currentDragon.PlayEffect(0, true);
        currentDragon = null;
        isConnectionProcess = false;
        isConnected = true;
        Destroy(rope.gameObject);
        // The story line gets the island's queue number, then a quest-processing update.
        IslandWorld.UpdateStoryLine(IslandWorld.TypeUpdateStoryLine.ConnectionIsland, NumberQueue);
        IslandWorld.UpdateStoryLine(IslandWorld.TypeUpdateStoryLine.QuestProcessing, 4, 1f);
        DecorShow = true;
        yield return null;
    }

}
