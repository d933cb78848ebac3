/*
 * Shows a floating prompt over a piece when a prompt event is raised, and hides it on approval or
 * cancellation. The button handlers only raise the approve and cancel events, so the panel closes
 * through its own subscriptions.
 */
using UnityEngine;

public class ActivateAbility : MonoBehaviour
{
    public Camera MainCam;

    public GameObject ButtonCenter;
    public GameObject ActivateButton;
    public GameObject CancelButton;

    private GridObject TargetObject;

    private void Awake()
    {
        // Starts hidden, but the subscriptions below are still made, so a later prompt event can
        // show it again.
        gameObject.SetActive(false);

        EventManager.OnPromptAbility += PromptAbility;
        EventManager.OnAbilityApprove += ClosePrompt;
        EventManager.OnAbilityCancel += ClosePrompt;
    }

    private void OnDestroy()
    {
        EventManager.OnPromptAbility -= PromptAbility;
        EventManager.OnAbilityApprove -= ClosePrompt;
        EventManager.OnAbilityCancel -= ClosePrompt;
    }

    public void AbilityApprove() { EventManager.AbilityApprove(); }

    public void AbilityCancel() { EventManager.AbilityCancel(); }

    private void PromptAbility(GridObject _obj, bool _includeActivate)
    {
        gameObject.SetActive(true);                                         // Show menu
        ActivateButton.SetActive(_includeActivate);                         // Show button if using this panel for activation

        // Cancel sits 25 units lower when Activate is shown; otherwise it takes the centre spot.
        CancelButton.transform.localPosition = new Vector3(0f, _includeActivate ? -25 : 0, 0f);

        if (_obj.Piece != GridObject.PieceType.Bishop) { EventManager.HazardReveal(HazardOverlayController.HazardPosition.top); }

        // On a 960-pixel-wide screen the factor is 2, so a screen x of 480 becomes 960 local
        // units.
        ButtonCenter.transform.localPosition = MainCam.WorldToScreenPoint(_obj.ParentTile.transform.position)    // Keep popup anchored on the piece location
            * (1920f / Screen.width);            // Needs to be offset by the inverse screen scale
    }

    private void ClosePrompt()
    {
        gameObject.SetActive(false);
        // Clears both overlay positions, whichever one was revealed.
        EventManager.HazardClear(HazardOverlayController.HazardPosition.both);
    }
}
