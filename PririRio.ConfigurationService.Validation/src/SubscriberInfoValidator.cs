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
            // failure. A null dictionary is reported by the NotNull rule above.
            RuleForEach(x => x.EndpointInfoDictionary.Values).SetValidator(new EndpointInfoValidator()).When(x => x.EndpointInfoDictionary != null);

            RuleFor(x => x.InfoDictionary).NotNull();
            RuleFor(x => x.InfoDictionary).NotEmpty();
            RuleForEach(x => x.InfoDictionary.Values).SetValidator(new SubscriptionInfoValidator()).When(x => x.InfoDictionary != null);
            // Each subscription's Detail.EndpointId must be a key of EndpointInfoDictionary; one
            // missing key fails the whole collection with a single message.
            RuleFor(x => x.InfoDictionary.Values).Must((sub, subs) => ReferToExistingEndpoints(sub,subs)).WithMessage("At least one SubscriptionInfo.EndpointId does not exist in the SubscriberInfo.EndpointInfoDictionary.").When(x => x.InfoDictionary != null);
        }


        /// <summary>
        /// Returns true for an empty sequence. A null endpoint dictionary, a null Detail or a null
        /// EndpointId is left to the rules that report it.
        /// </summary>
        private bool ReferToExistingEndpoints(SubscriberInfo subscriberInfo, IEnumerable<SubscriptionInfo> subscriptionInfos)
        {
            if (subscriberInfo.EndpointInfoDictionary == null)
            {
                return true;
            }
            foreach (var subscriptionInfo in subscriptionInfos)
            {
                if (subscriptionInfo.Detail == null || subscriptionInfo.Detail.EndpointId == null)
                {
                    continue;
                }
                if (!subscriberInfo.EndpointInfoDictionary.ContainsKey(subscriptionInfo.Detail.EndpointId))
                    return false;
            }

            return true;
        }

    }
}
