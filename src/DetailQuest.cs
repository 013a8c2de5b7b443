/*
 * Each click while value is above zero plays an effect 0.15 units above the object and decrements
 * value; reaching zero calls mainDelete.
 */
using UnityEngine;

public class DetailQuest : EnvironmentIslandWorld, IEnvironmentIslandWorld {
	

	
	public Vector3 posEffect{ 
		get{ 
			Vector3 pos = transform.position;
			pos.y += 0.15f;
			return pos;
		}
	}
	
    public void Click(){
        if(value > 0){
			PlayEffectClick(posEffect);
            value--;
            if(value == 0){
                Delete();
            }
        }
    }
    public void Delete(){
       mainDelete();
    }
	
}
