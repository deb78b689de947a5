/*
 * Runs one map function per input in parallel and gathers the outcomes into a list, raising
 * OnResult as each one finishes. Each map task is wrapped so that both success and failure end as
 * a MapReduceResult, which lets Reduce wait on all wrappers without faults. Subclasses decide how
 * a map task starts: on the thread pool for a plain function, or by calling a function that
 * returns a task. ExecuteAsync maps the constructor inputs and then reduces, and AddTask can add
 * more work until Reduce finds no new tasks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PririRio.Threading
{
	/// <summary>
	/// Outcome of one input: either a result or an exception, with the other left at its default.
	/// </summary>
	public class MapReduceResult<TState, TInput, TResult> : EventArgs
	{
		public MapReduceResult( TState state, TInput input, TResult result )
		{
			State = state;
			Input = input;
			Result = result;
		}

		public MapReduceResult( TState state, TInput input, Exception exception )
		{
			State = state;
			Input = input;
			Exception = exception;
		}

		public TState State { get; private set; }

		public TInput Input { get; private set; }

		public TResult Result { get; set; }

		public Exception Exception { get; set; }
	}

	public class MapReduceResultList<TState, TInput, TResult> : List<MapReduceResult<TState, TInput, TResult>>
	{
		public MapReduceResultList()
		{
		}

		public MapReduceResultList( IEnumerable<MapReduceResult<TState, TInput, TResult>> collection )
			: base( collection )
		{
		}

		public MapReduceResultList( int capacity ) : base( capacity )
		{
		}

		public bool ContainsException()
		{
			return this.Any( mrr => null != mrr.Exception );
		}

		public IEnumerable<TResult> GetResults()
		{
			// For a reference TResult, null results, including those of failed inputs, are
			// skipped. For a non-nullable value type the check passes for every entry, so failed
			// inputs yield default values.
			return this.Where( mrr => null != mrr.Result ).Select( mrr => mrr.Result );
		}

		public IEnumerable<Exception> GetExceptions()
		{
			return this.Where( mrr => null != mrr.Exception ).Select( mrr => mrr.Exception );
		}
	}

	/// <typeparam name="TInput">The function input type</typeparam>
	/// <typeparam name="TResult">The result type</typeparam>
	public abstract class EventingMapReduceBase<TState, TInput, TResult>
	{
		public TState State { get; private set; }

		protected List<TInput> Inputs { get; set; }

		public event EventHandler<ResultEventArgs<TState, TInput, TResult>> OnResult;

		readonly List<Task<MapReduceResult<TState, TInput, TResult>>> _mapTasks;
		/// <summary>
		/// Starts true so that Reduce waits at least once.
		/// </summary>
		private volatile bool _hasNewTasks = true;

		protected EventingMapReduceBase( TState state, IEnumerable<TInput> inputs )
		{
			State = state;
			Inputs = new List<TInput>( inputs );
			// Only an initial capacity; the list grows as AddTask adds work.
			_mapTasks = new List<Task<MapReduceResult<TState, TInput, TResult>>>( Inputs.Count() );
		}

		/// <summary>
		/// Reduce runs synchronously up to its first await, so Map must fill the list first or the
		/// first snapshot would be empty.
		/// </summary>
		public virtual Task<MapReduceResultList<TState, TInput, TResult>> ExecuteAsync()
		{
			Map();
			return Reduce();
		}

		/// <summary>
		/// Tasks added while Reduce is waiting set the flag, making Reduce wait again over the
		/// larger list. The list is locked, since a result handler may add from a pool thread.
		/// </summary>
		public virtual void AddTask( Task<TResult> mapFunc, TInput input )
		{
			_hasNewTasks = true;
			var mapTask = CreateMapTask( mapFunc, input );
			lock( _mapTasks ) _mapTasks.Add( mapTask );
		}

		private void Map()
		{
			foreach( var input in Inputs )
			{
				var mapTask = CreateMapTask( input );
				lock( _mapTasks ) _mapTasks.Add( mapTask );
			}
		}

		private async Task<MapReduceResultList<TState, TInput, TResult>> Reduce()
		{
			//NOTE: Using _hasNewTasks to avoid race conditions
			while( _hasNewTasks )
			{
				_hasNewTasks = false;
				// Waits on a snapshot; the loop repeats if AddTask ran during the wait.
				// ContinueWhenAll never faults, since the map tasks swallow failures into results,
				// but it rejects an empty snapshot, which has nothing to wait for.
				Task<MapReduceResult<TState, TInput, TResult>>[] mapTasks;
				lock( _mapTasks ) mapTasks = _mapTasks.ToArray();
				if( mapTasks.Length > 0 )
					await Task.Factory.ContinueWhenAll( mapTasks, tasks => { } );
			}
			lock( _mapTasks )
			{
				// Entries follow the order in which the tasks were added, not the order in which
				// they finished.
				var mrrl = new MapReduceResultList<TState, TInput, TResult>( _mapTasks.Select( mt => mt.Result ) );
				return mrrl;
			}
		}

		protected abstract Task<MapReduceResult<TState, TInput, TResult>> CreateMapTask( TInput input );

		/// <summary>
		/// Handlers run one after another on the thread of the continuation that finished the map
		/// task, and Fire swallows their exceptions.
		/// </summary>
		protected void FireOnResult( MapReduceResult<TState, TInput, TResult> mrr )
		{
			var roea = new ResultEventArgs<TState, TInput, TResult>( this, mrr );
			OnResult.Fire( this, roea );
		}

		protected Task<MapReduceResult<TState, TInput, TResult>> CreateMapTask( Task<TResult> mapTask, TInput input )
		{
			// Shared by both continuations. Their options split every final state, so exactly one
			// of them runs and sets mrr before the joined task reads it.
			MapReduceResult<TState, TInput, TResult> mrr = null;
			var tOnResult = mapTask.ContinueWith( antecedent => {
				mrr = new MapReduceResult<TState, TInput, TResult>(
					State,
					input,
					antecedent.Result );
				FireOnResult( mrr );
			}, TaskContinuationOptions.OnlyOnRanToCompletion );

			// The stored exception is the AggregateException of the failed task, or a
			// TaskCanceledException for a cancelled one.
			var tOnFaulted = mapTask.ContinueWith( antecedent => {
				mrr = new MapReduceResult<TState, TInput, TResult>(
					State,
					input,
					(Exception)antecedent.Exception ?? new TaskCanceledException( antecedent ) );
				FireOnResult( mrr );
			}, TaskContinuationOptions.NotOnRanToCompletion );

			// Waits for both continuations, one of which ends cancelled, and yields the shared
			// mrr. A wrapper therefore never faults.
			return Task.Factory.ContinueWhenAll( new[] {
				tOnResult,
				tOnFaulted
			}, t => mrr );
		}
	}

	public class EventingFuncMapReduce<TState, TInput, TResult> : EventingMapReduceBase<TState, TInput, TResult>
	{
		public EventingFuncMapReduce( TState state, Func<TState, TInput, TResult> mapFunc,
			params TInput[] inputs )
			: this( state, mapFunc, inputs.AsEnumerable() )
		{ }

		public EventingFuncMapReduce( TState state, Func<TState, TInput, TResult> mapFunc,
		  IEnumerable<TInput> inputs )
			: base( state, inputs )
		{
			MapFunc = mapFunc;
		}

		private Func<TState, TInput, TResult> MapFunc { get; set; }

		protected override Task<MapReduceResult<TState, TInput, TResult>> CreateMapTask( TInput input )
		{
			// Each input gets its own pool task; an exception from MapFunc faults that task and is
			// stored in that input's MapReduceResult.
			var task = Task.Factory.StartNew( () => MapFunc( State, input ) );
			return CreateMapTask( task, input );
		}
	}

	public class EventingTaskMapReduce<TState, TInput, TResult> : EventingMapReduceBase<TState, TInput, TResult>
	{
		public EventingTaskMapReduce( TState state, Func<TState, TInput, Task<TResult>> mapFunc,
			params TInput[] inputs )
			: this( state, mapFunc, inputs.AsEnumerable() )
		{ }

		public EventingTaskMapReduce( TState state, Func<TState, TInput, Task<TResult>> mapFunc,
			IEnumerable<TInput> inputs )
			: base( state, inputs )
		{
			MapFunc = mapFunc;
		}

		private Func<TState, TInput, Task<TResult>> MapFunc { get; set; }

		protected override Task<MapReduceResult<TState, TInput, TResult>> CreateMapTask( TInput input )
		{
			// MapFunc runs on the calling thread until it returns its task. A synchronous throw
			// therefore escapes Map or AddTask instead of becoming a result.
			var task = MapFunc( State, input );
			return CreateMapTask( task, input );
		}
	}

	/// <summary>
	/// Event data for OnResult: the run that raised it and the outcome of the input that finished.
	/// </summary>
	public class ResultEventArgs<TState, TInput, TResult> : EventArgs
	{
		public ResultEventArgs( EventingMapReduceBase<TState, TInput, TResult> eventingMapReduce,
			MapReduceResult<TState, TInput, TResult> mapReduceResult )
		{
			EventingMapReduce = eventingMapReduce;
			this.MapReduceResult = mapReduceResult;
		}

		public EventingMapReduceBase<TState, TInput, TResult> EventingMapReduce
		{
			get;
			private set;
		}

		public MapReduceResult<TState, TInput, TResult> MapReduceResult { get; private set; }
	}
}
