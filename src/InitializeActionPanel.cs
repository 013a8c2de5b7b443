using UnityEngine;

/// <summary>
/// What an action panel of a house is opened with (ActionPanelHouse passes it on).
/// </summary>
public class InitializeActionPanel : MonoBehaviour {
}
