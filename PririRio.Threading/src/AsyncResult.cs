/*
 * Wraps a begin/end asynchronous call pair as an IAsyncResult that carries a typed response. The
 * second constructor starts the call at once, and the base Callback runs End and then Complete
 * when it finishes. The first constructor builds a result that is already finished and holds a
 * given exception.
 */
using System;

namespace PririRio.Threading
{
	public class AsyncResult<TRequest, TResponse> : AsyncResultBase<TRequest> where TRequest : class where TResponse : class
	{
		private readonly object _endActionLockObject = new object();
		private readonly Func<IAsyncResult, TResponse> _endFunc;

		protected TResponse m_response;

		/// <summary>
		/// Blocks through the instance End until the wrapped call has finished, then rethrows on
		/// the caller's thread any exception the end delegate threw, or returns its response.
		/// </summary>
		public static TResponse End( IAsyncResult asyncResult )
		{
			var asyncResult_ = asyncResult as AsyncResult<TRequest, TResponse>;
			asyncResult_.End();
			if( null != asyncResult_.Exception )
			{
				throw asyncResult_.Exception;
			}
			return asyncResult_.Response;
		}

		public AsyncResult( Exception exception, TRequest request, AsyncCallback callback, object state )
			: base( exception, request, callback, state )
		{
			End();
			Complete();
		}

		public AsyncResult( Func<TRequest, AsyncCallback, object, IAsyncResult> beginFunc, TRequest request,
			AsyncCallback callback, object state, Func<IAsyncResult, TResponse> endFunc ) : base( beginFunc, request, callback, state )
		{
			_endFunc = endFunc;
			// Begin may already have run Callback, which stores the same wrapped result, so this
			// assignment only matters for a call that finishes later.
			m_wrappedAsyncResult = Begin();
		}

		protected override void End()
		{
			if( false == m_endCalled )
			{
				lock( _endActionLockObject )
				{
					if( false == m_endCalled )
					{
						// The wait is skipped when Callback already delivered a completed result,
						// or when there is no wrapped call, as in the exception constructor.
						if( null != WrappedAsyncResult && false == WrappedAsyncResult.IsCompleted )
						{
							WrappedAsyncResult.AsyncWaitHandle.WaitOne();
						}

						try
						{
							if( null != EndFunc )
							{
								Response = EndFunc( WrappedAsyncResult );
							}
						}
						catch( Exception e )
						{
							Exception = e;
						}

						m_endCalled = true;
					}
				}
			}
		}

		public Func<IAsyncResult, TResponse> EndFunc
		{
			get
			{
				return _endFunc;
			}
		}

		public TResponse Response
		{
			get
			{
				return m_response;
			}
			private set
			{
				m_response = value;
			}
		}

	}
}
