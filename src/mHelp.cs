/*
 * A help window that shows one hint at a time from the helps list, with localized text and an
 * optional arrow object. updateInfo hides all arrows, records the hint as idLastOpen, sets the
 * label, shows that hint's arrow and places the panel depending on whether another window is
 * shown. Hints 0 to 11 also enable the close control. StartInit must run first, because the static
 * calls go through the instance it stores; it also fills the fixed UI labels.
 */
using UnityEngine;

public class mHelp : MonoBehaviour
{
    [System.Serializable]
    class InfoHelp
    {
        public GameObject arrow;
        public string text = "Help_1_1";
        public int indexXMLLabel;
    }

    [SerializeField]
    UILabel[] text;
    [SerializeField]
    UILabel label;
    [SerializeField]
    Collider closeCollider;
    [SerializeField]
    UISprite closeIcon;

    [SerializeField]
    InfoHelp[] helps;

    public static float valueControl = 0;

    public static bool isShow = false;

    public static int idLastOpen, idSave;

    public static bool updateInfo(int idHelp)
    {
        return use._updateInfo(idHelp);
    }

    bool _updateInfo(int value)
    {
        hideArrows();

        int e = helps[value].indexXMLLabel;
        // A hint with a negative label index is rejected before any state changes, although the
        // arrows have already been hidden.
        if (e < 0)
            return false;

        idLastOpen = value;

        // Falls back to the hint's own text when the localized label is missing or empty.
        label.text = LangXML.Label(helps[idLastOpen].indexXMLLabel, helps[idLastOpen].text);

        if (helps[idLastOpen].arrow != null)
            helps[idLastOpen].arrow.active = true;

        // Only hints below 12 get the close button; the same value sets the argument passed with
        // effect 4.
        arrowNextHelp = idLastOpen < 12;

        isShow = true;
        offsetShowPanel = !sWin.ShowWindow;

        IslandWorld.UpdateStoryLine(IslandWorld.TypeUpdateStoryLine.ShowHelpWindow, idLastOpen);

        return true;
    }

    public static bool offsetShowPanel
    {
        set
        {
            if (!isShow)
                return;

            // True places the panel at x -180 and false at x 1080, and the active hint's arrow
            // follows the same value. Nothing happens while no hint is shown.
            use.transform.localPosition = (value) ? new Vector3(-180, 286, -500) : new Vector3(1080, 286, -500);

            if (idLastOpen > -1 && use.helps[idLastOpen].arrow != null)
                use.helps[idLastOpen].arrow.active = value;
        }
    }

    bool arrowNextHelp
    {
        set
        {
            closeCollider.enabled = value;
            closeIcon.enabled = value;

            sWin.PlayEffect(4, (value) ? 1 : -1);
        }
    }

    public static bool WaitResponseHelpId_12
    {
        get
        {
            // Each of these flags is true only while a response is awaited and the named hint is
            // the last one opened.
            return (isWaitForResponse && idLastOpen == 12);
        }
    }
    public static bool WaitResponseHelpId_15
    {
        get
        {
            return (isWaitForResponse && idLastOpen == 15);
        }
    }
    public static bool WaitResponseHelpId_23
    {
        get
        {
            return (isWaitForResponse && idLastOpen == 23);
        }
    }

    public static bool isWaitForResponse = false;

    public static void updateInfoClose()
    {
        use.hideArrows();
    }

    void hideArrows()
    {
        int l = (helps != null) ? helps.Length : 0;
        for (int a = 0; a < l; a++)
        {
            if (helps[a].arrow != null && helps[a].arrow.active)
                helps[a].arrow.active = false;
        }
    }

    static mHelp use = null;
    public void StartInit()
    {
        use = this;
        Localize();
    }

    void Localize()
    {
        // Label slots 0–3 and 18–22 share label 725, slots 4–7 take labels 726–729, and slots 8–17
        // take labels 734–743.
        text[0].text = text[1].text = text[2].text = text[3].text = LangXML.Label(725);
        for (int i = 0; i < 4; i++)
        {
            text[i + 4].text = LangXML.Label(726 + i);
        }

        for (int i = 0; i < 10; i++)
        {
            text[i + 8].text = LangXML.Label(734 + i);
        }

        for (int i = 18; i < 23; i++)
        {
            text[i].text = LangXML.Label(725);
        }
    }
}
