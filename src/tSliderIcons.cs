/*
 * Base for a row of countCells icon cells listing unique string ids. Add and Delete change the
 * list and rerun Initiate, which hides every cell past the last id. Subclasses fill cells through
 * Show and Initiate, and Up, Down and Delete(int) are empty hooks.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class tSliderIcons : MonoBehaviour {
	public int currentIndex;
	public List<string> idEntity = new List<string>();
	public int countCells = 6;
	public List<int> listIndexes = new List<int>();
	
	public virtual void Show(int indexCell, bool value) { }
	public virtual void Click(Object obj) {
		SoundManager.PlayOneShot("GUISounds", "ClickButton");
	}
	public virtual void Initiate() {
		int count = idEntity.Count;
		if(count < countCells) {
			for(int i = count; i < countCells; i++)
				Show(i, false);
		}
	}
	public virtual void Clear() {
		// Clear swaps in new lists, so references held elsewhere keep the old contents.
		listIndexes = new List<int>();
		currentIndex = 0;
		for(int i = 0; i < countCells; i++) 
			Show(i, false);
		idEntity = new List<string>();
	}
	public virtual bool Add(string id) {
		if(!idEntity.Contains(id)) {
			idEntity.Add(id);
			Initiate();
			return true;
		}
		return false;
	}
	public virtual void Up() {

	}
	public virtual void Down() {

	}
	public virtual void Delete(int index) {

	}
	public virtual bool Delete(string id) {
		if(idEntity.Contains(id)) {
			idEntity.Remove(id);
			Initiate();
			return true;
		}
		return false;
	}
}
