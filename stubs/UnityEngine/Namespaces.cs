// Engine stand-in (UnityEngine): the engine namespaces the game only imports; a namespace needs a type to exist in the assembly.
namespace UnityEngine.UI { internal static class NamespaceMarker { } }
namespace UnityEngine.SceneManagement { internal static class NamespaceMarker { } }
namespace UnityEngine.Events { internal static class NamespaceMarker { } }
