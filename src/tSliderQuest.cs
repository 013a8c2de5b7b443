/*
 * Quest icon row: cells map to quest indexes through listQuests, and each cell carries two
 * particle effects that Effect starts or stops by id.
 */
using UnityEngine;

public class tSliderQuest : tSliderIcons {
	public int IndexQuest(int indexCell) {
		return (indexCell > -1 && indexCell < idEntity.Count) ? listQuests.IndexQuest(idEntity[indexCell]) : -1;
	}
	/// <summary>
	/// Acts only on the first cell holding id; ids past countCells have no cell and are ignored.
	/// </summary>
	public void Effect(string id, int indexEffet, bool play) {
		int count = idEntity.Count;
		for(int i = 0; i < count; i++) {
			if(idEntity[i].Equals(id)) {
				if(play) {
					if(i < countCells) {
						icons[i].effect[indexEffet].Play(true);
					}
				} else {
					if(i < countCells) {
						icons[i].effect[indexEffet].Stop(true);
					}
				}
				return;
			}
		}
	}
	public override void Click(Object icon) {
		base.Click(icon);
	}
	public override void Show(int indexCell, bool value) {
		icons[indexCell].Show = value;
	}
	public override bool Delete(string id) {
		// Effects are stopped before removal, since afterwards later ids shift and the same cell
		// index would belong to another quest.
		Effect(id, 0, false);
		Effect(id, 1, false);
		return base.Delete(id);		
	}
	public override bool Add(string id) {
		return base.Add(id);
	}
	[ContextMenu("Инициализировать панель")]
	public override void Initiate() {
		// Each Add or Delete shows every filled cell again, which restarts effect 0 and stops
		// effect 1 on all of them.
		int count = idEntity.Count;
		int tempCount = count > countCells ? countCells : count;
		for(int i = 0; i < tempCount; i++) {
			Show(i, true);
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
	private IconQuest [] icons;
	[System.Serializable]
	class IconQuest {
		[SerializeField]
		private UISprite icon;
		[SerializeField]
		private Collider collider;
		public ParticleSystem[] effect;
		public bool Show {
			set {
				if(collider.enabled != value) {
					collider.enabled = value;
					icon.enabled = value;
				}
				// Unlike the collider and icon, the effects are reset on every call.
				if(value) {
					effect[0].Play(true);
					effect[1].Stop(true);
				} else {
					effect[0].Stop(true);
					effect[1].Stop(true);
				}
			}
		}
		public void Init(int index, string spriteName) {
			icon.spriteName = spriteName;
			Show = true;
		}
	}
}
