/*
 * Asset describing one named tile set: its cost, its light and dark tile sprites, and two rotation
 * flags.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Tile Colors", menuName = "Scriptable Objects/Tile Colors")]
public class TileColors : ScriptableObject
{
    public string SetName;
    public int SetCost;

    public bool ChanceRotate90;
    public bool ChanceRotate180;

    public Sprite LightTile;
    public Sprite DarkTile;
}
