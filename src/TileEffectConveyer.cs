using UnityEngine;

public class TileEffectConveyer : TileEffect
{
    private GridTile DestinationTile;
    private int TileFrameNum;
    private float t;

    public TileEffectConveyer(GridTile _tile, string _dir)
    {
        // On a bad direction ParentTile stays null, so a later Init or Execute on this effect
        // would throw.
        if (_dir != "N" && _dir != "E" && _dir != "S" && _dir != "W") { Debug.LogWarning("Tried to create a conveyer tile without a proper cardinal direction."); return; }
        ParentTile = _tile;                             // Cache the tile we're using

        switch(_dir)
        {
            case "E":
            {
                // Neighbor may be null at the board edge; Execute then does nothing.
                DestinationTile = ParentTile.Neighbors.E;
                // Overlay angle 0 points east and increases counterclockwise, 90 degrees per
                // cardinal step.
                ParentTile.SetOverlayRotation(0);
                break;
            }
            case "N":
            {
                DestinationTile = ParentTile.Neighbors.N;
                ParentTile.SetOverlayRotation(90);
                break;
            }
            case "W":
            {
                DestinationTile = ParentTile.Neighbors.W;
                ParentTile.SetOverlayRotation(180);
                break;
            }
            case "S":
            {
                DestinationTile = ParentTile.Neighbors.S;
                ParentTile.SetOverlayRotation(270);
                break;
            }
        }
    }

    public override void Init()                         // Called when activating from another tile and when re-loading a save (Not called when we try to move a piece into this tile)
    {
        // Init must be paired with Cleanup, or the static event keeps this effect alive and
        // animating.
        EventManager.OnGameUpdate += this.GameUpdate;   // Subscribe to scene automation
        ParentTile.SetOverlaySprite(GameAssets.Ini.EffectConveyer1);
    }

    // Update to do something after turns
    public override void Execute()
    {
        // HasMovedConveyer keeps a piece from riding more than one conveyor in a turn; it is never
        // reset here.
        if (ParentTile.ChildObj && !ParentTile.ChildObj.HasMovedConveyer && DestinationTile != null)
        {
            ParentTile.ChildObj.HasMovedConveyer = true;
            // Queued at the front so the move resolves before commands already waiting.
            CommandManager.AddActionFront(new CmdMovePiece(ParentTile.ChildObj, DestinationTile));       // Move piece
        }
    }

    // Called when deactivated
    public override void Cleanup()
    {
        // Resets the shared overlay rotation so a later effect on this tile starts unrotated.
        ParentTile.SetOverlayRotation(0);
        EventManager.OnGameUpdate -= this.GameUpdate;   // Unsubscribe to scene automation
    }

    // Animation loop
    private void GameUpdate()
    {
        t += Time.deltaTime;                            // Count up every second
        // Timer counts up in seconds; frames advance about every 0.5 s, cycling 1, 2, 3.
        if (t > 0.5f)                                   // Update to the next frame every half second
        {
            TileFrameNum = (TileFrameNum + 1) % 3;      // Loop between animation frames
            switch (TileFrameNum)
            {
                case 0: ParentTile.SetOverlaySprite(GameAssets.Ini.EffectConveyer1); break;
                case 1: ParentTile.SetOverlaySprite(GameAssets.Ini.EffectConveyer2); break;
                case 2: ParentTile.SetOverlaySprite(GameAssets.Ini.EffectConveyer3); break;
            }
            t = 0f;
        }
    }
}
