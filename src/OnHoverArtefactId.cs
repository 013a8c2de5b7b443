/*
 * Hovering asks cell to describe artefact index; leaving passes -1.
 */
using UnityEngine;

public class OnHoverArtefactId : MonoBehaviour {
	public int index;
	public mCellCollection cell;
	void OnMouseOver() {
		cell.descriptionArtefact(index);
	}
	void OnMouseExit() {
		cell.descriptionArtefact(-1);
	}
}
