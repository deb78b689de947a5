/*
 * Holds the state shared by the typed and void async-result wrappers: the request, the caller's
 * callback and state, the wrapped IAsyncResult, a wait event and any captured exception. A wrapper
 * either starts with an exception and finishes at once, or passes Callback to the begin delegate
 * as its completion callback. In both paths the subclass End stores the outcome before Complete
 * marks the result finished, sets the event and calls the caller's callback.
 */
using System;
using System.Threading;

namespace PririRio.Threading
{
	public abstract class AsyncResultBase<TRequest> :
		IAsyncResult, IDisposable where TRequest : class
	{
		/// <summary>
		/// Created on first use under a lock with a second null check, so concurrent readers of
		/// AsyncWaitHandle share one event; Dispose closes it.
		/// </summary>
		private ManualResetEvent _manualResetEvent;
		private readonly object _manualResetEventLockObject = new object();
		protected readonly TRequest m_request;
		protected readonly AsyncCallback m_asyncCallback;
		protected readonly object m_asyncState;
		protected IAsyncResult m_wrappedAsyncResult;
		protected readonly Func<TRequest, AsyncCallback, object, IAsyncResult> m_beginFunc;

		private AsyncResultBase( TRequest request, AsyncCallback callback, object state )
		{
			m_request = request;
			m_asyncCallback = callback;
			m_asyncState = state;
		}

		protected AsyncResultBase( Exception exception, TRequest request, AsyncCallback callback, object state ) : this( request, callback, state )
		{
			Exception = exception;
			// An exception result never starts an operation, so it reports synchronous completion.
			CompletedSynchronously = true;
		}

		protected AsyncResultBase( Func<TRequest, AsyncCallback, object, IAsyncResult> beginFunc, TRequest request, AsyncCallback callback, object state )
			: this( request, callback, state )
		{
			m_beginFunc = beginFunc;
		}

		public ManualResetEvent ManualResetEvent
		{
			get
			{
				if( null == _manualResetEvent )
				{
					lock( _manualResetEventLockObject )
					{
						if( null == _manualResetEvent )
						{
							_manualResetEvent = new ManualResetEvent( false );
						}
					}
				}
				return _manualResetEvent;
			}
		}

		protected IAsyncResult Begin()
		{
			// Callback, not the caller's callback, is handed to the begin delegate, with a null
			// state; the caller's state is only exposed through AsyncState.
			return m_beginFunc( Request, Callback, null );
		}

		/// <summary>
		/// End must run before Complete so the result or exception is stored before waiters wake or
		/// the user callback reads it. The wrapped result is kept first, because a begin call that
		/// completes at once calls back before Begin has returned it.
		/// </summary>
		protected void Callback( IAsyncResult asyncResult )
		{
			m_wrappedAsyncResult = asyncResult;
			End();
			Complete();
		}

		protected abstract void End();

		protected void Complete()
		{
			// IsCompleted turns true before the event releases any waiter.
			_isCompleted = true;
			ManualResetEvent.Set();
			if( HasCallback )
			{
				// The caller's callback receives this wrapper rather than the wrapped result, so
				// it can pass it to the static End of the subclass.
				m_asyncCallback( this );
			}
		}

		public TRequest Request
		{
			get
			{
				return m_request;
			}
		}

		public AsyncCallback AsyncCallback
		{
			get
			{
				return m_asyncCallback;
			}
		}

		public object AsyncState
		{
			get
			{
				return m_asyncState;
			}
		}

		public IAsyncResult WrappedAsyncResult
		{
			get
			{
				return m_wrappedAsyncResult;
			}
		}

		public Func<TRequest, AsyncCallback, object, IAsyncResult> BeginFunc
		{
			get
			{
				return m_beginFunc;
			}
		}

		public WaitHandle AsyncWaitHandle
		{
			get
			{
				return ManualResetEvent;
			}
		}

		public bool CompletedSynchronously { get; set; }

		private bool _isCompleted = false;
		public bool IsCompleted
		{
			get
			{
				return _isCompleted;
			}
		}

		public bool HasCallback
		{
			get
			{
				return !( null == m_asyncCallback );
			}
		}

		protected bool m_endCalled = false;
		private Exception _exception = null;
		protected Exception Exception
		{
			get
			{
				return _exception;
			}
			set
			{
				_exception = value;
			}
		}

		#region IDisposable Members

		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		private bool _disposed = false;

		/// <summary>
		/// The event is closed only once; later calls skip the work.
		/// </summary>
		private void Dispose( bool disposing )
		{
			if( !_disposed )
			{
				if( disposing )
				{
					if( _manualResetEvent != null )
					{
						_manualResetEvent.Close();
						_manualResetEvent = null;
					}
				}
			}

			_disposed = true;
		}
		#endregion
	}
}
