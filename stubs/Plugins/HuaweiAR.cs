// Stand-in for the Huawei AR plug-in's namespaces (not its code): the scripts name them, nothing in
// them is called; the AR session itself is the device's.
namespace Unity.XR.Huawei
{
    public class HuaweiARSettings { }
}

namespace HuaweiARUnityPlugin
{
    public class ARSession { }
}
