/*
 * Declares a three-member enum whose members take the default values zero, one and two in order.
 */
using UnityEngine;

public enum typeDragon
{
	Hunter,
	Lightning,
	Boulder
}
