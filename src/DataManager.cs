using System.IO;
using System.Text;
using UnityEngine;

public class DataManager
{
   private readonly string FilePath;

   public DataManager(string fileName)
   {
      // The file sits under Unity's persistentDataPath with a ".dat" suffix, so a fileName of
      // "save" becomes ".../save.dat".
      FilePath = Application.persistentDataPath + "/" + fileName + ".dat";
   }

   //Save the game data
   public void Save<T>(T data)
   {
      //Convert the data to JSON text
      string json = JsonUtility.ToJson(data);
      //Create a file at the filepath, replacing any previous content
      FileStream fileStream = File.Open(FilePath, FileMode.Create);
      //Put the data in the file
      byte[] bytes = Encoding.UTF8.GetBytes(json);
      fileStream.Write(bytes, 0, bytes.Length);
      //When done, close the file
      fileStream.Close();
   }

   //Load the game data
   public T Load<T>()
   {
      try
      {
         //Open the file at the file path
         using (FileStream fileStream = File.Open(FilePath, FileMode.Open))
         using (StreamReader reader = new StreamReader(fileStream, Encoding.UTF8))
         {
            //Read in the data from the file
            T data = JsonUtility.FromJson<T>(reader.ReadToEnd());
            //Return the data
            return data;
         }
      }
      catch
      {
         // A missing, unreadable or malformed file returns default(T), which is null for a class,
         // so callers must treat null as "no save".
         return default(T);
      }
   }
}
