using System;

/// <summary>
/// Fog over the island map: the revealers IslandsData hands over, saved as the names of those
/// already revealed.
/// </summary>
public static class FogOfWar
{
	public static FogOfWarRevealer[] revealers = new FogOfWarRevealer[0];

	public static void OpenArea(string name)
	{
		foreach (FogOfWarRevealer r in revealers)
			if (r.name == name) r.InitialReveal();
		Player.Save(9);
	}
	public static string Save
	{
		get
		{
			string save = string.Empty;
			foreach (FogOfWarRevealer r in revealers)
				if (r.isRevealed) save += (save.Length > 0 ? "," : "") + r.name;
			return save;
		}
		set
		{
			string[] names = value.Split(',');
			foreach (FogOfWarRevealer r in revealers)
			{
				r.isRevealed = false;
				if (Array.IndexOf(names, r.name) > -1) r.InitialReveal();
			}
		}
	}
}
