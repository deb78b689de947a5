using System.CodeDom.Compiler;

namespace PririRio.ServiceBus
{
    [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.0.0")]
    public enum TransactionScopeOptionConfig
    {
        Required,
        RequiresNew,
        Suppress
    }
}
