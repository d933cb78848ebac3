/*
 * Sets the tile's sprite to the black locked image when passed true, otherwise the white one.
 */
using UnityEngine;

public class LockedTileSprite : MonoBehaviour
{
    public Sprite LockedTileBlack;
    public Sprite LockedTileWhite;

    public void SetBlackSprite(bool _b)
    {
        GetComponent<SpriteRenderer>().sprite = _b ? LockedTileBlack : LockedTileWhite;
    }
}
