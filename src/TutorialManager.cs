/*
 * Shows one tutorial sprite at a time, with next and previous buttons stepping the page and
 * disabling themselves at either end.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
    //TUTORIAL PAGING
    private int CurrentPage;
    [SerializeField] public Button PrevButton;
    [SerializeField] public Button NextButton;
    [SerializeField] public Image TutorialPage;
    [SerializeField] public Sprite[] TutorialPages;

    //TUTORIAL METHODS
    public void SetTutorialPage(int _page)
    {
        //Set Page
        CurrentPage = Mathf.Clamp(_page, 0, TutorialPages.Length - 1);
        // Clamping keeps the index in range: with 5 sprites, asking for page 5 shows page 4 and
        // asking for -1 shows page 0.
        TutorialPage.sprite = TutorialPages[CurrentPage];

        //Update Page Paging Buttons
        PrevButton.interactable = CurrentPage != 0;
        NextButton.interactable = CurrentPage != TutorialPages.Length - 1;
    }

    //TUTORIAL BUTTONS
    public void BtnNextPage()
    {
        EventManager.PlaySFX(GameAssets.Ini.ButtonSFX);
        SetTutorialPage(CurrentPage + 1);
    }

    public void BtnPrevPage()
    {
        EventManager.PlaySFX(GameAssets.Ini.ButtonSFX);
        SetTutorialPage(CurrentPage - 1);
    }
}
