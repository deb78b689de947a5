/*
 * Publisher list serializable as a data contract, with lookup by Id.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;

namespace PririRio.ConfigurationService.Interfaces
{
  [CollectionDataContract(Namespace = "http://priririo.codeplex.com/")]
  public class PublisherCollection : Collection<Publisher>
  {
    public Publisher this[string id]
    {
      // Compares Ids case-insensitively under invariant culture and returns the first match or
      // null; "PubA" finds "puba".
      get { return this.FirstOrDefault(p => StringComparer.InvariantCultureIgnoreCase.Compare(p.Id, id) == 0); }
    }
  }
}
