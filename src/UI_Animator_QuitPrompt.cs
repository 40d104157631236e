/*
 * Shows and hides a quit confirmation window that pops in and out by scaling, toggled by the
 * quit-prompt event. Showing raises the input blocker event and hiding lowers it, and the back key
 * is switched off for the length of each pop so repeated presses cannot start overlapping
 * animations.
 */
using UnityEngine;
using DG.Tweening;

public class UI_Animator_QuitPrompt : MonoBehaviour
{
    public Transform quitWindow;
    Tween popFX;

    void OnEnable()
    {
        FC_Event.OnQuitPromptE += ToogleQuitWindow;
    }

    void OnDisable()
    {
        FC_Event.OnQuitPromptE -= ToogleQuitWindow;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Keypad7))
        {
            ShowWindow();
        }

        if (Input.GetKeyDown(KeyCode.Keypad8))
        {
            HideWindow();
        }
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void CancelQuit()
    {
        FC_Event.OnQuitPrompt();
    }

    /// <summary>
    /// The window's active state decides the direction: an inactive window is shown, an active one
    /// hidden.
    /// </summary>
    void ToogleQuitWindow()
    {
        FC_Event.OnToogleBackKey(false);

        if (quitWindow.gameObject.activeSelf) HideWindow();
        else ShowWindow();
    }

    void ShowWindow()
    {
        FC_Event.OnEnableBlocker();
        quitWindow.gameObject.SetActive(true);
        quitWindow.localScale = Vector3.zero;

        popFX = quitWindow.DOScale(1.0f, 0.25f).SetEase(Ease.OutExpo).OnComplete(() =>
        {
            FC_Event.OnToogleBackKey(true);
        });
    }

    void HideWindow()
    {
        FC_Event.OnDisableBlocker();
        // Starting from full scale makes the hide animation run from 1 to 0 even if a show pop had
        // not finished.
        quitWindow.localScale = Vector3.one;

        popFX = quitWindow.DOScale(0.0f, 0.25f).SetEase(Ease.OutExpo).OnComplete(() =>
        {
            quitWindow.gameObject.SetActive(false);
            FC_Event.OnToogleBackKey(true);
        });
    }
}
