/*
 * Serializable record of one map point: its position and transform, island name, lock and
 * visibility flags, neighbours and two counters.
 */
using UnityEngine;

[System.Serializable]
public class InfoPointMap
{
	public Vector3 pos;
	public Transform transformPoint;
	public string nameIsland;
	public bool unLock;
	public bool isVisible;
	public neighborsInfo[] neighbors;
	public int count;
	public int currentIndex;
}
