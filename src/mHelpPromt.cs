/*
 * Shows one help tooltip window through static calls on a single scene instance. StartInit copies
 * the serialized self-reference into the static use, records the Default entry's parameter colours
 * and sets init. The Show overloads then pick PromtHelp[0], make it currentPromtHelp and call its
 * Init, which fills the labels, hides empty rows, recolours, places and activates the window. Hide
 * deactivates whichever entry is current and moves it aside. posLocal converts a point into the
 * current window's parent space, and Init calls it for one border placement.
 */
using System;
using UnityEngine;

public class mHelpPromt : MonoBehaviour {
    [SerializeField]
    [HideInInspector]
    private mHelpPromt _use;
    /// <summary>
    /// Editor-only selector that InitWin uses to choose which PromtHelp entry becomes
    /// currentPromtHelp.
    /// </summary>
    [SerializeField]
    private typeTooltip current;
    private static mHelpPromt use;
    public static string sessiaKey = string.Empty;
    public static bool init = false;

    [SerializeField]
    [HideInInspector]
    private structHelpWin currentPromtHelp;
    [SerializeField]
    private structHelpWin[] PromtHelp;

    public enum typeTooltip {
        Default = 0
    }

    public void StartInit() {
        // All static members below read through use, so it has to be set here before any Show,
        // Hide or posLocal call.
        use = _use;
        // Colours are captured for the Default entry only, and every Show uses that entry.
        PromtHelp[(int)typeTooltip.Default].StartInit();
        init = true;
    }

    public static Vector3 posLocal(Vector3 offset, Vector3 curPos, bool showinGUI) {
        // A GUI point is used as given. Any other point is projected to the screen by the world
        // camera and passed through msCamera.WorldPoint first.
        Vector3 pos = showinGUI ? curPos : msCamera.WorldPoint(msCamera.world.WorldToScreenPoint(curPos));
        
        // Makes the point local to the parent of the window's transform, which is the space Init
        // writes into localPosition.
        Vector3 result = use.currentPromtHelp.localPos(pos) + offset;
        result.z = -220;

        return result;
    }

    public static void Hide() {
        if (use != null) {
            use.currentPromtHelp.enabled = false;            
        }
        sessiaKey = "a";
    }

    /// <summary>
    /// Whatever type is passed, the entry at index Default (0) is used. The border check is on, and
    /// no parameter rows are shown.
    /// </summary>
    public static void Show(typeTooltip type, Vector3 pos, string title, string description) {
        
        if (use != null) {
            structHelpWin helpobj = use.PromtHelp[(int)typeTooltip.Default];
            use.currentPromtHelp = helpobj;
            
            helpobj.Init(Vector3.zero, pos, true, mTooltip.typeControlSetPosition.None, title, description, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, false, Color.white, Color.white, Color.white);
            return;
        }
    }

    public static void Show(Vector3 currentPos, typeTooltip type, mTooltip.typeControlSetPosition typeSetPos, Vector3 pos, int indexTitle, int indexDescription, int indexParam1, int indexParam2, int indexParam3,
                             string paramVal1, string paramVal2, string paramVal3, bool changeColor, Color col1, Color col2, Color col3)
    {

        if (use != null) {
            // An index below 0 leaves that text empty, and Init then hides the matching label.
            string title = indexTitle > -1 ? LangXML.Label(indexTitle) : string.Empty;
            string description = indexDescription > -1 ? LangXML.Label(indexDescription) : string.Empty;
            string p1 = indexParam1 > -1 ? LangXML.Label(indexParam1) : string.Empty;
            string p2 = indexParam2 > -1 ? LangXML.Label(indexParam2) : string.Empty;
            string p3 = indexParam3 > -1 ? LangXML.Label(indexParam3) : string.Empty;

            structHelpWin helpobj = use.PromtHelp[(int)typeTooltip.Default];
            use.currentPromtHelp = helpobj;
            
            // Only the two border modes run the screen-edge correction in Init. Every other mode
            // leaves the window at pos.
            bool posShowedCorrect = typeSetPos == mTooltip.typeControlSetPosition.BorderAreaScreen || typeSetPos == mTooltip.typeControlSetPosition.BorderAreaOffsetUpY;
            helpobj.Init(currentPos, pos, posShowedCorrect, typeSetPos, title, description, p1, p2, p3, paramVal1, paramVal2, paramVal3, changeColor, col1, col2, col3);
            return;
        }
    }

    public static void Show(typeTooltip type, Vector3 pos, string title, string description, string param1, string param2, string param3,
                            string paramVal1, string paramVal2, string paramVal3, bool changeColor, Color col1, Color col2, Color col3)
    {
        
        // Unlike the other overloads, this one reads use without a null check, so StartInit must
        // already have run.
        structHelpWin helpobj = use.PromtHelp[(int)typeTooltip.Default];
        use.currentPromtHelp = helpobj;

        helpobj.Init(Vector3.zero, pos, true, mTooltip.typeControlSetPosition.None, title, description, param1, param2, param3, paramVal1, paramVal2, paramVal3, changeColor, col1, col2, col3);
    }    
    
    [ContextMenu("Установить для редактора текущий тип окна")]
    void InitWin() {
        currentPromtHelp = PromtHelp[(int)current];
    }
    

    [Serializable]
	private class structHelpWin {        
        [SerializeField]
        UILabel title;
        [SerializeField]
        UILabel description;
        [SerializeField]
        UILabel param1Txt;
        [SerializeField]
        UILabel param2Txt;
        [SerializeField]
        UILabel param3Txt;

        [SerializeField]
        UILabel param1Val;
        [SerializeField]
        UILabel param2Val;
        [SerializeField]
        UILabel param3Val;

        [SerializeField]
        GameObject parent;
        Transform trans;

        [SerializeField]
        float maxRatioPanel = 0.75f;

        [SerializeField]
        Color color1Val = Color.white;
        [SerializeField]
        Color color2Val = Color.white;
        [SerializeField]
        Color color3Val = Color.white;

        /// <summary>
        /// Keeps the colours the value labels have in the scene, so that Init can restore them when
        /// changecolor is false.
        /// </summary>
        public void StartInit() {
            color1Val = param1Val.color;
            color2Val = param2Val.color;
            color3Val = param3Val.color;
        } 

         public Vector3 localPos(Vector3 pos) {
            return current.parent.InverseTransformPoint(pos);
        }

         Transform current {
            get {
                if (!trans) {
                    trans = parent.transform;
                }
                return trans;
            }
        }

        public bool enabled {
            set {
                // SetActiveRecursively is called only when the active state actually changes.
                if (parent.active != value) {
                    parent.SetActiveRecursively(value);
                }
                if (!value) {
                    // A hidden window is also moved to a fixed local position at x 2000.
                    current.localPosition = new Vector3(2000, 54, -220);
                }
            }
        }

        public void Init(Vector3 currentPos, Vector3 pos, bool posShowedCorrect, mTooltip.typeControlSetPosition setPosControl, 
                         string _title, string _description, string _paramTxt1, string _paramTxt2, string _paramTxt3, 
                         string _paramVal1, string _paramVal2, string _paramVal3, bool changecolor, Color col1, Color col2, Color col3
                        )
         {
            
            title.enabled = !string.IsNullOrEmpty(_title);
            title.text = _title;

            description.enabled = !string.IsNullOrEmpty(_description);
            description.text = _description;

            bool p1 = !string.IsNullOrEmpty(_paramTxt1);
            bool p2 = !string.IsNullOrEmpty(_paramTxt2);
            bool p3 = !string.IsNullOrEmpty(_paramTxt3);

            // A row shows only when its caption is non-empty. The value label follows the caption,
            // and texts are rewritten only for rows that are shown.
            param1Txt.enabled = param1Val.enabled = p1;
            if (p1) {
                param1Txt.text = _paramTxt1;
                param1Val.text = _paramVal1;
            }
            param2Txt.enabled = param2Val.enabled = p2;
            if (p2) {
                param2Txt.text = _paramTxt2;
                param2Val.text = _paramVal2;
            }
            param3Txt.enabled = param3Val.enabled = p3;
            if (p3) {
                param3Txt.text = _paramTxt3;
                param3Val.text = _paramVal3;
            }

            // When any parameter row is visible, the description sits at y 45; otherwise it sits
            // at y 25. In both cases x is -105.
            description.cachedTransform.localPosition = (p1 || p2 || p3) ? new Vector3(-105, 45, 0) : new Vector3(-105, 25, 0);
            
            // The caption and value of a row always share one colour: either the passed colour or
            // the one captured in StartInit.
            if (changecolor) {                
                param1Txt.color = param1Val.color = col1;
                param2Txt.color = param2Val.color = col2;
                param3Txt.color = param3Val.color = col3;
            } else {
                param1Txt.color = param1Val.color = color1Val;
                param2Txt.color = param2Val.color = color2Val;
                param3Txt.color = param3Val.color = color3Val;
            }

            pos.z = -200;
            current.localPosition = pos;
            
            if (posShowedCorrect) {
                // The window's screen point goes to sWin.isOffsetCorrectAspectRatio with
                // maxRatioPanel. The possibly changed point is used only when that call returns
                // true.
                Vector3 tempScreen = msCamera.ScreenPoint(current.position);
                bool wideBorder = false;
                if (sWin.isOffsetCorrectAspectRatio(ref tempScreen, maxRatioPanel, ref wideBorder)) {
                    // In BorderAreaOffsetUpY mode with a wide border, the window is placed 190
                    // units below currentPos, treated as a GUI point, and is shown immediately.
                    if (wideBorder && setPosControl == mTooltip.typeControlSetPosition.BorderAreaOffsetUpY) {
                        current.localPosition = mHelpPromt.posLocal(new Vector3(0, -190, -220), currentPos, true);
                        enabled = true;
                        return;
                    }
                    // Otherwise the adjusted screen point is mapped back through
                    // msCamera.WorldPoint and set as the world position.
                    Vector3 temp = msCamera.WorldPoint(tempScreen);
                    current.position = temp;
                }
                
            }
            enabled = true;
        }
    }
}
