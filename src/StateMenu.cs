using System.Collections;
using UnityEngine;

/// <summary>
/// Polls the state queue every 0.2 seconds. On entering Menu it starts the music, shows the main
/// menu and sets MenuController.MenuActive. On leaving, it clears the flag and hides the menu and
/// both popups.
/// </summary>
public class StateMenu : MonoBehaviour
{
    public GameObject MainMenu;
    public GameObject CreditsPopup;
    public GameObject TutorialPopup;

    private void Start()
    {
        StartCoroutine(StateCheck());
    }

    private IEnumerator StateCheck()
    {
        MainMenu.SetActive(false);
        CreditsPopup.SetActive(false);
        TutorialPopup.SetActive(false);

        while (true)
        {
            if (GameStateManager.StateQueue.Peek() == GameStateManager.GameStates.Menu)
            {
                EventManager.StartMusic(); //play start menu
                MainMenu.SetActive(true);
                // MenuActive stays true only while Menu is the current state.
                MenuController.MenuActive = true;

                while (GameStateManager.StateQueue.Peek() == GameStateManager.GameStates.Menu)
                {
                    yield return new WaitForFixedUpdate();
                }

                MenuController.MenuActive = false;
                MainMenu.SetActive(false);
                // The popups are hidden on exit so they are not showing when the menu next opens.
                CreditsPopup.SetActive(false);
                TutorialPopup.SetActive(false);
            }

            yield return new WaitForSeconds(.2f);
        }
    }
}
