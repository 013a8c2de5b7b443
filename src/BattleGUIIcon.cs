using UnityEngine;

/// <summary>
/// Альтернатива BattleControl  
/// </summary>
public class BattleGUIIcon : BattleObject{

	bool init;
	// Пещера
	EnemiesCave cave;
	// Запуск волн
	public bool WaveRun = true;

	/// <summary>
	/// оболочка для удобства размещения на уровне
	/// </summary>
	public override void Click ()
	{
		if(WaveRun){
		// The cave lookup runs only once; if it finds nothing, every later click goes to the
		// global battle.
		if(!init) {init = true; cave = transform.parent.parent.GetComponent<EnemiesCave>();}
		if(cave != null) cave.RunWave();
		else
		Battle.current.RunWave(false, true);
		}
	}
}
