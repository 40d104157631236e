/*
 * Plays the full-screen transition between views: the show event slides a set of colored panels to
 * the center and fades them in while a loader appears with a random tip, and the hide event sends
 * the panels off screen, alternating up and down, then makes them transparent and inactive. Show
 * and hide kill each other's running sequence, and both play the transition sound.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_Animator_ScreenTransition : MonoBehaviour
{
    public UI_CanvasFader mLoader;
    public Text txtInfo;
    public Image[] colorList;

    float transitionTime = 0.6f;
    Ease mEase = Ease.InOutCirc;
    Sequence showingWindow, hidingWindow;

    void OnEnable()
    {
        FC_Event.OnHandleUI_ScreenTransition_ShowE += ShowWindow;
        FC_Event.OnHandleUI_ScreenTransition_HideE += HideWindow;
    }

    void OnDisable()
    {
        FC_Event.OnHandleUI_ScreenTransition_ShowE -= ShowWindow;
        FC_Event.OnHandleUI_ScreenTransition_HideE -= HideWindow;
    }

    public void ShowWindow()
    {
        txtInfo.text = "Info : " + GameParam.RandomLoadingText;

        if (hidingWindow != null && hidingWindow.IsActive())
            hidingWindow.Kill();

        showingWindow = DOTween.Sequence();

        EnableAllObject();

        FC_AudioController.Instance.OnUITransition();

        for (int i = 0; i < colorList.Length; i++)
        {
            // Each panel moves to y = 0 and fades to opaque over 0.6 seconds; the loader appears
            // at 0.4 seconds while the panels are still moving.
            showingWindow.Insert(0.0f, colorList[i].rectTransform.DOAnchorPosY(0, transitionTime)
                .SetEase(mEase));
            showingWindow.Insert(0.0f, colorList[i].DOFade(1, transitionTime).SetEase(mEase));
        }

        showingWindow.InsertCallback(0.4f, () =>
        {
            mLoader.ShowThis();
        });
    }

    public void HideWindow()
    {
        if (showingWindow != null && showingWindow.IsActive())
            showingWindow.Kill();

        hidingWindow = DOTween.Sequence();

        FC_AudioController.Instance.OnUITransition();

        for (int i = 0; i < colorList.Length; i++)
        {
            // Even-index panels leave upward to y = 1300 and odd ones downward to -1300, all
            // starting 0.2 seconds in; e.g. panels 0 and 2 go up and panel 1 goes down, so the
            // screen splits apart.
            if (i % 2 == 0)
            {
                hidingWindow.Insert(0.2f, colorList[i].rectTransform.DOAnchorPosY(1300, transitionTime)
                    .SetEase(mEase));
            }
            else
            {
                hidingWindow.Insert(0.2f, colorList[i].rectTransform.DOAnchorPosY(-1300, transitionTime)
                    .SetEase(mEase));
            }
        }

        hidingWindow.InsertCallback(0.4f, () =>
        {
            mLoader.HideThis();
        });

        hidingWindow.OnComplete(SetALlToTransparent);
    }

    void EnableAllObject()
    {
        for (int i = 0; i < colorList.Length; i++)
        {
            colorList[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// A zero-length fade sets alpha to 0 at once, so the next show fades each panel in from
    /// transparent; positions stay at ±1300, which is where the next show slides them from.
    /// </summary>
    void SetALlToTransparent()
    {
        for (int i = 0; i < colorList.Length; i++)
        {
            colorList[i].DOFade(0, 0);
            colorList[i].gameObject.SetActive(false);
        }
    }
}
