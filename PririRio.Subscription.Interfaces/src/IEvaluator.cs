using PririRio.DataContracts;
using PririRio.Messages.Interfaces;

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
        ///     Evaluate criteria.
        /// </summary>
        /// <param name="messageWrapper">
        ///     The message evaluated.
        /// </param>
        /// <param name="evaluationResult">
        ///     Evaluation result the matches are added to.
        /// </param>
        void Evaluate(IMessage messageWrapper, EvaluationResult evaluationResult);
    }
}
