/*
 * Runs an order panel with one cell per purchasable resource. The static members all go through
 * the single instance held in use, which StartInit or updateCells must assign first. A button
 * press assigns Input, which opens a sale panel for that cell only while Show is true.
 * FinishDelivery then charges the cell's cost times deliveryCountRes and grants the ordered
 * resource.
 */
using UnityEngine;

public class mVehicle : MonoBehaviour {

	public mCellVehicle[] vehicleCells;
	
	private static mVehicle use;
	/// <summary>
	/// Stays -1 until updateCells runs, so every index passed to Input is rejected before then.
	/// </summary>
	private static int CountCells = -1;
	
	private bool isLocalise;
	private bool Init;
	
	public static bool Show;
	public static int deliveryCountRes;
	
	private static int indexInputCell;
	
	private void Localise() {
		if (!isLocalise) { // Один раз делаем
			isLocalise = true;
		}
	}
	
	private int _Input {
		set {
			if (value > -1 && value < CountCells) {				
				
				// The count argument is Player.Money divided by the cell cost and rounded up. The
				// chosen index is kept for FinishDelivery.
				mSale.PanelInit (vehicleCells[value].Cost, Mathf.CeilToInt(Player.Money / vehicleCells[value].Cost) , vehicleCells[value].title, "Заказать :");
				sWin.activeWindowName = "Vehicle";
				indexInputCell = value;
				sWin.DisablePanel (6);
			}
		}
	}
	
	// приём информации с кнопок
	public static int Input {
		set {
			if (Show) use._Input = value;
		}
	}
	
	// обновление слайдера
	public static int SliderUpdate {
		set {
			if (Show) use.vehicleCells[value].UpdateSlider();
		}
	}
	
	// кнопка "продолжить" относильно активной ячейки - считает бонусы и ресурсы
	public static void FinishDelivery() {
		// Uses the last cell chosen through Input.
		mCellVehicle currRes = use.vehicleCells[indexInputCell];
		int money = Player.CountResource(currRes.typeCost);
		int var = currRes.Cost*deliveryCountRes;
		
		// With Cost 50 and deliveryCountRes 3, 150 of typeCost is needed. With only 120, nothing
		// is charged and a message is shown instead.
		if (money >= var) {
			Player.AddResource(currRes.typeCost, -var);
			Player.AddResource(currRes.typeDelievery, deliveryCountRes);
			AwardsShow.use.GetShortBonus(currRes.typeDelievery.ToString(), Vehicle.posBonus);
		} else {
			BrameroSpeak.ShowMessage(LangXML.Label (159, "Дирижабль: Недостаточно средств для покупки заказанного ресурса, операция отменена!"));			
		}
	}
	
	private void _updateCells() {
		if (!Init) {
			Init = true; use = this;
			Localise();
		}
		
		CountCells = vehicleCells.Length;
		for (int i=0; i<CountCells; i++) {
			vehicleCells[i].StartEnable();
		}
	}
	
	public void StartInit() {
		use = this;
	}
	
	public static void updateCells() {
		use._updateCells();
	}	
}
