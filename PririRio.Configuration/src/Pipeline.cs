namespace PririRio.Configuration
{
    using System;
    using System.Configuration;
    using System.ComponentModel;
    using System.Collections.Generic;
    using PririRio.DataContracts;

    /// <summary>
    /// Defines the implementation of the Pipeline configuration element.
    /// </summary>
    [ConfigurationCollection(typeof(PipelineComponent), CollectionType=ConfigurationElementCollectionType.BasicMapAlternate, AddItemName="pipelineComponent")]
    public class Pipeline : ConfigurationElementCollection
    {
        /// <summary>
        /// Defines the internal property name that handles access to the PipelineComponent collection.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string PipelineComponentPropertyName = "pipelineComponent";

        /// <summary>
        /// Defines the internal property name that handles access to the Id value.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        internal const string IdPropertyName = "id";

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
        /// Gets a value for the PipelineComponent string value.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override string ElementName
        {
            get
            {
                return PipelineComponentPropertyName;
            }
        }

        /// <summary>
        /// Gets an element String value that uniquely identifies the PipelineComponent.
        /// </summary>
        /// <param name="elementName">Name of the element.</param>
        /// <returns>The string matching elementName.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override bool IsElementName(string elementName)
        {
            return (elementName == PipelineComponentPropertyName);
        }

        /// <summary>
        /// Gets the element key for a specified configuration element when overridden in a derived class.
        /// </summary>
        /// <param name="element">The <see cref="T:System.Configuration.ConfigurationElement"/> to return the key for.</param>
        /// <returns>An <see cref="T:System.Object"/> that acts as the key for the specified <see cref="T:System.Configuration.ConfigurationElement"/>.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((PipelineComponent)(element)).Id;
        }

        /// <summary>
        /// Creates a new <see cref="T:System.Configuration.ConfigurationElement"/>.
        /// </summary>
        /// <returns>A new <see cref="T:System.Configuration.ConfigurationElement"/>.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        protected override ConfigurationElement CreateNewElement()
        {
            return new PipelineComponent();
        }

        /// <summary>
        /// Gets the element at a specific index.
        /// </summary>
        /// <param name="index">Index of the PipelineComponent.</param>
        /// <returns>A <see cref="PririRio.Configuration.PipelineComponent"/> PipelineComponent at the specified index.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public PipelineComponent this[int index]
        {
            get
            {
                return ((PipelineComponent)(BaseGet(index)));
            }
        }

        /// <summary>
        /// Gets the <see cref="PririRio.Configuration.PipelineComponent"/> at the specified id.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public PipelineComponent this[object id]
        {
            get
            {
                return ((PipelineComponent)(BaseGet(id)));
            }
        }

        /// <summary>
        /// Adds a PipelineComponent configuration element to the configuration.
        /// </summary>
        /// <param name="pipelineComponent">The <see cref="PririRio.Configuration.PipelineComponent"/> to add.</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public void Add(PipelineComponent pipelineComponent)
        {
            BaseAdd(pipelineComponent);
        }

        /// <summary>
        /// Removes a PipelineComponent configuration element from the configuration.
        /// </summary>
        /// <param name="pipelineComponent">The <see cref="PririRio.Configuration.PipelineComponent"/> to remove.</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public void Remove(PipelineComponent pipelineComponent)
        {
            BaseRemove(GetElementKey(pipelineComponent));
        }

        /// <summary>
        /// Gets the <see cref="PririRio.Configuration.PipelineComponent"/> at the specified index.
        /// </summary>
        /// <param name="index">Index of the PipelineComponent.</param>
        /// <returns>A <see cref="PririRio.Configuration.PipelineComponent"/> matching the specified index.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public PipelineComponent GetItemAt(int index)
        {
            return ((PipelineComponent)(BaseGet(index)));
        }

        /// <summary>
        /// Gets the <see cref="PririRio.Configuration.PipelineComponent"/> with the specified id.
        /// </summary>
        /// <param name="id">The PipelineComponent Id.</param>
        /// <returns>A <see cref="PririRio.Configuration.PipelineComponent"/> matching the specified Id.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public PipelineComponent GetItemByKey(string id)
        {
            return ((PipelineComponent)(BaseGet(id)));
        }

        /// <summary>
        /// Gets a value indicating whether the Pipeline configuration collection is intended to be read-only.
        /// </summary>
        /// <returns>true, if the Pipeline configuration collection is to be read-only; otherwise false</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public override bool IsReadOnly()
        {
            return false;
        }

        /// <summary>
        /// Gets or sets a value for the Id defined in the Pipeline.
        /// </summary>
        [Description("The Id.")]
        [ConfigurationProperty(IdPropertyName, IsRequired=true, IsKey=true)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.1.0")]
        public virtual string Id
        {
            get
            {
                return ((string)(base[IdPropertyName]));
            }
            set
            {
                base[IdPropertyName] = value;
            }
        }

        /// <summary>
        /// Create a PipelineInfo using data from the configuration section.
        /// </summary>
        /// <returns>PipelineInfo.</returns>
        public PipelineInfo CreatePipelineInfo()
        {
            PipelineInfo rvRes = new PipelineInfo(this.Id, this.CreatePipelineComponents());
            return rvRes;
        }

        /// <summary>
        /// Create a IEnumerable of PipelineComponentInfo using each item in this PipelineComponent collection.
        /// </summary>
        /// <returns>IEnumerable of PipelineComponentInfo.</returns>
        public IEnumerable<PipelineComponentInfo> CreatePipelineComponents()
        {
            foreach (object item in this)
            {
                PipelineComponent pc = item as PipelineComponent;
                PipelineComponentInfo pci = pc.CreatePipelineComponentInfo();
                yield return pci;
            }
        }
    }
}
