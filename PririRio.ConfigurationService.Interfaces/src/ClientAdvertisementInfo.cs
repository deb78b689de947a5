/*
 * Describes one client advertisement as a data contract and derives from its action and XPath
 * strings a list of filter descriptions, built once on first access. DataContractSerializer skips
 * constructors, so the deserialization hook recreates the lazy holder that the constructor sets
 * up. Expiry is resolved from either a fixed UTC time or a duration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using PririRio.DataContracts;

namespace PririRio.ConfigurationService.Interfaces
{
  [DataContract(Namespace = "http://priririo.codeplex.com/")]
  public class ClientAdvertisementInfo
  {
    /// <summary>
    /// Thread-safe lazy holder, so the factory runs at most once; changes to Id or the filter
    /// strings after the first read are not reflected in the list.
    /// </summary>
    private Lazy<IList<FilterInfo>> _advertisementFilters;

    /// <summary>Initializes a new instance of the ClientAdvertisementInfo class.</summary>
    public ClientAdvertisementInfo()
    {
      _advertisementFilters = new Lazy<IList<FilterInfo>>(() => CreateAdvertisementFilters(), true);
    }

    [OnDeserialized]
    private void OnDeserialized(StreamingContext context)
    {
      _advertisementFilters = new Lazy<IList<FilterInfo>>(() => CreateAdvertisementFilters(), true);
    }

    [DataMember]
    public string Id { get; set; }

    [DataMember]
    public string TopicName { get; set; }

    [DataMember]
    public string AckResponseXml { get; set; }

    [DataMember]
    public string ActionFilter { get; set; }

    [DataMember]
    public string XPathFilter { get; set; }

    [DataMember]
    public bool ActionAndXPath { get; set; }

    [DataMember]
    public bool Paused { get; set; }

    [DataMember]
    public TimeSpan? Duration { get; set; }

    [DataMember]
    public DateTime? ExpiryDateTimeUtc { get; set; }

    [DataMember]
    public string ResponseId { get; set; }

    [DataMember]
    public bool GenerateDefaultResponse { get; set; }

    [IgnoreDataMember]
    public IList<FilterInfo> AdvertisementFilters => _advertisementFilters.Value;

    private IList<FilterInfo> CreateAdvertisementFilters()
    {
      IList<FilterInfo> filters = new List<FilterInfo>();
      if (!String.IsNullOrEmpty(ActionFilter))
      {
        FilterInfo filterInfo = new FilterInfo { Id = String.Format("Action_{0}", Id), FilterType = FilterTypeEnum.Action, FilterData = ActionFilter };
        filters.Add(filterInfo);
      }

      if (!String.IsNullOrEmpty(XPathFilter))
      {
        FilterInfo filterInfo = new FilterInfo { Id = String.Format("XPath_{0}", Id), FilterType = FilterTypeEnum.XPath, FilterData = XPathFilter };
        filters.Add(filterInfo);
      }

      // When both filters exist, an And filter is appended that refers to them by Id; for example
      // Id "a1" with both strings set gives Action_a1, XPath_a1 and then And_a1.
      if (filters.Count == 2)
      {
        FilterInfo filterInfo = new FilterInfo { Id = String.Format("And_{0}", Id), FilterType = FilterTypeEnum.And, Filter1Id = filters[0].Id, Filter2Id = filters[1].Id };
        filters.Add(filterInfo);
      }

      return filters;
    }

    /// <summary>
    /// The last entry is the And filter when both exist, otherwise the single one; Last throws when
    /// neither ActionFilter nor XPathFilter is set.
    /// </summary>
    [IgnoreDataMember]
    public FilterInfo AdvertisementFilter => AdvertisementFilters.Last();

    public DateTime? GetNormalizedExpiryDateTimeUtc()
    {
      // An explicit ExpiryDateTimeUtc wins; a Duration is added to the current time on each call,
      // so two calls return different instants.
      if (ExpiryDateTimeUtc != null)
        return ExpiryDateTimeUtc;

      if (Duration != null)
        return DateTime.UtcNow + Duration.Value;

      return null;
    }
  }
}
