using UnityEngine;

[System.Serializable]
public class SaveFile //inlucude all data to be saved
{
   public int CurrentLevel = 0;
   /// <summary>
   /// Holds one digit per level with that level's star count, so each level stores 0 to 9 and the
   /// string length sets the level count.
   /// </summary>
   public string LevelProgress = "0000000000000000000000000"; // 5 x 5 = 25 levels
   public int MusicVol = 2;
   public int SFXVol = 3;
   public string VersionNumber = "";
   public int FullScreenSelection = 2;
   public int SelectedSpriteList = 0;
   public int SelectedColorTiles = 0;
   public int GameSpeed = 1;
   public bool AnimateBackground = true;
   public int DifficultySelection = 1;

   public bool AutoAdvance = false;

   public int GetLevelProgress(int _index) //Get star count from level progress
   {
      // Reads one character as a digit. The index must be inside the string and the character must
      // be a digit, or this throws.
      return int.Parse(LevelProgress[_index].ToString());
   }

   public void SetLevelProgress(int _index, int _value) //Update progress to new value
   {
      // Rebuilds the string around one index. A value above 9 adds characters and shifts every
      // later level, so keep values to one digit.
      string firstPart = LevelProgress.Substring(0, _index);
      firstPart = firstPart + _value;
      string lastPart = LevelProgress.Substring(_index + 1);
      LevelProgress = firstPart + lastPart;
   }

   public int ReturnTotalStars()
   {
      int _stars = 0;

      for (int i = 0; i < LevelProgress.Length; i++)
      {
         // Sums every digit, so "21300" followed by zeros gives 6.
         _stars += int.Parse(LevelProgress[i].ToString());
      }

      return _stars;
   }
}

public class GameData
{
   /// <summary>
   /// Static and shared by every instance, so constructing another GameData sends all Save and Load
   /// calls to the newest file.
   /// </summary>
   private static DataManager DataManager;

   public SaveFile Data;

   private string FileName = "";

   public bool IsLoaded = false;

   public GameData(string _fileName)
   {
      FileName = _fileName;
      DataManager = new DataManager(FileName);
      Data = new SaveFile();

      // Replaces the blank SaveFile above. A missing or unreadable file leaves Data null, which
      // the check below handles.
      Data = LoadGameStats(); //load in data from save file

      //If no data initiailized (corruped or new save)
      if (Data == null)
      {
         Debug.LogWarning("An error occured when loading save data. Either the data was corrupted, removed, or tampered with. Removing all data and starting over.");
         GameManager.Ini.LogText("Save data empty, starting new file.");
         ResetGameStats();
      }

      IsLoaded = true;
   }

   public void SaveGameData() //Save game function - call anywhere
   {
      Debug.Log("Saving player stats");
      DataManager.Save(Data);
   }

   public SaveFile LoadGameStats() //Load game function - call anywhere
   {
      return DataManager.Load<SaveFile>();
   }

   public void ResetGameStats()
   {
      Data = new SaveFile();
      SaveGameData();
   }
}
