/*
 * Consumable types; FireballScroll is the only member, with value zero.
 */
using UnityEngine;

public enum listTypeConsumables
{
	FireballScroll
}
