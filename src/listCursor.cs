/*
 * Cursor kinds; None sits at -1 so Main starts at zero.
 */
using UnityEngine;

public enum listCursor
{
	None = -1,
	Main,
	Action,
	Cast,
	Magick,
	NoCast
}
