/*
 * An icon whose click opens a window. A non-negative indexWindowOpen activates that panel
 * directly. Otherwise the flags decide: openTeleport opens the teleport window from the main
 * island, and openSelectDragon, when Value is set, opens dragon selection for battle Value + 1.
 */
using UnityEngine;

public class mActiveWin : Icon
{
    public bool
        openTeleport, openVehicle, openKitchen, openSelectDragon;

    public int
        indexWindowOpen = -1;
    public int Value = -1;

    public override void Click()
    {
        if (indexWindowOpen < 0)
        {
            if (openTeleport)
            {
                mTeleport.clickTeleportMainIsland = true;
                sWin.enabledTeleport = true;
            }

            if (openSelectDragon && Value > -1)
            {
                mTeleport.selectBattleIndex = Value + 1;
                mTeleport.clickTeleportMainIsland = false;
                mTeleport.OpenPanelSelectDragon();
            }
        }
        else
            sWin.ActivatedPanel(indexWindowOpen);
    }
}
