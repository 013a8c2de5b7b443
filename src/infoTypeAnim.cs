/*
 * Inspector-editable pair of strings naming a play type and its animation.
 */
using UnityEngine;

[System.Serializable]
public class infoTypeAnim
{
	public string nameTypePlayAnim;
	public string anim;
}
