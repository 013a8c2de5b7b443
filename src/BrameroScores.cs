/*
 * Shows a number as a row of digit sprites, then fades them out. SetNumbers picks how many sprites
 * to show, writes digits from index 0 upward and places combo numbers. Update lowers alpha every
 * 0.05 s once SeeTime is set, and slides bonus-point numbers, which are destroyed after 3 s.
 */
using UnityEngine;

/// <summary>
/// Базовый класс всех очков
/// </summary>
public class BrameroScores : MonoBehaviour {

	#region BaseParameters
	public UISprite[] arSprites;
	public int OldNum;
	private Vector3 PosNumbers = new Vector3(41.4F, -3.25F, 0);
	private Transform trans;
	private float SteepChangeColor = 0.03F;
	public float SeeTime = 0F;
	public ParticleSystem effect;
	private Color StartColor;
	private eGroup myGroup = eGroup.Default;
	public Color oldColor = Color.black;
	#endregion

	#region Метод MonoBehavior
	void Awake () {
		trans = transform;
	}

	void Update () {
		if (SeeTime != 0 && SeeTime < Time.time)
		{
			SeeTime = (Time.time + 0.05F);
			// From alpha 1 the default 0.03 step needs 34 ticks, about 1.7 s; the Shop step of 0.1
			// needs 10 ticks, about 0.5 s.
			StartColor.a -= SteepChangeColor;
			for (int i = 0; i < arSprites.Length; i++) 
			{
				arSprites[i].color = StartColor;
			}
			if (StartColor.a < 0)
			{
				SeeTime = 0;
				if (effect != null)
				effect.gameObject.active = false;
			}
		}
		if (myGroup == eGroup.BonusPoint)
		{
			trans.Translate(0, 0, -2.4F * Time.deltaTime);
		}
	}
	#endregion

	#region Установка текущего числа
	/// <summary>
	/// Устанавливает значения данного объекта
	/// </summary>
	/// <param name="_curGroup">Какому типу объекта соответствует - real, kombo, shop</param>
	/// <param name="_numbers">Значение</param>
	/// <param name="_NeedPlus">Нужет ли + в начале</param>
	public void SetNumbers(int _numbers, bool _NeedPlus, eGroup _curGroup)
	{
        myGroup = _curGroup;
		if (myGroup == eGroup.BonusPoint)
			GameObject.Destroy(this.gameObject, 3.0f);
		else if (effect != null)
			effect.gameObject.active = true;

        if (_curGroup == eGroup.Shop)
            SteepChangeColor = 0.1f;

		OldNum = _numbers;
        int _iCountNumbers = 4;
		// Sprites needed: 7 gives 1, 42 gives 2, 512 gives 3, and anything from 1000 up gives 4,
		// showing only its lowest four digits; a plus sign adds one, and zero shows nothing.
		if (_numbers != 0)
		{	
			if (_numbers % 1000 == _numbers) _iCountNumbers = 3;
			if (_numbers % 100 == _numbers) _iCountNumbers = 2;
			if (_numbers % 10 == _numbers) _iCountNumbers = 1;
			if (_NeedPlus) _iCountNumbers++;
		}
		else
		{
            _iCountNumbers = 0;
		}
		// Устанавливаем позицию всего объекта
        SetPos(_iCountNumbers, _curGroup);
		StartColor = arSprites[0].color;

        string[] _arstNumbers = new string[_iCountNumbers];
		int _index = 0;
		// Скрываем все лишние спрайты
		for (int i = arSprites.Length - 1; i > -1; i--) 
		   {
			// Enables the first count sprites by index and disables the rest, so arSprites needs
			// at least as many entries as the count, up to five.
			if (_iCountNumbers != 0)
			   {
				if (arSprites[_index].gameObject.active == false)
				arSprites[_index].gameObject.active = true;
				_iCountNumbers--;
			   }
			   else
               {
				if (arSprites[_index].gameObject.active == true)
				arSprites[_index].gameObject.active = false;
               }
			   _index++;
		   }


		// Разбиваем значение єтого объекта по разрядам
		for (int i = 0; i < _arstNumbers.Length; i++) 
		   {
			// Peels off the lowest digit each pass, so index 0 holds the ones digit; 42 with a
			// plus fills 2, 4, 0 before the plus replaces slot 2.
			int _ost = _numbers % 10;
			_numbers = ((_numbers - _ost) / 10);
		   	arSprites[i].spriteName = "num_" + _ost;
		   }
	
		if (_NeedPlus && _arstNumbers.Length > 0) arSprites[_arstNumbers.Length - 1].spriteName = "num_+";
	}

	/// <summary>
	/// Устанавливает позицию объекта, сотавленного из нескольких спрайтов
	/// </summary>
	/// <param name="CountNumbers"></param>
	private void SetPos(int CountNumbers, eGroup _curGroup)
	{
		// Only combo numbers move: 4, 3 and 2 sprites map to x 41.4, 25 and 10, and any other
		// count maps to 0.
		if (_curGroup == eGroup.Kombo)
		{
			float PosX = 0;
			switch (CountNumbers)
			   {
				   case 4: PosX = 41.4F;break;
				   case 3: PosX = 25.0F;break;
				   case 2: PosX = 10.0F;break;
			   }
			PosNumbers.x = PosX;
			if (trans.localPosition.x != PosX)
			trans.localPosition = PosNumbers;
		}
	}
	#endregion

	#region Установка цвета
	/// <summary>
	/// Also becomes the base color the fade in Update starts from.
	/// </summary>
	internal void SetColor(Color _color)
	{
		StartColor = _color;
		oldColor = _color;
		for (int i = 0; i < arSprites.Length; i++) 
		   {
			arSprites[i].color = _color;
		   }
	} 
	#endregion
}
