using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Editor marker of a MotionMap walk point: selected points grow, linked points are neighbours.
/// </summary>
public class PointMotionMap : MonoBehaviour {
	public Renderer zonaRender;
	public List<PointMotionMap> neighbors = new List<PointMotionMap>();

	public float Scale{ set{ transform.localScale = Vector3.one * value; } }

	public void AddNeighbor(PointMotionMap p){
		if(!neighbors.Contains(p)) neighbors.Add(p);
	}
}
