/*
 * Same begin/end wrapping as the typed result, but for end delegates that return nothing. The only
 * outcome kept is an exception thrown by the end action, which the static End rethrows.
 */
using System;

namespace PririRio.Threading
{
	public class AsyncResultVoid<TRequest> : AsyncResultBase<TRequest> where TRequest : class
	{
		private readonly object _endActionLockObject = new object();
		private readonly Action<IAsyncResult> _endAction;

		/// <summary>
		/// Waits until the wrapped call has finished and the end action has run, then rethrows its
		/// failure on the caller's thread.
		/// </summary>
		public static void End( IAsyncResult asyncResult )
		{
			var asyncResult_ = asyncResult as AsyncResultVoid<TRequest>;
			asyncResult_.End();
			if( null != asyncResult_.Exception )
			{
				throw asyncResult_.Exception;
			}
		}

		public AsyncResultVoid( Exception exception, TRequest request, AsyncCallback callback, object state ) 
			: base( exception, request, callback, state )
		{
			End();
			Complete();
		}

		public AsyncResultVoid( Func<TRequest, AsyncCallback, object, IAsyncResult> beginFunc, TRequest request, 
			AsyncCallback callback, object state, Action<IAsyncResult> endAction ) : base( beginFunc, request, callback, state )
		{
			_endAction = endAction;
			m_wrappedAsyncResult = Begin();
		}

		public Action<IAsyncResult> EndAction
		{
			get
			{
				return _endAction;
			}
		}

		/// <summary>
		/// Double-checked on m_endCalled, so the end action runs at most once when Callback and the
		/// static End race. The losing thread waits on the lock until the outcome is stored. With
		/// no end action, as in the exception constructor, the exception set by the base stays.
		/// </summary>
		protected override void End(  )
		{
			if( false == m_endCalled )
			{
				lock( _endActionLockObject )
				{
					if( false == m_endCalled )
					{
						if( null != WrappedAsyncResult && false == WrappedAsyncResult.IsCompleted )
						{
							WrappedAsyncResult.AsyncWaitHandle.WaitOne( );
						}

						try
						{
							if( null != EndAction )
							{
								EndAction( WrappedAsyncResult );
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
	}
}
