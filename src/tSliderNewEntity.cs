/*
 * Shows newly met entities as icons; clicking one removes it from the row and opens the almanac on
 * it. Save joins the ids with commas, so a, b, c becomes "a,b,c", and an empty list gives an empty
 * string.
 */
using UnityEngine;

public class tSliderNewEntity : tSliderIcons {
	public string Save {
		get {
			int count = idEntity.Count;
			string id = string.Empty;
			if(count > 0) {
				count--;
				for(int i = 0; i < count; i++) 
					id += idEntity[i] + ",";
				id += idEntity[count];
			}
			return id;
		}
	}
	public override void Click(Object icon) {
		// The cell index comes from the first character of the clicked object's name, so names
		// must start with a digit below countCells.
		int index = icon.name[0] - (int)'0';
		string id = idEntity[index];
		Delete(id);
		sWin.enabledAlmanach = true;
		mAlmanach.ShowSelectedId(id);
		base.Click(icon);
	}
	public override void Show(int indexCell, bool value) {
		icons[indexCell].Show = value;
	}
	public override bool Delete(string id) {
		return base.Delete(id);		
	}
	public override bool Add(string id) {
		return base.Add(id);
	}
	[ContextMenu("Инициализировать панель")]
	public override void Initiate() {
		int count = idEntity.Count;
		// Only the first countCells ids get a cell; after a delete, later ids move up one cell.
		int tempCount = count > countCells ? countCells : count;
		
		for(int i = 0; i < tempCount; i++) {
			int _index = mAlmanach.indexIdEquals(idEntity[i]);
			string spriteName = mAlmanach.spriteName(_index);
			icons[i].Init(_index, spriteName);
		}
		base.Initiate();
	}
	[ContextMenu("Очистить панель")]
	public override void Clear() {
		base.Clear();
	}
	public override void Down() {
		base.Down();
	}
	public override void Delete(int index) {
		base.Delete(index);
	}
	public override void Up() {
		base.Up();
	}
	[SerializeField]
	private IconEntity [] icons;
	[System.Serializable]
	class IconEntity {
		[SerializeField]
		private UILabel label;
		[SerializeField]
		private UISprite icon;
		[SerializeField]
		private Collider collider;
		[SerializeField]
		private UISprite [] decors;
		[SerializeField]
		private efPingPong effect;
		public bool Show {
			set {
				// Acts only when visibility changes; hiding also turns the effect's object off and
				// on.
				if(collider.enabled != value) {
					collider.enabled = value;
					label.enabled = value;
					icon.enabled = value;
					for(int i = 0; i < 2; i++)
						decors[i].enabled = value;
					effect.enabled = value;
					if(!value) {
						effect.gameObject.active = false;
						effect.gameObject.active = true;
					}
				}
			}
		}
		public void Init(int index, string spriteName) {
			icon.spriteName = spriteName;
			int _index = -1;
			// Entity indexes 0, 6 and 12 use label 730, the rest below 18 use 731, 20 to 42 use
			// 732, and everything else, 18 and 19 included, uses 733.
			if(index > -1 && index < 18) {
				_index = (index == 0 || index == 6 || index == 12) ? 730 : 731;
			} else if(index > 19 && index < 43) {
				_index = 732;
			} else {
				_index = 733;
			}
			label.text = LangXML.Label(_index, "New Entity");			
			Show = true;
		}
	}
}
