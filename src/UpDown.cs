/*
 * Bobs a transform up by offset along world Y and back down, forever, with each leg taking time
 * seconds, until Stop clears isPlay. Objects with PlayStart start themselves after a random 2 to 5
 * second wait plus delayStart. Other objects wait for Play, which PlayStart objects ignore.
 * Nothing starts while a loop is running or while Manager.LightQulity is true.
 */
using UnityEngine;
using System.Collections;

public class UpDown : MonoBehaviour {
    public bool PlayStart;
    private bool isPlay = false;
	public float time = 5.0f;								// Время устанавливает скорость движения (чем меньше, тем быстрее).
	public float offset = 5.0f;							// На сколько далеко (вдоль оси Y) двигать объект вверх и вниз от его исходной позиции.
    public Transform myTrans = null;


    IEnumerator Start()
    {
        yield return new WaitForSeconds(Random.Range(2.0f, 5.0f));

        if (PlayStart)
            _Play(delayStart);
    }
    public void Play(float delay)
    {
        if (PlayStart) 
            return;

        _Play(delay);
    }
    public void Stop()
    {
        isPlay = false;
    }

    private void _Play(float delay)
    {
        if (isPlay || Manager.LightQulity) return;

        // Anim reads the delay from this field, so the value passed in must be stored before the
        // coroutine starts.
        delayStart = delay;
        isPlay = true;

        Transform current = (myTrans != null) ? myTrans : this.transform;
        StartCoroutine(Anim(current, time, offset));
    }

	IEnumerator Anim(Transform current, float time, float length)
	{
		float t = 0.0f;
		float rate = 1.0f / time;

        if (delayStart > 0)
            yield return new WaitForSeconds(delayStart);

        // This also catches a Stop, or a destroyed transform, during the delay.
        if (!isPlay || !current)
            yield break;

		// The base height is read after the delay, so movement happens around wherever the object
		// is at that moment.
		Vector3 pos = current.position;
		float startPos = pos.y;
		float endPos = pos.y + length;
		float val1 = startPos;
		float val2 = endPos;

        int count = 0;
		while(true)
		{
			while( t < 1.0f )
			{
				t += rate*Time.smoothDeltaTime;
                // t can overshoot 1 on the last frame, but Mathf.Lerp clamps it, so each leg lands
                // exactly on its target.
                pos.y = Mathf.Lerp(val1, val2, t);
                current.position = pos;

				yield return null;
                if (!isPlay) yield break;
			}

            count++;

            // An odd count means the upward leg just ended, so the next leg runs down: count 1
            // goes from endPos to startPos, and count 2 goes up again.
            if (count % 2 != 0)
            {
                val1 = endPos;
                val2 = startPos;
            }
            else
            {
                val1 = startPos;
                val2 = endPos;
            }
			
			t = 0.0f;
		}
	}
    [SerializeField]
    private float delayStart = 0;
}
