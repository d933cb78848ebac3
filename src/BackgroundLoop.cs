/*
 * While the menu is active, scrolls a UI element 0.1 units each frame and snaps it back to its
 * start height once it has drifted more than 256 units.
 */
using UnityEngine;

public class BackgroundLoop : MonoBehaviour
{
    public bool MoveUp;

    private RectTransform Rect;
    private float StartPos;

    // Cache the rect and its starting height
    void Awake()
    {
        Rect = GetComponent<RectTransform>();
        StartPos = Rect.anchoredPosition.y;
    }

    // Update is called once per frame
    void Update()
    {
        if (MenuController.MenuActive)
        {
            if (Mathf.Abs(Rect.anchoredPosition.y - StartPos) > 256f)
                Rect.anchoredPosition = new Vector3(Rect.anchoredPosition.x, StartPos, 0f);
            else
                Rect.anchoredPosition = new Vector3(Rect.anchoredPosition.x, Rect.anchoredPosition.y + (0.1f * (MoveUp ? -1 : 1)), 0f);
        }
    }
}
