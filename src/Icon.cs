using UnityEngine;

/// <summary>
/// Clickable icon in the island world (layer 21); InputControl calls Click.
/// </summary>
public class Icon : MonoBehaviour
{
	public virtual void Click() {}
}
