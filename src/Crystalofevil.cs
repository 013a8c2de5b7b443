/*
 * Keeps a static, growable registry of crystal resources that other code can damage or search by
 * distance. Each crystal also runs its own timer that acts on the weakest enemy within its radius
 * and plays an effect on it.
 */
using UnityEngine;

public class CrystalofEvil : ResourceBattle {



    private static int _count; 
    private static ResourceBattle[] crystals = new ResourceBattle[0];
    /// <summary>
    /// Replaces the whole registry and its count; a null value is ignored, so the old list stays.
    /// </summary>
    public  static ResourceBattle[] addListCrystals{ set{ if(value != null) { 
            crystals = value; _count = value.Length; } }}
    /// <summary>
    /// Grows the array by one on each add, keeping earlier entries, and marks the new crystal for
    /// reset.
    /// </summary>
    private static ResourceBattle addCrystal{ set {_count ++;
       System.Array.Resize(ref crystals, _count); 
		  crystals[_count - 1] = value; crystals[_count - 1].reset = true;} }

    public static void Damage(Vector3 _pos, float radius, float _damage)
    {        
        for (int i = 0; i < _count; i++) if(crystals[i] != null && crystals[i].isVisible && Vector3.Distance(crystals[i].pos, _pos) <= radius) crystals[i].Damage(_damage);        
	}

    /// <summary>
    /// Returns the first visible, non-null crystal in registry order that lies within radius, not
    /// the nearest one.
    /// </summary>
    public static ResourceBattle nearToPos(Vector3 _pos, float radius)
    {
        for (int i = 0; i < _count; i++) if (crystals[i] != null && crystals[i].isVisible && Vector3.Distance(crystals[i].pos, _pos) <= radius) return crystals[i];
        return null;
    }
	
	public ParticleSystem effect;
	public GameObject     prefabeffect;
	public float radius = 1f, period = 0.5f, healthAdd = 10f;
	private float timeVal = 2f;
	
	void AddToList() {
        addCrystal = this;
        tempResource = true;           
        Battle.addRemove = gameObject;   
    }

    /// <summary>
    /// The getter counts only visible, non-null crystals. The setter acts only on zero, which
    /// empties the registry; any other value is ignored.
    /// </summary>
    public static int count{ get { int res = 0;
            for (int i = 0; i < _count; i++) 
                  if(crystals[i] != null && crystals[i].isVisible) res ++ ; return res; } 
            set{ if(value == 0) { _count = 0; crystals = new ResourceBattle[0]; }}}

	void Update () {			  
		if(!isVisible || !Battle.isPlay)return;		
		// timeVal starts at 2, so the first tick waits until game time passes 2 s, and each later
		// tick follows period seconds on.
		if(Time.time > timeVal){
		   timeVal = Time.time + period;
		   UnitEnemy enemy = Battle.FindEnemyWeakest(pos, radius);
		   if(enemy != null){
				// Passes the negated healthAdd as the damage value, with no impact type.
				enemy.Damage(TypeImpactInBattle.none, new damageInfo(-healthAdd));
				Transform eff = (Instantiate(prefabeffect) as GameObject).transform;
				// The effect is parented under the enemy's AnimFrames child and zeroed locally so
				// it follows the enemy; it is removed after 1.5 s.
				eff.parent = enemy.current.FindChild("AnimFrames");
				eff.localEulerAngles = Vector3.zero;
				eff.localPosition = Vector3.zero;
				eff.localScale = Vector3.one;
				Destroy(eff.gameObject, 1.5f);
				effect.Play(true);
		   }
		  
		}
	}
	
}
