using System;
using System.Collections.Generic;

namespace PririRio.DataContracts
{
    /// <summary>
    /// Dictionary keyed by strings compared with the invariant culture and ignoring case, so "Foo"
    /// and "FOO" are the same key.
    /// </summary>
    public class CaseInsensitiveStringDictionary<TValue> : Dictionary<string, TValue>
    {
        public CaseInsensitiveStringDictionary() : base(StringComparer.InvariantCultureIgnoreCase) { }

        /// <summary>
        /// Copies every entry of other into this one; on a duplicate key the value from other wins.
        /// A null other does nothing.
        /// </summary>
        public void Merge(CaseInsensitiveStringDictionary<TValue> other)
        {
            if(other != null)
                foreach (var kvp in other)
                {
                    this[kvp.Key] = kvp.Value;
                }
        }

        /// <summary>
        /// Adds the entry unless the key is already present, in which case the existing value stays
        /// and false is returned.
        /// </summary>
        public bool TryAdd(string key, TValue value)
        {
            if (ContainsKey(key))
                return false;
            Add(key, value);
            return true;
        }
    }
}
