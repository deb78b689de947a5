namespace PririRio.Utilities
{
    public static class AssemblyExtensions
    {
        /// <summary>
        /// Find all classes in an assembly that implement the given Interface
        /// </summary>
        /// <typeparam name="TInterface">Interface to find</typeparam>
        /// <param name="assembly">Assembly to search</param>
        /// <returns>Enumerable of types implementing the given interface</returns>
        public static System.Collections.Generic.IEnumerable<System.Type> GetInterfaceImplementations<TInterface>(this System.Reflection.Assembly assembly)
        {
            // GetTypes loads every type in the assembly and may throw when some of those types
            // cannot be loaded.
            foreach (System.Type type in assembly.GetTypes())
            {
                // Matching is by simple interface name only, so a same-named interface from
                // another namespace also matches. Interfaces that extend TInterface are returned
                // too.
                System.Type interfaceType = type.GetInterface(typeof(TInterface).Name);
                if (null != interfaceType)
                    yield return type;
            }
        }
    }

}
