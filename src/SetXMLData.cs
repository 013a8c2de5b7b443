/*
 * Fills arLabels from LangXML by index: labels 0–25 take entries 0–25, 26–29 take 515–518, 30–36
 * take 715–721, 37–38 take 459–460.
 */
using UnityEngine;

public class SetXMLData : MonoBehaviour {
	public UILabel [] arLabels;
	
	public void Localize(){ 
		for (int i = 0; i < 26; i++) {
			arLabels[i].text = LangXML.Label(i);
		}
		
		arLabels[26].text = LangXML.Label(515);
		arLabels[27].text = LangXML.Label(516);
		arLabels[28].text = LangXML.Label(517);
		arLabels[29].text = LangXML.Label(518);
		
		for (int i = 30; i < 37; i++) {
			arLabels[i].text = LangXML.Label(715+(i-30));
		}
		
		arLabels[37].text = LangXML.Label(459);
		arLabels[38].text = LangXML.Label(460);
	}
	
	
}
