namespace PririRio.Threading
{
    using System.Configuration;

    public class ThreadPoolConfiguration : ConfigurationElement
    {
        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <returns>A boolean value representing is read only.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        public override bool IsReadOnly()
        {
            return false;
        }

        /// <summary>
        /// The MinWorkerThreads Property Name.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        internal const string MinWorkerThreadsPropertyName = @"minWorkerThreads";

        /// <summary>
        /// Gets or sets the MinWorkerThreads.
        /// </summary>
        [global::System.Configuration.ConfigurationPropertyAttribute(MinWorkerThreadsPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        [global::System.ComponentModel.DescriptionAttribute("The MinWorkerThreads.")]
        public int MinWorkerThreads
        {
            get
            {
                return ((int)(base[MinWorkerThreadsPropertyName]));
            }
            set
            {
                base[MinWorkerThreadsPropertyName] = value;
            }
        }

        /// <summary>
        /// The MaxWorkerThreads Property Name.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        internal const string MaxWorkerThreadsPropertyName = @"maxWorkerThreads";

        /// <summary>
        /// Gets or sets the MaxWorkerThreads.
        /// </summary>
        [global::System.Configuration.ConfigurationPropertyAttribute(MaxWorkerThreadsPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        [global::System.ComponentModel.DescriptionAttribute("The MaxWorkerThreads.")]
        public int MaxWorkerThreads
        {
            get
            {
                return ((int)(base[MaxWorkerThreadsPropertyName]));
            }
            set
            {
                base[MaxWorkerThreadsPropertyName] = value;
            }
        }

        /// <summary>
        /// The MinIoThreads Property Name.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        internal const string MinIoThreadsPropertyName = @"minIoThreads";

        /// <summary>
        /// Gets or sets the MinIoThreads.
        /// </summary>
        [global::System.Configuration.ConfigurationPropertyAttribute(MinIoThreadsPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        [global::System.ComponentModel.DescriptionAttribute("The MinIoThreads.")]
        public int MinIoThreads
        {
            get
            {
                return ((int)(base[MinIoThreadsPropertyName]));
            }
            set
            {
                base[MinIoThreadsPropertyName] = value;
            }
        }

        /// <summary>
        /// The MaxIoThreads Property Name.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        internal const string MaxIoThreadsPropertyName = @"maxIoThreads";

        /// <summary>
        /// Gets or sets the MaxIoThreads.
        /// </summary>
        [global::System.Configuration.ConfigurationPropertyAttribute(MaxIoThreadsPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
        [global::System.ComponentModel.DescriptionAttribute("The MaxIoThreads.")]
        public int MaxIoThreads
        {
            get
            {
                return ((int)(base[MaxIoThreadsPropertyName]));
            }
            set
            {
                base[MaxIoThreadsPropertyName] = value;
            }
        }
    }
}
