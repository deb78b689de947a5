/*
 * Bundles a factory delegate with its thread-safety flag, optional time-to-live and a per-instance
 * lock object.
 */
using System;

namespace PririRio.CacheManager.Interfaces
{
    public class ValueFactory
    {
        public object LockObject = new object();

        protected ValueFactory(Func<object> func, bool isThreadSafe, int? timeToLiveSecs = null)
        {
            Func = func;
            IsThreadSafe = isThreadSafe;
            TimeToLiveSecs = timeToLiveSecs;
        }

        public Func<object> Func { get; set; }
        public bool IsThreadSafe { get; set; }
        /// <summary>
        /// Null when the constructor receives no lifetime.
        /// </summary>
        public int? TimeToLiveSecs { get; set; }

    }

    public class ValueFactory<T> : ValueFactory
        where T : class
    {
        /// <summary>
        /// Wraps the Func&lt;T&gt; as a Func&lt;object&gt;, so the base can hold factories of any
        /// reference type; the protected base constructor blocks direct construction.
        /// </summary>
        public ValueFactory(Func<T> func, bool isThreadSafe, int? timeToLiveSecs = null) : 
            base(new Func<object>(func), isThreadSafe, timeToLiveSecs)
        { }


    }
}
