using UnityEngine;

public class CmdMovePiece : Command
{
    GridObject Object;

    //Used for animation purposes
    Vector3 StartPos;
    Vector3 EndPos;

    //Tile the piece moves to
    GridTile TargetTile;

    bool AttackOnly;
    bool BouncePiece;

    float t;
    float MoveSpeed;

    //Constructor that picks the best move
    public CmdMovePiece(GridObject _obj, bool _attackOnly)
    {
        Object = _obj;
        AttackOnly = _attackOnly;
    }

    //Constructor that targets a specific tile
    public CmdMovePiece(GridObject _obj, GridTile _tile)
    {
        Object = _obj;
        // A null tile leaves TargetTile empty, which falls back to BestMove in Execute.
        if(_tile) TargetTile = _tile;
    }

    public override void Execute()
    {
        // The piece may have been destroyed by an earlier command in this turn.
        if(Object == null)
        {
            Complete();
            return;
        }

        StartPos = Object.transform.position;

        if(!TargetTile)
            TargetTile = Object.BestMove(AttackOnly);

        if(TargetTile != null)
        {
            // Vector3.back raises the piece in front of the tile so it draws on top.
            EndPos = TargetTile.transform.position + Vector3.back;

            //Check if they are the same colour, True = Bounce
            if(TargetTile.ChildObj && Object.IsBlack == TargetTile.ChildObj.IsBlack)
                BouncePiece = true; //Bounce Pieces
        }
        
        //null means there are no valid moves, so end the process for this object
        if(TargetTile == null)
        {
            Complete();
            return;
        }

        //Actually move this piece; a piece of the same colour is bounced off, not fought
        if(TargetTile.ChildObj && !BouncePiece)
        {
            // Static, so the fight knows which piece should take the tile if it wins.
            CmdPieceFight.Instigator = Object; //this piece initially attacked
            CommandManager.AddActionFront(new CmdPieceFight(Object, TargetTile.ChildObj));
            Complete();
        }
        else
        {
            // Higher game speeds give longer moves here; at speed 0 the animation is skipped and
            // the move applies on the next update.
            switch(GameManager.GameSpeed)
            {
                case 0: MoveSpeed = 0f;    break;
                case 1: MoveSpeed = 0.05f; break;
                case 2: MoveSpeed = 0.1f;  break;
                case 3: MoveSpeed = 0.2f;  break;
            }

            // Flag set before the animation so the piece is counted as moved right away.
            Object.SetHasMoved(true);
            EventManager.OnGameUpdate += GameUpdate;
        }
    }

    private void GameUpdate()
    {
        if(GameManager.GameSpeed != 0 && t < MoveSpeed)
        {
            // Past the halfway point, a bounce lerps from the end back toward the start.
            if(BouncePiece && (t/MoveSpeed) > 0.5f)
                Object.transform.position = Vector3.Lerp(EndPos, StartPos, t/MoveSpeed);
            else Object.transform.position = Vector3.Lerp(StartPos, EndPos, t/MoveSpeed);

            t += Time.deltaTime;
        }
        else
        {
            if(BouncePiece)
            {
                Object.transform.position = StartPos;
                Complete();
            }
            else
            {
                // The board position changes only once the animation has finished.
                EventManager.MovePiece(Object, TargetTile.GridPos);
                
                // Only white moves change laser lines here.
                if(!Object.IsBlack)
                    EventManager.RecalculateLasers();
                Complete();
            }
        }
    }

    public override void Complete()
    {
        // Unsubscribes every time so a finished move stops getting updates.
        EventManager.OnGameUpdate -= GameUpdate;
        ActionComplete = true;
    }

    public override bool IsFinished
    {
        get {return ActionComplete;}
    }
}
