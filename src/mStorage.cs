/*
 * Sells stored resources for money. tInput remembers the chosen cell and opens the sale panel with
 * its price, the amount held and its name. countSell later sells from that remembered cell.
 * StartInit must run first to set use and countCells.
 */
using UnityEngine;

public class mStorage : MonoBehaviour
{
    static mStorage use = null;
    public mCellStorage[] cells;

    private static int countCells = 0;
    public void StartInit()
    {
        use = this;
        countCells = (cells != null) ? cells.Length : 0; 
    }

    /// <summary>
    /// Stays -1 until a cell is picked; countSell relies on tInput having set it.
    /// </summary>
    static int lastIndexStorageResource = -1;
    
    public static int tInput
    {
        set
        {
            if (value < countCells && use.cells[value] != null) {
                lastIndexStorageResource = value;
                sWin.enabledStorage = false;
                mSale.PanelInit(use.cells[value].infoData.costBuy,
                    Player.CountResource(value),
                    use.cells[value].infoData.txtName,
                    LangXML.Label(118, "Продать"));
            }
        }
    }

    /// <summary>
    /// The amount is capped at what is owned; for example, owning 5 and asking for 8 sells 5 at
    /// costBuy each, and the total is added to Player.Money.
    /// </summary>
    public static int countSell
    {
        set {
            if (value > 0)
            {
                SoundManager.PlayOneShot("GUISounds", "SellStorage");

                int availableAmountResorse = Player.CountResource(lastIndexStorageResource);
                if (value > availableAmountResorse)
                {
                    value = availableAmountResorse;
                }

                Player.AddResource(lastIndexStorageResource, -value);
                int cost = use.cells[lastIndexStorageResource].infoData.costBuy * value;
                Player.Money += cost;
                string s = LangXML.Label(413) + use.cells[lastIndexStorageResource].infoData.txtName + LangXML.Label(414) + cost;
                BrameroSpeak.ShowMessage(s);
            }
        }
    }

    public static void updateCells()
    {
        use._updateCells();
    }

    void _updateCells()
    {
        for (int i = 0; i < countCells; i++)
        {
            if (cells[i] != null)
            {
                cells[i].UpdateState();
            }
        }
    }
}
