/*
 * A background piece icon that drifts sideways 0.25 units per frame and fades in and out on a sine
 * wave. Each piece has its own random phase and speed. Once past x ±1010 it jumps 2000 units to
 * the other side and takes a new random piece type and colour. It also redraws on
 * OnUpdatePieceSprites so it follows the active sprite set.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectPieces : MonoBehaviour
{
    RectTransform Rect;
    Image PieceImage;
    Color FullColor = new Color(1, 1, 1, 0.6f);
    Color ClearColor = new Color(1, 1, 1, 0);
    float t;
    float tDialation;
    public bool MoveRight;

    GridObject.PieceType Piece;
    bool PieceIsBlack;

    void Awake()
    {
        EventManager.OnUpdatePieceSprites += UpdateSprite;

        PieceImage = GetComponent<Image>();
        Rect = GetComponent<RectTransform>();

        // The random phase (0 to 50) and speed (0.5 to 1.5) keep the pieces from pulsing together.
        t = Random.value * 50;
        tDialation = 0.5f + Random.value;
    }

    private void Start()
    {
        GetNewType();
        UpdateSprite();
        SetAlpha();
    }

    private void OnDestroy()
    {
        EventManager.OnUpdatePieceSprites -= UpdateSprite;
    }

    void Update()
    {
        if (MoveRight)
        {
            Rect.anchoredPosition += Vector2.right * 0.25f;
            if (Rect.anchoredPosition.x > 1010)
            {
                GetNewType();
                UpdateSprite();
                // For example, x 1010.25 becomes -989.75. The 2000-unit jump matches the span of a
                // 20-piece row spaced 100 apart, so spacing is kept.
                Rect.anchoredPosition -= new Vector2(2000, 0);
            }
        }
        else
        {
            Rect.anchoredPosition += Vector2.left * 0.25f;
            if (Rect.anchoredPosition.x < -1010)
            {
                GetNewType();
                UpdateSprite();
                Rect.anchoredPosition += new Vector2(2000, 0);
            }
        }
        t += Time.deltaTime * tDialation;
        SetAlpha();
    }

    public void SetPosition(Vector2 _pos)
    {
        Rect.anchoredPosition = _pos;
    }

    void GetNewType()
    {
        // The int Random.Range excludes its upper bound, so this picks types 0 to 5.
        Piece = (GridObject.PieceType)Random.Range(0, 6);
        PieceIsBlack = Random.value > 0.5f;
    }

    void UpdateSprite()
    {
        PieceImage.sprite = GameAssets.ActiveSprites.ReturnSprite(Piece, PieceIsBlack);
    }

    void SetAlpha()
    {
        // sin·0.75+0.5 spans -0.25 to 1.25 before clamping. Sin of 1 gives a fully clear piece,
        // and any sin at or below -2/3 gives the full 0.6 alpha.
        PieceImage.color = Color.Lerp(FullColor, ClearColor, Mathf.Clamp(Mathf.Sin(t) * 0.75f + 0.5f, 0, 1));
    }
}
