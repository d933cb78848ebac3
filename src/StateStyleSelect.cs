using System.Collections;
using UnityEngine;

/// <summary>
/// Polls the state queue every 0.2 seconds, shows the style select panel while StyleSelect is at
/// the front, and hides it once the state changes.
/// </summary>
public class StateStyleSelect : MonoBehaviour
{
    public GameObject StyleSelect;

    private void Start()
    {
        StartCoroutine(StateCheck());
    }

    private IEnumerator StateCheck()
    {
        StyleSelect.SetActive(false);

        while (true)
        {
            if (GameStateManager.StateQueue.Peek() == GameStateManager.GameStates.StyleSelect)
            {
                StyleSelect.SetActive(true);

                while (GameStateManager.StateQueue.Peek() == GameStateManager.GameStates.StyleSelect)
                {
                    yield return new WaitForFixedUpdate();
                }

                StyleSelect.SetActive(false);
            }

            yield return new WaitForSeconds(.2f);
        }
    }
}
