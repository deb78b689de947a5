using System.Collections.Generic;
using FluentValidation;
using PririRio.DataContracts;

namespace PririRio.ConfigurationService.Validation
{
    public class SubscriberInfoValidator : AbstractValidator<SubscriberInfo>
    {
        public SubscriberInfoValidator()
        {
            RuleFor(x => x.Id).NotNull();
            RuleFor(x => x.Id).NotEmpty();
            RuleFor(x => x.EndpointInfoDictionary).NotNull();
            RuleFor(x => x.EndpointInfoDictionary).NotEmpty();
            // Every endpoint value is validated separately, so one bad endpoint reports its own
            // failure.
            RuleForEach(x => x.EndpointInfoDictionary.Values).SetValidator(new EndpointInfoValidator());

            RuleFor(x => x.InfoDictionary).NotNull();
            RuleFor(x => x.InfoDictionary).NotEmpty();
            RuleForEach(x => x.InfoDictionary.Values).SetValidator(new SubscriptionInfoValidator());
            // Each subscription's Detail.EndpointId must be a key of EndpointInfoDictionary; one
            // missing key fails the whole collection with a single message.
            RuleFor(x => x.InfoDictionary.Values).Must((sub, subs) => ReferToExistingEndpoints(sub,subs)).WithMessage("At least one SubscriptionInfo.EndpointId does not exist in the SubscriberInfo.EndpointInfoDictionary.");
        }


        /// <summary>
        /// Returns true for an empty sequence. Dereferences Detail and EndpointInfoDictionary
        /// without null checks.
        /// </summary>
        private bool ReferToExistingEndpoints(SubscriberInfo subscriberInfo, IEnumerable<SubscriptionInfo> subscriptionInfos)
        {
            foreach (var subscriptionInfo in subscriptionInfos)
            {
                if (!subscriberInfo.EndpointInfoDictionary.ContainsKey(subscriptionInfo.Detail.EndpointId))
                    return false;
            }

            return true;
        }

    }
}
