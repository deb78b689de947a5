namespace PririRio.Utilities
{
    /// <summary>
    /// Data conversion helpers.
    /// </summary>
    public static class Conversions
    {
        /// <summary>
        /// Convert one data-type to another.
        /// </summary>
        /// <typeparam name="TFrom">Type of the argument (inferred).</typeparam>
        /// <typeparam name="TTo">Type of result.</typeparam>
        /// <param name="from">The argument being converted (its type is inferred).</param>
        /// <returns>A converted value in type TTo.</returns>
        /// <remarks>
        /// CAUTION: The source and destination types must have some means of converting 
        /// between each other for this to work.
        /// </remarks>
        public static TTo ConvertWithTypeConverter<TFrom, TTo>(TFrom from)
        {
            var fromType = typeof(TFrom);
            var toType = typeof(TTo);

            // The source type's converter is tried first; the target's converter is a fallback
            // only when the first cannot convert.
            var tcFrom = System.ComponentModel.TypeDescriptor.GetConverter(fromType);
            if (tcFrom != null && tcFrom.CanConvertTo(toType))
                return (TTo)tcFrom.ConvertTo(from, toType);

            var tcTo = System.ComponentModel.TypeDescriptor.GetConverter(toType);
            // Converting from an int to a string succeeds at the first step, so this branch runs
            // only for conversions the source cannot perform.
            if (tcTo != null && tcTo.CanConvertFrom(fromType))
                return (TTo)tcTo.ConvertFrom(from);

            // When neither converter supports the pair, a plain Exception is thrown, not
            // InvalidCastException.
            throw new System.Exception(string.Format("Can't convert from type {0} to type {1}.", fromType.FullName, toType.FullName));
        }
    }
}
