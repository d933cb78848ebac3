/*
 * Builds each enemy wave one step ahead. A reset sets difficulty-based counters and generates the
 * first wave; each spawn event sends the stored wave's pieces out as attackers and at once
 * generates the next wave for the preview. A boss counter counts down normal waves, and when it
 * reaches zero a stronger set chosen by threat level is added, followed by empty reprieve waves.
 * Pawns fill every non-reprieve wave, and threat loops back after the queen wave while pawn count
 * and intensity grow.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaveManager : MonoBehaviour
{
    //TIMING
    private int Intensity = 0, Reprive = 0;
    /// <summary>
    /// Pawns per wave, raised by one after each queen wave up to 5.
    /// </summary>
    private int SpawnPawns = 2;
    
    //SETUP
    private int ThreatLevel = 1;
    /// <summary>
    /// Decremented before the zero check, so a value of 7 gives six plain waves and the boss set on
    /// the seventh generated wave.
    /// </summary>
    private int BossCounter = 7;
    [SerializeField] public WavePreview PreviewUI;

    //PREVIEW - STORE
    private List<GridObject.PieceType> NextWave = new List<GridObject.PieceType>();

    //UNITY METHODS
    private void Awake()
    {
        //Set Events
        EventManager.OnSpawnNextWave += SpawnNextWave;
        EventManager.OnResetWaves += ResetWaves;
    }

    //EVENTS
    private void OnDestroy()
    {
        //Remove Events
        EventManager.OnSpawnNextWave -= SpawnNextWave;
        EventManager.OnResetWaves -= ResetWaves;
    }

    //METHODS
    private void ResetWaves()
    {
        //Difficulty Specific
        switch(GameManager.PlayerData.Data.DifficultySelection)
        {
            // Difficulty values outside 0 to 3 match no case and keep the counters already set.
            case 0://TRANQUIL
                SpawnPawns = 1;
                BossCounter = 8;
                Intensity = 0;
                break;

            case 1://STANDOFF
                SpawnPawns = 2;
                BossCounter = 7;
                Intensity = 0;
                break;

            case 2://ASSAULT
                SpawnPawns = 1;
                BossCounter = 7;
                Intensity = 1;
                break;

            case 3://HYPER
                SpawnPawns = 2;
                BossCounter = 7;
                Intensity = 1;
                break;
        }


        //Generate First Wave
        ThreatLevel = 1;
        // Threat restarts at 1 so the first boss wave of a run uses the weakest set.
        GenerateNextWave();
    }

    /// <summary>
    /// The previewed wave is sent and then replaced, so the preview shows what the next spawn event
    /// will send.
    /// </summary>
    private void SpawnNextWave()
    {
        //Spawn All Attackers
        foreach(GridObject.PieceType _attacker in NextWave){ EventManager.SpawnAttacker(_attacker); }

        //Generate Next Wave
        GenerateNextWave();
    }

    private void GenerateNextWave()
    {
        //Clear Wave
        NextWave.Clear();

        //2 wave reprieve
        if(Reprive > 0)
        {
            //Unless White Pieces
            if(GridManager.BlackPieces.Count == 0){ Reprive = 0; }

            //Spawn Reprive
            else
            {
                //Subtract
                Reprive--;

                //Clear UI
                PreviewUI.PopulateIcons(null);
                // A reprieve wave stays empty and does not decrement the boss counter. The
                // reprieve is dropped at once when GridManager.BlackPieces is empty, and that wave
                // is then built normally.
                return;
            }
        }

        //Minus Boss Counter
        BossCounter--;

        //Reset Threat Counter
        if(BossCounter == 0)
        {
            //Grant Reprive
            Reprive = 2;

            //Add Enemies
            if(GameManager.PlayerData.Data.DifficultySelection < 2)
            {
                // Difficulties 0 and 1 use a seven-step table ending with a lone queen; higher
                // difficulties use a six-step table that reaches rooks and the queen sooner.
                switch(ThreatLevel)
                {
                    case 1:
                        NextWave.Add(RandomKnightBishop());
                        break;

                    case 2:
                        NextWave.Add(RandomKnightBishop());
                        break;
                    
                    case 3:
                        NextWave.Add(RandomKnightBishop());
                        NextWave.Add(RandomKnightBishop());
                        break;

                    case 4:
                        NextWave.Add(RandomKnightBishop());
                        NextWave.Add(RandomKnightBishop());
                        break;

                    case 5:
                        NextWave.Add(RandomKnightBishop());
                        NextWave.Add(GridObject.PieceType.Rook);
                        break;

                    case 6:
                        NextWave.Add(GridObject.PieceType.Rook);
                        NextWave.Add(GridObject.PieceType.Rook);
                        break;

                    case 7:
                        NextWave.Add(GridObject.PieceType.Queen);
                        // After the queen, one more pawn joins each wave, the reprieve rises from
                        // 2 to 3, and threat is set to 0 so the increment below brings it back to
                        // 1.
                        if(SpawnPawns < 5){ SpawnPawns++; }
                        Reprive++;
                        ThreatLevel = 0;
                        break;   
                }
            }
            else
            {
                switch(ThreatLevel)
                {
                    case 1: //KNIGHT
                        NextWave.Add(RandomKnightBishop());
                        break;

                    case 2: //KNIGHT KNIGHT
                        NextWave.Add(RandomKnightBishop());
                        NextWave.Add(RandomKnightBishop());
                        break;
                    
                    case 3: //KNIGHT ROOK
                        NextWave.Add(RandomKnightBishop());
                        NextWave.Add(GridObject.PieceType.Rook);
                        break;

                    case 4: //KNIGHT ROOK
                        NextWave.Add(RandomKnightBishop());
                        NextWave.Add(GridObject.PieceType.Rook);
                        break;

                    case 5: //ROOK ROOK
                        NextWave.Add(GridObject.PieceType.Rook);
                        NextWave.Add(GridObject.PieceType.Rook);
                        break;

                    case 6: //KNIGHT QUEEN

                        //ADD KNIGHT
                        NextWave.Add(RandomKnightBishop());

                        //ADD QUEEN
                        NextWave.Add(GridObject.PieceType.Queen);

                        //ADD PAWN AND REPRIEVE
                        if(SpawnPawns < 5){ SpawnPawns++; }
                        // As in the other table, the reprieve becomes three and threat returns to
                        // 1 after the increment below.
                        Reprive++;
                        ThreatLevel = 0;
                        break;   
                }
            }

            //Boss Cap Modifier
            BossCounter = 8 - Intensity;
            // The gap uses Intensity from before this increase: starting at 0, successive gaps run
            // 8, 7, 6, 5, 4, then stay at 3 once Intensity reaches its cap of 5.
            Intensity = Mathf.Clamp(Intensity + 1, 0, 5); //MAX AT 5

            //Inc Threat Level
            ThreatLevel++;
        }

        //Spawn Pawns
        float SpawnAmount = SpawnPawns;

        //Modifier Pawn Reductor
        if((SpawnAmount > 1) && (GameManager.PlayerData.Data.DifficultySelection != 0) && (GameManager.PlayerData.Data.DifficultySelection != 4) && (BossCounter % 2 == 1)){ SpawnAmount--; }

        //Spawn Pawns
        for(int i = 0; i < SpawnAmount; i++)
        {
            // SpawnAmount is SpawnPawns, less one when more than one pawn is due, the difficulty
            // is neither 0 nor 4 and the boss counter is odd. For example, SpawnPawns 2 on
            // difficulty 1 gives 1 pawn at counter 5 and 2 pawns at counter 4.
            NextWave.Add(GridObject.PieceType.Pawn);
        }

        //Preview Wave
        PreviewUI.PopulateIcons(NextWave);
    }

    /// <summary>
    /// Knight and bishop are equally likely, since integer Random.Range excludes its upper bound.
    /// </summary>
    private GridObject.PieceType RandomKnightBishop(){ if(Random.Range(0, 2) == 0){ return GridObject.PieceType.Knight; } return GridObject.PieceType.Bishop; }
}
