/*
 * Drifts three background layers in parallax: t1 moves fully, t2 at 40% and t3 at 20% of the same
 * step. The drift speed swells and then fades out, and 0.6 s after it stops a new direction is
 * chosen. In low-quality mode the child particle systems are destroyed and no drift is started.
 */
using UnityEngine;
using System.Collections;

public class BrameroBackGround : MonoBehaviour {
	public Transform t1, t2, t3;
	Vector3 StartPosT1 = Vector3.zero;
	Vector3 dur;
	float StartSpeed = 0.03f;
	float SteepChangeSpeed = 0.8f;
	float TimeAddSpeed, Speed;
	bool RunOn;
	
	void OnEnable() {
		if(Manager.LightQulity) {
			ParticleSystem[] arPSystem = GetComponentsInChildren<ParticleSystem>(true);
			if(arPSystem != null) {
				foreach(ParticleSystem scr in arPSystem) {
					Destroy(scr.gameObject);
				}
			}
			return;
		}
		// The start position is captured only once, so re-enabling the component does not
		// re-centre on an already drifted position.
		if (StartPosT1 == Vector3.zero)
			StartPosT1 = t1.localPosition;
		SetTime();
		SetDuration();
		StartCoroutine(Walk());
	}
	void SetTime()
	{
		TimeAddSpeed = UnityEngine.Random.Range(0.9f, 1.5f) + UnityEngine.Time.time;
	}
	void Update()
	{
		if (RunOn)
		{
			// Speed grows by 80% of itself per second for the 0.9 to 1.5 s window set in SetTime,
			// up to at most 1. It then shrinks at the same rate until it falls below 0.01.
			if (TimeAddSpeed > UnityEngine.Time.time)
			{
				Speed += Speed * SteepChangeSpeed * UnityEngine.Time.deltaTime;
				if (Speed > 1)
					Speed = 1;
			}
			else
			{
				Speed -= Speed * SteepChangeSpeed * UnityEngine.Time.deltaTime;
				if (Speed < 0.01f)
				{
					Speed = 0;
					RunOn = false;
					// Refresh is invoked by name, so that method's name must not change.
					Invoke("Refresh", 0.6f);
				}
			}
		}
	}
	void Refresh()
	{
		SetTime();
		SetDuration();
	}
	public IEnumerator Walk()
	{
		while (true)
		{
			if (RunOn)
			{
				t1.Translate(dur * Speed * 0.01f);
				t2.Translate(dur * Speed * 0.01f * 0.4f);
				t3.Translate(dur * Speed * 0.01f * 0.2f);
			}
			yield return new WaitForSeconds(0.02f);
		}
	}
	void SetDuration()
	{
		Speed = StartSpeed;
		float _dX = 0, _dY = 0;
		int rnd = UnityEngine.Random.Range(0, 3);
		switch (rnd)
		{
			case 0:
				_dX = UnityEngine.Random.Range(0.8f, 1.1f);
				_dY = UnityEngine.Random.Range(-0.5f, 0.5f);
				break;
			case 1:
				_dX = UnityEngine.Random.Range(-0.5f, 0.5f);
				_dY = UnityEngine.Random.Range(0.8f, 1.1f);
				break;
			case 2:
				_dX = UnityEngine.Random.Range(0.8f, 1.1f);
				_dY = UnityEngine.Random.Range(0.8f, 1.1f);
				break;
			case 3:
			break;
		}
		Vector3 v3 = t1.localPosition;
		float bounds = 0;
		// With bounds at 0, if t1 is already past its start on an axis and the new direction leads
		// further out, the direction is reversed. For example, x right of start with a _dX of 0.9
		// becomes -0.9, which keeps the layers wandering around their start.
		if (v3.x > StartPosT1.x + bounds && _dX > 0 || v3.x < StartPosT1.x - bounds && _dX < 0)
			_dX *= -1;
		if (v3.y > StartPosT1.y + bounds && _dY > 0 || v3.y < StartPosT1.y - bounds && _dY < 0)
			_dY *= -1;

		dur = new Vector3(_dX, _dY, 0);
		RunOn = true;
	}
}
