using UnityEngine;
public class initTileInfoStruct: MonoBehaviour
{	
	
	/// <summary>
	/// Unity builds MonoBehaviours itself, so this constructor is empty and does no setup.
	/// </summary>
	public initTileInfoStruct()
	{		
	}
	

	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () 
	{
	}	
}
