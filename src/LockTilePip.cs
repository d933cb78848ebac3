/*
 * A single lock pip that shows one of four sprites, chosen by colour and locked state. SetSprite
 * needs the SpriteRenderer that Awake caches.
 */
using UnityEngine;

public class LockTilePip : MonoBehaviour
{
    public Sprite WhitePipUnlock;
    public Sprite WhitePipLock;
    public Sprite BlackPipUnlock;
    public Sprite BlackPipLock;

    SpriteRenderer PipSprite;

    private void Awake()
    {
        PipSprite = GetComponent<SpriteRenderer>();
    }

    public void SetSprite(bool _isBlack, bool _isLocked)
    {
        if (_isBlack == true)
        {
            if (_isLocked == true)
            {
                PipSprite.sprite = BlackPipLock;
            }
            else
            {
                PipSprite.sprite = BlackPipUnlock;
            }
        }
        else
        {
            if (_isLocked == true)
            {
                PipSprite.sprite = WhitePipLock;
            }
            else
            {
                PipSprite.sprite = WhitePipUnlock;
            }
        }
    }
}
