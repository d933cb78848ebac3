using UnityEngine;

/// <summary>
/// Base for tile hazards: Init on activation, Execute once per processed turn, Cleanup on removal.
/// </summary>
public abstract class TileEffect
{
    protected GridTile ParentTile;

    public abstract void Execute();
    public abstract void Init();
    public abstract void Cleanup();
}

/// <summary>
/// Marks its tile as blocked; nothing here ever unblocks it, including Cleanup.
/// </summary>
public class TileEffectBlocked : TileEffect
{
    public TileEffectBlocked(GridTile _tile)
    {
        ParentTile = _tile;
    }

    public override void Init()                                 // Called when activating from another tile and when re-loading a save (Not called when we try to move a piece into this tile)
    {
        // The sprite is set here rather than in the constructor so a reloaded save redraws it.
        ParentTile.SetOverlaySprite(GameAssets.Ini.EffectBlocked);
        ParentTile.SetBlocked(true);                               // Set this tile to unmovable
    }

    // Update to do something after turns
    public override void Execute()
    {

    }

    // Called when deactivated
    public override void Cleanup()
    {

    }
}
