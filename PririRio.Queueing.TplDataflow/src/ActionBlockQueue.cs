/*
 * Wraps a TPL Dataflow ActionBlock as a queue. Enqueue pairs each item with a started timing
 * counter, or null if the counter fails, and posts the pair. The block then runs
 * InternalDequeueMethod, which completes the counter before calling the current dequeue action.
 * Setting a new action swaps in a fresh block.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks.Dataflow;
using PririRio.Queueing.Interfaces;
using PririRio.PerformanceCounters.Interfaces;

namespace PririRio.Queueing.TplDataflow {
	public class ActionBlockQueue<T> : IQueue<T> {
		public ActionBlockQueue(string name,
			Action<T> dequeueAction,
			ExecutionDataflowBlockOptions options,
			IPerformanceCounterFactory performanceCounterFactory) {
			this.Name = name;
			// Options must be assigned before DequeueAction, because the DequeueAction setter
			// builds the ActionBlock from Options.
			this.Options = options;
			this.DequeueAction = dequeueAction;
			this.PerformanceCounterFactory = performanceCounterFactory;
		}

		public string Name { get; private set; }

		public void Enqueue(T item) {
			IOperationCounter counter = null;

			// A counter failure must not stop the enqueue; if creation throws, counter stays null
			// and the dequeue side's null-conditional call skips it.
			try {
				counter = this.PerformanceCounterFactory.CreateOperationCounter(this.Name);
				counter.Start();
			}
			catch {
			}

			var entryPair = new Tuple<IOperationCounter, T>(counter, item);

			this.ActionBlock.Post(entryPair);
		}

		private Action<T> _DequeueAction;
		public Action<T> DequeueAction {
			private get {
				return this._DequeueAction;
			}

			set {
				this._DequeueAction = value;

				var previousBlock = this.ActionBlock;
				// Later posts go to the new block, while the old one still drains the items it
				// already accepted after Complete.
				this.ActionBlock = new ActionBlock<Tuple<IOperationCounter, T>>(t => this.InternalDequeueMethod(t), this.Options);

				// complete the previous block once it has been replaced
				if (previousBlock != null) {
					previousBlock.Complete();
				}
			}
		}

		private void InternalDequeueMethod(Tuple<IOperationCounter, T> entry) {
			try {
				entry.Item1?.Complete();
			}
			catch {
				try {
					entry.Item1.Abort();
				}
				catch {
					// do nothing...
				}
			}

			try {
				this.DequeueAction.Invoke(entry.Item2);
			}
			catch {
				// a failing item must not fault the block for the items after it
			}
		}

		private IPerformanceCounterFactory PerformanceCounterFactory { get; set; }

		/// <summary>
		/// Counts waiting input of the current block only, so items still draining in a replaced
		/// block are left out.
		/// </summary>
		public int Count => this.ActionBlock.InputCount;

		private ExecutionDataflowBlockOptions Options { get; set; }

		private ActionBlock<Tuple<IOperationCounter, T>> ActionBlock { get; set; }
	}
}
