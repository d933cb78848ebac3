using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DynamicAbstractBackground : MonoBehaviour
{
    public AbstractBackgroundController Background;

    private float TimeScale;
    private float WobbleFrequency;

    private void Awake()
    {
        EventManager.OnPromotePiece += ChangeTexture;
        EventManager.OnDestroyPiece += DestroyPiece;
    }

    private void FixedUpdate()
    {
        // Bursts decay toward floors of 1.5 and 1.25; values start at 0 and remain there until a
        // piece is destroyed.
        if (TimeScale > 1.5f)                   // Slowly scale time back down
        {
            TimeScale -= 0.1f;
            Background.SetTimeScale(TimeScale);
        }

        if (WobbleFrequency > 1.25f)            // Slowly bring back the wobble frequency
        {
            WobbleFrequency -= 0.02f;
            Background.SetWobbleFrequency(WobbleFrequency);
        }
    }

    private void OnDestroy()
    {
        EventManager.OnPromotePiece -= ChangeTexture;
        EventManager.OnDestroyPiece -= DestroyPiece;
    }

    // Set the background to the base pawn sprite
    public void SetPawnTexture() { Background.SetTexture(GameAssets.ActiveSprites.ReturnTexture(GridObject.PieceType.Pawn)); }

    // Swap the main background texture based on piece promotions
    private void ChangeTexture(GridTile _tile, GridObject.PieceType _piece) { Background.SetTexture(GameAssets.ActiveSprites.ReturnTexture(_piece)); }

    // Wobble differently to show destruction
    private void DestroyPiece(GridObject _object) { StartCoroutine(RampUpWobble()); }

    // Make wobble wilder, comes in waves as multiple tile deaths come in
    private IEnumerator RampUpWobble()
    {
        // Ten fixed steps add 2 to wobble and 10 to time scale; overlapping deaths stack.
        for (int i = 0; i < 10; i++)
        {
            WobbleFrequency += 0.2f;
            TimeScale++;
            yield return new WaitForFixedUpdate();
        }
    }
}
