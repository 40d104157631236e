using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UnityEngine.SceneManagement;

namespace CustomEventQueue {

    /// <summary>
    /// Runs async operations one at a time in call order; a call made while one is running waits in
    /// the queues below.
    /// </summary>
    public class AsyncCallManager : MonoBehaviourSingleton<AsyncCallManager> {

        [SerializeField]
        bool isRunningAsyncCall;
        Dictionary<string, List<AsyncDelegate>> queueList;
        /// <summary>
        /// These four queues are always enqueued and dequeued together, so the same position in
        /// each belongs to one call.
        /// </summary>
        Queue<AsyncDelegate> AsyncQueue;
        Queue<EventParam> AsyncParamQueue;
        Queue<Action<bool>> CompleteCallbackQueue;
        Queue<int> TimeOutQueue;

        protected AsyncCallManager()
        {
        }

        void Awake()
        {
            isRunningAsyncCall = false;
            // Kept across scene loads, so queued calls still finish after a scene change.
            DontDestroyOnLoad(this.gameObject);

            queueList = new Dictionary<string, List<AsyncDelegate>>();
            AsyncQueue = new Queue<AsyncDelegate>();
            AsyncParamQueue = new Queue<EventParam>();
            CompleteCallbackQueue = new Queue<Action<bool>>();
            TimeOutQueue = new Queue<int>();
        }

        /// <summary>
        /// Queues the async.
        /// </summary>
        /// <param name="func">Async Function.</param>
        /// <param name="e">Event Parameter.</param>
        /// <param name="completeCallback">OnAsyncCallComplete.</param>
        /// <param name="timeoutSeconds">Timeout seconds if function not moving to next queue.</param>
        public void QueueAsync(AsyncDelegate func, EventParam e = null, Action<bool> completeCallback = null, int timeoutSeconds = 20)
        {
            
            if(isRunningAsyncCall)
            {
                Debug.Log("<color=cyan>Async call is on process queueing</color>");
                AsyncQueue.Enqueue(func);
                AsyncParamQueue.Enqueue(e);
                CompleteCallbackQueue.Enqueue(completeCallback);
                TimeOutQueue.Enqueue(timeoutSeconds);

            }else{
                isRunningAsyncCall = true;
                Debug.Log("<color=cyan>Calling async call</color>");
                // The queue moves on when the operation emits a value, so each operation must emit
                // exactly one; one that completes without a value never moves it on.
                func(e)
                .Timeout(new TimeSpan(0, 0, timeoutSeconds))
                .CatchIgnore((Exception ex) =>
                {
                    Debug.LogException(ex);
                    // The next queued call starts before this callback runs.
                    ProcessNextInQueue();
                    if(completeCallback != null) completeCallback(false);
                })
                .Subscribe(_ =>
                {
                    Debug.Log("<color=cyan>Next Queue</color>");
                    ProcessNextInQueue();
                    if(completeCallback != null) completeCallback(true);
                });
            }
        }

        /// <summary>
        /// Subscribe a function to custom event type.
        /// </summary>
        /// <param name="asyncOp">A function must have signature specify by AsyncDelegate.</param>
        /// <typeparam name="T">Custom Class Event.</typeparam>
        public void Subscribe<T>(AsyncDelegate asyncOp) where T: EventParam {

            // Subscribers are keyed by the event type's short name, so same-named types in
            // different namespaces share one list.
            string Eventname = typeof(T).Name;

            if (!queueList.ContainsKey(Eventname))
            {
                queueList.Add(Eventname, new List<AsyncDelegate>());
            }

            // The same operation added twice runs twice.
            queueList[Eventname].Add(asyncOp);
        }

        /// <summary>
        /// Unsubscribe function from Event class.
        /// </summary>
        /// <param name="asyncOp">Async Op.</param>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        public void Unsubscribe<T>(AsyncDelegate asyncOp) where T: EventParam {

            string Eventname = typeof(T).Name;

            if (!queueList.ContainsKey(Eventname))
            {
                return;
            }

            // Removes only the first matching entry.
            queueList[Eventname].Remove(asyncOp);
        }

        /// <summary>
        /// Drops every subscriber of T; calls already queued still run.
        /// </summary>
        public void ClearQueue<T>(){

            string Eventname = typeof(T).Name;

            if (!queueList.ContainsKey(Eventname))
            {
                return;
            }

            queueList.Remove(Eventname);

        }

        /// <summary>
        /// Call all function that subscribe in T class.
        /// Then call OnQueueCompleted if all queue is complete.
        /// </summary>
        /// <param name="customEvent">Custom event If you have data pass in T instance.</param>
        /// <param name="OnQueueCompleted">On all async call finished.</param>
        /// <param name="timeoutSecondsPerAsyncCall">Timeout seconds per async call.</param>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        public void QueueEvent<T>(T customEvent, Action OnQueueCompleted = null, int timeoutSecondsPerAsyncCall = 10) where T : EventParam
        {
            string Eventname = typeof(T).Name;

            if (queueList.ContainsKey(Eventname) && queueList[Eventname].Count > 0)
            {

                var queueAsyncList = queueList[Eventname];

                // All but the last subscriber run without a callback; since calls run in order,
                // the last one's callback marks the end of the whole event.
                for( int i = 0 ; i < queueAsyncList.Count - 1; i++){
                    QueueAsync(queueAsyncList[i], customEvent, null, timeoutSecondsPerAsyncCall);
                }

                // OnQueueCompleted runs whether the last call succeeded or failed; with no
                // subscribers it never runs.
                QueueAsync(queueAsyncList[queueAsyncList.Count-1], customEvent, (bool isSuccess) =>
                    {
                        if (OnQueueCompleted != null) OnQueueCompleted();
                        Debug.Log("<color=orange>" + Eventname + " Event Queue Finished</color>");
                    }, timeoutSecondsPerAsyncCall);


            }

        }

        void ProcessNextInQueue()
        {
            // Cleared first, so QueueAsync starts the next call now instead of queueing it again.
            isRunningAsyncCall = false;

            if(AsyncQueue.Count > 0)
            {
                QueueAsync(AsyncQueue.Dequeue(), AsyncParamQueue.Dequeue(), CompleteCallbackQueue.Dequeue(), TimeOutQueue.Dequeue());
            }
        }


    }
}
