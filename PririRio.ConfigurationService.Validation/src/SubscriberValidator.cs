/*
 * Checks a subscriber as a whole. It needs a non-empty Id, non-empty Endpoints that each pass
 * EndpointInfoValidator, and non-empty Subscriptions that each pass
 * ClientSubscriptionInfoValidator. A final cross-check requires every subscription's EndpointId to
 * match one of the subscriber's endpoints.
 */
using System;
using System.Linq;
using FluentValidation;
using PririRio.ConfigurationService.Interfaces;

namespace PririRio.ConfigurationService.Validation
{
    public class SubscriberValidator : AbstractValidator<Subscriber>
    {
        public SubscriberValidator()
        {
            RuleFor(x => x.Id).NotNull();
            RuleFor(x => x.Id).NotEmpty();
            RuleFor(x => x.Endpoints).NotNull();
            RuleFor(x => x.Endpoints).NotEmpty();
            RuleForEach(x => x.Endpoints).SetValidator(new EndpointInfoValidator());
            RuleFor(x => x.Subscriptions).NotNull();
            RuleFor(x => x.Subscriptions).NotEmpty();
            RuleForEach(x => x.Subscriptions).SetValidator(new ClientSubscriptionInfoValidator());
            RuleFor(x => x.Subscriptions).Must((sub, subs) => ReferToExistingEndpoints(sub, subs))
                .WithMessage("A Subscription EndpointId does not exist in the Subscriber's list of endpoints.");
        }

        private bool ReferToExistingEndpoints(Subscriber subscriber, ClientSubscriptionInfoCollection clientSubscriptionInfoCollection)
        {
            // A null collection returns true so that only the NotNull rules report it, not this
            // cross-check too.
            if (clientSubscriptionInfoCollection == null || subscriber.Endpoints == null)
            {
                return true;
            }
            foreach (var csi in clientSubscriptionInfoCollection)
            {
                // Matches EndpointId against the endpoint Ids with Equals. For example, endpoints
                // {A, B} with subscriptions on A and C fail at C, and the first unmatched
                // subscription ends the loop.
                if (subscriber.Endpoints.FirstOrDefault(ei => ei.Id.Equals(csi.EndpointId)) == null)
                {
                    return false;
                }
            }
            return true;
        }

    }
}
