/*
 * An empty enumeration: AnimStatus declares no members, so only its default zero value exists.
 */
using UnityEngine;

public enum AnimStatus
{
}
