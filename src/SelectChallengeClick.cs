/*
 * Button for one challenge slot in the currently selected set. On each enable it hides every child
 * renderer when the set has no challenge at this index. Otherwise it picks active or inactive
 * button and ball sprites from ChallengeModeManager. Press and release swap in the pressed sprite.
 * A click sends SelectChallenge to the menu object, but not while the tutorial is visible.
 */
using UnityEngine;

public class SelectChallengeClick : MonoBehaviour
{
    private int set
    {
        // This is read on every enable, so re-enabling after a set change refreshes the button.
        get { return GameManager.mainMenu.set; }
    }

    public int challenge;
    public MonoBehaviour mainMenu;
    public Sprite spriteActive;
    public Sprite spriteInactive;
    public Sprite ballActive;
    public Sprite ballInactive;
    public Sprite spriteDown;

    private bool chActive;
    private bool chPresent;

    private SpriteRenderer btnSprite;

    private void OnEnable()
    {
        SpriteRenderer[] rendererSelf = GetComponentsInChildren<SpriteRenderer>();
        // At least two SpriteRenderers must be found. The one named "button_play" among the first
        // two is the button, and the other is the ball icon.
        SpriteRenderer sr = rendererSelf[0].name == "button_play" ? rendererSelf[0] : rendererSelf[1];
        SpriteRenderer ch = (sr == rendererSelf[0]) ? rendererSelf[1] : rendererSelf[0];

        btnSprite = sr;

        // challenge is a zero-based index. With a count of 3, indexes 0 to 2 are present and index
        // 3 is hidden.
        chPresent = (ChallengeModeManager.GetChallengesCount(set) > challenge);

        Renderer[] childrenRenderers = GetComponentsInChildren<Renderer>();

        foreach (Renderer childRenderer in childrenRenderers)
        {
            // This also turns the renderers back on when a slot reappears for another set.
            childRenderer.enabled = chPresent;
        }

        if (chPresent && ChallengeModeManager.CheckChallengeEnabled(set, challenge))
        {
            chActive = true;
            sr.sprite = spriteActive;
            ch.sprite = ballActive;
        }
        else
        {
            chActive = false;
            sr.sprite = spriteInactive;
            ch.sprite = ballInactive;
        }
    }

    private void OnMouseDown()
    {
        if (chPresent && chActive)
        {
            btnSprite.sprite = spriteDown;
        }
    }

    private void OnMouseUp()
    {
        if (chPresent && chActive)
        {
            btnSprite.sprite = spriteActive;
        }
    }

    public void OnClick()
    {
        if (chPresent && chActive && !PopupController.instance.tutorialGO.activeSelf)
        {
            // SendMessage calls a SelectChallenge method, with the index as argument, on the
            // components of mainMenu's GameObject.
            mainMenu.SendMessage("SelectChallenge", challenge);
        }
    }
}
