/*
 * Drives a building's control panel. StartInit registers one static instance, StartEnablePanel
 * opens the panel, and OnDisable resets it. The nested serializable panel class splits a remaining
 * time into hour, minute and second labels, keeps a progress slider within 0..1, and writes
 * product counts and the title into NGUI labels. The Show flag blocks reopening: StartEnablePanel
 * acts only while Show is false, and OnDisable clears Show, the stored action and the static
 * identifier so the panel can open again.
 */
using UnityEngine;

public class ActionPanelHouse : MonoBehaviour 
{
	//локальные параметры для отображения состояния панели управления со строением
	////////////////////////////////////////
	private InitializeActionPanel myAction;
	[SerializeField]
	[HideInInspector]
	private myActionPanel PanelBuild;	
	public bool Show;
	////////////////////////////////////////
	
	//макросы
	////////////////////////////////////////
	public static ActionPanelHouse use;
	////////////////////////////////////////

	//класс отображения панели управления
	////////////////////////////////////////
	[System.Serializable]
	public class StructShowInfoProduct
	{
		public UISprite iconProduct;
		public UILabel texProduct;
		public GameObject linkParent;
		
		private int _countProduct;
		public int countProduct
		{
			get{ return _countProduct;}
			set
			{
				// Negative values are ignored, so the label keeps showing the last non-negative
				// count.
				if(value >-1)
				{
					_countProduct = value;
					texProduct.text = _countProduct.ToString();
				}
			}
		}
	}
	
	[System.Serializable]
	public class myActionPanel
	{
		public float Balance;
		[SerializeField]
		private UILabel TitleWindow;
		[SerializeField]
		private GameObject ButtonAction;
		[SerializeField]
		private TimeBuild[] myTimeCloak;
		[SerializeField]
		private UISlider mySliderProgress;
		[SerializeField]
		private UILabel myTextButton;
		[SerializeField]
		private StructShowInfoProduct[] Costs;
		[SerializeField]
		private GameObject GroupStructCosts;
		
		public void ActionButton()
		{
			if(ButtonAction)
				ButtonAction.SetActiveRecursively(false);
		}
		
		//класс таймера
		[System.Serializable]
		private class TimeBuild
		{
			[SerializeField]
			private UILabel myTextValue;
			[SerializeField]
			private int ValueInt;
			
			public void Clear()
			{
				myTextValue.text = "00";
				ValueInt = 0;
			}
			
			public int SetValue
			{
				set
				{
					// The label is written only when the value changes, so repeated calls with the
					// same number leave it alone. Values below 10 get a leading zero: 7 shows "07"
					// and 12 shows "12".
					if(ValueInt!= value && value > -1)
					{
						ValueInt = value;
						myTextValue.text = value > 9 ? value.ToString() : "0" + value.ToString();
					}
				}
			}
		}
		//класс таймера
		
		//уставновка локальных параметров
		public void StartEnable( InitializeActionPanel myActionInit)
		{
		}
		
		public string ChangeLabel
		{
			set
			{
				if(!string.IsNullOrEmpty(value))
				{
					myTextButton.text = value;
				}
			}
		}
		
		//Время
		public void CorrectTime( float ostatok)
		{
			// Fractional seconds are dropped. For example, 3725.8 floors to 3725, which gives 1
			// hour, (3725/60)%60 = 2 minutes and 3725%60 = 5 seconds. Hours do not wrap, so 100000
			// seconds shows 27 hours. myTimeCloak needs at least three entries.
			int sec = Mathf.FloorToInt(ostatok);
			myTimeCloak[0].SetValue = sec / 3600; // = временные отметки: часы
			myTimeCloak[1].SetValue = (sec / 60) % 60; // = минуты
			myTimeCloak[2].SetValue = sec % 60; // = секунды
		}
		
		//Слайдер
		public float GetValueSlider
		{
			get{ return mySliderProgress.sliderValue;}
			set
			{
				// Values outside 0..1 are ignored, not clamped, so the slider keeps its previous
				// position.
				if(value >= 0f && value <= 1f)
					mySliderProgress.sliderValue = value;
			}
		}
		
		//работа с продуктами из кладовки
		public int UpdateCostFood
		{
			set
			{
				// Only the first cost entry is updated, so Costs needs at least one element.
				Costs[0].countProduct = value;
			}
		}
		
		public string SetTitle
		{
			set
			{
				// A null or empty title falls back to the default caption.
				TitleWindow.text = !string.IsNullOrEmpty(value) ? value : "Панель строения";
			}
		}
	}
	////////////////////////////////////////
	
	public void StartInit()
	{
		// A second registration only logs a message; the newer instance still replaces the static
		// reference.
		if(use)
			Debug.Log("НЕ может быть несколько ссылок на ActionPanelHouse");
		
		use = this;
	}
	
	public void StartEnablePanel(InitializeActionPanel myInputAction)
	{
		// Show is set before anything else, so a second call before OnDisable is ignored. The call
		// then activates panel index 2, keeps the action and switches the input window state.
		if(!Show)
		{
			Show = true;
			sWin.ActivatedPanel(2);
			myAction = myInputAction;
			PanelBuild.StartEnable(myAction);
			InputControl.myWindow = InputControl.TypeWindowCurrent.ActiveAction;
		}
	}
	
	public static string CurrentUniqueIdentifier = string.Empty;
	
	/// <summary>
	/// Clearing Show here lets the next StartEnablePanel call run, and the reference to the
	/// previous action is dropped.
	/// </summary>
	void OnDisable()
	{
		Show = false;
		myAction = null;
		CurrentUniqueIdentifier = string.Empty;
	}
}
