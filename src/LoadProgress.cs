/*
 * Awake has an empty body, so this component has no runtime effect.
 */
using UnityEngine;

public class LoadProgress : MonoBehaviour
{
    void Awake()
    {
        
    }
}
