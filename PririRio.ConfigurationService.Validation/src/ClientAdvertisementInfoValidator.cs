/*
 * Checks one advertisement of a publisher; PublisherValidator runs it on each entry of
 * Advertisements. It requires a non-empty Id, at least one of ActionFilter or XPathFilter, an
 * XPathFilter that XPathValidator accepts, and a non-empty AdvertisementFilter.
 */
using System;
using FluentValidation;
using PririRio.ConfigurationService.Interfaces;

namespace PririRio.ConfigurationService.Validation
{
    internal class ClientAdvertisementInfoValidator : AbstractValidator<ClientAdvertisementInfo>
    {
        public ClientAdvertisementInfoValidator()
        {
            RuleFor(x => x.Id).NotNull();
            RuleFor(x => x.Id).NotEmpty();

            // The rule is attached to ActionFilter but reads the whole object, so the error is
            // reported under ActionFilter even when XPathFilter is the only filter in use.
            RuleFor(x => x.ActionFilter).Must((ci, action) => SpecifyAtLeastOneFilter(ci)).WithMessage("Either Action or XPathFilter must be specified.");
            RuleFor(x => x.XPathFilter).SetValidator(new XPathValidator());
            RuleFor(x => x.AdvertisementFilter).NotNull().WithMessage("Either Action, XPath, or Topic Filter must be specified.");
            RuleFor(x => x.AdvertisementFilter).NotEmpty().WithMessage("Either Action, XPath, or Topic Filter must be specified.");
        }

        /// <summary>
        /// Returns false only when both filters are null or empty; ActionFilter "" with a set
        /// XPathFilter passes.
        /// </summary>
        private bool SpecifyAtLeastOneFilter(ClientAdvertisementInfo csi)
        {
            if (string.IsNullOrEmpty(csi.ActionFilter) &&
                string.IsNullOrEmpty(csi.XPathFilter))
            {
                return false;
            }
            return true;
        }
    }
}
