/*
 * Evaluator for subscriber configurations. It inherits initialization and filter-table evaluation
 * unchanged and only supplies its log identifier.
 */
using System.ServiceModel.Dispatcher;
using PririRio.DataContracts;
using PririRio.Logging.Interfaces;
using PririRio.Subscription.Interfaces;

namespace PririRio.Subscription.Evaluators
{
    public class SubscriptionEvaluator : EvaluatorBase<SubscriberConfiguration, SubscriberInfo, SubscriptionInfo, SubscriptionDetail>
    {
        public SubscriptionEvaluator(ILogger logger, IMessageFilterFactory messageFilterfactory)
            : base(logger, messageFilterfactory)
        {
        }

        protected override string LogIdentifier
        {
            get { return "SubscriptionEvaluator"; }
        }
    }
}
