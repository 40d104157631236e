// Stand-in for the UniRx library (UniRx): its own IObservable/IObserver, Unit, Disposable and the operators the game calls; written from the game's calls; not UniRx's code.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace UniRx
{
	public interface IObserver<T>
	{
		void OnCompleted();
		void OnError(Exception error);
		void OnNext(T value);
	}

	public interface IObservable<T>
	{
		IDisposable Subscribe(IObserver<T> observer);
	}

	public struct Unit
	{
		public static Unit Default { get { return default(Unit); } }
	}

	public static class Disposable
	{
		public static readonly IDisposable Empty = new NothingToDispose();

		sealed class NothingToDispose : IDisposable
		{
			public void Dispose() { }
		}
	}

	public static class Observable
	{
		/// <summary>subscribe runs at each Subscribe; after OnError or OnCompleted further calls on the observer are ignored.</summary>
		public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe)
		{
			return new ObservableFromFunc<T>(subscribe);
		}

		/// <summary>
		/// OnError(TimeoutException) when no value comes within dueTime of game time (Time.time, so it
		/// follows timeScale) from the subscription or from the last value; a value restarts the wait, the
		/// end stops it. Notifications after the timeout are dropped.
		/// </summary>
		public static IObservable<T> Timeout<T>(this IObservable<T> source, TimeSpan dueTime)
		{
			return Create<T>(observer =>
			{
				bool finished = false;
				TimerDriver.Timer timer = null;
				IDisposable upstream = null;
				Action startTimer = () => timer = TimerDriver.Schedule((float)dueTime.TotalSeconds, () =>
				{
					if (finished) return;
					finished = true;
					if (upstream != null) upstream.Dispose();
					observer.OnError(new TimeoutException());
				});
				startTimer();
				upstream = source.Subscribe(new CallbackObserver<T>(
					value =>
					{
						if (finished) return;
						timer.Cancel();
						observer.OnNext(value);
						if (!finished) startTimer();
					},
					error =>
					{
						if (finished) return;
						finished = true;
						timer.Cancel();
						observer.OnError(error);
					},
					() =>
					{
						if (finished) return;
						finished = true;
						timer.Cancel();
						observer.OnCompleted();
					}));
				return new CallOnceDisposable(() =>
				{
					finished = true;
					timer.Cancel();
					upstream.Dispose();
				});
			});
		}

		/// <summary>An error of type TException goes to errorAction, then the sequence completes; other errors pass on.</summary>
		public static IObservable<T> CatchIgnore<T, TException>(this IObservable<T> source, Action<TException> errorAction) where TException : Exception
		{
			return Create<T>(observer => source.Subscribe(new CallbackObserver<T>(
				observer.OnNext,
				error =>
				{
					TException handled = error as TException;
					if (handled == null) { observer.OnError(error); return; }
					errorAction(handled);
					observer.OnCompleted();
				},
				observer.OnCompleted)));
		}

		/// <summary>An error reaching this subscriber is thrown, as UniRx does when no onError is given.</summary>
		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
		{
			return source.Subscribe(new CallbackObserver<T>(onNext, error => ExceptionDispatchInfo.Capture(error).Throw(), () => { }));
		}
	}

	sealed class ObservableFromFunc<T> : IObservable<T>
	{
		readonly Func<IObserver<T>, IDisposable> subscribe;

		public ObservableFromFunc(Func<IObserver<T>, IDisposable> subscribe)
		{
			this.subscribe = subscribe;
		}

		public IDisposable Subscribe(IObserver<T> observer)
		{
			StoppingObserver<T> safe = new StoppingObserver<T>(observer);
			safe.upstream = subscribe(safe) ?? Disposable.Empty;
			if (safe.stopped) safe.upstream.Dispose();
			return safe;
		}
	}

	sealed class StoppingObserver<T> : IObserver<T>, IDisposable
	{
		readonly IObserver<T> target;
		internal bool stopped;
		internal IDisposable upstream;

		public StoppingObserver(IObserver<T> target)
		{
			this.target = target;
		}

		public void OnNext(T value)
		{
			if (!stopped) target.OnNext(value);
		}

		public void OnError(Exception error)
		{
			if (stopped) return;
			stopped = true;
			try { target.OnError(error); } finally { Dispose(); }
		}

		public void OnCompleted()
		{
			if (stopped) return;
			stopped = true;
			try { target.OnCompleted(); } finally { Dispose(); }
		}

		public void Dispose()
		{
			stopped = true;
			IDisposable u = upstream;
			upstream = null;
			if (u != null) u.Dispose();
		}
	}

	sealed class CallbackObserver<T> : IObserver<T>
	{
		readonly Action<T> onNext;
		readonly Action<Exception> onError;
		readonly Action onCompleted;

		public CallbackObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted)
		{
			this.onNext = onNext;
			this.onError = onError;
			this.onCompleted = onCompleted;
		}

		public void OnNext(T value) { onNext(value); }
		public void OnError(Exception error) { onError(error); }
		public void OnCompleted() { onCompleted(); }
	}

	sealed class CallOnceDisposable : IDisposable
	{
		Action action;

		public CallOnceDisposable(Action action)
		{
			this.action = action;
		}

		public void Dispose()
		{
			Action a = action;
			action = null;
			if (a != null) a();
		}
	}

	/// <summary>
	/// The hidden driver on "TimerDriver" (DontDestroyOnLoad), made at the first timer: its
	/// Update runs each timer once Time.time has gone dueSeconds past the moment it was scheduled.
	/// </summary>
	internal sealed class TimerDriver : MonoBehaviour
	{
		internal sealed class Timer
		{
			internal float start, due;
			internal Action action;
			internal bool cancelled;
			public void Cancel() { cancelled = true; }
		}

		static readonly List<Timer> timers = new List<Timer>();
		static TimerDriver instance;

		/// <summary>Drops every pending timer and forgets the driver (for tests starting fresh).</summary>
		internal static void Reset()
		{
			timers.Clear();
			instance = null;
		}

		internal static Timer Schedule(float dueSeconds, Action action)
		{
			if (instance == null)
			{
				GameObject go = new GameObject("TimerDriver");
				instance = go.AddComponent<TimerDriver>();
				DontDestroyOnLoad(go);
			}
			Timer timer = new Timer { start = Time.time, due = dueSeconds, action = action };
			timers.Add(timer);
			return timer;
		}

		void Update()
		{
			if (!ReferenceEquals(this, instance)) return;
			foreach (Timer t in timers.ToArray())
			{
				if (t.cancelled) { timers.Remove(t); continue; }
				if (Time.time - t.start < t.due - 0.001f) continue;
				timers.Remove(t);
				// Like a coroutine of its own: an error is logged and the other timers still run.
				try { t.action(); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}
	}
}
