// Stand-in for Unity's namespaces that the files only import (UnityEngine.Networking, UnityEngine.Video, UnityEngine.Assertions): one internal placeholder each so the usings compile.
namespace UnityEngine.Networking { internal static class NamespacePlaceholder { } }

namespace UnityEngine.Video { internal static class NamespacePlaceholder { } }

namespace UnityEngine.Assertions { internal static class NamespacePlaceholder { } }
