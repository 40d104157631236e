/*
 * Turns keyboard keys into game events through FC_Event and sends the Escape key to a back action
 * chosen by the current view. The current view name lives in a static field that view-change
 * events update, so other classes can read it through getCurrentMenu. Escape does nothing until a
 * back-key toggle event has turned it on.
 */
using UnityEngine;

public class Debug_GameInput : MonoBehaviour {
    

    /// <summary>
    /// Starts false, so Escape is ignored until an OnToogleBackKey event passes true.
    /// </summary>
    private bool isCanBack = false;

    [SerializeField]
    private static string CurrentMenu = string.Empty;
    public static string getCurrentMenu
    {
        get
        {
            return CurrentMenu;
        }
    }

    void Awake() {
        // Awake runs before OnEnable subscribes to view events, so BackButton has a known view
        // name even before any change event arrives.
        ChangeCurrentView(Views.VIEW_MAIN_GAME);
    }

    void OnEnable()
    {
        FC_Event.OnToogleBackKeyE += ToogleBackButton;
        // Both the update event and the change event write the same static name.
        FC_Event.OnUpdateCurrentViewE += ChangeCurrentView;
        FC_Event.OnChangeViewE += ChangeCurrentView;
    }

    void OnDisable()
    {
        FC_Event.OnToogleBackKeyE -= ToogleBackButton;
        FC_Event.OnUpdateCurrentViewE -= ChangeCurrentView;
        FC_Event.OnChangeViewE -= ChangeCurrentView;
    }

    void ChangeCurrentView(string viewName)
    {
        CurrentMenu = viewName;
    }

    void ToogleBackButton(bool val)
    {
        isCanBack = val;
    }
 
    void Update()
    {
        // A and D send both a down and an up event, so a listener can keep steering for as long as
        // the key is held.
        if(Input.GetKeyDown(KeyCode.A))
        {
            FC_Event.OnInput_Left_Down();
        }
        if(Input.GetKeyDown(KeyCode.D))
        {
            FC_Event.OnInput_Right_Down();
        }                           
        if(Input.GetKeyUp(KeyCode.A))
        {
            FC_Event.OnInput_Left_Up();
        }
        if(Input.GetKeyUp(KeyCode.D))
        {
            FC_Event.OnInput_Right_Up();
        }
        if(Input.GetKeyUp(KeyCode.Space))
        {
            FC_Event.StopGame(DEATH_TYPE.WASTED);
        }
        // Backspace respawns the player car, hides the screen transition and shows the main menu,
        // in that order.
        if(Input.GetKeyUp(KeyCode.Backspace))
        {
            FC_Event.OnSpawnPlayerCar();
            FC_Event.OnHandleUI_ScreenTransition_Hide();
            FC_Event.OnHandleUI_MainMenu_Show();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackButton();
        }
    }

       
    
    void BackButton()
    {
        if (!isCanBack) { return; }

        Debug.Log(CurrentMenu);
        // A view with no case falls to default, which loads the main game scene; the result view
        // has an empty case, so Escape is ignored there.
        switch (CurrentMenu)
        {
            case Views.VIEW_MAIN_GAME:
                FC_Event.OnQuitPrompt();break;
            case Views.VIEW_IN_GAME:
                FC_Event.OnPauseButton();break;
            case Views.VIEW_RENT:
                FC_Event.OnHideRentCar();break;
            case Views.VIEW_SETTING:
                FC_Event.OnHandleUI_Settings_Hide();break;
            case Views.VIEW_RESULT:
                break;
            case Views.VIEW_NEWS:
                FC_Event.OnHandleUI_New_Hide();break;
            case Views.VIEW_ACHIEVEMENT:
                FC_Event.OnHideAchievement();break;
            case Views.VIEW_SHARE:
                ShareController.Instance.Hide();break;
            default:
                FC_SceneManager.Instance.GoToScene(Views.VIEW_MAIN_GAME);break;
        }
    }
}
