namespace System.Threading.Tasks
{
	/// <summary>
	/// Exposes a task through the Begin/End (IAsyncResult) pattern of the WCF asynchronous contracts.
	/// </summary>
	public static class TaskAsyncExtensions
	{
		/// <summary>
		/// Returns a task that completes as the given one does, carries the state as its AsyncState and
		/// calls the callback when it is done.
		/// </summary>
		public static Task ToAsync( this Task task, AsyncCallback callback, object state )
		{
			var tcs = new TaskCompletionSource<object>( state );
			task.ContinueWith( t =>
			{
				tcs.TrySetFromTask( t );
				if( callback != null ) callback( tcs.Task );
			}, TaskContinuationOptions.ExecuteSynchronously );
			return tcs.Task;
		}

		/// <summary>
		/// As above, keeping the result so that the End method can read it from the Task of TResult.
		/// </summary>
		public static Task<TResult> ToAsync<TResult>( this Task<TResult> task, AsyncCallback callback, object state )
		{
			var tcs = new TaskCompletionSource<TResult>( state );
			task.ContinueWith( t =>
			{
				tcs.TrySetFromTask( t );
				if( callback != null ) callback( tcs.Task );
			}, TaskContinuationOptions.ExecuteSynchronously );
			return tcs.Task;
		}
	}
}
