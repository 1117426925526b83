// Stand-in for outside libraries the game only imports (no type of theirs is used): empty namespaces, compiled by the game (an empty namespace is not seen from another assembly).
namespace CodeStage.AntiCheat.ObscuredTypes { }
namespace Unity.Linq { }
namespace Hive.Logger { }
namespace hive.crash { }
namespace CloudServerBase.Obfuscation { }
namespace Ace { }
namespace galrarex { }
namespace Torvabex { }
namespace FSocket { }
namespace Bazaar.Data { }
