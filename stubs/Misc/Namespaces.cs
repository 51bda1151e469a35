// Stand-in for namespaces src/ imports but uses nothing from (DOTween, UnityEngine.Serialization, UnityEngine.PlayerLoop): one internal marker each, since a namespace with no type is not seen from another assembly.
namespace DG.Tweening
{
    internal static class NamespaceMarker { }
}

namespace UnityEngine.Serialization
{
    internal static class NamespaceMarker { }
}

namespace UnityEngine.PlayerLoop
{
    internal static class NamespaceMarker { }
}
