/*
 * Runs one shared quantity panel through a static instance stored by StartInit: Input receives
 * button codes, UpdateSlider receives slider moves, and both keep Count within 0 to AllCount while
 * the total label shows Cost times Count. PanelInit must follow StartInit, since every static
 * entry uses that instance. Confirming passes Count to the active window's handler and closes the
 * panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Quantity picker panel shared by the shop, storage and airship windows; a slider and +/-
/// buttons pick a count between 0 and AllCount, and the total cost label follows the count.
/// </summary>
public class mSale : MonoBehaviour
{
#region -----------MEMBERS------------
    [SerializeField] private UILabel locCost;
    [SerializeField] private UILabel locAllCost;
    [SerializeField] private UILabel locAllCount;
    [SerializeField] private UILabel locLabel;
    [SerializeField] private UILabel locTitle;
    [SerializeField] private UILabel locButton;
    [SerializeField] private UILabel locButtonAll;

    [SerializeField] private UILabel txtCost;
    [SerializeField] private UILabel txtAllCost;
    [SerializeField] private UILabel txtAllCount;
    [SerializeField] private UILabel txtCount;
    private int AllCost = 0;
    private Color startColor = Color.white;
    bool isLocalize = false;
    static mSale use;
    private int Cost = 10;
    private int AllCount = 25;
    private int Count = 1;
    [SerializeField] private UISlider slider;
    /// <summary>
    /// -1 matches no slider position, so the first UpdateSlider after PanelInit always converts.
    /// </summary>
    private float lastVal = -1;
    private int ValueSlider = 1;
#endregion


#region ------------METHODS----------
    void Localize()
    {
        locCost.text = LangXML.Label(693, "Цена за единицу");
        locAllCost.text = LangXML.Label(694, "Итого");
        locAllCount.text = LangXML.Label(695, "Доступно");
        locButtonAll.text = LangXML.Label(696, "Всё");
    }
    /// <summary>
    /// Must run before any static member is used; also keeps the count label's colour for
    /// scaleBlink and PanelInit to restore.
    /// </summary>
    public void StartInit()
    {
        use = this;
        startColor = txtCount.color;
    }
    static Dictionary<string, int> fh;
    public static void PanelInit(int _Cost, int _AllCount, string txtTitle, string txtLabel)
    {
        use._PanelInit(_Cost, _AllCount, txtTitle, txtLabel);
    }

    void blinkLabel()
    {
        StartCoroutine(scaleBlink(txtCount, 0.35F, 0.5F));
    }
    /// <summary>
    /// An unknown window name passes the count nowhere, yet the panel still closes.
    /// </summary>
    static void InputOk()
    {
        string nameWin = sWin.activeWindowName;

        switch (nameWin)
        {
            case "Shop":
                mShop.countBuy = use.Count;
                break;
            case "Storage":
                mStorage.countSell = use.Count;
                break;
            case "Vehicle":
                mVehicle.deliveryCountRes = use.Count;
                mVehicle.FinishDelivery();
                break;
        }
        sWin.DisablePanel((int)sWin.Win.Sale);
    }

    /// <summary>
    /// Codes: 1 subtracts one, 2 adds one, 3 confirms, 4 selects all; other values do nothing.
    /// </summary>
    public static int Input
    {
        set
        {
            if (value > 0 && value < 3) use._Input(value == 1 ? false : true);
            else
            {
                if (value == 3)
                {
                    InputOk();
                }
                else if (value == 4)
                {
                    int cou = use.AllCount;
                    if (cou > 0)
                    {
                        use.setCount = use.AllCount;
                        use.slider.sliderValue = 1;
                    }
                }
            }
        }

    }

    /// <summary>
    /// Clamps the stepped count to 0..AllCount and moves the slider to match. Example: AllCount 4
    /// and Count 1, adding gives 2 and slider 0.5. With AllCount 0 nothing changes, which also
    /// avoids dividing by zero.
    /// </summary>
    void _Input(bool add)
    {
        if (AllCount == 0) return;
        Count = add ? Count + 1 : Count - 1;
        if (Count < 0) Count = 0;
        else if (Count > AllCount) Count = AllCount;
        slider.sliderValue = Count > 0 ? Count * 1F / AllCount : 0;
        setCount = Count;
    }


    /// <summary>
    /// Negative costs are ignored, keeping the old Cost; the total label waits for the next
    /// setCount.
    /// </summary>
    private int setCost
    {
        set
        {
            if (value > -1)
            {
                txtCost.text = Player.txtMoney(value);
                Cost = value;
            }
        }
    }

    /// <summary>
    /// Grows the label by value over half of time, then shrinks it back over the rest, tinted
    /// meanwhile. An x rotation of 0.1 marks a running blink, so an overlapping call exits at once;
    /// the rotation is reset to zero at the end.
    /// </summary>
    IEnumerator scaleBlink(UILabel label, float time, float value)
    {
        Transform trans = label.cachedTransform;
        if (trans.localEulerAngles.x > 0.05F) yield break;

        label.color = cColors.incorrect;
        Vector3 startScale = trans.localScale;
        Vector3 endScale = startScale * (1F + value);
        float t = 0;
        time *= 0.5F;
        float rate = 1F / time;
        bool back = true;
        trans.localEulerAngles = new Vector3(0.1f, 0, 0);

        while (true)
        {
            while (t < 1F)
            {
                yield return null;
                t += Time.smoothDeltaTime * rate;
                trans.localScale = Vector3.Lerp(startScale, endScale, t);
            }
            if (back)
            {
                back = false;
                endScale = startScale;
                startScale = trans.localScale;
                t = 0F;
            }
            else break;
        }
        trans.localScale = endScale;
        trans.localEulerAngles = Vector3.zero;
        label.color = startColor;
    }

    /// <summary>
    /// Counts outside 0..AllCount are dropped, so AllCount must be set first. Example: Cost 10 and
    /// value 3 show 3 and a total of 30.
    /// </summary>
    private int setCount
    {
        set
        {
            if (value > -1 && value <= AllCount)
            {
                txtCount.text = value.ToString();
                Count = value;
                txtAllCost.text = Player.txtMoney(Cost * Count);
            }
        }
    }
    private int setAllCount
    {
        set
        {
            if (value > -1)
            {
                txtAllCount.text = value.ToString();
                AllCount = value;
            }
        }
    }
    public static void UpdateSlider() { use._UpdateSlider(); }
    void _UpdateSlider()
    {
        if (Mathf.Approximately(lastVal, slider.sliderValue)) return;

        if (AllCount > 0)
        {
            lastVal = slider.sliderValue;
            // Example: AllCount 25 and slider 0.41 give 10.25, rounded to 10; positions near
            // either end snap to 0 or AllCount.
            int ret = Mathf.RoundToInt(lastVal * AllCount);
            if (ret > AllCount || lastVal > 0.9999F)
            {
                ret = AllCount;
            }
            else if (lastVal < 0.00001F) ret = 0;
            setCount = ret;
        }
        else
        { slider.sliderValue = 0; lastVal = 0; }
    }
    /// <summary>
    /// AllCount is set first so the count 0 passes setCount's range check. Empty or null title and
    /// button texts keep what was shown before.
    /// </summary>
    void _PanelInit(int _Cost, int _AllCount, string txtTitle, string txtLabel)
    {
        setAllCount = _AllCount;
        setCost = _Cost;
        setCount = 0;
        slider.sliderValue = 0; lastVal = -1;
        txtCount.color = startColor;
        if (!string.IsNullOrEmpty(txtLabel)) locButton.text = txtLabel;

        if (!string.IsNullOrEmpty(txtTitle)) locTitle.text = txtTitle;
        if (!isLocalize)
        {
            isLocalize = true;
            Localize();
        }
        sWin.ActivatedPanel((int)sWin.Win.Sale);
    }
#endregion
}
