/*
 * Copies the clip named after CurAnim from myAnim onto a new Animation component on the parent,
 * plays it, and removes this helper object.
 */
using UnityEngine;

public class BrameroAnimation : MonoBehaviour {
	[HideInInspector]
	public Animation myAnim;
	public AnimStatus CurAnim;

	void Start() {
		string aName = CurAnim.ToString();
		AnimationClip anClip = myAnim[aName].clip;
		Animation myAn = transform.parent.gameObject.AddComponent<Animation>();
		myAn.AddClip(anClip, aName);
		myAn.Play(aName);
		Destroy(gameObject);
	}
}
