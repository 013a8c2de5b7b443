/*
 * Drives the shop's cells. Cells 0 to 2 sell resources in quantities chosen through mSale, and
 * cells 3 to 5 each offer the artefact in the static artefacts array, slot i shown in cell i+3.
 * StartInit must run first, since it stores the instance and creates the array. Input handles a
 * click by opening the quantity panel or buying an artefact, and countBuy later completes a
 * resource purchase with the confirmed count. After each purchase updateCells clears slots whose
 * artefact the player owns, packs the rest forward and refreshes every cell.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class mShop : MonoBehaviour
{
    public mCellShop[] cells;
    static mShop use;
    static int countCell = 0;
    /// <summary>
    /// Resource index of the cell whose quantity panel was last opened; set by Input, read by
    /// countBuy, -1 until then.
    /// </summary>
    static int lastIndexShopResource = -1;

    static bool firstUpdateCellArtefacts = false;
	static mCollections.typeArtefactId[] artefacts;
	
    /// <summary>
    /// The first call fills all three slots. Each later check clears a slot whose artefact is
    /// already owned; since clearing packs the remaining slots forward, the checks of later slots
    /// see the shifted contents.
    /// </summary>
    public static void updateCells()
    {
        if (!firstUpdateCellArtefacts)
        {
            firstUpdateCellArtefacts = true;
            use._UpdateArtefacts( 3, 4, 5 );
        }

        if ( artefacts[0] != mCollections.typeArtefactId.none && mCollections.isGetArtefact( artefacts[0] ) )
            use._UpdateArtefacts( 3 );

        if ( artefacts[1] != mCollections.typeArtefactId.none && mCollections.isGetArtefact( artefacts[1] ) )
            use._UpdateArtefacts( 4 );

        if ( artefacts[2] != mCollections.typeArtefactId.none && mCollections.isGetArtefact( artefacts[2] ) )
            use._UpdateArtefacts( 5 );

        for (int i = 0; i < countCell; i++)
        {
            use.cells[i].UpdateState();
        }
    }

    public static void UpdateArtefacts() { use._UpdateArtefacts( 3, 4, 5 ); }
    
    /// <summary>
    /// Indices are cell numbers 3 to 5. Exactly three indices refill every slot in order, each pick
    /// taking the current other two slots, so slot 1 already sees the new slot 0. Any other count
    /// clears only the slot of the first index.
    /// </summary>
    void _UpdateArtefacts( params int[] indexCells )
    {
        int countIndex = indexCells.Length;
        if ( countIndex < 1 ) return;

        bool allCheck = countIndex == 3;
        int firstIndex = indexCells[0] - 3;

        bool flag = !allCheck && firstIndex == 0;
        if ( allCheck || flag )
        {
            artefacts[0] = !flag ? mCollections.GetArtefactFilter( artefacts[1], artefacts[2] ) : mCollections.typeArtefactId.none;
            if ( artefacts[0] != mCollections.typeArtefactId.none )
            {
                // The price is drawn anew each time: integer Random.Range excludes 25, giving
                // 15000 to 24000 in steps of 1000.
                cells[3].InfoUpdate( LangXML.Label( 97 ), mCollections.titleArtefact( artefacts[0] ), UnityEngine.Random.Range( 15, 25 ) * 1000, artefacts[0].ToString() );
                cells[3].Show = true;
            }
            else cells[3].Show = false;
        }

        flag = !allCheck && firstIndex == 1;
        if ( allCheck || flag )
        {
            artefacts[1] = !flag ? mCollections.GetArtefactFilter( artefacts[0], artefacts[2] ) : mCollections.typeArtefactId.none;
            if ( artefacts[1] != mCollections.typeArtefactId.none )
            {
                cells[4].InfoUpdate( LangXML.Label( 97 ), mCollections.titleArtefact( artefacts[1] ), UnityEngine.Random.Range( 15, 25 ) * 1000, artefacts[1].ToString() );
                cells[4].Show = true;
            }
            else cells[4].Show = false;
        }

        flag = !allCheck && firstIndex == 2;
        if ( allCheck || flag )
        {
            artefacts[2] = !flag ? mCollections.GetArtefactFilter( artefacts[0], artefacts[1] ) : mCollections.typeArtefactId.none;
            if ( artefacts[2] != mCollections.typeArtefactId.none )
            {
                cells[5].InfoUpdate( LangXML.Label( 97 ), mCollections.titleArtefact( artefacts[2] ), UnityEngine.Random.Range( 15, 25 ) * 1000, artefacts[2].ToString() );
                cells[5].Show = true;
            }
            else cells[5].Show = false;
        }

        // Packs filled slots to the front so shown artefact cells have no gaps. Example: A, none,
        // C becomes A, C, none, with cells 3 and 4 shown, 5 hidden, and both moved cells priced
        // anew. With three or zero filled slots nothing moves.
        int countGetArtefacts = 0;
        List<int> slotIndexArtefact = new List<int>();
        if ( artefacts[0] != mCollections.typeArtefactId.none )
        {
            countGetArtefacts++;
            slotIndexArtefact.Add( 0 );
        }
        if ( artefacts[1] != mCollections.typeArtefactId.none )
        {
            countGetArtefacts++;
            slotIndexArtefact.Add( 1 );
        }
        if ( artefacts[2] != mCollections.typeArtefactId.none )
        {
            countGetArtefacts++;
            slotIndexArtefact.Add( 2 );
        }


        if ( countGetArtefacts < 3 )
        {
            if ( countGetArtefacts == 2 )
            {
                mCollections.typeArtefactId a1 = artefacts[slotIndexArtefact[0]];
                mCollections.typeArtefactId a2 = artefacts[slotIndexArtefact[1]];

                artefacts[0] = a1;
                artefacts[1] = a2;
                artefacts[2] = mCollections.typeArtefactId.none;

                cells[3].InfoUpdate( LangXML.Label( 97 ), mCollections.titleArtefact( artefacts[0] ), UnityEngine.Random.Range( 15, 25 ) * 1000, artefacts[0].ToString() );
                cells[3].Show = true;

                cells[4].InfoUpdate( LangXML.Label( 97 ), mCollections.titleArtefact( artefacts[1] ), UnityEngine.Random.Range( 15, 25 ) * 1000, artefacts[1].ToString() );
                cells[4].Show = true;

                cells[5].Show = false;
            }
            else if ( countGetArtefacts == 1 )
            {
                mCollections.typeArtefactId a1 = artefacts[slotIndexArtefact[0]];

                artefacts[0] = a1;
                artefacts[1] = mCollections.typeArtefactId.none;
                artefacts[2] = mCollections.typeArtefactId.none;

                cells[3].InfoUpdate( LangXML.Label( 97 ), mCollections.titleArtefact( artefacts[0] ), UnityEngine.Random.Range( 15, 25 ) * 1000, artefacts[0].ToString() );
                cells[3].Show = true;

                cells[4].Show = false;

                cells[5].Show = false;
            }
        }
    }

    public void StartInit()
    {
        use = this;
        countCell = cells != null ? cells.Length : 0;

		artefacts = new mCollections.typeArtefactId[]{mCollections.typeArtefactId.none,mCollections.typeArtefactId.none,mCollections.typeArtefactId.none};
    }

    /// <summary>
    /// Completes a resource purchase with the count confirmed in mSale; zero or less does nothing.
    /// The resource index maps back to its cell (5 to 0, 3 to 1, anything else to 2) and the count
    /// is cut to what the money covers. Example: cost 50 and money 230 allow 4, so a request for 6
    /// buys 4 for 200.
    /// </summary>
    public static int countBuy
    {
        set
        {
            if (value > 0)
            {
                SoundManager.PlayOneShot("GUISounds", "BuyShop");
                int index = lastIndexShopResource == 5 ? 0 : lastIndexShopResource == 3 ? 1 : 2;
                int cost = use.cells[index].Cost;

                int correctCount = Mathf.FloorToInt(Player.Money / cost);
                if (value > correctCount)
                    value = correctCount;
                Player.AddResource(lastIndexShopResource, value);
                int EndCost = cost * value;
                Player.Money -= EndCost;

                string mess = LangXML.Label(96) + use.cells[index].title + LangXML.Label(414) + Player.txtMoney(EndCost);
                BrameroSpeak.ShowMessage(mess);
                // Only the cell 2 resource advances the story line, by the amount bought.
                if (index == 2) IslandWorld.UpdateStoryLine(IslandWorld.TypeUpdateStoryLine.QuestProcessing, 6, value * 1F);
            }

        }
    }
    /// <summary>
    /// Value is the clicked cell, 0 to 5; unaffordable cells only signal it. The experience reward
    /// and updateCells run after the switch, so for resource cells they happen when the quantity
    /// panel opens, before a count is confirmed.
    /// </summary>
    public static int Input
    {
        set
        {
            if (use.cells[value].isEnoughMoney)
            {
                switch (value)
                {
                    case 0: //Ек
                    case 1: // Гайка
                    case 2: //Энергия
                        // Cell to resource mapping is 0 to 5, 1 to 3, 2 to 4; countBuy relies on
                        // the reverse. The panel's maximum is the count current money pays for.
                        lastIndexShopResource = value == 0 ? 5 : value == 1 ? 3 : 4;
                        sWin.enabledShop = false;
                        int cost = use.cells[value].Cost;
                        mSale.PanelInit(cost, Mathf.FloorToInt(Player.Money / cost), use.cells[value].title, LangXML.Label(116, "Купить"));
                        break;
                    case 3: //арт 1
                        {
                            SoundManager.PlayOneShot("GUISounds", "BuyShop");
                            // Takes the artefact in slot value minus 3, shows it, then clears that
                            // slot, which packs the others forward.
                            mCollections.GetArtefact( artefacts[0] );
                            use.cells[value].Buy();
                            sWin.enabledGetArtefact( artefacts[0].ToString(), mCollections.titleArtefact( artefacts[0] ) );
                            use._UpdateArtefacts( value );
                            sWin.enabledShop = false;
                        }
                        break;
                    case 4: //арт 2
                        {
                            SoundManager.PlayOneShot("GUISounds", "BuyShop");
                            mCollections.GetArtefact( artefacts[1] );
                            use.cells[value].Buy();
                            sWin.enabledGetArtefact( artefacts[1].ToString(), mCollections.titleArtefact( artefacts[1] ) );
                            use._UpdateArtefacts( value );
                            sWin.enabledShop = false;
                        }
                        break;
                    case 5: //арт 3
                        {
                            SoundManager.PlayOneShot("GUISounds", "BuyShop");
                            mCollections.GetArtefact( artefacts[2] );
                            use.cells[value].Buy();
                            sWin.enabledGetArtefact( artefacts[2].ToString(), mCollections.titleArtefact( artefacts[2] ) );
                            use._UpdateArtefacts( value );
                            sWin.enabledShop = false;
                        }
                        break;
                }
                Player.Exp += (int)Mathf.Round(100 * mCollections.kefAdd(mCollections.typeId.C7));
                updateCells();
            }
            else
            {
                use.cells[value].notEnoughMoney();
            }
        }
    }
}
