/*
 * Runs the main menu: showing it hides the coin display, starts the game music, fades in a dim
 * overlay, and slides in the settings, achievements, garage and KadoSaku buttons, followed 0.15
 * seconds later by the start image. Hiding reverses this, with the start image leaving first and
 * the other buttons 0.15 seconds after, then turns off the overlay and start button once the
 * sequence ends. Show and hide are triggered by FC_Event and kill each other's sequence. Button
 * clicks are wired once in Start, logged to analytics, and passed on as events or scene changes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_Animator_MainMenu : MonoBehaviour
{
    public UI_ScrollerRect imgStartGame;
    public UI_ScrollerRect btnSettings;
    public UI_ScrollerRect btnGarrage;
    public UI_ScrollerRect btnKadoSaku;
    public UI_ScrollerRect btnGPGSAnim;

    public Image imgFader;
    public Button btnStart;
    public Button btnAchievement;

    /// <summary>
    /// Latest show and hide sequences; each is killed by the opposite call if still running.
    /// </summary>
    Sequence showingWindow, hidingWindow;

    void OnEnable()
    {
        FC_Event.OnHandleUI_MainMenu_ShowE += ShowWindow;
        FC_Event.OnHandleUI_MainMenu_HideE += HideWindow;
    }

    void OnDisable()
    {
        FC_Event.OnHandleUI_MainMenu_ShowE -= ShowWindow;
        FC_Event.OnHandleUI_MainMenu_HideE -= HideWindow;
    }

    /// <summary>
    /// Start runs once per object, so these listeners are not added again when the menu is disabled
    /// and re-enabled.
    /// </summary>
    private void Start() {
        btnAchievement.onClick.AddListener(ShowAchievementListGPGS);
        btnStart.onClick.AddListener(StartGame);
        btnGarrage.GetComponent<Button>().onClick.AddListener(GoToGarage);
        btnKadoSaku.GetComponent<Button>().onClick.AddListener(ShowKadoSaku);
        // Raises the settings show event instead of calling the settings window, which is
        // listening for it.
        btnSettings.GetComponent<Button>().onClick.AddListener(FC_Event.OnHandleUI_Settings_Show);
    }

    public void ShowWindow()
    {
        // The coin display is a gameplay element, so it is hidden here and shown again by the
        // gameplay window.
        UI_Coin.Instance.HideThis();

        if (hidingWindow != null && hidingWindow.IsActive())
            hidingWindow.Kill();

        showingWindow = DOTween.Sequence();

        EnableAllObject();

        FC_AudioController.Instance.PlayMusic_Game();

        // The overlay fades to alpha 0.2 over 0.2 seconds, and the start button becomes clickable
        // only when that fade completes, so taps during the fade-in are ignored.
        showingWindow.Insert(0.0f, imgFader.DOFade(0.2f, 0.2f).OnComplete(() => btnStart.interactable = true));
        
        showingWindow.InsertCallback(0.0f, () => {
            btnSettings.ShowThis();
        });

        showingWindow.InsertCallback(0.0f, () => {
            btnGPGSAnim.ShowThis();
        });

        showingWindow.InsertCallback(0.0f, () => {
            btnGarrage.ShowThis();
        });

        showingWindow.InsertCallback(0.0f, () => {
            btnKadoSaku.ShowThis();
        });

        showingWindow.InsertCallback(0.15f, () => {
            imgStartGame.ShowThis();
        });

        FC_Event.OnHandleUI_GameLogo_Show();
        
    }

    public void HideWindow()
    {
        if (showingWindow != null && showingWindow.IsActive())
            showingWindow.Kill();

        hidingWindow = DOTween.Sequence();

        FC_Event.OnHandleUI_GameLogo_Hide();

        // OnStart locks the start button as soon as the fade-out begins, so it cannot be pressed
        // while the menu is leaving.
        hidingWindow.Insert(0.0f, imgFader.DOFade(0, 0.2f).OnStart(() => btnStart.interactable = false));

        hidingWindow.InsertCallback(0.0f, () => {
            imgStartGame.HideThis();
        });

        hidingWindow.InsertCallback(0.15f, () => {
            btnSettings.HideThis();
        });

        hidingWindow.InsertCallback(0.15f, () => {
            btnGPGSAnim.HideThis();
        });

        hidingWindow.InsertCallback(0.15f, () => {
            btnGarrage.HideThis();
        });

        hidingWindow.InsertCallback(0.15f, () => {
            btnKadoSaku.HideThis();
        });
        // The sequence lasts 0.2 seconds, the length of the fade, so the overlay and start button
        // are turned off only once they have faded out and after the 0.15-second callbacks have
        // run.
        hidingWindow.OnComplete(DisableAllObject);
    }

    void EnableAllObject()
    {
        bool isShow = true;

        imgFader.gameObject.SetActive(isShow);
        btnStart.gameObject.SetActive(isShow);
    }

    void DisableAllObject()
    {
        bool isShow = false;

        imgFader.gameObject.SetActive(isShow);
        btnStart.gameObject.SetActive(isShow);
    }

    void ShowAchievementListGPGS() {
        PlatformController.ShowGPGSAchievement();
    }

    /// <summary>
    /// Logs the press before raising the start event, so the analytics call is made even if the
    /// start handlers change the scene.
    /// </summary>
    void StartGame() {
        FC_AnalyticController.Instance.OnButtonPressed(BUTTON_NAME.btnStartGame);
        FC_Event.StartGame();
    }

    void GoToGarage() {
        FC_AnalyticController.Instance.OnButtonPressed(BUTTON_NAME.btnGarage);
        FC_SceneManager.Instance.GoToScene(Views.VIEW_GARAGE);
    }

    void ShowKadoSaku() {
        FC_AnalyticController.Instance.OnButtonPressed(BUTTON_NAME.btnKadosaku);
        FC_Event.OnShowTorroRix();
    }
}
