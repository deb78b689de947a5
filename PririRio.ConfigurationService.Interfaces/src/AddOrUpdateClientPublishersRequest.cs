/*
 * Carries publishers in a service message body and turns them into a publisher configuration keyed
 * by each publisher's Id. Every constructor starts from an empty collection, so Publishers is
 * non-null unless it is replaced later.
 */
using PririRio.DataContracts;
using System.Collections.Generic;
using System.ServiceModel;

namespace PririRio.ConfigurationService.Interfaces
{
  [MessageContract(WrapperNamespace = "http://priririo.codeplex.com/")]
  public class AddOrUpdateClientPublishersRequest
  {
    public AddOrUpdateClientPublishersRequest()
    {
      Publishers = new PublisherCollection();
    }

    public AddOrUpdateClientPublishersRequest(Publisher publisher) : this()
    {
      Publishers.Add(publisher);
    }

    /// <summary>
    /// Copies the publishers in order into the fresh collection; a null sequence fails in the
    /// foreach.
    /// </summary>
    public AddOrUpdateClientPublishersRequest(IEnumerable<Publisher> publishers) : this()
    {
      foreach (Publisher publisher in publishers)
        Publishers.Add(publisher);
    }

    [MessageBodyMember]
    public PublisherCollection Publishers { get; set; }

    public PublisherConfiguration CreatePublisherConfiguration()
    {
      PublisherConfiguration publisherConfiguration = new PublisherConfiguration();
      PublisherInfo publisherInfo;
      // Each call builds a new configuration from the current Publishers, converting each one
      // through CreatePublisherInfo; TryAdd's result is discarded, so a repeated Id is not
      // reported.
      foreach (Publisher publisher in Publishers)
      {
        publisherInfo = publisher.CreatePublisherInfo();
        publisherConfiguration.EvaluationElementDictionary.TryAdd(publisherInfo.Id, publisherInfo);
      }

      return publisherConfiguration;
    }
  }
}
