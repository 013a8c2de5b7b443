using UnityEngine;

/// <summary>
/// Island-world object of a listTypeEnvir kind (a flying stone ...); IslandWorld.getEnvir finds it.
/// </summary>
public class Envir : MonoBehaviour
{
	public listTypeEnvir type;
	[SerializeField] private mInfoResource[] resources = null;

	void Awake() { IslandWorld.envirs.Add(this); }
	void OnDestroy() { IslandWorld.envirs.Remove(this); }

	// Hidden and untouchable while a battle plays.
	public bool Active
	{
		set
		{
			foreach (Renderer r in GetComponentsInChildren<Renderer>()) r.enabled = value;
			foreach (Collider c in GetComponentsInChildren<Collider>()) c.enabled = value;
		}
	}
	// Hit by a turret's bullet: it stops flying and is pulled in by that turret.
	public BrameroTurret AttackTurret
	{
		set
		{
			IslandWorld.envirs.Remove(this);
			FlyEnvir fly = GetComponent<FlyEnvir>();
			if (fly) fly.stop = true;
			value.SetTransStones(new Transform[] { transform });
		}
	}
	public void Click() { Collect(); }
	public void Collect()
	{
		Player.AddResources(resources, true);
		Destroy(gameObject);
	}
}
