// Stand-in for outside libraries the game only imports (no type of theirs is used): namespaces holding only an internal marker, as an empty one is not seen from another assembly.
namespace CodeStage.AntiCheat.ObscuredTypes { internal static class NamespaceMarker { } }
namespace Unity.Linq { internal static class NamespaceMarker { } }
namespace Hive.Logger { internal static class NamespaceMarker { } }
namespace hive.crash { internal static class NamespaceMarker { } }
namespace CloudServerBase.Obfuscation { internal static class NamespaceMarker { } }
namespace Ace { internal static class NamespaceMarker { } }
namespace galrarex { internal static class NamespaceMarker { } }
namespace Torvabex { internal static class NamespaceMarker { } }
namespace FSocket { internal static class NamespaceMarker { } }
namespace Bazaar.Data { internal static class NamespaceMarker { } }
