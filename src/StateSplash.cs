using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the splash screen once at startup. It swaps the logo sprite about every 0.2 seconds until
/// a key is pressed or 3 seconds pass, then moves the state to Menu and hides the splash. Unlike
/// the other state scripts it does not loop, so it runs only once.
/// </summary>
public class StateSplash : MonoBehaviour
{
    public GameObject SplashScreen;
    public SpriteRenderer LogoSprite;
    public Sprite[] SeltenixLogo;
    public Text LoadingLog;
    public Camera MainCamera;

    private void Start()
    {
        StartCoroutine(StateCheck());
    }

    private IEnumerator StateCheck()
    {
        float TimeCount = 0;
        float LogoChange = 0;

        // Sets the active render target to the camera's target texture before the splash is drawn.
        RenderTexture.active = MainCamera.targetTexture;
        EventManager.PlaySFX(GameAssets.Ini.SeltenixIntro);
        SplashScreen.SetActive(true);
        LoadingLog.gameObject.SetActive(true);

        while (GameStateManager.StateQueue.Peek() == GameStateManager.GameStates.Splash)
        {
            // The transition can run on any pass of the loop. The while condition sees the new
            // front state on its next check and ends the loop.
            if (Input.anyKey || TimeCount > 3f)
            {
                GameStateManager.Enqueue(GameStateManager.GameStates.Menu);
                GameStateManager.Dequeue();
            }

            if (LogoChange > .2f) //change logo
            {
                // The integer Random.Range excludes its upper bound, so any logo index from 0 to
                // Length - 1 can be chosen.
                LogoSprite.sprite = SeltenixLogo[Random.Range(0, SeltenixLogo.Length)];
                LogoChange = 0f;
            }

            // Time.deltaTime is added once per loop, and the loop waits one fixed update between
            // passes.
            TimeCount += Time.deltaTime;
            LogoChange += Time.deltaTime;
            yield return new WaitForFixedUpdate();
        }

        SplashScreen.SetActive(false);
        LoadingLog.gameObject.SetActive(false);
    }
}
