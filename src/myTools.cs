/*
 * Static helpers for snapping positions to the grid, hand-rolled digit parsers for compact
 * strings, gathering tagged objects, and hop paths for bonus pickups spread around a point. Most
 * parsers do no checks: any non-digit character just adds its code offset, and those that read
 * value[0] throw on an empty string.
 */
using UnityEngine;
public class myTools {
/// <summary>
/// Shifts x up and z down by half a unit before rounding and drops y, so (2.3, 5, 1.7) gives (3, 0,
/// 1).
/// </summary>
public static Vector3 CorrectPos(Vector3 pos){
	return new Vector3(Mathf.Round(pos.x+0.5f), 0, Mathf.Round(pos.z-0.5f));	
}
/// <summary>
/// The part after the last separator is dropped: "1,2,3," gives {1,2,3}, "1,2,3" gives {1,2}, and
/// text with no separator gives null.
/// </summary>
public static int[] GetIntArray(string lineParse, char splitElements) {
	int[] mass = null;
	string[] mm = lineParse.Split(splitElements);
	int Length = mm.Length;
	if(Length > 1) {
		mass = new int[Length-1];
		for(int i = 0; i < Length - 1; i++) 
			mass[i] = IntParse(mm[i]);
	}
	return mass;
}

public static GameObject[] OutListRespawn(string[] Tags){
	System.Collections.Generic.List<GameObject> lst = new System.Collections.Generic.List<GameObject>();
	GameObject [] _lst;
	for(int i = 0; i < Tags.Length; i++){
		_lst = GameObject.FindGameObjectsWithTag(Tags[i]);
		if(_lst != null && _lst.Length > 0){
			foreach(GameObject obj in _lst)
				lst.Add(obj);
		}
		_lst = null;
	}
	return lst.ToArray();
}
/// <summary>
/// Accepts up to three digits, 0 to 999; longer text or any non-digit gives -1, and an empty string
/// gives 0.
/// </summary>
internal static int IntNoCorrect(string value) {
	int res = 0;
	int Length = value.Length;
	int num = 0;
	if (Length > 3)
		return -1;
	for(int i = 0; i < Length; i++) {
		num = value[i] - (int)'0';
		if (num < 0 || num > 9)
			return -1;
		res = 10 * res + num;
	}
	return res;	
}
/// <summary>
/// Null only for null or empty text; there is no sign handling.
/// </summary>
internal static int? ValueParse(string value) {
	if(string.IsNullOrEmpty(value))
		return null;
	int res = 0;
	int Length = value.Length;
	for(int i = 0; i < Length; i++) {
		res = 10 * res + (value[i] - (int)'0');
	}
	return res;	
}
/// <summary>
/// A leading minus gives 0 rather than a negative value.
/// </summary>
internal static int IntParseControl(string value) {
	if(value[0].Equals('-'))
		return 0;
	int res = 0;
	int Length = value.Length;
	for(int i = 0; i < Length; i++) {
		res = 10 * res + (value[i] - (int)'0');
	}
	return res;	
}	
public static int IntParse(string value) {
	int res = 0;
	int Length = value.Length;
	for(int i = 0; i < Length; i++) {
		res = 10 * res + (value[i] - (int)'0');
	}
	return res;	
}
/// <summary>
/// Reads a fixed 4-digit head, or 5 characters when a minus is present, e.g. "-0012&lt;3-4" gives
/// {-12, 3, 4}. Extra values after '&lt;' are dash-separated. Any input with '&lt;' gets room
/// for 5 extras, so more extras throw.
/// </summary>
public static int?[] ParseInfo(string parse) {
	int res = 0;
	int Length = parse.Length;
	int index = 0;
	int return_index = 4;
	bool IsMinus = false;
	// A short input gets a single slot, which is widened when extra values follow.
	int?[] mass = Length > 6 ? new int?[6] : new int?[1];
	if(parse[0].Equals('-')) {
		index = 1;
		IsMinus = true;
		return_index++;
	}
	// The head is read without checks, so input shorter than return_index throws.
	for(int i = index; i < return_index; i++) 
		res = 10 * res + (parse[i] - (int)'0');
	if(IsMinus)	res = -res;
	mass[0] = res;
	if(return_index < Length) {
		if(parse[return_index].Equals('<')) {
			string cut = parse.Substring(return_index+1, Length - (return_index+1));
			string[] massiveStr = cut.Split('-');
			if(mass.Length == 1) System.Array.Resize(ref mass, 6);
			int Lengthb = massiveStr.Length;
			for(int i = 0; i < Lengthb; i++) {
				mass[i+1] = ValueParse(massiveStr[i]);
			}
		}
	}
	return mass;
}


/// <summary>
/// Despite the nullable type this never returns null; "-42" reads 42 and returns -42.
/// </summary>
public static int? ValueParseFast(string value) {
	int res = 0;
	int Length = value.Length;
	int f_index = 0;
	bool IsMinus = false;
	if(value[0] == '-') {
		f_index = 1;
		IsMinus = true;
	}
	for(int i = f_index; i < Length; i++) 
		res = 10 * res + (value[i] - (int)'0');
	if(IsMinus)	return -res;
	return res;
}
public static int IntParseFast(string value) {
	int res = 0;
	int Length = value.Length;
	int f_index = 0;
	bool IsMinus = false;
	if(value[0] == '-') {
		f_index = 1;
		IsMinus = true;
	}
	for(int i = f_index; i < Length; i++) 
		res = 10 * res + (value[i] - (int)'0');
	if(IsMinus)	return -res;
	return res;
}

/// <summary>
/// Angles 180, 215, 250 and 285 pass the i &lt; 300 test, so at most four paths are made whatever
/// countBonus is. Each path starts on the circle and hops outward from centr; the set compares
/// arrays by reference, so none merge.
/// </summary>
public static System.Collections.Generic.HashSet<Vector3[]> InstantMoney(Vector3 centr, float radius, int countBonus) {
	System.Collections.Generic.HashSet<Vector3[]> retMass = new System.Collections.Generic.HashSet<Vector3[]>();
	for(int i = 180; i < 300 && countBonus > 0; countBonus--, i += 35) {
		Vector3 pos = retVectorAngle(i, radius, centr);
		retMass.Add(ArrayPosAmplitude(pos, retDirect(pos, centr), 0.5f));
	}
	return retMass;
}
/// <summary>
/// Gives a point on a circle in the XZ plane at centr's height; the local named y holds z.
/// </summary>
public static Vector3 retVectorAngle(int i, float radius, Vector3 centr) {
	float x = (radius * Mathf.Cos(i * Mathf.Deg2Rad)) + centr.x;
	float y = (radius * Mathf.Sin(i * Mathf.Deg2Rad)) + centr.z;
	return new Vector3(x, centr.y, y);
}
public static Vector3 retDirect(Vector3 B, Vector3 centr) {
	B -= centr;
	B.Normalize();
	return B;
}
/// <summary>
/// Builds three hops, each half the height of the last, moving forward 0.3 times that height per
/// point. The angle step widens 15, 30, 45 degrees, giving 13, 7 and 5 points, which fill the 25
/// slots exactly. Heights are measured from amplitudePreStep.y, which stays at startPos.y when
/// direct is level, as retDirect gives for InstantMoney.
/// </summary>
public static Vector3[] ArrayPosAmplitude(Vector3 startPos, Vector3 direct, float startRadius) {
	Vector3[] aStackStartPos = new Vector3[25];
	Vector3 amplitudePreStep = startPos;
	Vector3 amplitudeNextStep = startPos;
	Vector3 unitySin = Vector3.zero;
	float currentRadius, currentRadiusY;
	int cosStep = 15;
	int idx = 0;
	for(int r = 0; r < 3; r++) {
		currentRadiusY = startRadius*Mathf.Pow(0.5f, r);
		currentRadius = 0.3f*currentRadiusY;
		amplitudePreStep += direct*currentRadiusY;
		unitySin = direct*currentRadius;
		for(int cosArgument = 0; cosArgument <= 180; cosArgument += cosStep) {
			amplitudeNextStep += unitySin;
			amplitudeNextStep.y = currentRadiusY*Mathf.Sin(cosArgument*Mathf.Deg2Rad) + amplitudePreStep.y;
			aStackStartPos[idx] = amplitudeNextStep;
			idx++;
		}
		cosStep += 15;
		amplitudePreStep += direct*currentRadiusY;
	}
	return aStackStartPos;
}
}
