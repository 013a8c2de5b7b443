/// <summary>
/// Island object clicked through InputControl (layer 19).
/// </summary>
public interface IEnvironmentIslandWorld
{
	void Click();
}
