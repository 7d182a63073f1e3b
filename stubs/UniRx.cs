// Stand-in for the UniRx reactive extensions plugin: Observable and its operators hand on to the
// System.Reactive package. ObserveOnMainThread posts to a dispatcher object that runs the posted
// calls in its Update, on the frame loop; UpdateAsObservable (UniRx.Triggers) emits on each Update
// of the component's object and completes when the object is destroyed.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

namespace UniRx
{
	public static class Observable
	{
		public static IObservable<long> Interval(TimeSpan period) { return System.Reactive.Linq.Observable.Interval(period); }

		public static IObservable<System.Reactive.Unit> Start(Action action) { return System.Reactive.Linq.Observable.Start(action); }

		public static IObservable<T> TakeWhile<T>(this IObservable<T> source, Func<T, bool> predicate)
		{
			return System.Reactive.Linq.Observable.TakeWhile(source, predicate);
		}

		public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source)
		{
			return System.Reactive.Linq.Observable.ObserveOn(source, MainThreadDispatcher.Context);
		}
	}

	public static class ObservableExtensions
	{
		// For callers that import UniRx but not System. onCompleted is optional so that, where
		// System is imported too, System.ObservableExtensions.Subscribe(onNext) is the better match
		// and the call is not ambiguous.
		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted = null)
		{
			return onCompleted == null
				? System.ObservableExtensions.Subscribe(source, onNext)
				: System.ObservableExtensions.Subscribe(source, onNext, onCompleted);
		}
	}

	/// <summary>Runs calls posted from other threads in its Update, on the frame loop.</summary>
	internal class MainThreadDispatcher : MonoBehaviour
	{
		static readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();
		static readonly SynchronizationContext context = new QueueContext();
		static MainThreadDispatcher instance;

		class QueueContext : SynchronizationContext
		{
			public override void Post(SendOrPostCallback d, object state) { queue.Enqueue(() => d(state)); }
		}

		/// <summary>Made on the frame loop when a pipeline is built, so the dispatcher exists by then.</summary>
		internal static SynchronizationContext Context
		{
			get
			{
				if (instance == null)
				{
					var go = new GameObject("MainThreadDispatcher");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<MainThreadDispatcher>();
				}
				return context;
			}
		}

		void Update()
		{
			while (queue.TryDequeue(out Action action)) action();
		}
	}
}

namespace UniRx.Triggers
{
	public static class ObservableTriggerExtensions
	{
		public static IObservable<System.Reactive.Unit> UpdateAsObservable(this Component component)
		{
			ObservableUpdateTrigger trigger = component.GetComponent<ObservableUpdateTrigger>();
			if (trigger == null) trigger = component.gameObject.AddComponent<ObservableUpdateTrigger>();
			return trigger.Updates;
		}
	}

	internal class ObservableUpdateTrigger : MonoBehaviour
	{
		readonly System.Reactive.Subjects.Subject<System.Reactive.Unit> updates = new System.Reactive.Subjects.Subject<System.Reactive.Unit>();

		internal IObservable<System.Reactive.Unit> Updates { get { return updates; } }

		void Update() { updates.OnNext(System.Reactive.Unit.Default); }

		void OnDestroy() { updates.OnCompleted(); }
	}
}
