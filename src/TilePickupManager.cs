using System.Collections.Generic;
using UnityEngine;

public class TilePickupManager : MonoBehaviour
{
    // Different pickup types that can be added to grid tiles
    public enum PickupType { Material1, Material3, PieceHeal, PieceShield };

    /// <summary>
    /// Keyed by tile, so each tile holds at most one pickup.
    /// </summary>
    private static Dictionary<GridTile, PickupType> PickupList = new Dictionary<GridTile, PickupType>();

    // Called on tile creation, saves gird coordinate and type for a tile pickup
    public static void AddPickup(GridTile _tile, PickupType _type)
    {
        if (PickupList.ContainsKey(_tile)) { return; }          // Cannot add a pickup where one already exists
        switch (_type)                                          // Set new pickup based on type
        {
            case PickupType.Material1:  { _tile.SetPickupSprite(GameAssets.Ini.PickupMaterial1); break; }
            case PickupType.Material3:  { _tile.SetPickupSprite(GameAssets.Ini.PickupMaterial3); break; }
            case PickupType.PieceHeal:  { _tile.SetPickupSprite(GameAssets.Ini.PickupPieceHeal); break; }
            case PickupType.PieceShield:{ _tile.SetPickupSprite(GameAssets.Ini.PickupPieceShield); break; }
        }
        PickupList.Add(_tile, _type);                           // Save the new pickup location
    }

    // Evaluates if we need to trigger any pickups over a lgiven turn and destroys remaining ones when not on a piece
    public static void TriggerPickups()
    {
        List<GridTile> removalTiles = new List<GridTile>();                  // Cache tiles where we should remove the pickup after
        foreach (KeyValuePair<GridTile, PickupType> pickup in PickupList) // Go through all valid pickups
        {
            // A pickup is used up by any piece standing on it, even when black pieces gain nothing
            // from it.
            if (pickup.Key.ChildObj)                                                // Check if we have a child piece on this pickup
            {
                switch (pickup.Value)
                {
                    case PickupType.Material1:                                     // Restore one material
                        {
                            if (!pickup.Key.ChildObj.IsBlack) { GameManager.ChangeMaterial(1); }    // Cannot gather material using black pieces
                            break;
                        }
                    case PickupType.Material3:                                      // Restore three materials
                        {
                            if (!pickup.Key.ChildObj.IsBlack) { GameManager.ChangeMaterial(3); }    // Cannot gather material using black pieces
                            break;
                        }
                    case PickupType.PieceHeal:                                      // Heal piece
                        {
                            pickup.Key.ChildObj.TakeDamage
                                (pickup.Key.ChildObj.Health - pickup.Key.ChildObj.MaxHealth); // Negative damage restores the piece back to its max health
                            break;
                        }
                    case PickupType.PieceShield:                                    // Shield piece
                        {
                            pickup.Key.ChildObj.SetDamageShield(true);              // Shield piece from single attack
                            break;
                        }
                }
                // Removal is deferred because removing keys while enumerating the dictionary
                // throws.
                removalTiles.Add(pickup.Key);                                       // Cache all consumed pickups
            }
        }
        foreach (GridTile tile in removalTiles) { RemovePickup(tile); }             // Remove all consumed pickups
    }

    // Called on tile destruction, and when consuming tile pickups with a grid object
    public static void RemovePickup(GridTile _tile)
    {
        if (!PickupList.ContainsKey(_tile)) { return; }                             // Cannot remove a pickup where none exist
        _tile.SetPickupSprite(null);                                                // Clear sprite
        PickupList.Remove(_tile);                                                   // Clear tile
    }

    // Reset tile pickup list
    public static void ClearPickups()
    {
        // Sprites are cleared before the dictionary so each tile's visual goes with its entry.
        foreach (KeyValuePair<GridTile, PickupType> pickup in PickupList) { pickup.Key.SetPickupSprite(null); } // Clear sprites
        PickupList.Clear();                                                         // Clear our list of tiles
    }
}
