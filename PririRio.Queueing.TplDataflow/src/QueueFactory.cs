/*
 * Builds ActionBlockQueue instances whose block options take their parallelism from configuration,
 * all sharing one performance counter factory.
 */
using System;
using System.Threading.Tasks.Dataflow;
using PririRio.Queueing.Interfaces;
using PririRio.Configuration.Interfaces;
using PririRio.PerformanceCounters.Interfaces;

namespace PririRio.Queueing.TplDataflow {
	public class QueueFactory : IQueueFactory {
		public QueueFactory(IInternalConfiguration configuration, IPerformanceCounterFactory performanceCounterFactory) {
			this.Configuration = configuration;
			this.PerformanceCounterFactory = performanceCounterFactory;
		}

		private IInternalConfiguration Configuration { get; set; }

		private IPerformanceCounterFactory PerformanceCounterFactory { get; set; }

		public IQueue<T> CreateQueue<T>(string name, Action<T> dequeueAction) {
			var options = new ExecutionDataflowBlockOptions();
			// Lets several threads post to the block at once, since Enqueue may be called
			// concurrently.
			options.SingleProducerConstrained = false;
			// With a value above 1, dequeue actions for different items may run in parallel and
			// finish out of order.
			options.MaxDegreeOfParallelism = this.Configuration.MaxDegreeOfParallelism;

			var queue = new ActionBlockQueue<T>(
				name,
				dequeueAction,
				options,
				this.PerformanceCounterFactory);

			return queue;
		}
	}
}
