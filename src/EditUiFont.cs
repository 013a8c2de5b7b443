/*
 * Editor context-menu tool: loads a font prefab by asset path and assigns its UIFont to every
 * child UILabel, inactive ones included.
 */
using UnityEngine;

public class EditUiFont : MonoBehaviour 
{	
	[ContextMenu("Font ds")]
	void FindFont()
	{
		UIFont useFont = (UnityEngine.Resources.LoadAssetAtPath("Assets/NGUI/Atlases/Font_comic.prefab", typeof(GameObject)) as GameObject).GetComponent<UIFont>();
		UILabel[] tempArray = gameObject.GetComponentsInChildren<UILabel>(true);
		foreach(UILabel single in tempArray)
		{
			single.font = useFont;
		}
	}
}
