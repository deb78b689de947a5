namespace PririRio.Subscription.Interfaces
{
    /// <summary>
    ///     Evaluator for service request message against message filters.
    /// </summary>
    /// <typeparam name="TEvaluatorConfiguration">
    ///     Specific evaluator configuration.
    /// </typeparam>
    public interface IEvaluator<TEvaluatorConfiguration>
    {
        /// <summary>
        ///     Initialize the evaluator using the configuration.
        /// </summary>
        /// <param name="configuration">
        ///     Specific evaluator configuration.
        /// </param>
        void Initialize(TEvaluatorConfiguration configuration);

        /// <summary>
        ///     Update the evaluator using the configuration.
        /// </summary>
        /// <param name="configurationUpdate">
        ///     Specific evaluator configuration update.
        /// </param>
        void Update(EvaluatorConfigurationUpdate<TEvaluatorConfiguration> configurationUpdate);

        /// <summary>
        ///     Evaluate criteria.
        /// </summary>
        /// <param name="evaluationResult">
        ///     Evaluation result and source criteria.
        /// </param>
        void Evaluate(EvaluationResult evaluationResult);
    }
}
