/*
 * Context-menu actions set the named clip's playback speed to 1 or 4.
 */
using UnityEngine;

public class testSpeedAnim : MonoBehaviour {
	public string nameAnim;
	public Animation myAnim;
	[ContextMenu("Добавить 0.5f")]
	private void Add() {
		myAnim[nameAnim].speed = 1f;
	}
	[ContextMenu("Убавить на 0.5f")]
	private void Dec() {
		myAnim[nameAnim].speed = 4f;
	}
}
