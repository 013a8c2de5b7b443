/*
 * Moves the object back and forth along one axis, between its starting coordinate and that
 * coordinate plus offsetValue. Each leg lasts time seconds, in local or world space as space
 * selects. The start coordinate is captured on the first enable only. Every later enable moves the
 * object back to that position and starts a new loop from the start value.
 */
using UnityEngine;
using System.Collections;

public class efPingPong : MonoBehaviour 
{
	public float time = 3f;
	public float offsetValue = -10f;

	public enum Axis
	{
		X,Y,Z
	}
	
	public Axis axis = Axis.Y;
	public Space space = Space.Self;
	
	Transform myTrans = null;
	Vector3 startPos = Vector3.zero;

	Transform current
	{
		get
		{
			if(!myTrans)
				myTrans = this.transform;
			return myTrans;
		}
	}

	Vector3 pos
	{
		get
		{
			return space == Space.Self? current.localPosition : current.position;
		}
		
		set
		{
			if(space == Space.Self) current.localPosition = value;
			else current.position = value;
		}
	}

	IEnumerator effect()
	{
		yield return null;
		float t = 0;
		float rate = 1f/time;
		
		float A = startValue;
		float B = endValue;
		
		while(true)
		{
			while(t < 1)
			{
				yield return null;
				// Time is added before the Lerp, and Lerp clamps, so each leg finishes exactly on
				// its target.
				t += Time.smoothDeltaTime*rate;
				
				setValuePos = Mathf.Lerp(A,B,t);
			}
			
			yield return null;
			t = 0;
			
			// Swapping the ends makes the next leg run the other way.
			float bufValue = A;
			A = B;
			B = bufValue;
		}
	}
	
	float setValuePos
	{
		set
		{
			// Only the chosen axis is written, and the other two coordinates keep their current
			// values.
			Vector3 p = pos;
			switch(axis)
			{
			case Axis.X : p.x = value; break;
			case Axis.Y : p.y = value; break;
			case Axis.Z : p.z = value; break;
			}
			pos = p;
		}
	}

	bool init = false;
	float startValue;
	float endValue;
	void OnEnable()
	{
		if(!init)
		{
			init = true;
			
			startPos = pos;
			switch(axis)
			{
			case Axis.X : startValue = startPos.x; break;
			case Axis.Y : startValue = startPos.y; break;
			case Axis.Z : startValue = startPos.z; break;
			}
			
			endValue = startValue + offsetValue;
		}
		else
		{
			// Resetting to the captured position keeps a re-enabled object in step with the fixed
			// startValue and endValue.
			pos = startPos;
		}
		
		StartCoroutine(effect());
	}
}
