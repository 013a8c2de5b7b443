/*
 * A scene bootstrap that also draws a software cursor. Start calls StartInit on each referenced
 * component in a fixed order. Writing SetCursor copies the chosen cursor's texture, size and
 * hotspot into static fields and turns drawing on, and OnGUI then draws that texture at the mouse
 * position. In windowed mode it shows the system cursor while the pointer is above the game view
 * and hides it again when the pointer returns.
 */
using UnityEngine;

public class mControl : MonoBehaviour
{
    static mControl use;

    [SerializeField]
    mControl _use;


    [SerializeField]
    cEffects myEffects;
    [SerializeField]
    listQuests myQuests;
    [SerializeField]
    mData myData;
    [SerializeField]
    infoAnimations myAnimations;
    [SerializeField]
    infoBattle myDataBattle;
    [SerializeField]
    AwardsShow myAwardsShow;
    [SerializeField]
    pCor myCor;


    void Awake()
    {
        // The static instance comes from the serialized field rather than from this, so it can
        // refer to another object.
        use = _use;
    }

    void Start()
    {
        myQuests.StartInit();
        myData.StartInit();
        myEffects.StartInit();
        myAnimations.StartInit();
        myDataBattle.StartInit();
        myAwardsShow.StartInit();
        myCor.StartInit();
    }


    public static bool cursorOnShowGUI = true;

    public static listCursor cursor = listCursor.None;
    /// <summary>
    /// A value equal to the current cursor, or a negative one, is ignored. Otherwise the cursors
    /// entry at the enum's integer value is applied if an instance is registered, and the cursor
    /// value and drawing flag are set either way.
    /// </summary>
    public static listCursor SetCursor	{ set{ if(cursor != value) { int i = (int)value; if(i > -1) { if(use != null) use.cursors[i].Init(); cursor = value; isStart = true; }}}}

    static bool isStart = false;

    bool shortShowStandartCursor = false, outofboundsGameCursor = false;

    [System.Serializable]
    class myCursor
    {
        public listCursor type;
        public Texture2D texture;
        public string name = string.Empty;
        public int cursorSizeX = 16, cursorSizeY = 16;
        public int offsetX = 27, offsetY = 27;

        public void Init()
        {
            _cursorSizeX = cursorSizeX; _cursorSizeY = cursorSizeY; _offsetX = offsetX; _offsetY = offsetY;
            textureCursor = texture;
        }
    }

    void OnGUI()
    {
        if (cursorOnShowGUI && isStart)
        {
            mousePos = Event.current.mousePosition;
            // The offsets place the pointer at (offsetX, offsetY) inside the texture, so with the
            // defaults a 16×16 texture is drawn 27 pixels up and to the left of the pointer.
            drawRect.Set(mousePos.x - _offsetX, mousePos.y - _offsetY, _cursorSizeX, _cursorSizeY);
            GUI.DrawTexture(drawRect, textureCursor);
            
            if (Screen.fullScreen)
                return;


            // Input.mousePosition counts y from the bottom, so y above Screen.height means the
            // pointer is above the game view. The flag switches the system cursor only when that
            // condition changes.
            mousePos = Input.mousePosition;
            outofboundsGameCursor = (mousePos.y > Screen.height);
            if (!shortShowStandartCursor && outofboundsGameCursor)
            {
                shortShowStandartCursor = true;
                Screen.showCursor = true;
            }
            else
                if (shortShowStandartCursor && !(outofboundsGameCursor))
                {
                    shortShowStandartCursor = false;
                    Screen.showCursor = false;
                }

        }

    }

    static int
        _cursorSizeX = 16,      _cursorSizeY = 16,
         _offsetX = 27,          _offsetY = 27;

    static Texture2D textureCursor;

    [SerializeField]
    myCursor[] cursors;

    Rect drawRect;
    Vector2 mousePos;

    public listCursor startCursor;

    public static bool currentCursor(listCursor typeCompare)
    {
        return (cursor == typeCompare);
    }
}
