using UnityEngine;

/// <summary>
/// Класс, описывающий поведение 7-го бонуса
/// </summary>
public class Bonus7 : MonoBehaviour
{
    /// <summary>
    /// Скрипт цели
    /// </summary>
    public ScrBox scrTarg;
    private Vector3 tempPos;
    /// <summary>
    /// Трансформ бонуса
    /// </summary>
    private Transform trans;
    /// <summary>
    /// Время последнего поиска
    /// </summary>
    private float TimeLastSearch = 0;
    /// <summary>
    /// Координаты старта
    /// </summary>
	private Vector3 StartPos = new Vector3(1015, 0, 80);
	/// <summary>
	/// Время жизни
	/// </summary>
	float TimeEndLife;
	bool toHome = false;
	/// <summary>
	/// Скорость двиения
	/// </summary>
    public float Speed = 10f;


    void Start()
    {
        trans = transform;
        trans.position = StartPos;
        TimeEndLife = Time.time + 10F;
    }

    /// <summary>
    /// Ищем следующую цель
    /// </summary>
    void SearchTarg()
    {
        // Retarget every 0.1 s; the box just left is marked before a new hinted box is requested,
        // and the current one is kept if none is returned.
        if ((TimeLastSearch + 0.1F) < Time.time)
        {
            if (scrTarg != null)
                scrTarg.SetTimeBonusPoint();
            TimeLastSearch = Time.time;
            ScrBox _newTarget = ClsBox.GetScrBoxHint(scrTarg);
            if (_newTarget != null)
            	 scrTarg = _newTarget;
        }
    }

	/// <summary>
	/// Нужен дом
	/// </summary>
	void NeedHome()
	{
	   tempPos = StartPos;
	   toHome = true;
	   // After the 10 s lifetime the bonus flies back to StartPos and is destroyed 5 s later;
	   // clearing the static reference lets a new one be created.
	   DeleteMe(5);
       ScrMainBox.scrBonus7 = null;
	}

    void Update()
    {
		if (!toHome)
		{
            	SearchTarg();
            	if (scrTarg != null)
            	{
                	tempPos = scrTarg.myTrans.position;
                	// Hover 10 units above and 3 units in front of the box.
                	tempPos.y += 10f;
                	tempPos.z -= 3f;
                	Run();
            	}
			if (TimeEndLife < Time.time)
			     NeedHome();
		}	     
		else
			Run();
    }

	/// <summary>
	/// Удалим себя
	/// </summary>
    /// <param name="_TimeDie">Через сколько умрам</param>
	void DeleteMe(float _TimeDie)
	{
         GameObject.Destroy(gameObject, _TimeDie);
	}

	/// <summary>
	/// Движение к цели
	/// </summary>
	void Run()
	{
		if (tempPos != trans.position)
           trans.position = Vector3.Lerp(trans.position, tempPos, Time.deltaTime * Speed); 
	}
}
