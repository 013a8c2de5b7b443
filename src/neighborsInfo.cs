/*
 * Serializable record pairing a neighbour's index with its distance.
 */
using UnityEngine;

[System.Serializable]
public class neighborsInfo
{
	public int index;
	public float distance;
}
