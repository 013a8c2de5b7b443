/*
 * Scrolls the object's local Y from startVal to endVal over _Time seconds, snaps it back to
 * startVal and repeats forever. Each enable restarts the cycle after half a second.
 */
using UnityEngine;
using System.Collections;

public class cycleTranslate : MonoBehaviour
{
	private Transform _myTrans = null;

	public bool translateLocal = true;
	public float _Time = 5f;
	public float startVal = -770f;
	public float endVal = 1135;

	Vector3 bufVec = Vector3.zero;

	Transform myTrans
	{
		get
		{
			if(!_myTrans)
			{
				_myTrans = this.transform;
			}
			return _myTrans;
		}
	}

	void OnEnable()
	{
		// bufVec only ever changes y, so local X and Z are held at zero.
		bufVec.y = startVal;
		myTrans.localPosition = bufVec;
		StartCoroutine(StartTranslate(0.5f));
	}

	IEnumerator StartTranslate(float delay)
	{
		yield return new WaitForSeconds(delay);
		float t = 0;
		float rate = 1.0f/_Time;

		while(true)
		{
			while(t < 1.0f)
			{
				t +=  Time.smoothDeltaTime*rate;
				bufVec.y = Mathf.Lerp(startVal,endVal,t);
				myTrans.localPosition = bufVec;

				// Once t passes 0.99 the leg ends after this frame, and the object jumps back to
				// startVal without a final step at exactly endVal.
				if(t > 0.99f)
				{
					t = 1.0f;
				}
				yield return null;
			}

			t = 0;
			bufVec.y = startVal;
			myTrans.localPosition = bufVec;
		}
	}
}
