/*
 * Four window states, Game, Shop, FinishWindow and Question, valued zero to three.
 */
using UnityEngine;

public enum eStatusWindow
{
	Game,
	Shop,
	FinishWindow,
	Question
}
