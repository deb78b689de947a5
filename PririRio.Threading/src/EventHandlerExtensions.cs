/*
 * Raises an event by calling each subscribed delegate on its own, so a handler that throws neither
 * stops the later handlers nor reaches the code that raised the event.
 */
using System;
using System.Threading.Tasks;

namespace PririRio.Threading
{
	/// <summary>
	/// http://stackoverflow.com/questions/2845329/what-happens-to-the-other-registered-event-handlers-when-one-throws-an-except
	/// </summary>
	public static class EventHandlerExtensions
	{
		public static void Fire<T>( this EventHandler<T> eventHandler, object sender, T eventArgs )
		{
			if( null == eventHandler )
				return;

			foreach( var dlgt in eventHandler.GetInvocationList() )
			{
				try
				{
					dlgt.DynamicInvoke( new object[] { sender, eventArgs } );
				}
				catch
				{
				}
			}

		}

		public static void FireParallel<T>( this EventHandler<T> eventHandler, object sender, T eventArgs )
		{
			if( null == eventHandler )
				return;

			// Handlers run concurrently on pool threads in no set order; the call returns only
			// after all of them have finished.
			Parallel.ForEach( eventHandler.GetInvocationList(), dlgt =>
			{
				try
				{
					dlgt.DynamicInvoke( new object[] { sender, eventArgs } );
				}
				catch
				{
				}
			} );
		}
	}
}
