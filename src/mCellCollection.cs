/*
 * Represents one collection entry with four artefact slots. It dims the icons of artefacts the
 * player lacks, colours its header by whether the entry is complete, and shows the description of
 * one chosen artefact under a selector. indexXML holds six consecutive label ids: the first two
 * feed the header labels and the last four the artefact descriptions, which is why lookups add 2.
 */
using UnityEngine;

public class mCellCollection : MonoBehaviour {
	[SerializeField]
	private UISprite selectedIcon;
	[SerializeField]
	private UILabel[] localizeLabel = new UILabel[6];
	/// <summary>
	/// Fixed local positions for the selector, one per artefact slot from 0 to 3.
	/// </summary>
	private Vector3[] posSelected = new Vector3[]{
		new Vector3(-141.2867F, 101.4066F, 0F), new Vector3(-41.86777F, 101.4066F, 0F), new Vector3(58.64853F, 101.4066F, 0F), new Vector3(160.2564F, 101.4066F, 0F)
	};

	[SerializeField]
	private int[] indexXML = new int[6];

	public string titleArtefact(int indexArtefact){
		string temp = LangXML.Label(indexXML[indexArtefact+2]);
		// Any '#' in the label text is shown as '.'.
		temp = temp.Replace('#' , '.');
		return temp;
	}

	[SerializeField]
	private UISprite[] icons = new UISprite[4];
	
	private bool isActive = false;
	private bool[] artefactActive = new bool[4];
	private int lastIndexShowArtefact;
	
	/// <summary>
	/// A negative index hides the description and the selector. Repeating the index already shown
	/// does nothing, and Active clears the remembered index so the next call redraws.
	/// </summary>
	public void descriptionArtefact(int index){
		if(index < 0){
			localizeLabel[2].enabled = false;
			selectedIcon.enabled = false;
			lastIndexShowArtefact = -1;
			return;
		}

		if(lastIndexShowArtefact == index)
			return;
		lastIndexShowArtefact = index;
		

		selectedIcon.cachedTransform.localPosition = posSelected[index];
		string temp = LangXML.Label(indexXML[index+2]);
		temp = temp.Replace('#' , '.');
		localizeLabel[2].text = temp;
		localizeLabel[2].color = artefactActive[index] ? cColors.correct : cColors.incorrect;
		localizeLabel[2].enabled = true;
		selectedIcon.enabled = true;
	}
	
	public void Active(bool state, bool[] _artefactActive){
		isActive = state;
		localizeLabel[0].color = isActive ? cColors.correct : cColors.incorrect;
		localizeLabel[1].color = isActive ? cColors.correct : cColors.incorrect;
		localizeLabel[0].enabled = true;
		localizeLabel[1].enabled = true;
		// The caller's array is stored by reference, not copied.
		artefactActive = _artefactActive;
		lastIndexShowArtefact = -1;
		for(int i = 0; i < 4; ++i)
			icons[i].alpha = artefactActive[i] ? 1.0f : 0.35f;
		descriptionArtefact(-1);
	}
	
	public void Localize(bool show){
		for(int i = 0; i < 2; ++i)
			localizeLabel[i].text = show ? LangXML.Label(indexXML[i]) : string.Empty;
	}
	
	public void UpdateInfoData(int index, string spritename, int indexXMLStart){
		gameObject.name = "Cell_"+index;
		// Sprites are named from the entry number, so index 0 uses C1_1 to C1_4. They are found on
		// the _ico child of children c1 to c4.
		string nameSprite = "C"+(index+1).ToString()+"_";
		icons = new UISprite[4];
		for(int i = 1; i <= 4; ++i){
			icons[i-1] = transform.FindChild("c"+i).FindChild("_ico").GetComponent<UISprite>();
			icons[i-1].spriteName = nameSprite+i;
			icons[i-1].alpha = 0.35F;
		}

		

		// The header shows the sprite prefix until Localize(true) replaces it.
		localizeLabel[0].text = nameSprite;
		localizeLabel[0].enabled = true;
		for(int i = 1; i < 2; ++i){
			localizeLabel[i].text = string.Empty;
			localizeLabel[i].enabled = false;
		}
		indexXML = new int[6];
		// Label ids run consecutively from indexXMLStart.
		for(int i = 0; i < 6; ++i)
			indexXML[i] = indexXMLStart + i;
	}
}
