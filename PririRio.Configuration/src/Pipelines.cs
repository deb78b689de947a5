namespace PririRio.Configuration
{
    using System;
    using System.Configuration;

    /// <summary>
    /// Defines the implementation of the Pipelines configuration element.
    /// </summary>
    [ConfigurationCollection(typeof(Pipeline), CollectionType=ConfigurationElementCollectionType.BasicMapAlternate, AddItemName="pipeline")]
    public class Pipelines : ConfigurationElementCollection
    {
        /// <summary>
        /// Defines the internal property name that handles access to the Pipeline collection.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string PipelinePropertyName = "pipeline";

        /// <summary>
        /// Gets a value for the configuration elements collection type.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                return ConfigurationElementCollectionType.BasicMapAlternate;
            }
        }

        /// <summary>
        /// Gets a value for the Pipeline string value.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override string ElementName
        {
            get
            {
                return PipelinePropertyName;
            }
        }

        /// <summary>
        /// Gets an element String value that uniquely identifies the Pipeline.
        /// </summary>
        /// <param name="elementName">Name of the element.</param>
        /// <returns>The string matching elementName.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override bool IsElementName(string elementName)
        {
            return (elementName == PipelinePropertyName);
        }

        /// <summary>
        /// Gets the element key for a specified configuration element when overridden in a derived class.
        /// </summary>
        /// <param name="element">The <see cref="T:System.Configuration.ConfigurationElement"/> to return the key for.</param>
        /// <returns>An <see cref="T:System.Object"/> that acts as the key for the specified <see cref="T:System.Configuration.ConfigurationElement"/>.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((Pipeline)(element)).Id;
        }

        /// <summary>
        /// Creates a new <see cref="T:System.Configuration.ConfigurationElement"/>.
        /// </summary>
        /// <returns>A new <see cref="T:System.Configuration.ConfigurationElement"/>.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override ConfigurationElement CreateNewElement()
        {
            return new Pipeline();
        }

        /// <summary>
        /// Gets the element at a specific index.
        /// </summary>
        /// <param name="index">Index of the Pipeline.</param>
        /// <returns>A <see cref="PririRio.Configuration.Pipeline"/> Pipeline at the specified index.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public Pipeline this[int index]
        {
            get
            {
                return ((Pipeline)(BaseGet(index)));
            }
        }

        /// <summary>
        /// Gets the <see cref="PririRio.Configuration.Pipeline"/> at the specified id.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public Pipeline this[object id]
        {
            get
            {
                return ((Pipeline)(BaseGet(id)));
            }
        }

        /// <summary>
        /// Adds a Pipeline configuration element to the configuration.
        /// </summary>
        /// <param name="pipeline">The <see cref="PririRio.Configuration.Pipeline"/> to add.</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public void Add(Pipeline pipeline)
        {
            BaseAdd(pipeline);
        }

        /// <summary>
        /// Removes a Pipeline configuration element from the configuration.
        /// </summary>
        /// <param name="pipeline">The <see cref="PririRio.Configuration.Pipeline"/> to remove.</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public void Remove(Pipeline pipeline)
        {
            BaseRemove(GetElementKey(pipeline));
        }

        /// <summary>
        /// Gets the <see cref="PririRio.Configuration.Pipeline"/> at the specified index.
        /// </summary>
        /// <param name="index">Index of the Pipeline.</param>
        /// <returns>A <see cref="PririRio.Configuration.Pipeline"/> matching the specified index.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public Pipeline GetItemAt(int index)
        {
            return ((Pipeline)(BaseGet(index)));
        }

        /// <summary>
        /// Gets the <see cref="PririRio.Configuration.Pipeline"/> with the specified id.
        /// </summary>
        /// <param name="id">The Pipeline Id.</param>
        /// <returns>A <see cref="PririRio.Configuration.Pipeline"/> matching the specified Id.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public Pipeline GetItemByKey(string id)
        {
            return ((Pipeline)(BaseGet(id)));
        }

        /// <summary>
        /// Gets a value indicating whether the Pipelines configuration collection is intended to be read-only.
        /// </summary>
        /// <returns>true, if the Pipelines configuration collection is to be read-only; otherwise false</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override bool IsReadOnly()
        {
            return false;
        }
    }
}
