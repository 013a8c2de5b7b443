// Ссылается:
// - BattleObject
// - effectScaleColor
// - SoundManager
// - battleDragon

using UnityEngine;

public class PointTargetStayDragon : BattleObject 
{
	Transform myTrans;
	Transform current 
	{
		get 
		{
			if (!myTrans) { myTrans = transform; }
			return myTrans;
		}
	}
	
	[SerializeField]effectScaleColor effect;

    Collider myCol;
    Renderer myRend;

	bool init;
	/// <summary>
	/// Caches the renderer and collider on first use. Both are toggled together, so a hidden point
	/// cannot be clicked.
	/// </summary>
	public bool Active 
	{
		set 
		{
			if (!init) 
			{
				init = true;
				
				myRend = renderer;
				myCol = collider;
			}
			
			myRend.enabled = value;
			myCol.enabled = value;
		}
	}

	float near = 0.05f;

    /// <summary>
    /// Acts only while the dragon is alive and is more than about 0.22 away, since near is compared
    /// against a squared distance. The point then becomes the dragon's new target.
    /// </summary>
    public override void Click()
    {
        if (battleDragon.isLive)
			if ((current.position - battleDragon.pos).sqrMagnitude > near)
            {
                SoundManager.PlayOneShot("DragonBattle", "PointClick");
                battleDragon.targetInfoNew = current;
                if (effect != null)
                {
                    effect.Play = true;
                }
            }
    }
}
