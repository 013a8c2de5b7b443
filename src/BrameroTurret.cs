using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Туррель
/// </summary>
public class BrameroTurret : MonoBehaviour 
{
	/// <summary>
	/// Закреплено ли здание
	/// </summary>
	bool statebuild = false;
    float time = 1f;
	/// <summary>
	/// Скорость летящих камней
	/// </summary>
	float SpeedLittleStone = 1.6f;
	/// <summary>
	/// Скрипт пули
	/// </summary>
	public BrameroBullit scrBullit;
	/// <summary>
	/// Нумерация пуль
	/// </summary>
	int NumBullit = 0;
	/// <summary>
	/// Список пуль
	/// </summary>
	List<BrameroBullit> lstBullits = new List<BrameroBullit>();
	/// <summary>
	/// Список камней - цели для стрельбы
	/// </summary>
	List<Transform> lstTransformStones = new List<Transform>();
	/// <summary>
	/// Здание туррели
	/// </summary>
	[SerializeField]
	Build build;
	/// <summary>
	/// Трансформ - точка выхода стрел
	/// </summary>
    [SerializeField]
	Transform FirePoint;
	/// <summary>
	/// Время поиска следующей цели
	/// </summary>
	float TimeNextSearch = 0;
    public float RadiusAttack = 10F;
	/// <summary>
	/// Время следующей атаки
	/// </summary>
	float NextAttack = 0F;
	/// <summary>
	/// Перезарядка атаки
	/// </summary>
	float Reload = 2F;
	/// <summary>
	/// Объект - цель для стрельбы
	/// </summary>
	public Transform Target;
	/// <summary>
	/// Трансфом объекта - туррели
	/// </summary>
	public Transform trans;


    private static bool first = true;


	// Use this for initialization
	void Start () 
	{
		if (trans == null) trans = transform;
		time = Time.time + 3f;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// While the building is not fixed, StayFixed is polled only every 3 s and the turret
		// neither targets, fires, nor pulls stones.
		if (!statebuild) {
			if (Time.time > time) {
			    statebuild = build.StayFixed;
					time = Time.time + 3f;
			}
			return;
		}
		SearchTarget();
		Attack();
		StonesGoToMe();
	}
	/// <summary>
	/// Двигаем все камни к объекту
	/// </summary>
	void StonesGoToMe()
	{
		for (int i = lstTransformStones.Count, k = 0; k < i; k++) 
			{
				if (lstTransformStones[k] != null)
				{
				Transform _curStone = lstTransformStones[k];
				// Lerp by deltaTime * 1.6 closes a fixed fraction of the remaining gap per frame,
				// so stones slow down as they approach.
				_curStone.position = Vector3.Lerp(_curStone.position, trans.position, Time.deltaTime * SpeedLittleStone);
				if (Vector3.Distance(_curStone.position, trans.position) < GetRanDist())
				{
				   DeleteStone(_curStone);
				   // At most one stone is collected per frame; breaking also avoids continuing
				   // over a list just shortened by DeleteStone.
				   break;	
				}
                }
			}	
	}

    /// <summary>
    /// Случайная дистанция сбора камня
    /// </summary>
    /// <returns></returns>
    private static float GetRanDist()
    {
		// Alternating call by call across all turrets, the pickup radius switches between 0.5..1
		// and 1.5..2.
		first = !first;
		if (first)
			return UnityEngine.Random.Range(0.5f, 1f);
		else
			return UnityEngine.Random.Range(1.5f, 2f);
    }

	/// <summary>
	/// Удаляет камень из списка и собирает его
	/// </summary>
	/// <param name="_tStone"></param>
	void DeleteStone(Transform _tStone)
	{
		for (int i = lstTransformStones.Count, k = 0; k < i; k++)
		{
			if (lstTransformStones[k] == _tStone)
			{
			    lstTransformStones.Remove(lstTransformStones[k]);
			    break;
			}
		}
		// Collect is called even when the stone was not in the list; the object must carry an
		// Envir component.
		_tStone.gameObject.GetComponent<Envir>().Collect();
	}

	/// <summary>
	/// Ищем следующую цену
	/// </summary>
	void SearchTarget()
	{
		// A new search runs at most every 2 s and only while no target is waiting to be fired at.
		if (TimeNextSearch < Time.time && Target == null)
		{	TimeNextSearch = Time.time + 2F;
		    Transform[] _tStone = IslandWorld.getEnvir<Transform>(FirePoint.position, RadiusAttack, listTypeEnvir.StoneFly);
			if (_tStone != null)
				{
				    for (int i = 0; i < _tStone.Length; i++) 
				       {
					        // A stone already chased by one of this turret's bullets is skipped,
					        // so two bullets are not sent at the same stone.
					        if (!UseAsTarget(_tStone[i]))
					        {
					           Target = _tStone[i];
					           break;
					        } 
				       }		
                }
		}
	}

	/// <summary>
	/// Обрабатывает ли уже эта туррель этот камень
	/// </summary>
	/// <param name="Target">Цель</param>
	/// <returns></returns>
	bool UseAsTarget(Transform Target)
	{
		for (int i = lstBullits.Count, k = 0; k < i; k++) 
		{
			if (lstBullits[k].tTarget == Target)
			{
			    return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Атакуем, если нет перезарядки и есть цель
	/// </summary>
	void Attack()
	{
		if (Target != null && NextAttack < Time.time)
		{	NextAttack = Time.time + Reload;
			BrameroBullit _curBullit = (BrameroBullit)BrameroBullit.Instantiate(scrBullit, FirePoint.position, Quaternion.identity);
		    // NumBullit is never increased here, so every bullet gets the same number and
		    // DelBullitFromList removes the first bullet in the list.
		    _curBullit.Init(this, Target, NumBullit);
			lstBullits.Add(_curBullit);
			Target = null;
		}
	}

	/// <summary>
	/// Удаляет запись из листа пуль
	/// </summary>
	/// <param name="_NumBullit"></param>
	public void DelBullitFromList(int _NumBullit)
	{
		for (int i = lstBullits.Count, k = 0; k < i; k++) 
		{
			if (lstBullits[k].MyNum == _NumBullit)
			{
			    lstBullits.Remove(lstBullits[k]);
			    break;
			}
		}	
	}

	/// <summary>
	/// Заполняем список трансформов камней
	/// </summary>
	/// <param name="_arTrans"></param>
	public void SetTransStones(Transform[] _arTrans)
	{
		for (int i = 0; i < _arTrans.Length; i++)
		{
			// Stones are appended without duplicate checks; a stone passed twice is pulled and
			// checked twice each frame.
			lstTransformStones.Add(_arTrans[i]); 
		}
	}
}
