using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static registry of active effects; the list has no duplicates and owns each effect's Init and
/// Cleanup.
/// </summary>
public class TileEffectManager : MonoBehaviour
{
    private static List<TileEffect> ActiveEffects = new List<TileEffect>();

    // Add an effect to a tile
    public static void AddEffect(TileEffect _effect)
    {
        // Prevents a second Init, which would double event subscriptions.
        if (ActiveEffects.Contains(_effect)) { return; }
        ActiveEffects.Add(_effect);
        _effect.Init();
    }

    // Remove a tile effect
    public static void RemoveEffect(TileEffect _effect)
    {
        if (!ActiveEffects.Contains(_effect)) { return; }
        _effect.Cleanup();
        ActiveEffects.Remove(_effect);
    }

    // Remove all active tile effects
    public static void ClearEffects()
    {
        // Every effect gets Cleanup before the list is cleared so no event handlers are left
        // behind.
        foreach(TileEffect effect in ActiveEffects) { effect.Cleanup(); }
        ActiveEffects.Clear();
    }

    // Evaluate all tile effects
    public static void ProcessEffects()
    {
        // Effects run by type in this order, lasers first and portals last; types not in the list
        // never run.
        List<System.Type> evalOrder = new List<System.Type>();              // Sort effects in order of ownership
        evalOrder.Add(typeof(TileEffectLaser));
        evalOrder.Add(typeof(TileEffectConveyer));
        evalOrder.Add(typeof(TileEffectSpikes));
        evalOrder.Add(typeof(TileEffectPortal));

        List<Command> cmds = new List<Command>();

        foreach (System.Type type in evalOrder)
        {
            foreach (TileEffect effect in ActiveEffects)
            {
                if (effect.GetType() == type) { cmds.Add(new CmdTileEffect(effect)); }  // Evaluate of types equal
            }
        }

        // The whole batch is queued in one call so the relative order above holds in the queue.
        CommandManager.AddActionFront(cmds);                                // Add all effects before move commands
    }

    // Return a new instance of the laser controller object
    public static LaserController InstantiateLaser() { return Instantiate(GameAssets.Ini.LaserTile); }

    // Destroy an instance of the laser controller object
    public static void DestroyLaser(LaserController _laser) { Destroy(_laser.gameObject); }
}
