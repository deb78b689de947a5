/*
 * Evaluator for publisher configurations, whose elements carry receive-port info and detail. The
 * generic evaluator base supplies its filter tables and matching.
 */
using PririRio.DataContracts;
using PririRio.Logging.Interfaces;

namespace PririRio.Subscription.Evaluators
{
    using Messages.Interfaces;
    using Subscription.Interfaces;

    public class ReceivePortEvaluator : EvaluatorBase<PublisherConfiguration, PublisherInfo, ReceivePortInfo, ReceivePortDetail>
    {
        public ReceivePortEvaluator(ILogger logger, IMessageFilterFactory messageFilterFactory)
            : base(logger, messageFilterFactory)
        {
        }

        /// <summary>
        /// Identifies this evaluator in log output.
        /// </summary>
        protected override string LogIdentifier
        {
            get { return "ReceivePortEvaluator"; }
        }

        /// <summary>
        /// Adds no behavior of its own and hands the message and result straight to the base
        /// implementation.
        /// </summary>
        public override void Evaluate(IMessage messageWrapper, EvaluationResult evaluationResult)
        {
            base.Evaluate(messageWrapper, evaluationResult);
        }
    }
}
