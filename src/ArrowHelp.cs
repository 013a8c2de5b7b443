using UnityEngine;

/// <summary>
/// Helper arrow that swings between two local points.
/// </summary>
public class ArrowHelp : MonoBehaviour
{
	public float speed = 4f;
	Vector3 from, to;

	public void StartInit(Vector3 _from, Vector3 _to)
	{
		from = _from;
		to = _to;
	}
	void Update()
	{
		transform.localPosition = Vector3.Lerp(from, to, (Mathf.Sin(Time.time * speed) + 1f) * 0.5f);
	}
}
