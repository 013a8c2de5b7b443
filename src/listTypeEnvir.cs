/*
 * Environment object types; StoneFly is the only member, with value zero.
 */
using UnityEngine;

public enum listTypeEnvir
{
	StoneFly
}
