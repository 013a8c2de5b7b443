/*
 * Shows short messages in a rotating set of label slots that scroll up and fade. ShowMessage wakes
 * the object and hands the text to SetMessage, which fills the next slot and starts the Run
 * coroutine. Update fades older lines until all are empty, then Sleep either sends one queued
 * message or deactivates the object. arLabels, arPodklLabel and arTrans are indexed together, so
 * they need matching lengths.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Бегущая строка скриптов
/// </summary>
public class BrameroSpeak : MonoBehaviour 
{
	#region Базовые параметры
	
	/// <summary>
	/// Set only by StartInit; ShowPanel and ShowMessage read it, so StartInit must run first.
	/// </summary>
	private static BrameroSpeak use;
    public UILabel[] arLabels;
    public UISlicedSprite[] arPodklLabel;
    public Transform[] arTrans;
	private Transform trans;
	private float Height = 0.12f;
	private int Index = 0;
	private int CountSteeps = 4;
	private int CountNotEmpty = 0;
	private bool isRun = false;
	private GameObject thisGo;
	private Vector3 StartPos;
	private Color StartColorText;
	private Color StartColorPodkl;
	private float LastSendMessage = 0;
	/// <summary>
	/// Holds messages that arrive within 0.15 s of the last shown one; duplicates are not queued,
	/// and it is drained only from Sleep, one message per call.
	/// </summary>
	System.Collections.Queue delayedMessage = new System.Collections.Queue();

	// Показывает или скрывает панель текста
	public static bool ShowPanel
	{
		set
		{
			// Shown at x -59; hiding moves the panel to x -2000 instead of deactivating it.
			if (value == true)
			use.trans.localPosition = new Vector3(-59, -273.55F, 0);
			else
			use.trans.localPosition = new Vector3(-2000, -273.55F, 0);
		}
	}

	/// <summary>
	/// Начальная инициация класса
	/// </summary>
	public void StartInit()
	{
		use = this;
		trans = transform;
		StartPos = trans.position;
		if (use == null) use = this;
		for (int i = 0; i < arTrans.Length; i++) 
		{
			arLabels[i].text = string.Empty;
		}
		StartColorText = arLabels[0].color;
		StartColorPodkl = arPodklLabel[0].color;
		Sleep();
	}

	#endregion

	#region Метод MonoBehavior
	// Update is called once per frame
	void Update () 
	{
		Invis();
	} 
	#endregion

	#region Статический метод с внеиним сообщением

	/// <summary>
	/// Описывает что и как показывать на экране 
	/// </summary>
	/// <param name="_message"></param>
	public static void ShowMessage(string _message)
	{
		if (use.thisGo == null) use.thisGo = use.gameObject;
		if (use.thisGo.active == false) use.thisGo.SetActiveRecursively(true);
		use.SetMessage(_message);
	}

	#endregion

	#region Событие отображения сообщения на экран
	/// <summary>
	/// Отображение текста на экране
	/// </summary>
	/// <param name="_message"></param>
	public void SetMessage(string _message)
	{
		if (LastSendMessage + 0.15f > Time.time)
		{
			if (!delayedMessage.Contains(_message)) delayedMessage.Enqueue(_message);
			return;
		}
		LastSendMessage = Time.time;
		arLabels[Index].color = StartColorText;
		arPodklLabel[Index].color = StartColorPodkl;
		arLabels[Index].text= _message;
		// Reusing a slot resets its colors and puts it back at the start position, overwriting
		// whatever text it held.
		arTrans[Index].localPosition = StartPos;
		IndexIteration();
		// While a Run is active, a new line is not lifted until a later message starts another
		// Run.
		if (!isRun) StartCoroutine(Run());
	} 
	#endregion

	#region Скрывание сообщений, которые уже давно на экране
	/// <summary>
	/// Постепенно просветляем надписи
	/// </summary>
	void Invis()
	{
		CountNotEmpty = 0;
		for (int i = 0; i < arTrans.Length; i++) 
		{
			if (!string.IsNullOrEmpty(arLabels[i].text))
			CountNotEmpty++;
		}
		if (CountNotEmpty > 0)
		{
			for (int i = 0; i < arTrans.Length; i++) 
			{
				if (arLabels[i].text != string.Empty)
				{
                    // The newest line does not fade until 2.5 s after the last message was shown;
                    // other lines lose 0.3 alpha per second.
                    if (!isLastIndex(i) || LastSendMessage + 2.5f < Time.time)
                    {
                        Color _curCol = arLabels[i].color;
                        _curCol.a -= 0.3f * Time.deltaTime;
                        arLabels[i].color = _curCol;
                        _curCol = arPodklLabel[i].color;
                        _curCol.a -= 0.3f * Time.deltaTime;
                        arPodklLabel[i].color = _curCol;
                        // Only the backing sprite's alpha is checked; from 1 it drops below zero
                        // after about 3.3 s of fading, and the slot then counts as empty.
                        if (_curCol.a < 0)
                        arLabels[i].text = string.Empty;
                    }
				}	
			}
		}
		if (CountNotEmpty == 0)
		Sleep();
	}

	/// <summary>
	/// The newest slot is the one before Index, wrapping around: with 4 slots and Index 0 it is
	/// slot 3.
	/// </summary>
	bool isLastIndex(int _CurInd)
	{
		int _LastIndex = Index;
		_LastIndex--;
		if (_LastIndex < 0)
		_LastIndex = arTrans.Length-1;
		if (_LastIndex == _CurInd)
		return true;
		return false;
	}
	
	/// <summary>
	/// Скрывает блок на время ожидания сообщений
	/// </summary>
	void Sleep()
	{
		if (thisGo == null) thisGo = gameObject;
		if (delayedMessage.Count > 0)
		{	
			SetMessage((string)delayedMessage.Dequeue());
			return;
		}
		thisGo.SetActiveRecursively(false);
	}
	#endregion

	#region IEnumerator Run()
	/// <summary>
	/// Движение вверх надписи
	/// </summary>
	/// <returns></returns>
	public IEnumerator Run()
	{	
		isRun = true;
		// Four steps 0.02 s apart lift each filled line by 0.03, 0.12 in all, and take 0.1 off its
		// alpha.
		for (int i = 0; i < CountSteeps; i++) 
		{
			for (int k = 0; k < arTrans.Length; k++) 
			{
				if (arLabels[k].text != string.Empty)
				{
				arTrans[k].Translate(0, (Height / CountSteeps), 0);
				Color col = arLabels[k].color;
				col.a -= (0.1F / CountSteeps);
				arLabels[k].color = col;

				col = arPodklLabel[k].color;
				col.a -= (0.1F / CountSteeps);
				arPodklLabel[k].color = col;
				}
			}
			yield return new WaitForSeconds(0.02F);
		}
		isRun = false;
		yield break;
	}
	#endregion

	#region Приравнениваем индекс
	void IndexIteration()
	{
		Index++;
		if (Index == arTrans.Length) 
		Index = 0;
	}
	#endregion
}
