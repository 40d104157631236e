/*
 * Opens and closes the settings window in response to the settings show and hide events. An
 * isWindowShow flag makes repeated show or hide calls do nothing, and each change updates the
 * current view and switches the back key off and on around the scaling animation. Its buttons
 * close the window, restore purchases through PlatformController, or open a prefilled support
 * email.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_Animator_Settings : MonoBehaviour
{
    public UI_FadeAndScalle scaler_setting;
    public Text txtGameVersion;

    bool isWindowShow;

    public Button btnCloseSetting;
    public Button btnRestorePurchase;
    public Button btnSupport;

    void OnEnable()
    {
        FC_Event.OnHandleUI_Settings_ShowE += ShowWindow;
        FC_Event.OnHandleUI_Settings_HideE += HideWindow;
    }

    void OnDisable()
    {
        FC_Event.OnHandleUI_Settings_ShowE -= ShowWindow;
        FC_Event.OnHandleUI_Settings_HideE -= HideWindow;
    }

    void Start()
    {
        btnCloseSetting.onClick.AddListener(_OnCloseSetting);
        btnRestorePurchase.onClick.AddListener(OnRestorePurchase);
        btnSupport.onClick.AddListener(SendEmail);
    }

    void OnRestorePurchase()
    {
        Debug.Log("Set Up Restore Purchase Dana!!", this);
        PlatformController.RestorePurchase();
    }

    public void _OnCloseSetting()
    {
        FC_AudioController.Instance.OnButtonPress();
        FC_Event.OnHandleUI_Settings_Hide();
    }

    /// <summary>
    /// Without this guard, a second show would update the current view and toggle the back key
    /// again for a window already on screen.
    /// </summary>
    public void ShowWindow()
    {
        if (isWindowShow)
            return;
        txtGameVersion.text = GameParam.GameVersion;

        isWindowShow = true;

        FC_Event.OnToogleBackKey(false);
        FC_Event.OnUpdateCurrentView(Views.VIEW_SETTING);

        scaler_setting.ShowThis();

        FC_Event.OnToogleBackKey(true);
    }

    public void HideWindow()
    {
        if (!isWindowShow)
            return;

        isWindowShow = false;

        FC_Event.OnToogleBackKey(false);
        FC_Event.OnUpdateCurrentView(Views.VIEW_MAIN_GAME);
        scaler_setting.HideThis();

        FC_Event.OnToogleBackKey(true);
    }
    
    /// <summary>
    /// Builds a mailto link whose subject and body are escaped; the body carries the device model,
    /// OS, name, type, unique identifier and game version.
    /// </summary>
    void SendEmail () {
        string email = "support@studio.example";
        string subject = MyEscapeURL("Crazy Cars Chase Customer Feedback");
        string body = MyEscapeURL (
            "Please Enter your message here\n\n\n\n________" +
            "\n Model: " + SystemInfo.deviceModel + "\n OS: " + SystemInfo.operatingSystem + "\n Name: " + SystemInfo.deviceName + "\n Type: " + SystemInfo.deviceType +
            "\n UID: " + SystemInfo.deviceUniqueIdentifier + "\n Game Version: " + GameParam.GameVersion
                    );

        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    // split the problem of space and newlines for the mail client
    string MyEscapeURL (string text)
        {
        return WWW.EscapeURL (text).Replace ("+", "%20");
    }
}
