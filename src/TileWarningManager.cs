/*
 * Keeps at most one warning marker per grid tile, driven by three events. Add spawns a marker at
 * the tile and records it by tile, remove destroys one tile's marker, and clear destroys every
 * marker. The dictionary is the only record of live markers, so markers stay in step with it only
 * while they are made and destroyed through these handlers.
 */
using System.Collections.Generic;
using UnityEngine;

public class TileWarningManager : MonoBehaviour
{
    //PREFAB
    [SerializeField] public GameObject TileWarning;

    //POOLS
    private Transform WarningPool;
    /// <summary>
    /// Keyed by tile, so a repeated add for the same tile is ignored and each tile has at most one
    /// marker.
    /// </summary>
    private Dictionary<GridTile, GameObject> ActiveWarnings = new Dictionary<GridTile, GameObject>();

    //SETUP
    private void Awake()
    {
        //Set Events
        EventManager.OnAddTileWarning += AddWarning;
        EventManager.OnRemoveTileWarning += RemoveWarning;
        EventManager.OnClearAllTileWarning += ClearWarning;

        //Create Object Pools
        WarningPool = new GameObject("WarningPool").transform;
        // Every spawned marker is parented under this object, grouping them beneath the manager.
        WarningPool.parent = transform;
    }

    //EVENTS
    private void OnDestroy()
    {
        //Remove Events
        EventManager.OnAddTileWarning -= AddWarning;
        EventManager.OnRemoveTileWarning -= RemoveWarning;
        EventManager.OnClearAllTileWarning -= ClearWarning;
    }

    //POOLS
    private void AddWarning(GridTile _tile)
    {
        //If Exists
        if (ActiveWarnings.ContainsKey(_tile)) { return; }

        //Spawn Warning
        GameObject Warning = Instantiate(TileWarning);
        // The marker sits four units along negative z from the tile.
        Warning.transform.position = _tile.transform.position + Vector3.back * 4f;
        Warning.transform.parent = WarningPool;
        ActiveWarnings.Add(_tile, Warning);
    }

    /// <summary>
    /// A null tile is skipped before the lookup, since a dictionary throws on a null key.
    /// </summary>
    private void RemoveWarning(GridTile _tile)
    {
        //If Exists
        if ((_tile != null) && ActiveWarnings.ContainsKey(_tile))
        {
            //Destroy Warning
            Destroy(ActiveWarnings[_tile]);
            // Dropping the entry lets a later add for this tile spawn a fresh marker.
            ActiveWarnings.Remove(_tile);
        }
    }

    /// <summary>
    /// Markers are destroyed inside the loop and the dictionary is cleared only afterwards, because
    /// removing entries during a foreach would throw.
    /// </summary>
    private void ClearWarning()
    {
        //For each Warning
        foreach (KeyValuePair<GridTile, GameObject> _warning in ActiveWarnings)
        {
            //Destroy
            Destroy(_warning.Value);
        }

        //Clear Warnings
        ActiveWarnings.Clear();
    }
}
