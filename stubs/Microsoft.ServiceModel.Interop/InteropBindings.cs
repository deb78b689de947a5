// Stand-in for the Microsoft.ServiceModel.Interop.* packages (not served here): the interop bindings that
// PririRio.Transport.Wcf creates, as plain WS-* bindings over http with the given security mode.
using System.ServiceModel;

namespace Microsoft.ServiceModel.Interop.Metro
{
    public class MetroBinding : WSHttpBinding
    {
        public MetroBinding(SecurityMode securityMode) : base(securityMode) { }
    }
}

namespace Microsoft.ServiceModel.Interop.WebLogic
{
    public class WebLogicBinding : WSHttpBinding
    {
        public WebLogicBinding(SecurityMode securityMode) : base(securityMode) { }
    }
}

namespace Microsoft.ServiceModel.Interop.WebSphere
{
    public class WebSphereBinding : WSHttpBinding
    {
        public WebSphereBinding(SecurityMode securityMode) : base(securityMode) { }
    }
}

namespace Microsoft.ServiceModel.Interop.Wso2
{
    public class Wso2InteropBinding : WSHttpBinding
    {
        public Wso2InteropBinding() : base(SecurityMode.None) { }
    }
}
