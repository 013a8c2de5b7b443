using UnityEngine;


/// <summary>
/// Мигаем картинкой
/// </summary>
public class BrameroSpirit : MonoBehaviour 
{
	/// <summary>
	///  Точка страта цвета
	/// </summary>
	private Color StandartColor;
	/// <summary>
	/// Текущий цвет
	/// </summary>
	private Color CurColor;
	/// <summary>
	/// В ту сторону будем смещать цвет
	/// </summary>
	private bool ToSpirit = true;
	/// <summary>
	/// На сколько будем смещать
	/// </summary>
	private float Steep = 0.01F;
	/// <summary>
	/// Работаем
	/// </summary>
	private bool Run = false;
	/// <summary>
	/// Время смены цвета
	/// </summary>
	private float TimeChangeColor = 0;
	/// <summary>
	/// Спрайт, которым мигаем
	/// </summary>
	private UISlicedSprite uISlicedSprite;

	void Start () 
	{
		
	}

	void Update () 
	{
		// Every 0.03 s alpha moves by 0.01 between 0.2 and the starting alpha, so a full swing
		// from alpha 1 takes 80 ticks, about 2.4 s.
		if (Run && TimeChangeColor < Time.time)
        {
		  TimeChangeColor = (Time.time + 0.03f);
		  if (ToSpirit)
		  {
		      CurColor.a -= Steep;
		      if (CurColor.a < 0.2f)
		      {
		         CurColor.a = 0.2f;
		         ToSpirit = false;
		      }
		  }
		  else
		  {
		  	CurColor.a += Steep;
		  	if (CurColor.a > StandartColor.a)
		  	{
		  		CurColor.a = StandartColor.a;
		  		ToSpirit = true;
		  	}
		  }	
		  uISlicedSprite.color = CurColor;
		}
	}

    internal void Init(UISlicedSprite _uISlicedSprite)
	{
	    StandartColor = _uISlicedSprite.color;
	    CurColor = StandartColor;
	    ToSpirit = true;
	    uISlicedSprite = _uISlicedSprite; 
	    Run = true;   
	}

    /// <summary>
    /// The original colour is restored before the component is removed so the sprite is not left
    /// half faded.
    /// </summary>
    internal void DeleteMe()
	{
		uISlicedSprite.color = StandartColor;
		GameObject.Destroy(this);
	}
}
