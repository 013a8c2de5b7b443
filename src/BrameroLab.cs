/*
 * Animates shop item icons: AddChangeScale restarts a pulse on a bought item's icon and spawns a
 * "+1" from the goNumer template that destroys itself after 5 seconds. ShowButtonBuyArtefact shows
 * or hides the artefact buy button's sprites and labels together. Both are static and reach the
 * scene through the use instance set in Awake.
 */
using UnityEngine;

public class BrameroLab : MonoBehaviour {
	static public BrameroLab use;
	public GameObject[] arIcons;
	public GameObject goNumer;
	[SerializeField]
	UISprite[] sprBtn = new UISprite[4]; //0 кнопка 1- ouf-line 2-зеленый ромбик 3- красный ромбик
	[SerializeField]
	UILabel[] lblBtn = new UILabel[3]; //0 x 1 цена+р. 2 текст кнопки
	
	Vector3 StandartScale = new Vector3(60, 60, 1);
	void Awake(){
		use = this;
	}

	public static bool ShowButtonBuyArtefact {
		set
		{
			// lblBtn[0] stands for the button's state, so an unchanged value does nothing.
			if (use.lblBtn[0].enabled == value) return;
			for (int i = 0; i < 4; i++) use.sprBtn[i].enabled = value;
			for (int i = 0; i < 3; i++) use.lblBtn[i].enabled = value;
		}
	}
	
	/// <summary>
	/// _NumItem - номер в комплексе из элементов icons.
	/// </summary>
	/// <param name="_NumItem">_NumItem.</param>
	static public void AddChangeScale(int _NumItem){
		//Подготовка на новый пакет
		ChangeScale ch = use.arIcons[_NumItem - 1].GetComponent<ChangeScale>();
		// The item number is 1-based; an existing pulse is removed and the icon reset to 60 by 60
		// so the new pulse does not start from a mid-animation scale.
		if (ch != null) {
			Destroy (ch);
			use.arIcons[_NumItem - 1].transform.localScale = use.StandartScale;
	 	}
		ch = use.arIcons[_NumItem - 1].AddComponent<ChangeScale>();
		ch.StandartScale = use.StandartScale; 
		ch.Init(eScOrder.ShopIco);
		CreateNumbers(use.arIcons[_NumItem - 1].transform); //И создать знак "+1"
	}
	
	static void CreateNumbers(Transform _t){ //+1
		GameObject obj = (GameObject)Instantiate(use.goNumer);
		Destroy(obj, 5);
		Transform t = obj.transform;
		t.parent = use.transform;
		Vector3 v = _t.position;
		v.x -= 0.18f;
		v.y -= 0.01f;
		t.position = v;
		t.localScale = new Vector3(0.4f, 0.4f, 0.1f);
		BrameroScores sc = obj.GetComponent<BrameroScores>();
		sc.SetNumbers(1, true, eGroup.Shop);
		sc.SeeTime = Time.time + 0.3f;
		use.goNumer.SetActiveRecursively(false);
	}
}
