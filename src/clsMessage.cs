using UnityEngine;

public class clsMessage {
	
	/// <summary>
	/// These texts are read once, on first use of the class, so a later language switch is not
	/// reflected.
	/// </summary>
	private static string m1 = LangXML.Label(90);
	private static string m2 = LangXML.Label(91);//"Введите имя";
	private static string m3 = LangXML.Label(92);//"Профиль с данным именем существует";
	private static string m4 = LangXML.Label(93);//"Текущий профиль менять нельзя";
	private static string m5 = LangXML.Label(94);//"Доступных профилей нет";
	private static string m7 = LangXML.Label(108);//База данных повреждена, установлены новые->потеря данных
	
	public static string m6 = LangXML.Label(95);//"Вы уверены, что хотите выйти?";
	public static string CurMessage = string.Empty;

	/// <summary>
	/// Sets CurMessage from ids 1..7 and records the current window as the one to return to.
	/// Callers must call this before ActivNeedMenu(Attention) changes curWindow.
	/// </summary>
	internal static void Speak(int numMessage){ 
		
		switch (numMessage) {
		case 1:
			CurMessage = m1;
			break;
		case 2:
			CurMessage = m2;
			break;
		case 3:
			CurMessage = m3;
			break;
		case 4: 
			CurMessage = m4;
			break;
		case 5:
			CurMessage = m5;
			break;
		case 6:
			CurMessage = m6;
			break;
		case 7:
			CurMessage = m7;							
			break;
		default:
			Debug.LogError("BrameRoMes расширь болтовню");
			break;			
		}

		ScrMainMenu_GUI.oldWindow = ScrMainMenu_GUI.curWindow;
	}	
	
	
}
