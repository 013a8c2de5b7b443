using UnityEngine;

/// <summary>
/// Manages the position of an object.
/// </summary>

public class sPos : MonoBehaviour
{
/// <summary>
/// Copy the offset Y.
/// </summary>
public static Vector3 offsetY (GameObject obj, float y)
{
	// A null object offsets from the world origin instead of throwing.
	Vector3 value = obj != null ? obj.transform.position : Vector3.zero;
	value.y += y;
	return value;
}
public static Vector3 offsetX (GameObject obj, float x)
{
	Vector3 value = obj != null ? obj.transform.position : Vector3.zero;
	value.x += x;
	return value;
}
}
