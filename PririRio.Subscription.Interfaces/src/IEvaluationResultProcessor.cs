using System.Transactions;
using PririRio.DataContracts;

namespace PririRio.Subscription.Interfaces
{
    /// <summary>
    ///     Processes the evaluation results.
    /// </summary>
    public interface IEvaluationResultProcessor
    {
        /// <summary>
        ///     Processes the evaluation result.
        /// </summary>
        /// <param name="subscriptionEvaluationResult">
        ///     The results to process.
        /// </param>
        /// <param name="transaction">
        ///     Transaction to use when dealing with queue persistance.
        /// </param>
        void ProcessEvaluationResult(
            EvaluationResult subscriptionEvaluationResult, 
            Transaction transaction);
    }
}
