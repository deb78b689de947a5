/*
 * Checks that a SubscriptionInfo refers only to filters and an endpoint that its own
 * SubscriberInfo knows, and builds the failure message while it checks. IsValid writes that
 * message into an instance field and CreateValidationError reads it back. So the error must be
 * created after IsValid, on the same instance, and it shows the latest call.
 */
using System.Text;
using FluentValidation.Results;
using FluentValidation.Validators;
using PririRio.DataContracts;

namespace PririRio.ConfigurationService.Validation
{
    public class
        SubscriberInfoMustContainSubscriptionElementIdsValidator : PropertyValidator
    {
        string _validationMessage;


        public SubscriberInfoMustContainSubscriptionElementIdsValidator()
            : base("")
        {
        }

        protected override bool IsValid(PropertyValidatorContext context)
        {
            // A null or wrongly typed value fails here without updating the message field.
            if (!(context.PropertyValue is SubscriptionInfo))
                return false;

            var subscriptionInfo = context.PropertyValue as SubscriptionInfo;
            bool validated = true;

            // The filter prefix is always written. For example, FilterIds {a, b} with only a known
            // and unknown endpoint E gives "Non-existing filterIds: b, Non-existing endpoints: E".
            var exceptionStringBuilder = new StringBuilder("Non-existing filterIds: ");
            foreach (var filterId in subscriptionInfo.FilterIds)
            {
                if (!subscriptionInfo.SubscriberInfo.FilterInfoDictionary.ContainsKey(filterId))
                {
                    validated = false;
                    exceptionStringBuilder.Append(filterId);
                    exceptionStringBuilder.Append(", ");
                }
            }

            if(!subscriptionInfo.SubscriberInfo.EndpointInfoDictionary.ContainsKey(subscriptionInfo.Detail.EndpointId))
            {
                validated = false;
                exceptionStringBuilder.Append("Non-existing endpoints: ");
                exceptionStringBuilder.Append(subscriptionInfo.Detail.EndpointId);                
            }

            _validationMessage = exceptionStringBuilder.ToString();
            return validated;
        }

        /// <summary>
        /// The failure carries the message built by IsValid instead of the empty template given to
        /// the base constructor.
        /// </summary>
        protected override ValidationFailure CreateValidationError(
            PropertyValidatorContext context)
        {
            var error = new ValidationFailure(
                context.PropertyName, _validationMessage, context.PropertyValue);

            if (CustomStateProvider != null)
            {
                error.CustomState = CustomStateProvider(context);
            }

            return error;
        }
    }
}
