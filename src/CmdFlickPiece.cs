/*
 * Detaches a piece from its tile and animates it on each game update with a random launch, a fixed
 * spin step and gravity. Once the piece falls below world y -10, it is destroyed and the handler
 * unsubscribes.
 */
using UnityEngine;

/// <summary> 
/// Flicks a piece off the board with a spinning fall, then destroys it.   
/// </summary>
public class CmdFlickPiece : Command
{
    GridObject Object;
    Vector3 MoveAnim;
    float RotateAnim;
    float RotateValue;
    
    public CmdFlickPiece(GridObject _obj)
    {
        Object = _obj;
        // Launch velocity is sideways within ±0.4 and upward 0.7–1.5. E.g. y 1.0 rises 0.05 on the
        // first update and stops rising after 20 updates of 0.05 gravity.
        MoveAnim = new Vector3(Random.Range(-0.4f, 0.4f), Random.Range(0.7f, 1.5f), 0f);
        RotateAnim = Random.Range(-10f, 10f);
    }

    public override void Execute()
    {
        Object.RemoveInfoPlate();
        Object.SetParentTile(null);
        EventManager.OnGameUpdate += GameUpdate;
    }

    private void GameUpdate()
    {
        // IsFinished reports true from the first update on, while the fall keeps animating until
        // the piece is destroyed.
        ActionComplete = true;

        Object.transform.localPosition += MoveAnim * 0.05f;
        Object.transform.rotation = Quaternion.Euler(0f, 0f, RotateValue);

        RotateValue += RotateAnim;
        MoveAnim += Vector3.down * 0.05f;

        if(Object.transform.position.y < -10f)
        {
            UnityEngine.Object.Destroy(Object.gameObject);
            Complete();
        }
    }

    public override void Complete()
    {
        EventManager.OnGameUpdate -= GameUpdate;
    }

    public override bool IsFinished
    {
        get {return ActionComplete;}
    }
}
