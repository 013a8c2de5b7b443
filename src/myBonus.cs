/*
 * Shows a rising bonus label built from digit sprites and an optional icon sprite. Each StartInit
 * overload sets the number and icon name, plus optionally colour, speed, flight time or scale,
 * then calls DataInitialization, which enables the needed sprites right-aligned in the slot array.
 * Update moves the label up for TimeFly seconds. Over the last 40 percent it either turns the
 * transforms by 90 degrees or fades the sprites, then destroys myLink.
 */
using UnityEngine;

public class myBonus : MonoBehaviour {

	#region структура таблица
	public bool RotatedConstruction = false;
	[SerializeField] private bool ShowSign;
	private bool changeColor;
	private bool InitStruct = false;
	private bool Destr;
	private bool startAction;
	private bool ShowIcon;
	private bool ShowNumber;
	private bool startUpdate = false;
	public  bool Stay;
	private bool stopped = false;
	
	private bool Red;
	private float EndedTime;
	private float Yrotate = 0f;		
	[HideInInspector, SerializeField]
	private pSprite[] myNumInit;
	[HideInInspector, SerializeField]
	private pSprite   iconBonus;
	[SerializeField , HideInInspector] 
	private Transform[] transNUm;
	
	[SerializeField , HideInInspector]
	private Transform myTrans;
	[SerializeField , HideInInspector]
	private GameObject myLink;
	
	private int Num;
	private int startIndex;
	private int count;
	[SerializeField]
	private float Speed = 2f;
	[SerializeField]
	private float TimeFly = 3f;
	private Color currentColor = Color.white;
	
	[SerializeField]
	private float SpeedAlpha = 0.2f;
	[SerializeField]
	private Vector3 oneVector = new Vector3(0.3f, 0.3f , 1f);
	[SerializeField]
	private Vector3 iconVector = new Vector3(0.35f, 0.35f , 1f);
	private int countSp = 6;
	#endregion
	
	
	private float kefDelta;
	private string numerInit = string.Empty;
	private string nameIcon = string.Empty;


	#region инициализация
	
	public void StartInit (int count, string _nameIcon, Color colorNum) {
		
		// changeColor and currentColor are set before delegating so DataInitialization sees them.
		changeColor = true;
		currentColor = colorNum;
		
		StartInit(count, _nameIcon);		
	}
	
	public void StartInit (int count, string _nameIcon, float scaleKef, float speed, float timeFly, Color colorNum) {
		
		changeColor = true;
		currentColor = colorNum;

		StartInit (count, _nameIcon, scaleKef, speed, timeFly);
	}


	/// <summary>
	/// Numeric is never set here, so ShowNumber stays false and only the icon shows.
	/// </summary>
	public void StartInit (string _nameIcon) {
		
		NameIcon = _nameIcon;
		
		DataInitialization();
		
	}
	
	public void StartInit (int count, string _nameIcon) {
		
		Numeric = count;
		NameIcon = _nameIcon;
		
		DataInitialization();
	
	
	}
	
	public void StartInit (int count, string _nameIcon, float scaleKef, float speed, float timeFly) {
		
		Numeric = count;
		NameIcon = _nameIcon;
		
		// Zero or negative values keep the serialized Speed and TimeFly.
		if (speed > 0f) Speed = speed;
		if (timeFly > 0f) TimeFly = timeFly;
		
		
		// scaleKef 0.5 multiplies the current scale by 1.5.
		if (scaleKef != 0)
			myTrans.localScale *= 1f + scaleKef;
		
		DataInitialization();
		
	}
	
	
	
	
	
	private void DataInitialization () {
	
		 
		if (ShowNumber) {
			// Выборка нужного количество sprite из коллекции sprite'ов
			startIndex = countSp - count;
				
			// Digits fill the last count slots: with 6 slots and Num 42, startIndex is 4 and the
			// characters go to slots 4 and 5. A negative number's minus sign counts as one of its
			// characters.
			int k = 0;
			for (int i = startIndex; i < countSp; i++) {
				ActiveNum(ref myNumInit[i], numerInit[k].ToString() , Red);
				
				// The custom colour is applied after ActiveNum, so it replaces the red given to
				// negative numbers.
				if (changeColor)
					myNumInit[i].color = currentColor;
				
				k++;
				
				// InitStruct limits names, red colour and scales to the first call. Later calls
				// only re-enable sprites and refresh UVs.
				if (!InitStruct) 
					transNUm[i].localScale = oneVector;
			}
			
			// Еще знаки добавили до кого-то и это плюс 
			if (ShowSign && Num > 0 && startIndex > 0) {
				// The plus goes into the slot left of the first digit, and only for positive
				// numbers that have a free slot.
				startIndex--;
				ActiveNum (ref myNumInit[startIndex] , "+", Red);
				
				if (!InitStruct) 
					transNUm[startIndex].localScale = oneVector;
			}
		}
		if (ShowIcon) {
				ActiveNum(ref iconBonus, nameIcon, false);
				// The icon uses slot countSp, just after the digits, so transNUm needs one more
				// entry than myNumInit.
				if (!InitStruct) 
					transNUm [countSp].localScale = iconVector;
			
			// In rotating mode countSp grows so that Update's loop turns the icon too.
			if (RotatedConstruction)
				countSp++;
		}
		
		// Если структура нужна только ради анимации, то нет смысла уже реверсировать её в уже созданные спрайты 
		if (RotatedConstruction) {
			// Rotation keeps only transNUm and fading keeps only the sprites, matching the arrays
			// Update reads.
			myNumInit = null;
			iconBonus = null;
		} else
			transNUm = null;
		
		EndedTime = Time.time + TimeFly;
		// With Stay set, Update never animates or destroys the label.
		startUpdate = !Stay;

		InitStruct = true;
		
	}
	
	
	private void ActiveNum (ref pSprite myIc, string nam, bool red) {
		
		if (!InitStruct) {
			myIc.spriteName = nam;
			if (red) myIc.color = cColors.incorrect;
		}
		
		myIc.enabled = true;
		
		myIc.UpdateUVs(true);
	}
	#endregion
	
	
	
	
	#region анимация бонуса
	
	void Update () {
		if (Destr || !startUpdate) return;
		
		if (Time.time < EndedTime) {
			
			kefDelta = Time.smoothDeltaTime;
			myTrans.Translate (Vector3.up * kefDelta * Speed, Space.Self);
			
			if (stopped) return;
				
			// The action starts at 60 percent of TimeFly, so with TimeFly 3 it begins after 1.8
			// seconds.
			if (!startAction && Time.time > EndedTime - TimeFly * 0.4f)
				startAction = true;
			
			
			if (startAction) {
				
				
				if (RotatedConstruction) {
					for (int i = startIndex; i < countSp; i++)
						transNUm[i].Rotate (Vector3.up, 2f, Space.Self);
						
					// At 2 degrees per frame, stopped is set after 45 frames at 90 degrees. It
					// skips the rest of the action block, but the label keeps rising.
					Yrotate += 2f;
					if (Yrotate >= 90f) stopped = true;
				
				} else {
					// Alpha falls by SpeedAlpha per second, so 0.2 over the last 1.2 seconds of a
					// 3 second flight removes 0.24.
					kefDelta *= SpeedAlpha;
				 	for (int i = startIndex; i < countSp; i++)
						myNumInit[i].alpha -= kefDelta;
				
				 if (ShowIcon) iconBonus.alpha -= kefDelta;
				}
				
			}
			
		} else {
			Destr = true;
			Destroy(myLink);
		}
	}
	#endregion

	#region Свойства
	
	
	public int Numeric {
		set {
			Num = value;
			numerInit = Num.ToString();
			count = numerInit.Length;
			Red = Num < 0;
			// A zero, or a string longer than 6 characters, destroys the object. For the longer
			// ones ShowNumber is also false, so no digits are set.
			if (count > 6 || Num == 0) Destroy(gameObject);
			
			// countSp resets to the sprite count on each assignment, so Numeric must be set before
			// DataInitialization.
			countSp = myNumInit.Length;
			
			ShowNumber = count <= 6;
			
		}
	}
	
	public string NameIcon {
		set {
			// A null or empty name hides the icon.
			ShowIcon = !string.IsNullOrEmpty (value);
			nameIcon = ShowIcon ? value : string.Empty;
		}
	}
	
	public bool stateShowStruct {
		set {
			iconBonus.enabled = value;
			for (int i = 0; i < myNumInit.Length; i++)
				myNumInit[i].enabled = value;
		}
	}

	#endregion
}
