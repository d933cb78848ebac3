using System.Collections;
using UnityEngine;

/// <summary>
/// Polls the state queue every 0.2 seconds. While Gameover is at the front, it shows the panel and
/// rechecks on each fixed update, then hides the panel once the state changes.
/// </summary>
public class StateGameOver : MonoBehaviour
{
    public GameObject GameOver;

    private void Start()
    {
        StartCoroutine(StateCheck());
    }

    private IEnumerator StateCheck()
    {
        while (true)
        {
            if (GameStateManager.StateQueue.Peek() == GameStateManager.GameStates.Gameover)
            {
                GameOver.SetActive(true);

                while (GameStateManager.StateQueue.Peek() == GameStateManager.GameStates.Gameover)
                {
                    yield return new WaitForFixedUpdate();
                }

                GameOver.SetActive(false);
            }

            yield return new WaitForSeconds(.2f);
        }
    }
}
