/*
 * Works as a global event hub: each public static event is raised through a static method, mostly
 * named after it, so gameplay, input, UI, ads and notification code can signal one another without
 * holding references. Each raiser checks the event for subscribers and, if there are any, forwards
 * its arguments unchanged, so raising with no listeners does nothing. The only shared state is the
 * static delegate fields, which live for the whole app domain whether or not any FC_Event
 * component exists. Listeners attach with += and must detach with -=, because a static event keeps
 * every subscribed handler, and its target object, reachable until it is removed.
 */
using System.Xml.Serialization;
using System;
using UnityEngine;

/// <summary>
/// Derives from MonoBehaviour but has no instance members, so nothing here needs a FC_Event
/// component in a scene to work.
/// </summary>
public class FC_Event : MonoBehaviour
{
    /// <summary>
    /// Carries a DEATH_TYPE value to both the game-end event and the game-over screen event.
    /// </summary>
    public delegate void DeathHandler( DEATH_TYPE deathType );
    /// <summary>
    /// The no-argument signature, shared by most events here, not only button-driven ones.
    /// </summary>
    public delegate void ButtonHandler();
    public delegate void ValuesHandler( int newValue );
    /// <summary>
    /// Used for car unlocks and also for the show and pop notification events, so the string is a
    /// car id in one case and a message in the others.
    /// </summary>
    public delegate void CarUnlockHandler( string car_name );
    public delegate void CarHealthHandler( int currentHP, int maxHP );
    /// <summary>
    /// Shared by engine sound, game pause and the busted and wasted timers, so what the float means
    /// depends on which event carries it.
    /// </summary>
    public delegate void SpeedHandler( float enginespeed_percentage );
    public delegate void Toogle( bool val );
    /// <summary>
    /// The callback comes first and the message second, the reverse of the parameter order of
    /// OnUpdateNotif.
    /// </summary>
    public delegate void UpdateNotification( Action callBack, string msg );
    public delegate void ChangeView( string viewName );
    public delegate void GetMoneyHandler( int ammount );
    /// <summary>
    /// The Action is passed through untouched; whether and when it runs is up to the subscriber,
    /// and with no subscriber it is never called.
    /// </summary>
    public delegate void ActionHandler( Action callback );
    public delegate void CreateLocalNotif( float waitTime );

    /// <summary>
    /// Because these are events, outside code can only add or remove handlers; invoking them is
    /// possible only inside this class, which is why every event has a raiser method below.
    /// </summary>
    public static event ButtonHandler OnGameStartedE;
    public static event DeathHandler OnGameEndedE;
    public static event ButtonHandler OnResetGameE;
    public static event ButtonHandler OnChaserOutE;
    public static event ValuesHandler OnChaseStarRankUpE;
    public static event ButtonHandler OnGetCoinE;
    public static event ValuesHandler OnBemperHitE;
    public static event CarUnlockHandler OnCarUnlockE;
    public static event ButtonHandler OnUpdate_Setting_SoundE;
    public static event ButtonHandler OnUpdate_Setting_ShadowE;
    public static event ButtonHandler OnSpawnPlayerCarE;
    public static event ButtonHandler OnLighningStrikePlayerE;
    public static event ButtonHandler OnSetUpDebugViewE;
    public static event ButtonHandler OnInput_Left_DownE;
    public static event ButtonHandler OnInput_Left_UpE;
    public static event ButtonHandler OnInput_Right_DownE;
    public static event ButtonHandler OnInput_Right_UpE;
    public static event ButtonHandler OnShake_BumpE;
    public static event ButtonHandler OnShake_ImpactE;
    public static event SpeedHandler OnEngineSoundE;
    public static event CarHealthHandler OnCarHealthChangeE;
    public static event SpeedHandler OnGamePauseE;
    public static event SpeedHandler OnBustedTimeE;
    public static event SpeedHandler OnWastedTimeE;
    public static event ButtonHandler OnResetBustedTimeE;
    public static event ValuesHandler OnExtraScoreE;
    public static event ButtonHandler OnGetPowerUpE;
    public static event ButtonHandler OnHandleUI_GameLogo_ShowE;
    public static event ButtonHandler OnHandleUI_GameLogo_HideE;
    public static event ButtonHandler OnHandleUI_ScreenTransition_ShowE;
    public static event ButtonHandler OnHandleUI_ScreenTransition_HideE;
    public static event ButtonHandler OnHandleUI_MainMenu_ShowE;
    public static event ButtonHandler OnHandleUI_MainMenu_HideE;
    public static event ButtonHandler OnHandleUI_GamePlay_ShowE;
    public static event ButtonHandler OnHandleUI_GamePlay_HideE;
    public static event DeathHandler OnHandleUI_GameOver_ShowE;
    public static event ButtonHandler OnHandleUI_GameOver_HideE;
    public static event ButtonHandler OnHandleUI_GachaMenu_ShowE;
    public static event ButtonHandler OnHandleUI_GachaMenu_HideE;
    public static event ButtonHandler OnHandleUI_Garrage_ShowE;
    public static event ButtonHandler OnHandleUI_Garrage_HideE;
    public static event ButtonHandler OnHandleUI_Settings_ShowE;
    public static event ButtonHandler OnHandleUI_Settings_HideE;
    public static event ButtonHandler OnHandleUI_News_HideE;
    public static event ButtonHandler OnHideRentCarE;
    public static event ButtonHandler OnPauseButtonE;
    public static event GetMoneyHandler OnGetMoneyE;
    public static event ActionHandler OnShowRewardAdsE;
    public static event ButtonHandler OnShowAdsE;
    public static event ButtonHandler OnCacheRewardAdsE;
    public static event ButtonHandler OnShowAchievementE;
    public static event ButtonHandler OnHideAchievementE;
    public static event ButtonHandler OnShowTorroRixE;
    public static event ButtonHandler OnShowAchievementListE;
    /// <summary>
    /// Unlike most events here, this name lacks the On prefix; OnCreateLocalNotif raises it.
    /// </summary>
    public static event CreateLocalNotif CreateLocalNotifE;
    /// <summary>
    /// These four events start with a lowercase on; refer to them with that exact casing.
    /// </summary>
    public static event CarUnlockHandler onShowNotifE;
    public static event CarUnlockHandler onPopNotifE;
    public static event ActionHandler onShowLoginE;
    public static event UpdateNotification onUpdateNotifE;
    public static event ChangeView OnChangeViewE;
    public static event ButtonHandler OnQuitPromptE;
    public static event ChangeView OnUpdateCurrentViewE;
    public static event Toogle OnToogleBackKeyE;
    public static event ButtonHandler OnEnableBlockerE;
    public static event ButtonHandler OnDisableBlockerE;





    // set up debug view
    public static void OnSetUpDebugView()
    {
        // A null event field means nobody is subscribed; invoking it without this check would
        // throw a NullReferenceException.
        if( OnSetUpDebugViewE!= null )
            OnSetUpDebugViewE();
    }

    // start game
    public static void StartGame()
    {
        // The raiser name differs from the event name, so search for OnGameStartedE to find the
        // listeners.
        if ( OnGameStartedE != null )
            OnGameStartedE();
    }

    // stop game
    public static void StopGame( DEATH_TYPE type )
    {
        // Raising this does not raise OnHandleUI_GameOver_ShowE, which takes its own DEATH_TYPE;
        // the two are independent.
        if ( OnGameEndedE != null )
            OnGameEndedE( type );
    }

    // reset game
    public static void ResetGame()
    {
        if ( OnResetGameE!= null )
            OnResetGameE();
    }

    // on Chaser Out
    public static void OnChaserOut()
    {
        if ( OnChaserOutE!= null )
            OnChaserOutE();
    }

    // on Chase Star Change
    public static void OnChaseStarRankUp( int newValue  )
    {
        // The new rank is forwarded with no range check.
        if ( OnChaseStarRankUpE!= null )
            OnChaseStarRankUpE( newValue );
    }

    // on Get Coin
    public static void OnGetCoin()
    {
        if ( OnGetCoinE!= null )
            OnGetCoinE();
    }

    // on Bemper Hit Count Changed
    public static void OnBemperHit( int bemperHitCount )
    {
        // Forwards the hit count itself, not a change in it.
        if ( OnBemperHitE!= null )
            OnBemperHitE( bemperHitCount );
    }

    // on car unlock
    public static void OnCarUnlock( string  car_id )
    {
        // The argument arrives at handlers as their car_name parameter; null or empty ids are
        // passed on unchanged.
        if ( OnCarUnlockE!= null )
            OnCarUnlockE( car_id );
    }

    // on SoundSetting Change
    public static void OnUpdate_Setting_Sound()
        {
        // The settings events carry no value, so the new setting itself is not part of the event.
        if ( OnUpdate_Setting_SoundE!= null )
            OnUpdate_Setting_SoundE();
    }

    // on ShadowSetting Change
    public static void OnUpdate_Setting_Shadow()
        {
        if ( OnUpdate_Setting_ShadowE!= null )
            OnUpdate_Setting_ShadowE();
    }

    // 車スポーンイベント
    public static void OnSpawnPlayerCar()
        {
        // Carries no position or car reference.
        if ( OnSpawnPlayerCarE!= null )
            OnSpawnPlayerCarE();
    }

    // 車落雷イベント
    public static void OnLighningStrikePlayer()
        {
        if ( OnLighningStrikePlayerE!= null )
            OnLighningStrikePlayerE();
    }

    // 車左押下イベント
    public static void OnInput_Left_Down()
        {
        // Left and right each have separate down and up events; a listener tracking whether a side
        // is held needs both of its pair.
        if ( OnInput_Left_DownE!= null )
            OnInput_Left_DownE();
    }

    // 車左離れイベント
    public static void OnInput_Left_Up()
        {
        if ( OnInput_Left_UpE!= null )
            OnInput_Left_UpE();
    }

    // 車右押下イベント
    public static void OnInput_Right_Down()
        {
        if ( OnInput_Right_DownE!= null )
            OnInput_Right_DownE();
    }

    // 車右離れイベント
    public static void OnInput_Right_Up()
        {
        if ( OnInput_Right_UpE!= null )
            OnInput_Right_UpE();
    }

    // 車振動小
    public static void OnShake_Bump()
    {
        // Bump and Impact are two separate shake events; raising one does not raise the other.
        if ( OnShake_BumpE != null )
            OnShake_BumpE();
    }

    // 車振動大
    public static void OnShake_Impact()
    {
        if ( OnShake_ImpactE != null )
            OnShake_ImpactE();
    }

    // エンジン音変更
    public static void OnEngineSound( float enginespeed_percentage )
    {
        // The percentage is not clamped.
        if ( OnEngineSoundE != null )
            OnEngineSoundE( enginespeed_percentage );
    }

    // 車耐久度変更
    public static void OnCarHealthChange( int hp , int maxhp )
    {
        // Forwarded in the order current then maximum, with no check that hp is at most maxhp or
        // that maxhp is non-zero; a subscriber computing a ratio in int math gets 30 / 100 = 0, so
        // it needs float division to get 0.3.
        if ( OnCarHealthChangeE != null )
            OnCarHealthChangeE( hp, maxhp );
    }

    // ゲームのタイムスケール変更
    public static void OnGamePause( float target_timescale )
    {
        // Only announces a target time scale; this method does not change Time.timeScale itself.
        if ( OnGamePauseE != null )
            OnGamePauseE( target_timescale );
    }

    public static void OnBustedTime( float stall_time )
    {
        // Busted and Wasted each carry the time the car has been stalled. OnResetBustedTime has a
        // separate event with no argument.
        if ( OnBustedTimeE != null )
            OnBustedTimeE( stall_time );
    }

    /// <summary>
    /// Same shape as OnBustedTime, on its own event, so busted and wasted listeners are
    /// independent.
    /// </summary>
    public static void OnWastedTime( float stall_time )
    {
        if ( OnWastedTimeE != null )
            OnWastedTimeE( stall_time );
    }

    /// <summary>
    /// Takes no argument, so listeners cannot learn from it which stall time is being reset.
    /// </summary>
    public static void OnResetBustedTime()
    {
        if ( OnResetBustedTimeE != null )
            OnResetBustedTimeE();
    }

    // レース中の加点　
    public static void OnExtraScore( int extra )
    {
        // The amount is forwarded as given; negative values are not rejected.
        if ( OnExtraScoreE != null )
            OnExtraScoreE( extra );
    }

    public static void OnGetPowerUp()
    {
        if ( OnGetPowerUpE != null )
            OnGetPowerUpE();
    }

    /// <summary>
    /// Each screen has separate Show and Hide events; showing one screen does not hide any other,
    /// so callers must raise every Hide they need.
    /// </summary>
    public static void OnHandleUI_GameLogo_Show()
    {
        if ( OnHandleUI_GameLogo_ShowE != null )
            OnHandleUI_GameLogo_ShowE();
    }

    public static void OnHandleUI_GameLogo_Hide()
    {
        if ( OnHandleUI_GameLogo_HideE != null )
            OnHandleUI_GameLogo_HideE();
    }

    public static void OnHandleUI_ScreenTransition_Show()
    {
        if ( OnHandleUI_ScreenTransition_ShowE != null )
            OnHandleUI_ScreenTransition_ShowE();
    }

    public static void OnHandleUI_ScreenTransition_Hide()
    {
        if ( OnHandleUI_ScreenTransition_HideE != null )
            OnHandleUI_ScreenTransition_HideE();
    }

    public static void OnHandleUI_MainMenu_Show()
    {
        if ( OnHandleUI_MainMenu_ShowE != null )
            OnHandleUI_MainMenu_ShowE();
    }

    public static void OnHandleUI_MainMenu_Hide()
    {
        if ( OnHandleUI_MainMenu_HideE != null )
            OnHandleUI_MainMenu_HideE();
    }

    public static void OnHandleUI_GamePlay_Show()
    {
        if ( OnHandleUI_GamePlay_ShowE != null )
            OnHandleUI_GamePlay_ShowE();
    }

    public static void OnHandleUI_GamePlay_Hide()
    {
        if ( OnHandleUI_GamePlay_HideE != null )
            OnHandleUI_GamePlay_HideE();
    }

    /// <summary>
    /// The only UI show event that carries data, the DEATH_TYPE passed through unchanged.
    /// </summary>
    public static void OnHandleUI_GameOver_Show( DEATH_TYPE death_type )
    {
        if ( OnHandleUI_GameOver_ShowE != null )
            OnHandleUI_GameOver_ShowE( death_type );
    }

    public static void OnHandleUI_GameOver_Hide()
    {
        if ( OnHandleUI_GameOver_HideE != null )
            OnHandleUI_GameOver_HideE();
    }

    public static void OnHandleUI_GachaMenu_Show()
    {
        if ( OnHandleUI_GachaMenu_ShowE != null )
            OnHandleUI_GachaMenu_ShowE();
    }

    public static void OnHandleUI_GachaMenu_Hide()
    {
        if ( OnHandleUI_GachaMenu_HideE != null )
            OnHandleUI_GachaMenu_HideE();
    }

    public static void OnHandleUI_Garrage_Show()
    {
        if ( OnHandleUI_Garrage_ShowE != null )
            OnHandleUI_Garrage_ShowE();
    }

    public static void OnHandleUI_Garrage_Hide()
    {
        if ( OnHandleUI_Garrage_HideE != null )
            OnHandleUI_Garrage_HideE();
    }

    public static void OnHandleUI_Settings_Show()
    {
        if ( OnHandleUI_Settings_ShowE != null )
            OnHandleUI_Settings_ShowE();
    }

    public static void OnHandleUI_Settings_Hide()
    {
        if ( OnHandleUI_Settings_HideE != null )
            OnHandleUI_Settings_HideE();
    }

    /// <summary>
    /// The method says New while the event says News, and this screen has no Show event here.
    /// </summary>
    public static void OnHandleUI_New_Hide()
    {
        if ( OnHandleUI_News_HideE != null )
            OnHandleUI_News_HideE();
    }

    public static void OnHideRentCar()
    {
        if ( OnHideRentCarE != null )
            OnHideRentCarE();
    }

    public static void OnPauseButton()
    {
        if ( OnPauseButtonE != null )
            OnPauseButtonE();
    }

    public static void OnGetMoney( int ammount )
    {
        // The amount is forwarded without validation.
        if ( OnGetMoneyE != null )
            OnGetMoneyE( ammount );
    }

    public static void OnShowRewardAds( Action callback )
    {
        // With no subscriber, the callback is dropped and never invoked.
        if ( OnShowRewardAdsE != null )
            OnShowRewardAdsE( callback );
    }

    public static void OnShowAds()
    {
        if ( OnShowAdsE != null )
            OnShowAdsE();
    }

    public static void OnCacheRewardAds()
    {
        if ( OnCacheRewardAdsE != null )
            OnCacheRewardAdsE();
    }

    public static void OnShowAchievement()
    {
        if ( OnShowAchievementE != null )
            OnShowAchievementE();
    }

    public static void OnHideAchievement()
    {
        if ( OnHideAchievementE != null )
            OnHideAchievementE();
    }

    public static void OnShowTorroRix()
    {
        if ( OnShowTorroRixE != null )
            OnShowTorroRixE();
    }

    public static void OnShowAchievementList()
    {
        if ( OnShowAchievementListE != null )
            OnShowAchievementListE();
    }

    public static void OnCreateLocalNotif( float waitTime )
    {
        // Forwards the wait time unchanged; zero or negative values are not rejected.
        if ( CreateLocalNotifE != null )
            CreateLocalNotifE( waitTime );
    }

    /// <summary>
    /// A call with no argument sends an empty string, not null.
    /// </summary>
    public static void OnShowNotif( string msg = "" )
    {
        if ( onShowNotifE!= null )
            onShowNotifE( msg );
    }

    public static void OnPopNotif( string msg = "" )
    {
        // Same default as OnShowNotif, on its own event.
        if ( onPopNotifE != null )
            onPopNotifE( msg );
    }

    public static void OnShowLogin( Action callback )
    {
        if ( onShowLoginE != null )
            onShowLoginE( callback );
    }

    public static void OnUpdateNotif( string msg, Action callback = null )
    {
        // Swaps the arguments into the delegate's callback-then-message order; the callback
        // defaults to null, so handlers must allow a null Action.
        if ( onUpdateNotifE != null )
            onUpdateNotifE( callback, msg );
    }

    public static void OnChangeView( string viewName )
    {
        // Shares the ChangeView signature with OnUpdateCurrentViewE, but the two are separate
        // events with separate listeners.
        if ( OnChangeViewE != null )
            OnChangeViewE( viewName );
    }

    public static void OnQuitPrompt()
    {
        if ( OnQuitPromptE != null )
            OnQuitPromptE();
    }

    public static void OnUpdateCurrentView( string val )
    {
        if ( OnUpdateCurrentViewE != null )
            OnUpdateCurrentViewE( val );
    }

    public static void OnToogleBackKey( bool val )
    {
        // The flag is forwarded unchanged.
        if ( OnToogleBackKeyE != null )
            OnToogleBackKeyE( val );
    }

    public static void OnEnableBlocker()
    {
        // Enable and disable are separate events; nothing here counts or pairs them, so unmatched
        // calls are passed on as they come.
        if ( OnEnableBlockerE != null )
            OnEnableBlockerE();
    }

    public static void OnDisableBlocker()
    {
        if ( OnDisableBlockerE != null )
            OnDisableBlockerE();
    }
}
