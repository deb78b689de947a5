namespace PririRio.Utilities
{
    /// <summary>
    /// Tuple class that is mutable.
    /// </summary>
    /// <typeparam name="T1">Type of first item.</typeparam>
    /// <typeparam name="T2">Type of second item.</typeparam>
    public class MutableTuple<T1, T2>
    {
        /// <summary>
        /// Create a new empty tuple.
        /// </summary>
        public MutableTuple()
        {
        }

        /// <summary>
        /// Create a new tuple.
        /// </summary>
        /// <param name="item1">Value for first item.</param>
        /// <param name="item2">Value for second item.</param>
        public MutableTuple(T1 item1, T2 item2)
        {
            // The fields are public and writable, so values can change after construction, unlike
            // System.Tuple.
            this.Item1 = item1;
            this.Item2 = item2;
        }

        /// <summary>First item.</summary>
        public T1 Item1;

        /// <summary>Second item.</summary>
        public T2 Item2;
    }

    /// <summary>
    /// Tuple class that is mutable.
    /// </summary>
    /// <typeparam name="T1">Type of first item.</typeparam>
    /// <typeparam name="T2">Type of second item.</typeparam>
    /// <typeparam name="T3">Type of third item.</typeparam>
    public class MutableTuple<T1, T2, T3>
    {
        /// <summary>
        /// Create a new empty tuple.
        /// </summary>
        public MutableTuple()
        {
        }

        /// <summary>
        /// Create a new tuple.
        /// </summary>
        /// <param name="item1">Value for first item.</param>
        /// <param name="item2">Value for second item.</param>
        /// <param name="item3">Value for third item.</param>
        public MutableTuple(T1 item1, T2 item2, T3 item3)
        {
            this.Item1 = item1;
            this.Item2 = item2;
            this.Item3 = item3;
        }

        /// <summary>First item.</summary>
        public T1 Item1;

        /// <summary>Second item.</summary>
        public T2 Item2;

        /// <summary>Third item.</summary>
        public T3 Item3;
    }
}
