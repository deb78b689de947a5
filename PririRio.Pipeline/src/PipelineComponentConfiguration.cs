/*
 * Holds one component's settings and decides whether that component should see a message, based on
 * its active flag and a wildcard SOAP action filter. The filter is compiled into a regex only on
 * first use. Free-form key/value settings are copied into a private dictionary, which is read
 * through the indexer.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using PririRio.PipelineComponent.Interfaces;

namespace PririRio.Pipeline
{
    public class PipelineComponentConfiguration : IPipelineComponentConfiguration
    {
        public PipelineComponentConfiguration
        (
            string id,
            bool active,
            string soapActionFilter,
			IEnumerable<KeyValuePair<string, string>> configuration
        )
        {
            Id = id;
            Active = active;
            SoapActionFilter = soapActionFilter;

			if (configuration != null)
			{
				Configuration = new Dictionary<string, string>();
				foreach (var configurationElement in configuration)
				{
					// A repeated key in the supplied settings makes Add throw, so construction
					// fails.
					Configuration.Add(configurationElement.Key, configurationElement.Value);
				}
			}

            _soapActionRegex = new Lazy<Regex>
            (
                () =>
                {
                    // Turns the wildcard filter into an anchored, case-insensitive pattern. Escape
                    // produces \* and \?, which become .* and a single-character dot. For example,
                    // the filter "urn:Order*" becomes ^urn:Order.*$, which matches
                    // "URN:ORDERCREATED" but not "urn:Orde".
                    string pattern = "^" + Regex.Escape(SoapActionFilter)
                        .Replace("\\*", ".*")
                        .Replace("\\?", ".") + "$";
                    return new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
                },
                true
            );
        }

        public string Id { get; private set; }

        public bool Active { get; private set; }

        public string SoapActionFilter { get; private set; }

        public string this[string key]
        {
            get
            {
                if (Configuration != null
                    && Configuration.ContainsKey(key))
                {
                    return Configuration[key];
                }
                // Returns null when no settings were given or the key is absent.
                return null;
            }
        }

        public bool ShouldProcessMessage(string action)
        {
            if (!Active)
            {
                return false;
            }

            // A null or empty filter accepts every action, including a null one, and the regex is
            // never built from a null filter.
            if (String.IsNullOrEmpty(SoapActionFilter))
            {
                return true;
            }

            return action != null && SoapActionRegex.IsMatch(action);
        }

        private Regex SoapActionRegex
        {
            get { return _soapActionRegex.Value; }
        }

        private readonly Lazy<Regex> _soapActionRegex;

        private IDictionary<string, string> Configuration { get; set; }
    }
}
