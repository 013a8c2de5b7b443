/*
 * Four states that a building can be moved between; Fabric.ToState takes one of them.
 */
using UnityEngine;

public enum BuildingState
{
	Build,
	Building,
	Stay,
	Upgrade
}
