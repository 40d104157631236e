/*
 * Shows a full-screen blocker image while the KadoSaku view is open or while any code raises the
 * enable-blocker event, and switches the back key off for as long as the blocker is up. Both
 * sources run one handler, so hiding the blocker by either route also asks PlatformController to
 * close KadoSaku.
 */
using UnityEngine;
using KadoSaku.Api;

public class UI_Handler_OnKadoSakuView : MonoBehaviour
{
    public GameObject img_blocker;

    void OnEnable()
    {
        // The KadoSaku view event is subscribed only once the core reports it is initialized; the
        // same check guards the unsubscribe.
        if (PlayerProgress.Instance && PlayerProgress.Instance.isTTCoreInit)
            KS.onViewStateChangedEvent += KS_onViewStateChangedEvent;

        FC_Event.OnEnableBlockerE  += ShowBlocker;
        FC_Event.OnDisableBlockerE += HideBlocker;
    }

    void OnDisable()
    {
        if (PlayerProgress.Instance && PlayerProgress.Instance.isTTCoreInit)
            KS.onViewStateChangedEvent -= KS_onViewStateChangedEvent;

        FC_Event.OnEnableBlockerE  -= ShowBlocker;
        FC_Event.OnDisableBlockerE -= HideBlocker;
    }

    void ShowBlocker()
    {
        KS_onViewStateChangedEvent(true);
    }

    void HideBlocker()
    {
        KS_onViewStateChangedEvent(false);
    }

    /// <summary>
    /// The back key is the opposite of the blocker state: e.g. isViewShown true turns the blocker
    /// on and the back key off.
    /// </summary>
    void KS_onViewStateChangedEvent (bool isViewShown)
    {
        FC_Event.OnToogleBackKey(!isViewShown);

        img_blocker.SetActive(isViewShown);

        if (!isViewShown)
            PlatformController.instance.CloseKadoSaku();
    }
}
