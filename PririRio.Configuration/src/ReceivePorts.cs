namespace PririRio.Configuration
{
    using System;
    using System.Configuration;

    /// <summary>
    /// Defines the implementation of the ReceivePorts configuration element.
    /// </summary>
    [ConfigurationCollection(typeof(ReceivePort), CollectionType=ConfigurationElementCollectionType.BasicMapAlternate, AddItemName="receivePort")]
    public class ReceivePorts : ConfigurationElementCollection
    {
        /// <summary>
        /// Defines the internal property name that handles access to the ReceivePort collection.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string ReceivePortPropertyName = "receivePort";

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
        /// Gets a value for the ReceivePort string value.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override string ElementName
        {
            get
            {
                return ReceivePortPropertyName;
            }
        }

        /// <summary>
        /// Gets an element String value that uniquely identifies the ReceivePort.
        /// </summary>
        /// <param name="elementName">Name of the element.</param>
        /// <returns>The string matching elementName.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override bool IsElementName(string elementName)
        {
            return (elementName == ReceivePortPropertyName);
        }

        /// <summary>
        /// Gets the element key for a specified configuration element when overridden in a derived class.
        /// </summary>
        /// <param name="element">The <see cref="T:System.Configuration.ConfigurationElement"/> to return the key for.</param>
        /// <returns>An <see cref="T:System.Object"/> that acts as the key for the specified <see cref="T:System.Configuration.ConfigurationElement"/>.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((ReceivePort)(element)).Id;
        }

        /// <summary>
        /// Creates a new <see cref="T:System.Configuration.ConfigurationElement"/>.
        /// </summary>
        /// <returns>A new <see cref="T:System.Configuration.ConfigurationElement"/>.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override ConfigurationElement CreateNewElement()
        {
            return new ReceivePort();
        }

        /// <summary>
        /// Gets the element at a specific index.
        /// </summary>
        /// <param name="index">Index of the ReceivePort.</param>
        /// <returns>A <see cref="PririRio.Configuration.ReceivePort"/> ReceivePort at the specified index.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public ReceivePort this[int index]
        {
            get
            {
                return ((ReceivePort)(BaseGet(index)));
            }
        }

        /// <summary>
        /// Gets the <see cref="PririRio.Configuration.ReceivePort"/> at the specified id.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public ReceivePort this[object id]
        {
            get
            {
                return ((ReceivePort)(BaseGet(id)));
            }
        }

        /// <summary>
        /// Adds a ReceivePort configuration element to the configuration.
        /// </summary>
        /// <param name="receivePort">The <see cref="PririRio.Configuration.ReceivePort"/> to add.</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public void Add(ReceivePort receivePort)
        {
            BaseAdd(receivePort);
        }

        /// <summary>
        /// Removes a ReceivePort configuration element from the configuration.
        /// </summary>
        /// <param name="receivePort">The <see cref="PririRio.Configuration.ReceivePort"/> to remove.</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public void Remove(ReceivePort receivePort)
        {
            BaseRemove(GetElementKey(receivePort));
        }

        /// <summary>
        /// Gets the <see cref="PririRio.Configuration.ReceivePort"/> at the specified index.
        /// </summary>
        /// <param name="index">Index of the ReceivePort.</param>
        /// <returns>A <see cref="PririRio.Configuration.ReceivePort"/> matching the specified index.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public ReceivePort GetItemAt(int index)
        {
            return ((ReceivePort)(BaseGet(index)));
        }

        /// <summary>
        /// Gets the <see cref="PririRio.Configuration.ReceivePort"/> with the specified id.
        /// </summary>
        /// <param name="id">The ReceivePort Id.</param>
        /// <returns>A <see cref="PririRio.Configuration.ReceivePort"/> matching the specified Id.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public ReceivePort GetItemByKey(string id)
        {
            return ((ReceivePort)(BaseGet(id)));
        }

        /// <summary>
        /// Gets a value indicating whether the ReceivePorts configuration collection is intended to be read-only.
        /// </summary>
        /// <returns>true, if the ReceivePorts configuration collection is to be read-only; otherwise false</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override bool IsReadOnly()
        {
            return false;
        }
    }
}
