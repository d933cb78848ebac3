using System.Collections;
using UnityEngine;

/// <summary>
/// Polls the state queue every 0.2 seconds. While LevelEditor is at the front, it shows the editor
/// UI and grid, refreshing the editor's numbers on entry, and hides both once the state changes.
/// </summary>
public class StateLevelCreator : MonoBehaviour
{
    public LevelEditorUI LevelEditor;
    public GameObject LevelEditorGrid;

    private void Start()
    {
        StartCoroutine(StateCheck());
    }

    private IEnumerator StateCheck()
    {
        LevelEditor.gameObject.SetActive(false);
        LevelEditorGrid.SetActive(false);

        while (true)
        {
            if (GameStateManager.StateQueue.Peek() == GameStateManager.GameStates.LevelEditor)
            {
                LevelEditor.gameObject.SetActive(true);
                LevelEditorGrid.SetActive(true);
                // Numbers are refreshed on each entry, after the editor object is activated.
                LevelEditor.UpdateNumbers();

                while (GameStateManager.StateQueue.Peek() == GameStateManager.GameStates.LevelEditor)
                {
                    yield return new WaitForFixedUpdate();
                }

                LevelEditor.gameObject.SetActive(false);
                LevelEditorGrid.SetActive(false);
            }

            yield return new WaitForSeconds(.2f);
        }
    }
}
