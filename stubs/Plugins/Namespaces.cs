// Stands in for plug-in and engine namespaces that game files import but use nothing from
// (TMPro, CurvedUI, MODMANAGER, UnityStandardAssets.ImageEffects, UnityEngine.UI.Extensions,
// UnityEngine.EventSystems, UnityEngine.Networking, UnityEngine.AI). A plain stand-in written
// from the game's using directives. A namespace in a referenced assembly exists only if it holds
// a type; an internal one is enough for `using X;` in the game to compile (checked with a
// scratch pair of projects), so each gets an internal empty placeholder.
namespace TMPro { internal static class Placeholder { } }

namespace CurvedUI { internal static class Placeholder { } }

namespace MODMANAGER { internal static class Placeholder { } }

namespace UnityStandardAssets.ImageEffects { internal static class Placeholder { } }

namespace UnityEngine.UI.Extensions { internal static class Placeholder { } }

namespace UnityEngine.EventSystems { internal static class Placeholder { } }

namespace UnityEngine.Networking { internal static class Placeholder { } }

namespace UnityEngine.AI { internal static class Placeholder { } }
