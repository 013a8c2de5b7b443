/*
 * Spins the object about one chosen axis at speed degrees per second, in self or world space.
 */
using UnityEngine;

// Вращение игрового елемента по одной из осей
public class efRotate : MonoBehaviour
{
	public enum Axis
	{
		X,Y,Z
	}
	
	public float speed = 3;
	public Axis axis = Axis.Y;
	public Space space = Space.Self;
	
	Transform myTrans = null;
	Vector3 rotateVector = Vector3.zero;
	float val;

	Transform current
	{
		get
		{
			if(!myTrans)
				myTrans = this.transform;
			return myTrans;
		}
	}

	void Update()
	{
		// Scaling by the frame time keeps the turn rate the same whatever the frame rate.
		val = speed*Time.smoothDeltaTime;
		
		switch(axis)
		{
		case Axis.X : rotateVector.x = val; break;
		case Axis.Y : rotateVector.y = val; break;
		case Axis.Z : rotateVector.z = val; break;
		}
		current.Rotate(rotateVector,space);
	}
}
