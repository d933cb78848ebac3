using UnityEngine;

public class DamageManager : MonoBehaviour
{
    public DamageNumber DamageNumber;

    public void Awake()
    {
        EventManager.OnDamageNumber += CreateDamageNumber;                          // Subscribe to spawn numbers
    }

    public void OnDestroy()
    {
        EventManager.OnDamageNumber -= CreateDamageNumber;                          // Unsubscribe to spawn numbers
    }

    // Spawn new damage numbers on tiles
    private void CreateDamageNumber(GridTile _tile, int _damage)
    {
        DamageNumber dmgNum = Instantiate(DamageNumber);                            // Spawn object
        // Parenting keeps the number on the tile when the tile moves.
        dmgNum.transform.parent = _tile.transform;                                  // Reparent relative to tile so we can parallel motion with it
        dmgNum.transform.localPosition = new Vector3(0f, 0.5f, -4f);                // Slightly raise above piece
        // Negative values show as green heals, the rest as red damage.
        dmgNum.SetText(_damage);                                                    // Set text / color
    }
}
