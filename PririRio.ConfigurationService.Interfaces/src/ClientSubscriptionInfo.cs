/*
 * Describes one client subscription as a data contract and derives a filter list from its topic,
 * action and XPath strings, built lazily once per instance. The deserialization hook recreates the
 * lazy holder because DataContractSerializer does not run the constructor. SubscriptionFilter
 * exposes the final filter, and expiry resolves from a fixed UTC time or a duration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using PririRio.DataContracts;

namespace PririRio.ConfigurationService.Interfaces
{
  [DataContract(Namespace = "http://priririo.codeplex.com/")]
  public class ClientSubscriptionInfo
  {
    private Lazy<IList<FilterInfo>> _subscriberFilters;

    /// <summary>Initializes a new instance of the ClientSubscriptionInfo class.</summary>
    public ClientSubscriptionInfo()
    {
      _subscriberFilters = new Lazy<IList<FilterInfo>>(() => CreateSubscriberFilters(), true);
      // This default applies only to instances built in code; deserialized ones take
      // ActionAndXPath from the message, and it is false when the message leaves it out.
      ActionAndXPath = true;
    }

    [OnDeserialized]
    private void OnDeserialized(StreamingContext context)
    {
      _subscriberFilters = new Lazy<IList<FilterInfo>>(() => CreateSubscriberFilters(), true);
    }

    [DataMember]
    public string Id { get; set; }

    [DataMember]
    public string ActionFilter { get; set; }

    [DataMember]
    public string XPathFilter { get; set; }

    [DataMember]
    public bool ActionAndXPath { get; set; }

    [DataMember]
    public string TopicFilter { get; set; }

    [DataMember]
    public string EndpointId { get; set; }

    [DataMember]
    public bool Paused { get; set; }

    [DataMember]
    public TimeSpan? Duration { get; set; }

    [DataMember]
    public DateTime? ExpiryDateTimeUtc { get; set; }

    [IgnoreDataMember]
    public IList<FilterInfo> SubscriberFilters => _subscriberFilters.Value;

    private IList<FilterInfo> CreateSubscriberFilters()
    {
      IList<FilterInfo> filters = new List<FilterInfo>();
      // A topic filter takes precedence: when TopicFilter is set, the action and XPath strings are
      // ignored and the list holds only Topic_{Id}.
      if (!String.IsNullOrEmpty(TopicFilter))
      {
        FilterInfo filterInfo = new FilterInfo {Id = String.Format("Topic_{0}", Id), FilterType = FilterTypeEnum.Topic, FilterData = TopicFilter};
        filters.Add(filterInfo);
        return filters;
      }

      if (!String.IsNullOrEmpty(ActionFilter))
      {
        FilterInfo filterInfo = new FilterInfo {Id = String.Format("Action_{0}", Id), FilterType = FilterTypeEnum.Action, FilterData = ActionFilter};
        filters.Add(filterInfo);
      }

      if (!String.IsNullOrEmpty(XPathFilter))
      {
        FilterInfo filterInfo = new FilterInfo {Id = String.Format("XPath_{0}", Id), FilterType = FilterTypeEnum.XPath, FilterData = XPathFilter};
        filters.Add(filterInfo);
      }

      // The And filter is added only when both filters exist and ActionAndXPath is true; when it
      // is false the list ends at the XPath filter, which SubscriptionFilter then returns.
      if (filters.Count == 2 && ActionAndXPath)
      {
        FilterInfo filterInfo = new FilterInfo {Id = String.Format("And_{0}", Id), FilterType = FilterTypeEnum.And, Filter1Id = filters[0].Id, Filter2Id = filters[1].Id};
        filters.Add(filterInfo);
      }

      return filters;
    }

    /// <summary>
    /// Returns null when no filter string is set.
    /// </summary>
    [IgnoreDataMember]
    public FilterInfo SubscriptionFilter => SubscriberFilters.LastOrDefault();

    /// <summary>
    /// ExpiryDateTimeUtc wins over Duration; a duration is measured from the moment of each call.
    /// </summary>
    public DateTime? GetNormalizedExpiryDateTimeUtc()
    {
      if (ExpiryDateTimeUtc != null)
        return ExpiryDateTimeUtc;

      if (Duration != null)
        return DateTime.UtcNow + Duration.Value;

      return null;
    }
  }
}
