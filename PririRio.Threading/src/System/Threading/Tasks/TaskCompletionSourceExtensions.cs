/*
 * Copies the final state of a finished task into a TaskCompletionSource: its result, the inner
 * exceptions of its failure, or its cancellation. SetFromTask throws if the source is already
 * completed, and TrySetFromTask returns false in that case. Both throw InvalidOperationException
 * for a task that has not finished.
 */
using System;

namespace System.Threading.Tasks
{
	public static class TaskCompletionSourceExtensions
	{
		public static void SetFromTask<TResult>( this TaskCompletionSource<TResult> resultSetter, Task task )
		{
			switch( task.Status )
			{
				case TaskStatus.RanToCompletion:
					// A non-generic or differently typed task that succeeded gives
					// default(TResult), for example null for a reference type.
					resultSetter.SetResult( task is Task<TResult> ? ( ( Task<TResult> ) task ).Result : default( TResult ) );
					break;
				case TaskStatus.Faulted:
					// Passing the inner exceptions stops the source's task from wrapping the
					// failed task's AggregateException inside another one.
					resultSetter.SetException( task.Exception.InnerExceptions );
					break;
				case TaskStatus.Canceled:
					resultSetter.SetCanceled();
					break;
				default:
					throw new InvalidOperationException( "The task was not completed." );
			}
		}

		public static void SetFromTask<TResult>( this TaskCompletionSource<TResult> resultSetter, Task<TResult> task )
		{
			resultSetter.SetFromTask( ( Task ) task );
		}

		public static bool TrySetFromTask<TResult>( this TaskCompletionSource<TResult> resultSetter, Task task )
		{
			switch( task.Status )
			{
				case TaskStatus.RanToCompletion:
					return resultSetter.TrySetResult( task is Task<TResult> ? ( ( Task<TResult> ) task ).Result : default( TResult ) );
				case TaskStatus.Faulted:
					return resultSetter.TrySetException( task.Exception.InnerExceptions );
				case TaskStatus.Canceled:
					return resultSetter.TrySetCanceled();
				default:
					throw new InvalidOperationException( "The task was not completed." );
			}
		}

		public static bool TrySetFromTask<TResult>( this TaskCompletionSource<TResult> resultSetter, Task<TResult> task )
		{
			return resultSetter.TrySetFromTask( ( Task ) task );
		}
	}
}
