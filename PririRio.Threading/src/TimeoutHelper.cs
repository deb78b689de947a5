/*
 * Calls a callback at most once with the state and whether time ran out. The timer calls it with
 * true after timeoutMs, Complete calls it with false, and whichever comes first wins.
 */
using System;
using System.Threading;

namespace PririRio.Threading
{
	public class TimeoutHelper<TState>
	{
		int Guard;

		public TimeoutHelper( Action<TState, bool> callback, TState state, int timeoutMs )
		{
			State = state;
			TimeoutMs = timeoutMs;
			Callback = callback;
			// The timer is created stopped and started only after the Timer property is set,
			// because TimerCallback disposes it and must not find it null.
			Timer = new Timer( TimerCallback, true, Timeout.Infinite, Timeout.Infinite );
			Timer.Change( timeoutMs, Timeout.Infinite );
		}

		public void Complete()
		{
			TimerCallback( false );
		}

		public TState State { get; private set; }

		public int TimeoutMs { get; private set; }

		private Action<TState, bool> Callback { get; set; }

		private Timer Timer { get; set; }

		private bool _isTimedOut;
		public bool IsTimedOut
		{
			get
			{
				return _isTimedOut;
			}

			set
			{
				_isTimedOut = value;
			}
		}

		private void TimerCallback( object isTimedOut )
		{
			// Atomically claims Guard, so only the first of the timer and Complete goes on and the
			// other returns.
			if( 1 == Interlocked.CompareExchange( ref Guard, 1, 0 ) )
				return;

			IsTimedOut = ( bool )isTimedOut;
			Timer.Dispose();
			Callback( State, IsTimedOut );
		}
	}
}
