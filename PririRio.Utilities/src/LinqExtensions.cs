/*
 * Sequence helpers: a null-or-empty test, joining items into text, and copying each item via
 * ICloneable into a new list.
 */
namespace PririRio.Utilities
{
    public static class LinqExtensions
    {
        public static bool IsNullOrEmpty<T>(this System.Collections.Generic.IEnumerable<T> items)
        {
            // A null sequence short-circuits before Any is called, so it counts as empty instead
            // of throwing.
            return !((null != items) && System.Linq.Enumerable.Any(items));
        }

        public static string EnumerableToString<T>(this System.Collections.Generic.IEnumerable<T> items)
        {
            return EnumerableToString(items, System.Environment.NewLine);
        }

        public static string EnumerableToString<T>(this System.Collections.Generic.IEnumerable<T> items, string seperator)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            foreach (var i in items)
            {
                sb.Append(i.ToString());
                // The separator follows every item, the last one included: items a and b with ", "
                // give "a, b, ".
                sb.Append(seperator);
            }
            return sb.ToString();
        }

        public static System.Collections.Generic.IEnumerable<T> Clone<T>(this System.Collections.Generic.IEnumerable<T> items) where T : class, System.ICloneable
        {
            System.Collections.Generic.List<T> clonedItems = new System.Collections.Generic.List<T>();
            foreach (var i in items)
            {
                // If Clone returns an object that is not a T, the as cast yields null and null is
                // added to the list.
                var clone = i.Clone() as T;
                clonedItems.Add(clone);
            }

            return clonedItems;
        }

    }

}
