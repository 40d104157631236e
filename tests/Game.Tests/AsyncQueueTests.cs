/*
 * Each test drives AsyncCallManager with operations that log their name in `order` when started
 * and park their observer in `waiting`. Nothing finishes by itself: the test calls Finish on a
 * parked observer, or lets game time pass with UnityHost.Wait so a timeout can fire.
 * GameWorld.Start resets the simulated world first, so the queue begins empty.
 */
using System;
using System.Collections.Generic;
using CustomEventQueue;
using UniRx;
using UnityEngine;
using Xunit;

/// <summary>
/// AsyncCallManager: calls run one at a time in order, a silent call times out on the game clock,
/// and an event's queue tells when it is done.
/// </summary>
public class AsyncQueueTests
{
	class QueueTestEvent : EventParam { }

	readonly List<string> order = new List<string>();
	readonly Dictionary<string, UniRx.IObserver<Unit>> waiting = new Dictionary<string, UniRx.IObserver<Unit>>();

	AsyncDelegate Operation(string name)
	{
		return e => Observable.Create<Unit>(observer =>
		{
			order.Add(name);
			// Keyed by name, so Finish can end exactly this call. The Disposable.Empty result
			// means unsubscribing has nothing to cancel.
			waiting[name] = observer;
			return Disposable.Empty;
		});
	}

	static void Finish(UniRx.IObserver<Unit> observer)
	{
		observer.OnNext(Unit.Default);
		observer.OnCompleted();
	}

	[Fact]
	public void CallsRunInOrderAndASilentOneTimesOut()
	{
		GameWorld.Start();
		var results = new List<bool>();
		AsyncCallManager.Instance.QueueAsync(Operation("first"), null, results.Add, 5);
		AsyncCallManager.Instance.QueueAsync(Operation("second"), null, results.Add, 5);
		AsyncCallManager.Instance.QueueAsync(Operation("third"), null, results.Add, 5);
		// Only the first has started; the other two wait their turn.
		Assert.Equal(new List<string> { "first" }, order);

		Finish(waiting["first"]);
		Assert.Equal(new List<string> { "first", "second" }, order);

		// The second started when the first finished. At 4 s its 5 s timeout has not run out, so
		// the only result is the first's true.
		UnityHost.Wait(4f);
		Assert.Equal(new List<bool> { true }, results);
		// At 5.5 s the second has timed out: its result is false, and the third starts.
		UnityHost.Wait(1.5f);
		Assert.Equal(new List<bool> { true, false }, results);
		Assert.Equal(new List<string> { "first", "second", "third" }, order);
	}

	[Fact]
	public void AnEventsQueueCompletesAfterItsLastSubscriber()
	{
		GameWorld.Start();
		bool completed = false;
		AsyncCallManager.Instance.Subscribe<QueueTestEvent>(Operation("a"));
		AsyncCallManager.Instance.Subscribe<QueueTestEvent>(Operation("b"));
		AsyncCallManager.Instance.QueueEvent(new QueueTestEvent(), () => completed = true);

		// Completion must wait for b as well, since b is the event's last subscriber.
		Finish(waiting["a"]);
		Assert.False(completed);
		Finish(waiting["b"]);
		Assert.True(completed);
		Assert.Equal(new List<string> { "a", "b" }, order);
	}
}
