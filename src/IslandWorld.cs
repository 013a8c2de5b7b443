using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Registry of the island world and its story line. SavePoint counts the story steps done: a story
/// read, a help answered, a quest ended, a battle first won, an island docked.
/// </summary>
public static class IslandWorld
{
	public enum TypeUpdateStoryLine
	{
		None, ShowHelpWindow, ResponseForHelpWindow, ChangeStateWindow, CloseStoryWindow,
		QuestProcessing, QuestEnded, ApplyWinBattle, ApplyConnectedIsland, ConnectionIsland
	}

	public static IslandsData data;
	public static Island selectedIsland;
	public static int SavePoint;

	static List<Island> islands = new List<Island>();
	static List<UnitMan> units = new List<UnitMan>();
	static List<EnvironmentIslandWorld> environment = new List<EnvironmentIslandWorld>();
	static List<GameObject> deleted = new List<GameObject>();
	internal static List<Envir> envirs = new List<Envir>();

	public static void ApplyData(UnitMan[] _units, Island[] _islands, Collider[] stones)
	{
		islands.RemoveAll(i => i == null);
		units.RemoveAll(u => u == null);
		foreach (Island i in _islands) AddIsland = i;
		foreach (UnitMan u in _units) AddUnit = u;
	}
	// Kept in connection order, so the save codes keep their places.
	public static Island AddIsland
	{
		set
		{
			if (islands.Contains(value)) return;
			islands.Add(value);
			islands.Sort((a, b) => a.NumberQueue - b.NumberQueue);
		}
	}
	public static UnitMan AddUnit { set { if (!units.Contains(value)) units.Add(value); } }
	public static EnvironmentIslandWorld AddEnvironment { set { environment.Add(value); } }
	// The world's dragons, removed when another profile is applied.
	public static GameObject AddDelete { set { deleted.Add(value); } }

	public static Island Find(string name)
	{
		return islands.Find(i => i.name == name);
	}

	public static T[] getEnvir<T>(Vector3 pos, float radius, listTypeEnvir type) where T : Component
	{
		List<T> found = new List<T>();
		foreach (Envir e in envirs)
			if (e.type == type && Vector3.Distance(e.transform.position, pos) <= radius) found.Add(e.GetComponent<T>());
		return found.ToArray();
	}

	public static void isAvailableConnection(bool value, int index)
	{
		foreach (Island i in islands)
			if (i.NumberQueue == index) i.WaitingConnected = value;
	}

	public static int NumberApplyConnected
	{
		get { return islands.FindAll(i => i.isApplyConnected).Count; }
	}

	/// <summary>
	/// An island waiting for the dragon asks for the connection, one with a live teleport asks for
	/// its battle.
	/// </summary>
	public static void ClickIsland(Island island)
	{
		selectedIsland = island;
		if (island.WaitingConnected) sWin.enabledConnectedIsland(0, GameResources.Money);
		else if (island.Save == "2") sWin.enabledDialogPanel(10);
	}

	// One save code of Island.Save per island, in connection order.
	public static string Save
	{
		get
		{
			string save = string.Empty;
			foreach (Island i in islands) save += (save.Length > 0 ? "," : "") + i.Save;
			return save;
		}
		set
		{
			string[] codes = value.Split(',');
			for (int i = 0; i < codes.Length && i < islands.Count; i++)
			{
				int code;
				int.TryParse(codes[i], out code);
				islands[i].ApplySave = code;
			}
		}
	}

	public static string SaveStones { get { return data.SaveStones; } }

	/// <summary>
	/// Puts the world of the loaded profile in place: dragon, fog, islands, stones; a new game opens
	/// the first story.
	/// </summary>
	public static int ApplySave
	{
		set
		{
			SavePoint = value;
			// The last profile's dragons go; an egg hatched in this one gives its dragon again, whose
			// Start then flies it to an island restored as docking.
			foreach (GameObject g in deleted) Object.Destroy(g);
			deleted.Clear();
			if (listQuests.Get(listQuests.listIdQuest.EggDragon).isFinish)
			{
				DragonEgg.Delete();
				DragonEgg.Birth();
			}
			FogOfWar.Save = MySaveData.DataGame.GetString("Fog", false);
			Save = MySaveData.DataGame.GetString("ConnectedIslands", false);
			data.ApplySaveStones = MySaveData.DataGame.GetArray<string>("Stones", false);
			if (value < 1) sWin.showStory = 0;
			Player.isApplySave = false;
		}
	}

	public static void UpdateStoryLine(TypeUpdateStoryLine type) { StoryLine(type, -1, 0f, true); }
	public static void UpdateStoryLine(TypeUpdateStoryLine type, int id) { StoryLine(type, id, 0f, true); }
	public static void UpdateStoryLine(TypeUpdateStoryLine type, float value) { StoryLine(type, -1, value, true); }
	public static void UpdateStoryLine(TypeUpdateStoryLine type, int id, float value) { StoryLine(type, id, value, true); }
	public static void UpdateStoryLine(TypeUpdateStoryLine type, int id, bool state) { StoryLine(type, id, 0f, state); }

	static void StoryLine(TypeUpdateStoryLine type, int id, float value, bool state)
	{
		switch (type)
		{
		case TypeUpdateStoryLine.ShowHelpWindow:
			// Helps from 12 on (the island world) have no close button: they wait for the player.
			mHelp.idSave = id;
			mHelp.valueControl = 0;
			mHelp.isWaitForResponse = id >= 12;
			return;
		case TypeUpdateStoryLine.ResponseForHelpWindow:
		case TypeUpdateStoryLine.ChangeStateWindow:
			// A window opened or a plain response answers the waiting help at once; measured
			// responses (camera drag, objects removed) add up to 1 first.
			if (!mHelp.isWaitForResponse || !state) return;
			mHelp.valueControl += value;
			if (value > 0 && mHelp.valueControl < 1) return;
			mHelp.isWaitForResponse = false;
			sWin.enabledHelpId = -1;
			break;
		case TypeUpdateStoryLine.CloseStoryWindow:
			if (id > -1) sWin.enabledHelpId = id;
			break;
		case TypeUpdateStoryLine.QuestProcessing:
			// Progress of a condition quest (by index) makes its condition; reagents gained make the octopus quest's.
			listQuests.InfoQuest made = listQuests.Get(id == (int)GameResources.Reagent ? listQuests.IndexQuest(listQuests.listIdQuest.DestroyOctopus) : id);
			if (value <= 0 || !made.isCondition || made.isMadeCondition) return;
			made.isMadeCondition = true;
			Player.Save(7);
			return;
		case TypeUpdateStoryLine.QuestEnded:
			listQuests.InfoQuest quest = listQuests.Get(id);
			if (quest.isFinish) return;
			quest.isFinish = true;
			Player.Save(7);
			if (quest.id == listQuests.listIdQuest.EggDragon) DragonEgg.Broken();
			// An island without a battle may be connected once its quest is done.
			foreach (Island i in islands)
				if (i.IdQuest == quest.id && i.NumberBattle < 0) i.WaitingConnected = true;
			break;
		case TypeUpdateStoryLine.ApplyWinBattle:
			// The first win breaks the island's teleport and opens it for the connection.
			Island won = islands.Find(i => i.NumberBattle == id && i.Save == "2");
			if (won == null) return;
			won.DestroyTeleport();
			won.WaitingConnected = true;
			break;
		case TypeUpdateStoryLine.ApplyConnectedIsland:
			selectedIsland.isApplyConnected = true;
			Player.Save(8);
			return;
		case TypeUpdateStoryLine.ConnectionIsland:
			// Docking wakes the next island of the queue, with its teleport when it has a battle.
			foreach (Island i in islands)
				if (i.NumberQueue == id + 1)
				{
					i.Activate = true;
					if (i.NumberBattle > -1) i.ActivateTeleport = true;
				}
			Player.Save(8);
			break;
		default:
			return;
		}
		SavePoint++;
		Player.Save(6);
	}
}
