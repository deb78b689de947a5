// Stand-in for Unity.Configuration's UnityConfigurationSection and LoadConfiguration() (package not served).
// Reads the <unity> section: <alias alias="" type=""/>, <assembly name=""/>, <namespace name=""/> and
// <container name=""><register type="" mapTo="" name=""/></container>, and registers each mapping in the container.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Unity;

namespace Microsoft.Practices.Unity.Configuration
{
    public class UnityConfigurationSection : ConfigurationSection
    {
        public const string SectionName = "unity";

        private XElement _xml = new XElement(SectionName);

        protected override void DeserializeSection(XmlReader reader)
        {
            _xml = XElement.Load(reader);
        }

        /// <summary>Applies the registrations of the unnamed container.</summary>
        public IUnityContainer Configure(IUnityContainer container)
        {
            var aliases = Elements(_xml, "alias").ToDictionary(a => (string)a.Attribute("alias"), a => (string)a.Attribute("type"));
            var assemblies = Elements(_xml, "assembly").Select(a => (string)a.Attribute("name")).ToList();
            var namespaces = Elements(_xml, "namespace").Select(n => (string)n.Attribute("name")).ToList();
            var containerXml = Elements(_xml, "container").FirstOrDefault(c => ((string)c.Attribute("name") ?? "") == "");
            if (containerXml == null)
                throw new ConfigurationErrorsException("The unity section has no unnamed <container>.");

            // Only the type, mapTo and name attributes are read; child elements such as lifetime,
            // constructor or property are ignored here, while Unity applies them to the
            // registration.
            foreach (var register in Elements(containerXml, "register"))
            {
                var from = ResolveType((string)register.Attribute("type"), aliases, assemblies, namespaces);
                var mapTo = (string)register.Attribute("mapTo");
                var to = mapTo == null ? from : ResolveType(mapTo, aliases, assemblies, namespaces);
                container.RegisterType(from, to, (string)register.Attribute("name"));
            }
            return container;
        }

        private static IEnumerable<XElement> Elements(XElement parent, string localName)
        {
            return parent.Elements().Where(e => e.Name.LocalName == localName);
        }

        /// <summary>
        /// Only aliases declared in the section are looked up, while Unity also knows built-in
        /// aliases such as int, string or the lifetime names, which fail to resolve here unless
        /// declared.
        /// </summary>
        private static Type ResolveType(string name, IDictionary<string, string> aliases, IList<string> assemblies, IList<string> namespaces)
        {
            string aliased;
            if (aliases.TryGetValue(name, out aliased))
                name = aliased;
            var candidates = new List<string> { name };
            foreach (var assembly in assemblies)
            {
                candidates.Add(name + ", " + assembly);
                candidates.AddRange(namespaces.Select(ns => ns + "." + name + ", " + assembly));
            }
            foreach (var candidate in candidates)
            {
                var type = Type.GetType(candidate, false);
                if (type != null)
                    return type;
            }
            throw new ConfigurationErrorsException("The type name or alias " + name + " could not be resolved.");
        }
    }

    public static class UnityContainerConfigurationExtensions
    {
        /// <summary>Applies the default container of the application's "unity" section.</summary>
        public static IUnityContainer LoadConfiguration(this IUnityContainer container)
        {
            var section = (UnityConfigurationSection)ConfigurationManager.GetSection(UnityConfigurationSection.SectionName);
            return section.Configure(container);
        }
    }
}
