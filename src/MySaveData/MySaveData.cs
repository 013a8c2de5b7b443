/*
 * Stores save data as text files of "key:value" lines in a per-user profile directory. Load reads
 * Name.dat into one of two in-memory hashtables, game data or player data, chosen by a flag. The
 * getters then parse values out of the chosen table. When Manager.isCheckCorruptedData is set,
 * Save stamps the file's last-write minute and second and marks it read-only. Load rejects any
 * file whose timestamp does not match that stamp. MainDataGame holds game-wide settings: it reads
 * them from the game table after a game-data Load and writes them back through DataGame.Save.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace MySaveData {

	#region MAIN_STRUCTS
	
	/// <summary>
	/// All members are static, so every copy of the struct shares one set of values.
	/// </summary>
	public struct MainDataGame {
		public static string IDBuild;
		public static string[] Profiles;
		public static string Current;
		
		public static bool isFullScreen = false;
		
		public static bool isFirstRun = false; // запускался ли игра первый раз на данном ПК (если файл не найден = true)
		public static bool isCorruptedData = false; // повреждение файла с сохранениями
		
		public static void Update() {
			// Profiles becomes null when the key is missing or empty.
			Profiles = DataGame.GetArray<string>("Profiles", true);
			Current = DataGame.GetString ("Current", true);
		}
		
		public static void Save() {
			bool OpenFile = false;
			
			// A null Profiles array saves as an empty list.
			int length = Profiles != null ? Profiles.Length : 0;
			
			string strOut = string.Empty;
			for (int i = 0; i < length; i++) {
				strOut += Profiles[i];
				if (i<length-1) strOut += ",";
			}
			
			// Each line must contain exactly one ':' or Load discards the whole table. For the
			// same reason, profile names must not contain ',' or ':'.
			string strData = 
				"ID:" + IDBuild + DataGame.NewLine +
				"FullScreen:" + isFullScreen + DataGame.NewLine + 
				"Profiles:" + strOut + DataGame.NewLine + 
				"Current:" + Current;
			
			DataGame.Save("Game", OpenFile, strData);
		}
		
		public static void Default(string id) { // Зарегестрирован ли игрок (заполняет основные массивы dat только данными игрока)
			IDBuild = id;
			
			// Only IDBuild and Profiles are reset; Current and the flags keep their values.
			Profiles = new string [0];
		}
		
	}
	
	#endregion
	
	#region DATA_GAME_CLASS
	
	public static class DataGame {

        public const int SECOND = 43;
        /// <summary>
        /// Load accepts a file only if its last-write minute equals MINUTE and its second lies from
        /// MINSECOND to MAXSECOND. Save stamps minute 37 and second 43, which falls in that range.
        /// </summary>
        public const int MINUTE = 37;
        public const int MINSECOND = 41;
        public const int MAXSECOND = 46;

		/// <summary>
		/// ParseFile keeps at most this many non-empty lines and ignores the rest.
		/// </summary>
		private const int maxCountLine = 19;
		
		/// <summary>
		/// Load fills one of these two tables; GetArray, GetBool, GetInt32 and GetString read from
		/// the one their flag selects.
		/// </summary>
		private static Hashtable tableDataGame = new Hashtable();
		private static Hashtable tableDataPlayer = new Hashtable();
		
		/// <summary>
		/// isLoad is true once the file exists. isCorrupted is set only by the timestamp check.
		/// isCorrect needs the first to be true and the second false.
		/// </summary>
		public struct LoadFile {
			public bool isLoad;
			public bool isCorrupted;
			
			public bool isCorrect { 
				get {
					return (isLoad && !isCorrupted);
				}
			}
		}
		
		private static string _PathDirectory = string.Empty;
		/// <summary>
		/// Computed once and cached. In the editor it is a folder under the project's Assets path;
		/// otherwise it is under the user's application-data folder, with backslashes turned into
		/// '/'.
		/// </summary>
		private static string PathDirectory {
			get {
				if (!string.IsNullOrEmpty(_PathDirectory))
					return _PathDirectory;
				
				if (Application.isEditor) {
					_PathDirectory = Application.dataPath + "/_Profiles/";
				}
				else {
                    string str = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                    str = str.Replace("\\", "/");
                    _PathDirectory = str + "/DalvetraEntertainment/Amegami/Dragons/";
                }
				return _PathDirectory;
			}
		}
		
		private static string _NewLine = string.Empty;
		public static string NewLine {
			get {
				if (string.IsNullOrEmpty(_NewLine)) {
					_NewLine = System.Environment.NewLine;
				}
				return _NewLine;
			}
		}
		
		
		/// <summary>
		/// Удаляет файл с используемым именем Name.dat
		/// Перед удалением с файла удаляется атрибуты (NORMAL И ARCHIVE), для возможности удаления
		/// </summary>
		/// <param name="Name">Name.</param>
		public static void Delete(string Name) {
			string path = PathFile(Name);
			if (File.Exists(path)) {
				
				FileAttributes attributes = File.GetAttributes(path);
				
                // True when any attribute besides Normal is set, for example the ReadOnly that
                // Save adds. Such a file is reset to Normal first, since a read-only file cannot
                // be deleted.
                if (((int)attributes & ~(int)FileAttributes.Normal) > 0)
					File.SetAttributes(path, FileAttributes.Normal);
					
				File.Delete(path);
			}
		}
		
		public static string PathFile (string Name) {
			return PathDirectory + Name + ".dat";
		}
		
		/// <summary>
		/// Wipes PlayerPrefs and every file directly inside the profile directory. The in-memory
		/// tables are left as they are.
		/// </summary>
		public static void ClearAll() {
			PlayerPrefs.DeleteAll();
			
			if (Directory.Exists(PathDirectory)) {
				string[] files = Directory.GetFiles(PathDirectory);
				if (files != null) {
					foreach (string path in files) {
						
						FileAttributes attributes = File.GetAttributes(path);
						if (((int)attributes & ~(int)FileAttributes.Normal) > 0) {
							File.SetAttributes(path, FileAttributes.Normal);
						}
						File.Delete(path);
					}
				}
			}
		}
		
		public static void Save(string Name, bool OpenFile, string Data) {
			if (!Directory.Exists(PathDirectory)) {
				Directory.CreateDirectory(PathDirectory);
			}
			
			string path = PathFile(Name);
			
            // Only this mode makes files read-only, so only this mode needs to clear the
            // attributes before overwriting.
            if (Manager.isCheckCorruptedData && File.Exists(path)) // Сняли ограничения на только для чтения
            {
					
            	FileAttributes attributes = File.GetAttributes(path);
				
                if (((int)attributes & ~(int)FileAttributes.Normal) > 0)
					File.SetAttributes(path, FileAttributes.Normal);
			}
				

			
			// CreateText replaces any existing file, and WriteLine adds a trailing newline. The
			// writer is closed before the timestamp is set, so the close cannot change the write
			// time.
			using (StreamWriter outpute_dat = File.CreateText(path)) {
				if (outpute_dat != null) {
					outpute_dat.WriteLine(Data);
					outpute_dat.Close();
					
					if (Manager.isCheckCorruptedData) {
						// Сохранение информации о записи файла
                        System.DateTime dt = System.DateTime.Now;
                        // Keeps the current date, hour and millisecond but forces minute 37 and
                        // second 43. Load checks this stamp.
                        File.SetLastWriteTime(path, new System.DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, 37, 43, dt.Millisecond));

                        // Для проверки цельности файла
						File.SetAttributes(path, FileAttributes.ReadOnly);
					}
				}
			}
			
			if (OpenFile) {
				Application.OpenURL(path);
			}
		}
		
		/// <summary>
		/// Returns the non-empty lines, with the array trimmed to their count. For example, "ID:x",
		/// a blank line and then "Current:y" give two entries.
		/// </summary>
		private static string[] ParseFile(string path) {
			
			string[] tempOut = new string [maxCountLine];
			int Index = 0;
			
			using (StreamReader input_dat = new StreamReader(path)) {
				if (input_dat != null) {
					
					string buff = string.Empty;
					while ((buff = input_dat.ReadLine()) != null && Index < maxCountLine) {
						if (!string.IsNullOrEmpty(buff)) {
							tempOut[Index] = buff;
							Index++;						
						}
					}
					input_dat.Close();
					
					if (Index < maxCountLine)
						System.Array.Resize(ref tempOut, Index);
					
					return tempOut;
				}
				Debug.LogError("Error Load File Path: " + path);
			}
			
			return null;
		}
		
		/// <summary>
		/// Clears only the table selected by the flag.
		/// </summary>
		public static void Reset(bool toDataGame) {
			if (toDataGame) {
				tableDataGame.Clear();
			} else {
				tableDataPlayer.Clear();
			}
		}
		
		//Loading data game and data profile are based
		public static LoadFile Load(string Name, bool OpenFile, bool toDataGame) {
			// The target table is cleared first, so a missing or rejected file leaves it empty. A
			// missing file returns isLoad false. A bad timestamp returns isLoad and isCorrupted
			// both true. An empty file returns isCorrect with an empty table.
			LoadFile output = new LoadFile();
			
			string path = PathFile(Name);
			
			//Reset game data or data profile, depending on the value of :toDataGame
			
			Reset(toDataGame);
			
			//File  not found
			if (!File.Exists(path)) {
				return output;
			}
			
			output.isLoad = true;
			
			//Check corrupted file
			if (Manager.isCheckCorruptedData)
			{
				System.DateTime dt = File.GetLastWriteTime(path);
				
                if (dt.Minute != MINUTE || dt.Second < MINSECOND || dt.Second > MAXSECOND) 
                {
					output.isCorrupted = true;
					return output;
				}
			}
				
			//Pars data
			string[] parsData = ParseFile(path);
			
			int countParsLine = parsData != null ? parsData.Length : 0;
			// An empty file is not treated as an error: isCorrect stays true.
			if (countParsLine < 1) { // Если файл пуст
				return output;
			}
			
			// Если файл не пуст
			
			for (int i = 0; i < countParsLine; i++) {
				// A line needs exactly one ':'. "ID:abc" stores key ID with value abc, while
				// "a:b:c" splits into three parts. A key repeated in the file makes Hashtable.Add
				// throw.
				string[] split_buff = parsData[i].Split(':');
				
				if (split_buff != null && split_buff.Length == 2) {
					
					if (toDataGame) {
					//Game Data
					tableDataGame.Add(split_buff[0], split_buff[1]);
					} else {
					//Player Data	
					tableDataPlayer.Add(split_buff[0], split_buff[1]);	
					}
					
				} else {
					// A malformed line clears everything loaded so far, but isCorrupted is not
					// set, so the result still reports isCorrect.
					Reset(toDataGame); // Информация может содержать ошибку
					return output;
				}
			}
			
			if (OpenFile) {
				Application.OpenURL(path);
			}
			
			return output;
		}
		
		#region ROUNDING_INT32
		
		/// <summary>
		/// Accepts digits only, with no sign or spaces. "42" gives 42, "-5" or "4a" gives -1, and
		/// an empty string gives 0.
		/// </summary>
		private static int ToInt32(string value) {
			int result = 0;
			
			int length = value.Length;
			
			int intChar = 0;
			for (int i = 0; i < length; i++) {
				
				intChar = value[i] - '0';
				
				if (intChar < 0 || intChar > 9)
					return -1;
				
				result = 10 * result + intChar;
			}
			return result;
		}
		
		#endregion
		
		/// <summary>
		/// Only string and int element types are handled; any other T, or a missing or empty value,
		/// returns null. With int, "3,10" gives [3,10], "3,,4" gives [3,0,4] because an empty part
		/// parses as 0, and "3,x" gives null.
		/// </summary>
		public static T[] GetArray<T>(string key, bool fromDataGame) { // key - ID (TemplateSave)
			
			string output = string.Empty;
			T[] outT = null;
			
			if (fromDataGame) {
				if (tableDataGame.ContainsKey(key)) {
					output = tableDataGame[key].ToString();
				}
			} else {
				if (tableDataPlayer.ContainsKey(key)) {
					output = tableDataPlayer[key].ToString();
				}
			}
			
			if (!string.IsNullOrEmpty(output)) {
				string keyT = typeof(T).ToString();
				
				switch(keyT) {
				case "System.String":
					string[] array = output.Split(',');	
					return (array != null) ? array as T[] : outT;
				case "System.Int32":
					string[] buff_spl = output.Split(',');
					int length = buff_spl != null ? buff_spl.Length : 0;
					if (length < 1)
						return null;
					
					int[] buff_t = new int [length];
					
					for (int i = 0; i < length; i++) {
						int var = DataGame.ToInt32(buff_spl[i]);
						if (var > -1) {
							buff_t[i] = var;
						}  else {
							return null;	
						}
					}
					
					return buff_t as T[];

				}
			}
			
			return outT;
		}
		
		/// <summary>
		/// Writes only to the game table; this in-memory change reaches disk only when a caller
		/// builds the text and calls Save.
		/// </summary>
		public static void SetString(string key, string value) {
			if (!tableDataGame.ContainsKey(key)) {
				tableDataGame.Add(key, value);
			} else {	
				tableDataGame[key] = value;
			}			
		}
		
		/// <summary>
		/// Convert.ToBoolean accepts "True" or "false" in any letter case. Anything else is logged
		/// and returns false, and so does a missing key.
		/// </summary>
		public static bool GetBool (string key, bool fromDataGame) {
			
			string str = string.Empty;
			if (fromDataGame) {
				if (tableDataGame.ContainsKey(key)) {
					str = tableDataGame[key].ToString();
				}
			} else {
				if (tableDataPlayer.ContainsKey(key)) {
					str = tableDataPlayer[key].ToString();
				}
			}
			
			if (!string.IsNullOrEmpty(str)) {
				try {
					return System.Convert.ToBoolean(str);
				} catch (System.FormatException) {
					Debug.Log("Не удалось получить Boolean из : " + str + " по ID " + key);
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// A missing key returns 0, and a value with any non-digit returns -1.
		/// </summary>
		public static int GetInt32(string key, bool fromDataGame) {
			if (fromDataGame) {
				if (tableDataGame.ContainsKey(key)) {
					return ToInt32(tableDataGame[key].ToString());
				}
			} else {
				if (tableDataPlayer.ContainsKey(key)) {
					return ToInt32(tableDataPlayer[key].ToString());
				}
			}
			return 0;
		}
		
		public static string GetString(string key, bool fromDataGame) {
			if (fromDataGame) {
				if (tableDataGame.ContainsKey(key)) {
					return tableDataGame[key].ToString();
				}
			} else {
				if (tableDataPlayer.ContainsKey(key)) {
					return tableDataPlayer[key].ToString();
				}
			}
			return string.Empty;
		}
		
		
		
		/// <summary>
		/// HasKey, DeleteKey and DeleteAll act only on the in-memory game table, never on the
		/// player table or on files.
		/// </summary>
		public static bool HasKey(string key) {
			return tableDataGame.ContainsKey(key);
		}
		
		public static void DeleteKey(string key) {
			tableDataGame.Remove(key);
		}
		
		public static void DeleteAll() {
			tableDataGame.Clear();
		}
	}
	#endregion
}
	
#region EMPTY_HELP_CLASS

public class FileSaveData
{

}
#endregion
