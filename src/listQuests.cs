/*
 * Holds the game's quest table as a serialized array on one component and serves it through static
 * members, which all reach it through the instance that StartInit stores, so StartInit must run
 * before any other call. Quests are found by array index or by id with a linear search, and a
 * string id goes through Enum.Parse first. Run starts a quest after a delay on a coroutine, marks
 * the quest button and saves. Save packs each quest's three flags into one comma-separated string
 * in array order, and ApplySave unpacks such values back onto the same array.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Quest list on the DataControl prefab; mControl starts it through StartInit.
/// </summary>
public class listQuests : MonoBehaviour {
	/// <summary>
	/// Null until StartInit runs, so every static member throws before then; a later StartInit call
	/// replaces the instance.
	/// </summary>
	static listQuests use;

	/// <summary>
	/// The table also uses ids 4 to 10 cast past the named members; their ToString gives digits
	/// such as "4", which Enum.Parse reads back.
	/// </summary>
	public enum listIdQuest {
		None = -1,
		CombinationMushrooms,
		DestroyOctopus,
		EggDragon,
		PickUpArtefact
	}

	[System.Serializable]
	public class textScenario {
		public int id;
		// > -1 next scenario, -100 closes, other negatives branch on the condition
		public int idNextScenario;
	}

	[System.Serializable]
	public class Scenario {
		public int idDescription;
		public textScenario[] idText;
		public Material material;
	}

	[System.Serializable]
	public class InfoQuest {
		public listIdQuest id;
		public int idTitle, idStart;
		public string textCondition = string.Empty;
		public bool isCondition, isMadeCondition, isStart, isFinish;
		public Scenario[] scenario;
		/// <summary>
		/// Packed value 1 gives true; 5 (started and finished) gives false.
		/// </summary>
		public bool isProcessing { get { return isStart && !isFinish; } }
	}

	/// <summary>
	/// Array order is the save order, so inserting or moving a quest shifts which saved number each
	/// quest reads.
	/// </summary>
	[SerializeField]
	InfoQuest[] quests = {
		new InfoQuest { id = listIdQuest.CombinationMushrooms, idTitle = 800, scenario = new Scenario[] {
			new Scenario { idDescription = 801, idText = new textScenario[] { new textScenario { id = 803, idNextScenario = -100 } } } } },
		new InfoQuest { id = listIdQuest.DestroyOctopus, idTitle = 804, isCondition = true, scenario = new Scenario[] {
			new Scenario { idDescription = 805, idText = new textScenario[] { new textScenario { id = 807, idNextScenario = -1 } } },
			new Scenario { idDescription = 806, idText = new textScenario[] { new textScenario { id = 807, idNextScenario = -100 } } } } },
		new InfoQuest { id = listIdQuest.EggDragon, idTitle = 808, scenario = new Scenario[] {
			new Scenario { idDescription = 809, idText = new textScenario[] { new textScenario { id = 811, idNextScenario = 1 } } },
			new Scenario { idDescription = 810, idText = new textScenario[] { new textScenario { id = 811, idNextScenario = -1 } } } } },
		new InfoQuest { id = listIdQuest.PickUpArtefact, idTitle = 812, scenario = new Scenario[] {
			new Scenario { idDescription = 813, idText = new textScenario[] { new textScenario { id = 815, idNextScenario = -100 } } } } },
		new InfoQuest { id = (listIdQuest)4, idTitle = 816, isCondition = true, scenario = new Scenario[] {
			new Scenario { idDescription = 817, idText = new textScenario[] { new textScenario { id = 819, idNextScenario = -1 } } },
			new Scenario { idDescription = 818, idText = new textScenario[] { new textScenario { id = 819, idNextScenario = -100 } } } } },
		new InfoQuest { id = (listIdQuest)5, idTitle = 820, isCondition = true, scenario = new Scenario[] {
			new Scenario { idDescription = 821, idText = new textScenario[] { new textScenario { id = 823, idNextScenario = -1 } } },
			new Scenario { idDescription = 822, idText = new textScenario[] { new textScenario { id = 823, idNextScenario = -100 } } } } },
		new InfoQuest { id = (listIdQuest)6, idTitle = 824, isCondition = true, scenario = new Scenario[] {
			new Scenario { idDescription = 825, idText = new textScenario[] { new textScenario { id = 827, idNextScenario = -1 } } },
			new Scenario { idDescription = 826, idText = new textScenario[] { new textScenario { id = 827, idNextScenario = -100 } } } } },
		new InfoQuest { id = (listIdQuest)7, idTitle = 828, scenario = new Scenario[] {
			new Scenario { idDescription = 829, idText = new textScenario[] { new textScenario { id = 831, idNextScenario = -1 } } } } },
		new InfoQuest { id = (listIdQuest)8, idTitle = 832, scenario = new Scenario[] {
			new Scenario { idDescription = 833, idText = new textScenario[] { new textScenario { id = 835, idNextScenario = -1 } } } } },
		new InfoQuest { id = (listIdQuest)9, idTitle = 836, scenario = new Scenario[] {
			new Scenario { idDescription = 837, idText = new textScenario[] { new textScenario { id = 839, idNextScenario = -1 } } } } },
		new InfoQuest { id = (listIdQuest)10, idTitle = 840, scenario = new Scenario[] {
			new Scenario { idDescription = 841, idText = new textScenario[] { new textScenario { id = 843, idNextScenario = -100 } } } } }
	};

	public void StartInit() {
		use = this;
	}

	public static InfoQuest Get(int index) {
		return use.quests[index];
	}

	public static InfoQuest Get(listIdQuest id) {
		// An id not in the table makes IndexQuest return -1, and this index then throws.
		return use.quests[IndexQuest(id)];
	}

	public static int IndexQuest(listIdQuest id) {
		// Returns the first match, or -1 if there is none.
		return System.Array.FindIndex(use.quests, q => q.id == id);
	}

	// id is InfoQuest.id as text, as the quest strip keeps it
	public static int IndexQuest(string id) {
		// Unknown names throw ArgumentException; numeric text such as "7" parses to
		// (listIdQuest)7.
		return IndexQuest((listIdQuest)System.Enum.Parse(typeof(listIdQuest), id));
	}

	public static void Run(listIdQuest id, float delay) {
		// The coroutine runs on the stored instance, so it stops if that GameObject is deactivated
		// before the delay ends.
		use.StartCoroutine(_Run(id, delay));
	}

	static IEnumerator _Run(listIdQuest id, float delay) {
		yield return new WaitForSeconds(delay);
		// The flag is set before Player.Save so the saved string already counts this quest as
		// started.
		Get(id).isStart = true;
		mQuest.isActivateButtonQuest = id.ToString();
		Player.Save(7);
	}

	// One int a quest: 1 started, 2 condition made, 4 finished
	public static string Save {
		get {
			string save = string.Empty;
			for (int i = 0; i < use.quests.Length; i++) {
				InfoQuest q = use.quests[i];
				// Example: three quests packed as 1, 1+2 and 1+4 give "1,3,5"; the i > 0 test
				// keeps a comma off the front.
				save += (i > 0 ? "," : "") + ((q.isStart ? 1 : 0) + (q.isMadeCondition ? 2 : 0) + (q.isFinish ? 4 : 0));
			}
			return save;
		}
	}

	public static int[] ApplySave {
		set {
			// The button is cleared first so that only quests restored as in progress set it
			// again; with several, the last in array order wins.
			mQuest.Reset();
			for (int i = 0; i < use.quests.Length; i++) {
				// A null or shorter array counts as 0 for the missing quests, which clears all
				// their flags.
				int s = (value != null && i < value.Length) ? value[i] : 0;
				InfoQuest q = use.quests[i];
				// Example: 5 sets isStart and isFinish but not isMadeCondition.
				q.isStart = (s & 1) > 0;
				q.isMadeCondition = (s & 2) > 0;
				q.isFinish = (s & 4) > 0;
				if (q.isProcessing) mQuest.isActivateButtonQuest = q.id.ToString();
			}
		}
	}
}
