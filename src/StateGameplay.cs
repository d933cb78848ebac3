using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Polls the state queue. On entering Gameplay it shows the board, builds the grid from LevelData,
/// resets waves and stats, and sets Material to 1. It then waits while the state holds and tears
/// everything down when the state changes.
/// </summary>
public class StateGameplay : MonoBehaviour
{
    public GameObject Gameplay;
    public PieceSprites PieceSprites;
    /// <summary>
    /// The grid is built from whatever this static string holds when the Gameplay state is first
    /// seen.
    /// </summary>
    public static string LevelData;

    public GameObject LoadError;
    public Text LoadErrorText;

    private void Awake()
    {
        // The handler is attached in Awake so errors raised while the grid is generated reach the
        // error panel.
        EventManager.OnLoadMapError += LoadMapError;
    }

    private void OnDestroy()
    {
        EventManager.OnLoadMapError -= LoadMapError;
    }

    private void Start()
    {
        StartCoroutine(StateCheck());
    }

    private IEnumerator StateCheck()
    {
        Gameplay.SetActive(false);
        LoadError.SetActive(false);

        while (true)
        {
            if (GameStateManager.StateQueue.Peek() == GameStateManager.GameStates.Gameplay)
            {
                EventManager.UpdatePieceSprites();
                Gameplay.SetActive(true);

                EventManager.GenerateGrid(LevelData);
                EventManager.ResetWaves();
                EventManager.ResetStats(); // reset game stats
                // Every level starts with exactly 1 material, set after the stats reset.
                GameManager.SetMaterial(1);

                while (GameStateManager.StateQueue.Peek() == GameStateManager.GameStates.Gameplay)
                {
                    yield return new WaitForFixedUpdate();
                }

                // Grid, warnings and effects are cleared before the panel hides. The error panel
                // is hidden too, so it does not carry over to the next level.
                EventManager.ClearGrid();
                EventManager.ClearAllTileWarning();
                TileEffectManager.ClearEffects();
                Gameplay.SetActive(false);
                LoadError.SetActive(false);
            }

            yield return new WaitForSeconds(.2f);
        }
    }

    private void LoadMapError(string _data)
    {
        LoadError.SetActive(true);
        LoadErrorText.text = _data;
    }
}
