/*
 * Gives the object a random uniform scale within plus or minus ChangeScale. For each selected axis
 * it sets a random starting angle, then spins the object every frame at that angle times speed, in
 * degrees per second. With no axis selected it never rotates. With inGame set it pauses while
 * sWin.Stopped is true.
 */
using UnityEngine;

public class efEnvir : MonoBehaviour
{
	public bool Rotate_X;
	public bool Rotate_Y;
	public bool Rotate_Z;
	
	private bool stopped = false;
	private Transform myTrans = null;
	public bool inGame = false;
	
	public bool changeScale = true;
	public float ChangeScale = 0.3f;
	
	public float speed = 1;
	Vector3 offset = Vector3.one;
	Transform current
	{
		get
		{
			if(!myTrans)
				myTrans = this.transform;
			return myTrans;
		}
	}

	void Start()
	{
        if (changeScale)
        {
            // The scale is rounded to two decimals, so ChangeScale 0.3 gives a value from 0.70 to
            // 1.30.
            float scale = Mathf.RoundToInt(100f * (Random.Range(1.0f - ChangeScale, 1.0f + ChangeScale))) * 0.01f;
            current.localScale = (Vector3.one * scale);
        }

		if(!Rotate_X && !Rotate_Y && !Rotate_Z)
		{
			stopped = true;
			return;
		}
		

		// Получаем случайное число
		int rand = Random.Range(-45, 45);

		// Присваиваем случайным углам случайные значения 
		if (Rotate_X) offset.x = (rand - 10)*1.0f;
		// All axes share one draw from -45 to 44 and differ only by the plus or minus 10 shifts.
		if (Rotate_Y) offset.y = rand*1.0f;
		if (Rotate_Z) offset.z = (rand + 10)*1.0f;

		current.localEulerAngles = offset;		 
		// Unselected axes keep the 1 from Vector3.one, so after this multiply they also turn at
		// speed degrees per second.
		offset *= speed;
	}

	void Update()
	{
		if(stopped || (inGame && sWin.Stopped)) return;		
		current.Rotate(offset*Time.smoothDeltaTime,Space.Self);
	}
}
