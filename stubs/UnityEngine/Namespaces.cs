// Stands in for Unity: namespaces that the scripts name in their usings and use nothing of.
namespace UnityEngine.Events
{
    internal class Placeholder { }
}

namespace UnityEngine.EventSystems
{
    internal class Placeholder { }
}
