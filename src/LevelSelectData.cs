/*
 * Asset holding a level's display name and its level code string.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Level Data", menuName = "Scriptable Objects/Level Data")]
public class LevelSelectData : ScriptableObject
{
    public string LevelName;
    public string LevelData;
}
