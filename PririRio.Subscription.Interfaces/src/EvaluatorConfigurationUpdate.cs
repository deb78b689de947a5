using System.Collections.Generic;

namespace PririRio.Subscription.Interfaces
{
    /// <summary>
    ///     Wrapper around the configuration updates for evaluators.
    /// </summary>
    /// <typeparam name="TEvaluatorConfiguration">
    ///     Specific evaluator configuration that is being updated.
    /// </typeparam>
    public class EvaluatorConfigurationUpdate<TEvaluatorConfiguration>
    {
        /// <summary>
        ///     Initializes a new instance of the
        ///     <see cref="T:EvaluatorConfigurationUpdate{TEvaluatorConfiguration}"/> class.
        /// </summary>
        /// <param name="evaluatorConfiguration">
        ///     Specific evaluator configuration that is being updated.
        /// </param>
        public EvaluatorConfigurationUpdate(
            TEvaluatorConfiguration evaluatorConfiguration)
            : this(evaluatorConfiguration, new List<string>())
        {
        }

        /// <summary>
        ///     Initializes a new instance of the
        ///     <see cref="T:EvaluatorConfigurationUpdate{TEvaluatorConfiguration}"/> class.
        /// </summary>
        /// <param name="evaluatorConfiguration">
        ///     Specific evaluator configuration that is being updated.
        /// </param>
        /// <param name="updatedId">
        ///     Specific id on the evaluator configuration that is being updated.
        /// </param>
        public EvaluatorConfigurationUpdate(
            TEvaluatorConfiguration evaluatorConfiguration,
            string updatedId)
            : this(evaluatorConfiguration, new List<string>() { updatedId })
        {
        }

        /// <summary>
        ///     Initializes a new instance of the
        ///     <see cref="T:EvaluatorConfigurationUpdate{TEvaluatorConfiguration}"/> class.
        /// </summary>
        /// <param name="evaluatorConfiguration">
        ///     Specific evaluator configuration that is being updated.
        /// </param>
        /// <param name="updatedIds">
        ///     Specific ids on the evaluator configuration that is being updated.
        /// </param>
        public EvaluatorConfigurationUpdate(
            TEvaluatorConfiguration evaluatorConfiguration,
            IEnumerable<string> updatedIds)
        {
            // The configuration is kept as given, not copied, so later changes to that object are
            // visible through this update.
            EvaluatorConfiguration = evaluatorConfiguration;
            // The ids are copied into a new list, so changes to the caller's sequence after
            // construction do not affect this update. A null sequence throws here. The single-id
            // constructor passes a one-element list, which may hold a null id; the first
            // constructor passes an empty list, meaning no specific ids were named.
            UpdatedIds = new List<string>(updatedIds);
        }

        /// <summary>
        ///     Gets the specific evaluator configuration updated.
        /// </summary>
        public TEvaluatorConfiguration EvaluatorConfiguration { get; private set; }

        /// <summary>
        ///     Gets the specific ids on the evaluator configuration that was updated.
        /// </summary>
        public IList<string> UpdatedIds { get; private set; }
    }
}
