using UnityEngine;

public class HazardOverlayController : MonoBehaviour
{
    public enum HazardPosition { top, bottom, both };
    private HazardPosition TilePosition;

    private void Awake()
    {
        EventManager.OnHazardReveal += HazardReveal;
        EventManager.OnHazardClear += HazardClear;
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        EventManager.OnHazardReveal -= HazardReveal;
        EventManager.OnHazardClear -= HazardClear;
    }

    public void SetPosition(HazardPosition _pos) { TilePosition = _pos; }  // Ask parent tiles to label where the overlay should show up

    // Fire whenever we need to make an overlay visible on a particular tile position
    private void HazardReveal(HazardPosition _pos)
    {
        // "both" affects every overlay whatever its own position.
        if (TilePosition == _pos || _pos == HazardPosition.both)
        {
            gameObject.SetActive(true);
        }
    }

    // Fire whenever we need to clear the overlay on a particular tile position
    private void HazardClear (HazardPosition _pos)
    {
        if (TilePosition == _pos || _pos == HazardPosition.both)
        {
            gameObject.SetActive(false);
        }
    }
}
