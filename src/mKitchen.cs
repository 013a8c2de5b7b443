/*
 * Static access to the recipe cells; StartInit must set the instance before Input, which makes a
 * cell by index try to cook, or updateCells.
 */
using UnityEngine;

public class mKitchen : MonoBehaviour {
	
	public mCellKitchen[] kitchenCells;
	

	private static mKitchen use;
	public void StartInit(){
		use = this;		
	}
	
	public static int Input{
		set{
			// Read only for its side effect; value must be a valid index.
			if(!use.kitchenCells[value].correctInput){
			}
		}
	}
	
	public static void updateCells(bool ignoreprocessrun){
		if(use!=null)use._updateCells(ignoreprocessrun);
		else Debug.LogWarning("При обновлении ячеек склада возникли трудности");
	}
	
	private void _updateCells(bool ignoreprocessrun){
		for(int i=0;i<kitchenCells.Length;i++){
			if(kitchenCells[i]!=null){
				kitchenCells[i].EnableOn(ignoreprocessrun);
			}
		}
	}
}
