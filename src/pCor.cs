/*
 * Coroutine movement helpers. translateToPos and toPos start their coroutines on the shared use
 * instance, so StartInit must run first. The other methods return enumerators for the caller to
 * start. All of them advance with Time.smoothDeltaTime once per frame. Most of the time-based ones
 * snap to the exact target near t = 1.
 */
using System.Collections;
using UnityEngine;

public class pCor : MonoBehaviour
{
	[SerializeField]
	private pCor _use = null;
	
	private static pCor use = null;
	
	public void StartInit() {
		// A serialized _use, when set, takes priority over this component as the coroutine host.
		use = _use != null ? _use : this;
	}
	
	public static void translateToPos(Transform trans, Vector3 startPos, Vector3 endPos, float timeMoved, float timeDestroy) {
		use.StartCoroutine(_translateToPos(trans, startPos, endPos, timeMoved, timeDestroy));
	}
	
	private static IEnumerator _translateToPos(Transform trans, Vector3 startPos, Vector3 endPos, float timeMoved, float timeDestroy) {
		float t = 0;
		// With timeMoved 2, rate is 0.5, so t reaches 1 after about 2 s. Vector3.Lerp clamps any
		// overshoot past 1.
		float rate = 1 / timeMoved;
		
		trans.position = startPos;
		
		while (t < 1) {
			// Yields before the first step, so the object is shown at startPos for one frame.
			yield return 0;
			t += Time.smoothDeltaTime * rate;
			trans.position = Vector3.Lerp(startPos, endPos, t);
		}
		
		// A timeDestroy of 0 or less keeps the object.
		if (timeDestroy > 0) {
			Destroy(trans.gameObject, timeDestroy);	
		}
		
	}
	
	/// <summary>
	/// Steers toward toPos and re-aims the direction every frame. near and mindistanlowdown are
	/// compared with squared distance, so a near of 0.25 means 0.5 units. Within mindistanlowdown,
	/// kef shrinks by slowdown per second until it is no longer above minkefspeed.
	/// </summary>
	public static IEnumerator movedToPos2(Transform trans, Vector3 toPos, float speed, float near, float slowdown, float mindistanlowdown, float minkefspeed, bool resetheight) {
		Vector3 direct = (toPos - trans.position).normalized*speed;
		if (resetheight) direct.y = 0;
		
		float val = (toPos - trans.position).sqrMagnitude;
		float kef = 1;
		
		float lastVal = float.MaxValue;
		
		while (val > near) {
			
			// If the distance grows between checks, the object has overshot and the coroutine
			// ends.
			if (val > lastVal) yield break;
			
			lastVal = val;
			
			trans.Translate(direct*Time.smoothDeltaTime * kef, Space.World);
		
			direct = (toPos - trans.position);			
			val = direct.sqrMagnitude;
			direct = direct.normalized*speed;
			if (resetheight) direct.y = 0;
			
			if (val < mindistanlowdown && kef > minkefspeed) {
				kef-= Time.smoothDeltaTime*slowdown;
			}
			
			yield return 0;
		}	
		yield break;
	}
	
	/// <summary>
	/// Same as movedToPos2, but the direction is fixed at the start and never re-aimed.
	/// </summary>
	public static IEnumerator movedToPos(Transform trans, Vector3 toPos, float speed, float near, float slowdown, float mindistanlowdown, float minkefspeed, bool resetheight) {
		Vector3 direct = (toPos - trans.position).normalized*speed;
		if (resetheight) direct.y = 0;
		
		float val = (toPos - trans.position).sqrMagnitude;
		float kef = 1;
		
		float lastVal = float.MaxValue;
		
		while (val > near) {
			
			if (val > lastVal) yield break;
			
			lastVal = val;
			
			trans.Translate(direct*Time.smoothDeltaTime * kef, Space.World);
		
			val = (toPos - trans.position).sqrMagnitude;
			
			if (val < mindistanlowdown && kef > minkefspeed) {
				kef-= Time.smoothDeltaTime*slowdown;
			}
			
			yield return 0;
		}	
		yield break;
	}
	
	/// <summary>
	/// Does nothing if StartInit has not run or current is null.
	/// </summary>
	public static void toPos(Transform current, Vector3 toPos, float _duration) {
		if (use!=null && current!=null)	
			use.StartCoroutine(positionToSlerp(current, toPos, _duration));
	}
	
	/// <summary>
	/// Phase one turns the object so its forward points away from toPos, and moves it along
	/// -forward, which is toward toPos. Move speed ramps at 0.5 per second up to about 2, and turn
	/// rate at 0.078 per second up to about 0.75. Phase two eases it a further 30 units along
	/// -forward.
	/// </summary>
	public static IEnumerator positionRotateToSlerp(Transform current, Vector3 toPos) {
		
		Quaternion toRotate = Quaternion.LookRotation(current.position - toPos, Vector3.up);
		float _duration = 6.7f;
		
		float startMoved = Time.time+2;
		float dot = Quaternion.Dot(toRotate, current.rotation);
		
		float curSpeedRot = 0;
		float curSpeed = 0;
		float val = 0;
		
		// Runs for at least 2 seconds, then until the rotation is almost toRotate, since
		// the Dot of the two quaternions approaches 1 or -1.
		while (Time.time < startMoved || Mathf.Abs(dot) < 0.999f) {
			val = Time.smoothDeltaTime;
			if (curSpeed < 2) curSpeed += val*0.5f;
			if (curSpeedRot < 0.75f) curSpeedRot += val*0.078f;
			
			current.rotation = Quaternion.Slerp(current.rotation, toRotate, Time.smoothDeltaTime*curSpeedRot);
			current.Translate(-current.forward * curSpeed * val, Space.World);
			
			dot = Quaternion.Dot(toRotate, current.rotation);			
			yield return 0;
		}
		
		toPos = current.position - current.forward * 30;
		
		Vector3 relativePos = toPos - current.position;
		
		float endVal = 100000;
		float TimePhaseEnded = Time.time - 0.5f;
		float t1 = 1;
		// With _duration 6.7 this is 1/670. Because TimePhaseEnded is set 0.5 s in the past, t1
		// starts near 0.00075 instead of 0.
		float  duration = 1f / (_duration*100);
		while (endVal > 0.1f) {
			
			t1 = (Time.time - TimePhaseEnded)*duration;
			
			// Each frame removes the fraction t1 of the remaining offset, so the approach speeds
			// up as t1 grows over time.
			relativePos = Vector3.Slerp(relativePos, Vector3.zero, t1);
			
			current.position = toPos - relativePos;
			relativePos = toPos - current.position;
			
			endVal = relativePos.sqrMagnitude;
			
			yield return 0;
		}
		
	}
	
	/// <summary>
	/// Uses the same easing as phase two above. With _duration 1, t1 starts at 0.005 and rises 0.01
	/// per second. It ends when the squared offset drops below 0.00005.
	/// </summary>
	public static IEnumerator positionToSlerp(Transform current, Vector3 toPos, float _duration) {
	
		float endVal = 100000;
		float TimePhaseEnded = Time.time - 0.5f;
		float t1 = 1;
		float  duration = 1f / (_duration*100);
		
		Vector3 relativePos = toPos - current.position;
		
		while (endVal > 0.00005f) {
			
			// Stops if the transform has been destroyed.
			if (!current) yield break;
			
			t1 = (Time.time - TimePhaseEnded)*duration;
			
			relativePos = Vector3.Slerp(relativePos, Vector3.zero, t1);
			
			current.position = toPos - relativePos;
			relativePos = toPos - current.position;
			
			endVal = relativePos.sqrMagnitude;
			
			yield return 0;
		}
	}
	
	
	/// <summary>
	/// Moves by offset in local space over time seconds and snaps to the end once t passes 0.99.
	/// </summary>
	public static IEnumerator directToOffset(Transform trans, Vector3 offset, float time) {
		float t = 0;
		float rate = 1 / time;
		
		Vector3 startPos = trans.localPosition;
		Vector3 endPos = startPos + offset;
		
		while (t < 1) {
			t += Time.smoothDeltaTime * rate;			
			trans.localPosition = Vector3.Lerp(startPos, endPos, t);
			
			if (t > 0.99f) {
				t = 1;
				trans.localPosition = endPos;
			}
			
			yield return 0;
		}
		
		yield break;
	}

	/// <summary>
	/// Moves to endPos in local space, snapping once t passes 0.999.
	/// </summary>
	public static IEnumerator movedToPosLocal(Transform trans, Vector3 endPos, float time) {
		float t = 0;
		float rate = 1 / time;
		
		Vector3 startPos = trans.localPosition;

		while (t < 1) {
			t += Time.smoothDeltaTime * rate;			
			trans.localPosition = Vector3.Lerp(startPos, endPos, t);
			if (t > 0.999f) {
				t = 1;
				trans.localPosition = endPos;
			}
			
			yield return 0;
		}		
		
		yield break;
	}	
	
	/// <summary>
	/// Only y is animated. x and z are taken once at the start and rewritten every frame, so any
	/// other x or z movement during the run is overwritten.
	/// </summary>
	public static IEnumerator movedToY(Transform trans, float endY, float time, bool local) {
		float t = 0;
		float rate = 1 / time;
		
		Vector3 currentPos = local ? trans.localPosition : trans.position;
		float startY = currentPos.y;
		
		while (t < 1) {
			t += Time.smoothDeltaTime * rate;			
			
			currentPos.y = Mathf.Lerp(startY, endY, t);
			
			if (local) {
				trans.localPosition = currentPos;
			} else {
				trans.position = currentPos;
			}
			
			if (t > 0.999f) {
				t = 1;
				currentPos.y = endY;
				if (local) {
					trans.localPosition = currentPos;
				} else {
					trans.position = currentPos;
				}
			}
			
			yield return 0;
		}		
		
		yield break;
	}	
	
	/// <summary>
	/// Sets startval at once, then scales uniformly to toval over time seconds.
	/// </summary>
	public static IEnumerator toScale(Transform trans, float toval, float startval, float time) {
		float t = 0;
		float rate = 1 / time;
		
		float buf = 0;
		
		Vector3 curScale = Vector3.zero;
		curScale.x = curScale.y = curScale.z = startval;
		
		trans.localScale = curScale;
		
		while (t < 1) {
			yield return 0;
			t += Time.smoothDeltaTime * rate;	
			
			buf = Mathf.Lerp(startval, toval, t);
			
			curScale.x = curScale.y = curScale.z = buf;
			
			// Ends quietly if the transform was destroyed while waiting.
			if (!trans) yield break;
			
			trans.localScale = curScale;
			
			if (t>0.9998f) {
				curScale.x = curScale.y = curScale.z = toval;
				trans.localScale = curScale;
			}

		}
		
		yield break;
		
	}
	
	public static IEnumerator positionToLocal(Transform trans, Vector3 toPos, float speed, GameObject destrObj) {
	
		Vector3 direct = (toPos - trans.position).normalized*speed;
		// Height is dropped from the direction, and from the target, so the move and the distance
		// check both stay in the object's plane.
		direct.y = 0;
		toPos.y = trans.position.y;
		
		// Moves at a constant speed and stops within about 0.22 units, the square root of 0.05.
		// After that it destroys destrObj, if one was given.
		while ((toPos - trans.position).sqrMagnitude > 0.05f) {
			trans.Translate(direct*Time.smoothDeltaTime, Space.World);
			
			yield return 0;
		}	
		
		if (destrObj != null) {
			Destroy(destrObj);	
		}
		
		yield break;
	}
	
	/// <summary>
	/// direct is not normalized, so its length scales the speed. For example, (0,0,2) with speed 3
	/// moves 6 units per second for timeMoved seconds.
	/// </summary>
	public static IEnumerator directTo(Transform trans, Vector3 direct, float timeMoved, float speed) {
		float t = 0;
		float rate = 1 / timeMoved;
		float itr = 0;
		
		direct *= speed;
		
		while (t < 1) {
			
			itr = Time.smoothDeltaTime;
			
			t += itr * rate;
			trans.Translate(direct * itr, Space.World);
			
			// Forcing t to 1 ends the loop after this frame.
			if (t>0.99f) t = 1;
			yield return 0;
		}
	}
}
