/*
 * Subscriber list serializable as a data contract, with lookup by Id.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;

namespace PririRio.ConfigurationService.Interfaces
{
  [CollectionDataContract(Namespace = "http://priririo.codeplex.com/")]
  public class SubscriberCollection : Collection<Subscriber>
  {
    public Subscriber this[string id]
    {
      // Compares Ids case-insensitively under invariant culture and returns the first match or
      // null; "SubA" finds "suba".
      get { return this.FirstOrDefault(s => StringComparer.InvariantCultureIgnoreCase.Compare(s.Id, id) == 0); }
    }
  }
}
