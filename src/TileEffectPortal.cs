using UnityEngine;

/// <summary>
/// Pairs two tiles and swaps whatever occupies them every turn.
/// </summary>
public class TileEffectPortal : TileEffect
{
    protected GridTile TileEnter;
    protected GridTile TileExit;

    private int TileFrameNum;                                       // Frame counter for animating the portal
    private float t;                                                // Timer for animating the portal

    public TileEffectPortal(GridTile _tileEnter, GridTile _tileExit)
    {
        TileEnter = _tileEnter;
        TileExit = _tileExit;
    }

    public override void Init()                                     // Called when activating from another tile and when re-loading a save (Not called when we try to move a piece into this tile)
    {
        EventManager.OnGameUpdate += this.GameUpdate;               // Subscribe to scene automation
        TileEnter.SetOverlaySprite(GameAssets.Ini.EffectPortalOrange1);
        // The exit starts one frame ahead of the entrance, keeping the two colours out of phase.
        TileExit.SetOverlaySprite(GameAssets.Ini.EffectPortalBlue2);
    }

    // Update to do something after turns
    public override void Execute()
    {
        // Swaps when either tile is occupied, so a single piece is moved to the empty side.
        if (TileEnter.ChildObj || TileExit.ChildObj) { EventManager.SwapPieces(TileEnter, TileExit); } // Only swap pieces when we have a one to swap
    }

    // Called when deactivated
    public override void Cleanup()
    {
        // Overlay sprites are left as they are; only the animation stops.
        EventManager.OnGameUpdate -= this.GameUpdate;               // Unsubscribe to scene automation
    }

    // Animation loop
    private void GameUpdate()
    {
        t += Time.deltaTime;                                            // Count up every second
        // Frame advances about every 0.5 s; the exit sprite is always one frame ahead.
        if (t > 0.5f)                                                   // Update to the next frame every half second
        {
            TileFrameNum = (TileFrameNum + 1) % 3;                      // Loop between animation frames
            switch (TileFrameNum)
            {
                case 0:
                    {
                        TileEnter.SetOverlaySprite(GameAssets.Ini.EffectPortalOrange1);
                        TileExit.SetOverlaySprite(GameAssets.Ini.EffectPortalBlue2);
                        break;
                    }
                case 1:
                    {
                        TileEnter.SetOverlaySprite(GameAssets.Ini.EffectPortalOrange2);
                        TileExit.SetOverlaySprite(GameAssets.Ini.EffectPortalBlue3);
                        break;
                    }
                case 2:
                    {
                        TileEnter.SetOverlaySprite(GameAssets.Ini.EffectPortalOrange3);
                        TileExit.SetOverlaySprite(GameAssets.Ini.EffectPortalBlue1);
                        break;
                    }
            }
            t = 0f;
        }
    }
}
