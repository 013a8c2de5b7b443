/*
 * Nine values in declared order, from Cast at zero to CurPoint at eight.
 */
using UnityEngine;

public enum eScOrder
{
	Cast,
	Reagent,
	Hint,
	PlaneDownScale,
	PlaneUpScale,
	Colba,
	Gold,
	ShopIco,
	CurPoint
}
