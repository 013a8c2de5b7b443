/*
 * Serializable button sets for the inspector. listButtons_type0 finds a Button_type0 by its name
 * field with a linear search, returning -1 and doing nothing when no name matches, and sets the
 * button's label, background alpha and collider. A button counts as active exactly when its
 * collider is enabled, and its id is the collider's object name.
 */
using System;
using UnityEngine;

namespace MyStructures.useNGUI{
	// работа с кнопками
	[Serializable]
	public class listButtons_type0{
		[SerializeField] private Button_type0[] buttons=null;
		[SerializeField] private float alphaActived=1;
		[SerializeField] private float alphaDisabled=0.3f;
		[SerializeField] private Color colorActived=Color.white;
		[SerializeField] private Color colorDisabled=Color.gray;
		
		private int idButton(string name){ int c=buttons==null?0: buttons.Length;
			for(int i=0;i<c;i++) if(buttons[i].name.Equals(name)) return i; return -1;}
		public void Text(int idbutton,string text){ buttons[idbutton].Text=text; }
		public void Text(string namebutton,string text){ int id=idButton (namebutton);
			if(id>-1) buttons[id].Text=text; }
		public int isNotActiveId{ get{ int c=buttons==null?0: buttons.Length;
				// Returns the index of the first button whose collider is disabled, or -1.
				for(int i=0;i<c;i++) if(!buttons[i].isActivate) return i; return -1; } }
		public int isActiveId(string id){ int c=buttons==null?0: buttons.Length;
			for(int i=0;i<c;i++) if(buttons[i].CompareId(id)) return i; return -1; }
		public bool isActivate(string namebutton){
			int id=idButton (namebutton); if(id>-1) return buttons[id].isActivate; return false; }
		public Transform Transform(string nameButton){
			int id=idButton (nameButton); if(id>-1) return buttons[id].Transform; return null; }
		public void Activate(string namebutton,bool active){
			// Active buttons get alphaActived and colorActived, and disabled ones get the dimmer
			// pair. The name "All" applies this to every button instead of looking one up.
			Color color=active?colorActived:colorDisabled;
			float alpha=active?alphaActived:alphaDisabled;
			if(namebutton.Equals("All")){ int c=buttons==null?0: buttons.Length;
				for(int i=0;i<c;i++) buttons[i].Activate(active,color,alpha); }
			else { int id=idButton (namebutton);
				if(id>-1) buttons[id].Activate(active,color,alpha); }
		}
		public void Activate(string namebutton,bool active,string idName){
			Color color=active?colorActived:colorDisabled;
			float alpha=active?alphaActived:alphaDisabled;int id=idButton (namebutton);
			// The collider name set here is what a later isActiveId lookup compares against.
			if(id>-1) {buttons[id].Activate(active,color,alpha);buttons[id].idName=idName;}
		}
	}
	[System.Serializable]
	public class Button_type0{
		public string name;
		[SerializeField] private UISprite background=null;
		[SerializeField] private UILabel label=null;
		[SerializeField] private Collider collider=null;

		public bool CompareId(string id){ return collider.name.Equals(id);}
		public string Text{set{label.text=value;}}
		public string idName{ set{collider.name=value;} }
		public bool isActivate{ get{ return collider.enabled; } }
		public Transform Transform{ get{ return collider.transform; } }
		public void Activate(bool value,Color color,float alpha){
			background.alpha=alpha;
			// The label colour is set only when a label is assigned, and the collider's enabled
			// flag records the active state.
			if(label!=null) label.color=color; collider.enabled=value;
		}
	}
}
