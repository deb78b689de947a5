/*
 * Builds and caches pipelines, keyed by a pair of parent id and pipeline id. Definitions from the
 * subscriber and publisher configurations are merged into one lookup table. A pipeline is created
 * on its first request: each component type is resolved by name, instantiated with its
 * configuration, and the result is stored in a concurrent cache. Type names are looked up in three
 * places in turn: the usual runtime search, an explicit load of the named assembly, and finally
 * each DLL in a custom folder.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using PririRio.DataContracts;
using PririRio.Logging.Interfaces;
using PririRio.Pipeline.Interfaces;
using PririRio.PipelineComponent.Interfaces;
using System.Reflection;

namespace PririRio.Pipeline
{
    public class PipelineDictionaries
    {
        public PipelineDictionaries(
            ILogger logger,
            SubscriberConfiguration subscriberConfiguration,
            PublisherConfiguration publisherConfiguration,
            string customAssembliesFolder)
        {
            Logger = logger;
            Dictionary<Tuple<string, string>, PipelineInfo> pipelineInfoDictionary = subscriberConfiguration.CreatePipelineInfoDictionary();
            foreach (var pair in publisherConfiguration.CreatePipelineInfoDictionary())
            {
                // Add throws if the publisher side defines a key the subscriber side already has,
                // so the two sets must use distinct (parent, pipeline) pairs.
                pipelineInfoDictionary.Add(pair.Key, pair.Value);
            }
            PipelineInfoDictionary = pipelineInfoDictionary;
			PipelineDictionary = new ConcurrentDictionary<Tuple<string, string>, IPipeline>();
            CustomAssembliesFolder = customAssembliesFolder;
        }

        private ILogger Logger { get; set; }

        private string CustomAssembliesFolder { get; set; }

        public Dictionary<Tuple<string,string>,PipelineInfo> PipelineInfoDictionary;

        public ConcurrentDictionary<Tuple<string, string>, IPipeline> PipelineDictionary;

        public IPipeline GetOrAddPipeline(string parentId, string pipelineId)
        {
            var key = new Tuple<string, string>(parentId, pipelineId);
            // When two threads ask for the same new key, the creation delegate may run more than
            // once, but only one result is kept. A null result for an undefined key is cached too,
            // so later calls return null without looking again. If creation throws, nothing is
            // cached.
            return PipelineDictionary.GetOrAdd(key, id => CreatePipeline(key));
        }

        private IPipeline CreatePipeline(Tuple<string, string> key)
        {
            if (!PipelineInfoDictionary.ContainsKey(key))
            {
                return null;
            }
            var pipelineInfo = PipelineInfoDictionary[key];

            var pipelineComponents = new List<IPipelineComponent>();
            foreach (var pipelineComponentInfo in pipelineInfo.PipelineComponents)
            {
                var type = GetFromCurrentContext(pipelineComponentInfo.TypeName);

                if (type == null)
                {
                    type = GetFromDefaultContext(pipelineComponentInfo.TypeName);
                }

                if (type == null)
                {
                    type = GetFromLoadFromContext(CustomAssembliesFolder, pipelineComponentInfo.TypeName);
                }

                if (type == null)
                {
                    // If all three lookups fail, the whole pipeline cannot be built.
                    throw new ConfigurationErrorsException(string.Format("Unable to load pipeline component with typename: {0}", pipelineComponentInfo.TypeName));
                }

                var pipelineComponentConfiguration = new PipelineComponentConfiguration(pipelineComponentInfo.Id,
                    pipelineComponentInfo.Active, pipelineComponentInfo.SoapActionFilter,
                    pipelineComponentInfo.Configuration);
                // Each component type needs a public constructor that takes a single configuration
                // object. A type that does not implement IPipelineComponent yields null from the
                // cast.
                var pipelineComponent = Activator.CreateInstance(type, new object[] { pipelineComponentConfiguration }) as IPipelineComponent;
                if (pipelineComponent == null)
                {
                    throw new ArgumentException("Could not instantiate pipeline component for the specified type.", pipelineComponentInfo.TypeName);
                }
                pipelineComponents.Add(pipelineComponent);
            }

            // The pipeline's Id is the pipeline id part of the key, not the parent id.
            return new Pipeline(Logger, key.Item2, pipelineComponents);
        }

        private Type GetFromCurrentContext(string assemblyQualifiedTypeName)
        {
            try
            {
                return Type.GetType(assemblyQualifiedTypeName);
            }
            catch
            {
                return null;
            }
        }

        private Type GetFromDefaultContext(string assemblyQualifiedTypeName)
        {
            try
            {
                // For "Ns.Component, MyAssembly", the assembly part is "MyAssembly" and the type
                // part is "Ns.Component". Any text after the first comma, such as version details,
                // stays in the assembly name. A name without a comma ends in null through the
                // catch.
                string assemblyName = assemblyQualifiedTypeName.Substring(assemblyQualifiedTypeName.IndexOf(',') + 1).Trim(' ');
                var assembly = Assembly.Load(assemblyName);
                var typeName = assemblyQualifiedTypeName.Substring(0, assemblyQualifiedTypeName.IndexOf(','));
                var type = assembly.GetType(typeName, true);
                return type;
            }
            catch
            {
                return null;
            }
        }

        private Type GetFromLoadFromContext(string loadFromDir, string assemblyQualifiedTypeName)
        {
            var typeName = assemblyQualifiedTypeName.Substring(0, assemblyQualifiedTypeName.IndexOf(','));
            foreach (var file in Directory.GetFiles(loadFromDir, @"*.dll"))
            {
                try
                {
                    // The first DLL that defines the type under its plain name wins; files that
                    // fail to load are ignored.
                    var assembly = Assembly.LoadFrom(file);
                    var type = assembly.GetType(typeName);
                    if (type != null)
                    {
                        return type;
                    }
                }
                catch
                {
                }
            }

            return null;
        }
    }
}
