namespace PririRio.Utilities
{
    /// <summary>
    /// Argument Validation Helpers.
    /// </summary>
    public class ArgumentValidation
    {
        /// <summary>
        /// Validates something is not null.
        /// </summary>
        /// <param name="obj">Object being tested.</param>
        /// <param name="name">Parameter name.</param>
        public static void NullCheck(object obj, string name)
        {
            // Null throws ArgumentNullException naming the parameter; any non-null value, even an
            // empty string, passes.
            if (null == obj)
                throw new System.ArgumentNullException(name);
        }
    }
}
