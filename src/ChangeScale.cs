/*
 * Pulses an object's scale. Init picks a step and a peak for the given order, then Run multiplies
 * the scale by the step every 0.01 s up to the peak and back down to StandartScale, judging only
 * the x axis. At the end the component removes itself when IMayDead is set; otherwise the pulse
 * repeats.
 */
using UnityEngine;

/// <summary>
/// Метод обрабатывает смену размера до указанного, а потом обратно
/// </summary>
public class ChangeScale : MonoBehaviour 
{
	#region Параметры
	/// <summary>
	/// Время след. события
	/// </summary>
	private float TimeNextAddScale = 0;
	/// <summary>
	/// Темп смены размера
	/// </summary>
	public float SteepChangeScale = 0;
	/// <summary>
	/// Стандартный размер, до которого стремиться объект
	/// </summary>
	public Vector3 StandartScale = new Vector3(7.5F, 7.5F, 7.5F);
	/// <summary>
	/// Следующий размер
	/// </summary>
	private Vector3 NextScale;
	/// <summary>
	/// Трансформ объекта
	/// </summary>
	Transform myTrans;
	/// <summary>
	/// Нужно ли увеличивать объект?
	/// </summary>
	bool bNeedAddScale = true;
	/// <summary>
	/// Удалить себя после второй подачи команды?
	/// </summary>
	public bool IMayDead = false;
	public eScOrder curOrder;
	/// <summary>
	/// Начать обработку
	/// </summary>
	private bool StartRun = false;
	#endregion

	#region Метод MonoBehavior
	void Update () 
	{
		Run();
	}
	#endregion

	#region Процесс работы
	void Run()
	{
		// Nothing happens until Init sets StartRun and myTrans.
		if (TimeNextAddScale < Time.time && StartRun)
		{
			TimeNextAddScale = Time.time + 0.01F;
			if (bNeedAddScale)
			{
				// Growth compounds: for Cast, 7.5 × 1.002 per tick reaches 7.875 after 25 ticks,
				// at most one tick per frame.
				if (myTrans.localScale.x < NextScale.x && curOrder != eScOrder.PlaneDownScale)
				{
					myTrans.localScale = myTrans.localScale + myTrans.localScale * SteepChangeScale;
				}
				else if (myTrans.localScale.x > NextScale.x && curOrder == eScOrder.PlaneDownScale)
					myTrans.localScale = myTrans.localScale - myTrans.localScale * SteepChangeScale;
				else
				{
					// Colba ends 10% below its starting standard size, and Gold shrinks back at
					// half the growth step.
					if (curOrder == eScOrder.Colba)
						StandartScale *= 0.9f;
					if (curOrder == eScOrder.Gold)
						SteepChangeScale *= 0.5f;
					bNeedAddScale = false;
				}
			}
			else 
			{
				if (curOrder != eScOrder.PlaneDownScale)
				{
					if (myTrans.localScale.x > StandartScale.x)
						{
							myTrans.localScale = myTrans.localScale - myTrans.localScale * SteepChangeScale;
						}
					else
					{
						// Only this component is destroyed; the object keeps its current scale.
						if (IMayDead)
						GameObject.Destroy(this);
						else
						bNeedAddScale = true;
					}
				}
				else
				{
									// PlaneDownScale stops at about 75% of StandartScale without
									// growing back.
									GameObject.Destroy(this);
				}
			}
		}
	}

	/// <summary>
	/// Cast leaves IMayDead as set in the inspector, so with the default value it pulses forever.
	/// </summary>
	internal void Init(eScOrder _curOrder)
	{
		myTrans = transform;
		curOrder = _curOrder;
		switch (_curOrder) {
		case eScOrder.Cast:
			 SteepChangeScale = 0.002F;
			 NextScale = StandartScale * 1.05f;
			 break;
		case eScOrder.Reagent:
			 StandartScale = new Vector3(1F, 1F, 1F); 
			 SteepChangeScale = 0.005F;
			 NextScale = StandartScale * 1.06F;
			 IMayDead = true;
			 break;
		case eScOrder.Hint:
			 SteepChangeScale = 0.05f;
			 NextScale = StandartScale * 1.5f;
			 IMayDead = true;
			 break;
		case eScOrder.PlaneDownScale:
			 SteepChangeScale = 0.03f;
			 NextScale = StandartScale * 0.75f;
			 IMayDead = true;
			 break;
		case eScOrder.PlaneUpScale:
			 SteepChangeScale = 0.03f;
			 NextScale = StandartScale;
			 IMayDead = true;
			 break;
		// Colba and Gold base their peak on the current scale, and the other orders on
		// StandartScale.
		case eScOrder.Colba:
			 SteepChangeScale = 0.03f;
			 NextScale = myTrans.localScale;
			 NextScale *= 1.5f;
			 IMayDead = true;
			 break;
		case eScOrder.Gold:
			 SteepChangeScale = 0.05f;
			 NextScale = myTrans.localScale;
			 NextScale *= 2.3f;
			 IMayDead = true;
			 break;
		case eScOrder.ShopIco:
			 SteepChangeScale = 0.03f;
			 NextScale = 1.2f * StandartScale;
			 IMayDead = true;
			 break;
		case eScOrder.CurPoint:
			 SteepChangeScale = 0.02f;
			 NextScale = StandartScale;
			 NextScale *= 1.15F;
			 IMayDead = true;
			 break;
		}
		StartRun = true;
	}
	#endregion
}
