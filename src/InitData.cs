/*
 * Runs the startup steps one after another through AsyncCallManager: SDK initialisation, waiting
 * for auto login, fetching the achievement list and checking announcements. Each step is an
 * observable that emits once and completes from its SDK callback, which lets the manager start the
 * next one. When the last step ends, the caller's callback runs, or scene 1 loads if none was
 * given.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using CustomEventQueue;
using Fentaza.Core;
using UnityEngine.SceneManagement;
using KadoSaku.Api;

public class InitData : MonoBehaviour {

	public bool showDebug = true;

    /// <summary>
    /// Starts the initialization queue.
    /// </summary>
    /// <param name="callback">Callback.</param>
    public void StartInit(Action callback = null){

        // Subscription order is run order, because QueueEvent queues the subscribers of
        // UniRxTestEvent in list order.
        AsyncCallManager.Instance.Subscribe<UniRxTestEvent>(InitTT);
        AsyncCallManager.Instance.Subscribe<UniRxTestEvent>(WaitForLogin);
        AsyncCallManager.Instance.Subscribe<UniRxTestEvent>(DownloadAchievementList);
        AsyncCallManager.Instance.Subscribe<UniRxTestEvent>(DownloadAnnouncement);

        // The completion action rides on the last step and runs whether it succeeded or timed out,
        // so loading continues after a failed step; each step gets the default 10 seconds.
        AsyncCallManager.Instance.QueueEvent<UniRxTestEvent>(new UniRxTestEvent(), () =>{
            if(callback != null){
                callback();
            }else{
                SceneManager.LoadScene(1);
            }
        });
    }

	void onQueueComplete(){
		Debug.Log("InitStat Complete");
	}

    /// <summary>
    /// Test function
    /// </summary>
    public void FireRxEvent(){
        // Queues whatever is currently subscribed to UniRxTestEvent, with no completion action.
        AsyncCallManager.Instance.QueueEvent<UniRxTestEvent>(new UniRxTestEvent(), null);
    }

	/// <summary>
	/// Initializes the core SDK.
	/// must to return IObservable
	/// </summary>
	/// <param name="e">Event parameter.</param>
	UniRx.IObservable<Unit> InitTT(EventParam e){        
        return Observable.Create<Unit>(observer =>{
			DebugInit("InitTTCore");
			// The success flag and error are ignored; the step completes either way.
			TTCore.Init(( bool success, System.Exception error) => {
				DebugInit("Init TTCore finish");
				observer.OnNext(Unit.Default);
				observer.OnCompleted();
			});
            // Disposal undoes nothing, so a timeout only stops the manager waiting for this step.
            return Disposable.Empty;
        });

	}

	UniRx.IObservable<Unit> WaitForLogin(EventParam e){        
		return Observable.Create<Unit>(observer =>{
			DebugInit("WaitLogin");
			KadoSaku.Api.KS.Authentication.onAutoLoginCompleteEvent += (IActionResult result) => {
				DebugInit("WaitLogin complete");
				observer.OnNext(Unit.Default);
				observer.OnCompleted();
			};
			return Disposable.Empty;
		});
	}

	UniRx.IObservable<Unit> DownloadAchievementList(EventParam e){        
		return Observable.Create<Unit>(observer =>{
			DebugInit("Get Achievement List");
			KadoSaku.Api.KS.Achievement.GetAchievementList(new KadoSaku.Api.KadoSakuDelegate<IAchievementListResult>((IAchievementListResult result) =>
				{
					// On error the list is left unchanged and the queue still moves on.
					if (result.Error == null) {
						PlatformController.instance.SetUpAchievementList = result.AchievementList;
					}
					observer.OnNext(Unit.Default);
					observer.OnCompleted();
				}));
			return Disposable.Empty;
		});
	}

	UniRx.IObservable<Unit> DownloadAnnouncement(EventParam e){        
		return Observable.Create<Unit>(observer =>{
			DebugInit("DownloadAnnouncement");
			KS.Mail.CheckAnnouncements(new KadoSakuDelegate<IMailResult>((IMailResult result) =>
				{
					if (result.Error != null) {
						Debug.Log (result.Error.Message);
					} else {
						PlatformController.mailResult = result;
					}
					DebugInit("DownloadAnnouncement complete");
					observer.OnNext(Unit.Default);
					observer.OnCompleted();
				}));
			return Disposable.Empty;
		});
	}

	void DebugInit(string msg){
		if(showDebug){
			Debug.Log("<color=orange> Init Stat:" + msg + "</color>");
		}
	}
}
