/*
 * Static holder of one integer constant, skillsReset, nested in the class type.
 */
using UnityEngine;

public static class DiaGroup
{
	public static class type
	{
		public const int skillsReset = 9;
	}
}
