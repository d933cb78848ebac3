using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Style select screen: steps through the piece sets and tile colour sets, passing over the ones
/// that cost more stars than the player has earned.
/// </summary>
public class StyleSelectController : MonoBehaviour
{
    public Text SpriteSetText;
    public Text TileSetText;
    public Text StarsText;

    private void OnEnable()
    {
        UpdateText();
    }

    public void BtnNextSprites()
    {
        SetSprites(1);
    }

    public void BtnPrevSprites()
    {
        SetSprites(-1);
    }

    public void BtnNextTiles()
    {
        SetTiles(1);
    }

    public void BtnPrevTiles()
    {
        SetTiles(-1);
    }

    public void BtnReturn()
    {
        GameManager.PlayerData.SaveGameData();
        EventManager.PlaySFX(GameAssets.Ini.ButtonSFX);
        GameStateManager.Enqueue(GameStateManager.GameStates.LevelSelect);
        GameStateManager.Dequeue();
    }

    void SetSprites(int _step)
    {
        int _index = GameAssets.Ini.GetSpriteIndex(GameAssets.ActiveSprites);
        GameAssets.Ini.SetSprite(NextAffordable(_index, _step, GameAssets.Ini.SpriteList.Length, i => GameAssets.Ini.SpriteList[i].SetCost));
        UpdateText();
    }

    void SetTiles(int _step)
    {
        int _index = GameAssets.Ini.GetTileIndex(GameAssets.ActiveTileColors);
        GameAssets.Ini.SetTileColors(NextAffordable(_index, _step, GameAssets.Ini.TileColorsList.Length, i => GameAssets.Ini.TileColorsList[i].SetCost));
        UpdateText();
    }

    /// <summary>
    /// The next set round the list in the step's direction whose cost the player's stars cover.
    /// </summary>
    int NextAffordable(int _index, int _step, int _count, System.Func<int, int> _cost)
    {
        int _stars = GameManager.PlayerData.Data.ReturnTotalStars();
        for (int i = 1; i < _count; i++)
        {
            int _next = (((_index + _step * i) % _count) + _count) % _count;
            if (_cost(_next) <= _stars)
            {
                return _next;
            }
        }
        return _index;
    }

    void UpdateText()
    {
        SpriteSetText.text = "Pieces: " + GameAssets.ActiveSprites.SetName;
        TileSetText.text = "Tiles: " + GameAssets.ActiveTileColors.SetName;
        StarsText.text = "Stars: " + GameManager.PlayerData.Data.ReturnTotalStars();
    }
}
