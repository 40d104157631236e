/*
 * Defines the empty base for event parameters and a subclass holding a completion action fixed at
 * construction.
 */
using System;

namespace CustomEventQueue
{
    public class EventParam
    {
    }

    public class QueueParam : EventParam
    {
        public Action OncompleteCallback
        {
            get;
            private set;
        }

        public QueueParam(Action onCompleteCallback)
        {
            OncompleteCallback = onCompleteCallback;
        }
    }
}
