// Namespaces that the scripts import but from which they use nothing: UnityEngine.Assertions and
// UnityEngine.Experimental.UIElements (Unity), UnityEngine.UI.Extensions (the UI Extensions package).
namespace UnityEngine.Assertions { internal static class Unused { } }
namespace UnityEngine.Experimental.UIElements { internal static class Unused { } }
namespace UnityEngine.UI.Extensions { internal static class Unused { } }
