/*
 * Moves this object forward at speed units per second, in its own space when local is set and
 * along world forward otherwise.
 */
using UnityEngine;

public class Forward : MonoBehaviour
{
    public bool local = true;
    public float speed = 1f;

    void Update()
    {
        transform.Translate(Vector3.forward * speed * Time.smoothDeltaTime, local ? Space.Self : Space.World);
    }
}
