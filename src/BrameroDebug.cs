using UnityEngine;

/// <summary>
/// Holds static game-wide settings and profile names. When LandeniaOn is set it also opens the shop
/// and mine 0.3 s after Start and removes the object named "Exit".
/// </summary>
public class BrameroDebug : MonoBehaviour {
    public static BrameroDebug myThis;
    public GameObject Editor;
    public BrameroScores ss;
    public bool SeeMenu;
    public static float StartGame;
    public static bool bFreeReverse = false;
    public static bool ChitOff = true;
    public static int AllReactive = 0;
    public static int CountProfiles = 1;
    public static string NamePlayer = "Bramero";
    public static string[] arProfiles = new string[6];
    public bool LandeniaOn = true;
    Transform transCamera;
    public static eGroupBoxes CurGroup;
    public BrameroSpeak scr;
    void Awake() {
    }
    void Start()
    {
        arProfiles[0] = "Bramero";
        if (LandeniaOn)
            Invoke("SetNeactiveExit", 0.3f);
    }
    /// <summary>
    /// Called through Invoke by name, so the method's name must not change. GameObject.Find only
    /// finds active objects.
    /// </summary>
    void SetNeactiveExit()
    {
        StaticMethods.ActivateShopMine();
        GameObject gg = GameObject.Find("Exit");
        if (gg != null)
            Destroy(gg);
    }
}
