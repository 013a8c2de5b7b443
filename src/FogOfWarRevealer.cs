using UnityEngine;

/// <summary>
/// Opens the fog over its area of the island map. The fog's picture is missing art, so only the
/// state is kept.
/// </summary>
public class FogOfWarRevealer : MonoBehaviour
{
	// Keeps revealing where it moves (a teleport's revealer).
	public bool DynamicMode;
	public bool isRevealed;

	public void InitialReveal() { isRevealed = true; }
}
