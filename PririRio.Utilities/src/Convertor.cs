namespace PririRio.Utilities
{
    /// <summary>
    /// Boolean and integer conversion helpers.
    /// </summary>
    public static class Convertor
    {
        /// <summary>
        /// Convert a boolean to an integer.
        /// </summary>
        /// <param name="boolValue">Boolean.</param>
        /// <returns>1 for true; 0 for false.</returns>
        public static int BooleanToInt32(bool boolValue)
        {
            if (boolValue)
                return 1;
            else
                return 0;
        }

        /// <summary>
        /// Convert an integer to a boolean.
        /// </summary>
        /// <param name="intValue">1 for true; 0 for false.</param>
        /// <returns>Boolean.</returns>
        public static bool Int32ToBoolean(int intValue)
        {
            // Only 0 and 1 are accepted, so this is not the C-style "nonzero is true" rule; 2 or
            // -1 throws.
            switch (intValue)
            {
                case 1:
                    return true;
                case 0:
                    return false;
                default:
                    throw new System.InvalidCastException();
            }
        }
    }
}
