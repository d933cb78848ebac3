using UnityEngine;

public class TileEffectSpikes : TileEffect
{
    /// <summary>
    /// State flips before damage in Execute, so a trap starting down strikes on the first turn.
    /// </summary>
    private bool SpikesUp = false;
    private float t;

    public TileEffectSpikes(GridTile _tile, bool _startUp = false)
    {
        ParentTile = _tile;                                             // Cache the tile we're on
        SpikesUp = _startUp;                                            // Check if we start with the spikes up (extended)
    }

    public override void Init()                                         // Called when activating from another tile and when re-loading a save (Not called when we try to move a piece into this tile)
    {
        ParentTile.SetOverlaySprite(GameAssets.Ini.EffectSpikesDown);   // Set sprite based on initial state
        // A warning is shown only while the spikes are down, warning that they rise next turn.
        if (!SpikesUp) { EventManager.AddTileWarning(ParentTile); }     // Reveal the tile if we're not up
    }

    // Update to do something after turns
    public override void Execute()
    {
        SpikesUp = !SpikesUp;                                           // Flip states

        // TakeDamage appears to report a lethal hit; the raised sprite and its timer start only
        // then.
        if (SpikesUp && ParentTile.ChildObj && ParentTile.ChildObj.TakeDamage(3))   // Try to deal damage (only particle effects on lethal)
        {
            EventManager.OnGameUpdate += this.GameUpdate;               // Subscribe to scene automation

            ParentTile.SetOverlaySprite(GameAssets.Ini.EffectSpikesUp); // Set sprite based on state
            EventManager.DestroyPiece(ParentTile.ChildObj);             // Destroy pieceS
            EventManager.PlaySFX(GameAssets.Ini.TakePieceSFX);          // SFX
        }
        if (!SpikesUp) { EventManager.AddTileWarning(ParentTile); }     // Reveal the tile if we're not up
    }

    // Called when deactivated
    public override void Cleanup()
    {
    }

    // Animation loop
    private void GameUpdate()
    {
        // Just wait a few seconds and then leave, sitting in the staab tile otherwise
        while (t < 1f) { t += Time.deltaTime; return; }
        // Once about 1 s has passed the timer resets and the sprite drops back down.
        t = 0f;
        ParentTile.SetOverlaySprite(GameAssets.Ini.EffectSpikesDown);
        EventManager.OnGameUpdate -= this.GameUpdate;               // Unsubscribe to scene automation
    }
}
