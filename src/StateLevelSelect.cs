using System.Collections;
using UnityEngine;

/// <summary>
/// Polls the state queue every 0.2 seconds, shows the level select panel while LevelSelect is at
/// the front, and hides it once the state changes.
/// </summary>
public class StateLevelSelect : MonoBehaviour
{
    public GameObject LevelSelect;

    private void Start()
    {
        StartCoroutine(StateCheck());
    }

    private IEnumerator StateCheck()
    {
        LevelSelect.SetActive(false);

        while (true)
        {
            if (GameStateManager.StateQueue.Peek() == GameStateManager.GameStates.LevelSelect)
            {
                LevelSelect.SetActive(true);

                while (GameStateManager.StateQueue.Peek() == GameStateManager.GameStates.LevelSelect)
                {
                    yield return new WaitForFixedUpdate();
                }

                LevelSelect.SetActive(false);
            }

            yield return new WaitForSeconds(.2f);
        }
    }
}
