/*
 * Animates one piece striking another and resolves the hit halfway through. The attacker lunges
 * toward the defender's tile and, past the midpoint, deals its Attack once. A surviving defender
 * makes the attacker bounce home and queues a swapped fight, so the defender strikes back; this
 * repeats until one piece dies. The static Instigator marks the piece that began the exchange.
 * Only it moves into a beaten defender's tile, and it is cleared when a piece dies.
 */
using UnityEngine;

public class CmdPieceFight : Command
{
    public static GridObject Instigator;
    GridObject Attacker;
    GridObject Defender;

    Vector3 StartPos;
    Vector3 StartTile;
    Vector3 EndPos;

    float MoveSpeed;
    float t;

    bool DamageCalc;
    bool BounceBack;

    public CmdPieceFight(GridObject _attacker, GridObject _defender)
    {
        Attacker = _attacker;
        Defender = _defender;
    }

    public override void Execute()
    {
         // MoveSpeed is the animation length in seconds, longer at higher GameSpeed. At GameSpeed
         // 0, the hit and the final snap both happen on the first update.
         switch(GameManager.GameSpeed)
            {
                case 0: MoveSpeed = 0.1f;  break;
                case 1: MoveSpeed = 0.2f;  break;
                case 2: MoveSpeed = 0.25f; break;
                case 3: MoveSpeed = 0.35f; break;
            }

        StartPos = Attacker.transform.position;

        // Both targets are offset along Vector3.back by the attacker's colour: 1 for black, 2 for
        // white.
        StartTile = Attacker.ParentTile.transform.position + (Vector3.back * (Attacker.IsBlack ? 1 : 2));
        EndPos = Defender.ParentTile.transform.position + (Vector3.back * (Attacker.IsBlack ? 1 : 2));

        EventManager.OnGameUpdate += GameUpdate;
    }

    private void GameUpdate()
    {
        float t_percent = t/MoveSpeed;

        // E.g. at GameSpeed 1 (0.2 s), damage lands on the first update with t above 0.1, and
        // DamageCalc keeps it to one hit. Example chain: A instigates against D, and D survives,
        // so fight(D, A) is queued. If D then kills A, D is not the Instigator, so D bounces home.
        if(!DamageCalc && (t_percent > 0.5f || GameManager.GameSpeed == 0))
        {
            //Calculate damage, and bounce one piece back if not killed on rebound
            if(!Defender.TakeDamage(Attacker.Attack))
            {
                BounceBack = true;
                CommandManager.AddActionFront(new CmdPieceFight(Defender, Attacker));
            }
            else
            {
                if(Attacker == Instigator) //init attacker should move into tile
                {
                    BounceBack = false;
                    // Built before DestroyPiece, while Defender.ParentTile still names the
                    // captured tile.
                    CommandManager.AddActionFront(new CmdMovePiece(Attacker, Defender.ParentTile));
                }
                else BounceBack = true;

                EventManager.DestroyPiece(Defender);
                Instigator = null;
            }

            DamageCalc = true;
        }

        if(GameManager.GameSpeed != 0 && t < MoveSpeed)
        {
            if(BounceBack && (t/MoveSpeed) > 0.5f)
                Attacker.transform.position = Vector3.Lerp(EndPos, StartTile, t_percent);
            else Attacker.transform.position = Vector3.Lerp(StartPos, EndPos, t_percent);

            t += Time.deltaTime;
        }
        else
        {
            if(BounceBack)
                Attacker.transform.position = StartTile;
            else Attacker.transform.position = EndPos;

            Complete();
        }
        
    }

    public override void Complete()
    {
        EventManager.OnGameUpdate -= GameUpdate;
        ActionComplete = true;
    }

    public override bool IsFinished
    {
        get {return ActionComplete;}
    }
}
