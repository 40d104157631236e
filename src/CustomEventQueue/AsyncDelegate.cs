using UniRx;

namespace CustomEventQueue {

	/// <summary>
	/// An operation for AsyncCallManager; the queue moves on when its observable emits a value.
	/// </summary>
	public delegate IObservable<Unit> AsyncDelegate(EventParam e);
}
