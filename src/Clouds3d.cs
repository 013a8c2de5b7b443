using UnityEngine;
using System.Collections.Generic;

public class Clouds3d : MonoBehaviour 
{
	public static List<Cloud> lstTCloudes = new List<Cloud>();
	Vector3 OldPosCam;
	/// <summary>
	/// Трансформ камеры
	/// </summary>
	[SerializeField]
	Transform tCam;
	float AllSpeed = 0.005F;

	// Use this for initialization
	void Start () 
	{
		OldPosCam = tCam.position;
	}

	// Update is called once per frame
	void Update () 
	{
		if (OldPosCam != tCam.position)
		{
			Vector3 _NewPosCam = tCam.position;
			for(int i = lstTCloudes.Count, k = 0; k < i; k++)
			{
				// Destroyed clouds are removed here; k and the bound i step back to revisit the
				// shifted index.
				if (lstTCloudes[k] != null)
					lstTCloudes[k].myTrans.Translate(
					(OldPosCam - _NewPosCam) * (1f / lstTCloudes[k].BrameroScale * 40f) * -AllSpeed, Space.World);
				else
				{
					lstTCloudes.Remove(lstTCloudes[k]);
					k--; i--;
					continue;
				}
			}
			OldPosCam = tCam.position;
		}
	}
}
