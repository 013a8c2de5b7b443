/*
 * Sets the shared cursor through mControl.SetCursor: to _OnMouseOver every frame the pointer is
 * over this object's collider, and to _OnMouseExit when it leaves. With controlSetBattleObject
 * set, both changes are skipped while infoBattle.setActive is true.
 */
using UnityEngine;

public class SetCursor : MonoBehaviour 
{
    public listCursor _OnMouseExit;
    public listCursor _OnMouseOver = listCursor.Action;

    public bool controlSetBattleObject = true;

    void OnMouseOver()
    {
        if (controlSetBattleObject && infoBattle.setActive)
        {
            return;
        }
        mControl.SetCursor = _OnMouseOver;
    }

    void OnMouseExit()
    {
        if (controlSetBattleObject && infoBattle.setActive)
        {
            return;
        }
        mControl.SetCursor = _OnMouseExit;
    }

}
