/*
 * Applies a fixed damage amount to one piece in a single step. If TakeDamage returns true, the
 * piece's tile warning is cleared, the piece is destroyed and the capture sound plays; the command
 * completes either way.
 */
using UnityEngine;

/// <summary> 
/// Directly deals damage to a piece, not used in standard movement :(   
/// </summary>
public class CmdDamagePiece : Command
{
    GridObject Object;
    int Damage;
    
    public CmdDamagePiece(GridObject _obj, int _dmg)
    {
        Object = _obj;
        Damage = _dmg;
    }

    public override void Execute()
    {
        if(Object.TakeDamage(Damage))
        {
            // Runs before DestroyPiece, while Object.ParentTile is still read from the live piece.
            EventManager.RemoveTileWarning(Object.ParentTile);
            EventManager.DestroyPiece(Object);
            EventManager.PlaySFX(GameAssets.Ini.TakePieceSFX);
        }

        Complete();
    }

    public override void Complete()
    {
        ActionComplete = true;
    }

    public override bool IsFinished
    {
        get {return ActionComplete;}
    }
}
