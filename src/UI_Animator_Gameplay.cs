/*
 * Drives the in-game HUD: when the show event fires it activates the touch input areas and slides
 * in the pause, coin, score and star panels together with left and right input hints, then hides
 * the hints three seconds later. The hide event reverses the panels and turns off the input areas.
 * Show and hide each keep their DOTween sequence and kill the other's, so a late callback from an
 * interrupted animation cannot undo the newer one. When the game ends, the pending show sequence
 * is killed and the hints are hidden at once.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

// script hanya untuk mengatur animasi pada window GamePlay
public class UI_Animator_Gameplay : MonoBehaviour
{
    public GameObject InputRight;
    public GameObject InputLeft;

    public UI_ScrollerRect infoInput_Left;
    public UI_ScrollerRect infoInput_Right;

    public UI_ScrollerRect scrollPause;
    public UI_ScrollerRect scrollScore;
    public UI_ScrollerRect scrollStar;

    /// <summary>
    /// Most recent show and hide sequences; null until the first call, and checked with IsActive
    /// before killing because a finished sequence is already dead.
    /// </summary>
    Sequence showingLine, hideLine;

    void OnEnable()
    {
        FC_Event.OnHandleUI_GamePlay_ShowE += ShowWindow;
        FC_Event.OnHandleUI_GamePlay_HideE += HideWindow;
        FC_Event.OnGameEndedE              += FC_Event_OnGameEndedE;
    }

    void OnDisable()
    {
        FC_Event.OnHandleUI_GamePlay_ShowE -= ShowWindow;
        FC_Event.OnHandleUI_GamePlay_HideE -= HideWindow;
        FC_Event.OnGameEndedE              -= FC_Event_OnGameEndedE;
    }

    /// <summary>
    /// Killing showingLine here stops its pending 3.0-second callbacks, so hints that were just
    /// hidden are not hidden again after the run is over.
    /// </summary>
    void FC_Event_OnGameEndedE(DEATH_TYPE deathType)
    {
        PlatformController.TriggerGPGS("YOUR_ACHIEVEMENT_ID");

        if (showingLine != null && showingLine.IsActive())
            showingLine.Kill();
        
        infoInput_Left.HideThis();
        infoInput_Right.HideThis();
    }

    // Both object to handle show anim
    public void ShowWindow()
    {
        if (hideLine != null && hideLine.IsActive())
            hideLine.Kill();

        // Every callback at 0.0 runs as soon as the sequence starts, so all panels begin their own
        // animations together; the hints hide at 3.0, e.g. a show call at time 10 hides them at
        // 13.
        showingLine = DOTween.Sequence();

        ActivateAllObject();

        showingLine.InsertCallback(0.0f, () => {
            scrollPause.ShowThis();
        });

        showingLine.InsertCallback(0.0f, () => {
            UI_Coin.Instance.ShowThis();
        });

        showingLine.InsertCallback(0.0f, () => {
            scrollScore.ShowThis();
        });

        showingLine.InsertCallback(0.0f, () => {
            scrollStar.ShowThis();
        });

        showingLine.InsertCallback(0.0f, () => {
            infoInput_Left.ShowThis();
        });

        showingLine.InsertCallback(0.0f, () => {
            infoInput_Right.ShowThis();
        });

        // Hide after 3 second
        showingLine.InsertCallback(3.0f, () => {
            infoInput_Left.HideThis();
        });

        showingLine.InsertCallback(3.0f, () => {
            infoInput_Right.HideThis();
        });
    }

    // Both object to handle hide anim
    public void HideWindow()
    {
        if (showingLine != null && showingLine.IsActive())
            showingLine.Kill();

        hideLine = DOTween.Sequence();

        DeactivateAllObject();

        hideLine.InsertCallback(0.0f, () => {
            scrollPause.HideThis();
        });

        hideLine.InsertCallback(0.0f, () => {
            UI_Coin.Instance.HideThis();
        });

        hideLine.InsertCallback(0.0f, () => {
            scrollScore.HideThis();
        });

        hideLine.InsertCallback(0.0f, () => {
            scrollStar.HideThis();
        });

        // Hide After finite anim
        hideLine.OnComplete(DeactivateAllObject);
    }

    /// <summary>
    /// Turns on the hint objects as well as the input areas, because HideThis can only animate
    /// objects that are active.
    /// </summary>
    void ActivateAllObject()
    {
        bool isShow = true;

        InputRight.SetActive(isShow);
        InputLeft.SetActive(isShow);

        infoInput_Left.gameObject.SetActive(isShow);
        infoInput_Right.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Leaves the hint objects active; they are hidden through their own HideThis calls instead.
    /// </summary>
    void DeactivateAllObject()
    {
        bool isShow = false;

        InputRight.SetActive(isShow);
        InputLeft.SetActive(isShow);
    }

}
