/*
 * Checks one subscription of a subscriber. It requires a non-empty Id and EndpointId and at least
 * one of the action, XPath or topic filters. XPathFilter goes through XPathValidator, TopicFilter
 * through RegexValidator, and SubscriptionFilter must be non-empty. SubscriberValidator runs this
 * on each subscription and separately checks that EndpointId names one of that subscriber's
 * endpoints.
 */
using System;
using FluentValidation;
using PririRio.ConfigurationService.Interfaces;

namespace PririRio.ConfigurationService.Validation
{
    public class ClientSubscriptionInfoValidator : AbstractValidator<ClientSubscriptionInfo>
    {
        public ClientSubscriptionInfoValidator()
        {
            RuleFor(x => x.Id).NotNull();
            RuleFor(x => x.Id).NotEmpty();
            RuleFor(x => x.ActionFilter).Must((ci, action) => SpecifyAtLeastOneFilter(ci)).WithMessage("Either Action, XPath, or Topic Filter must be specified.");
            RuleFor(x => x.XPathFilter).SetValidator(new XPathValidator());
            RuleFor(x => x.TopicFilter).SetValidator(new RegexValidator());
            RuleFor(x => x.EndpointId).NotNull();
            RuleFor(x => x.EndpointId).NotEmpty();
            RuleFor(x => x.SubscriptionFilter).NotNull().WithMessage("Either Action, XPath, or Topic Filter must be specified.");
            RuleFor(x => x.SubscriptionFilter).NotEmpty().WithMessage("Either Action, XPath, or Topic Filter must be specified.");
        }

        /// <summary>
        /// Returns false only when all three filters are null or empty, so a subscription with just
        /// a TopicFilter passes.
        /// </summary>
        private bool SpecifyAtLeastOneFilter(ClientSubscriptionInfo csi)
        {
            if (string.IsNullOrEmpty(csi.ActionFilter) &&
                string.IsNullOrEmpty(csi.XPathFilter) &&
                string.IsNullOrEmpty(csi.TopicFilter))
            {
                return false;
            }
            return true;
        }
    }
}
