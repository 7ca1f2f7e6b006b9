// Empty namespaces of Unity that src/ imports and uses nothing from (compiled into Game).
namespace UnityEngine.Networking { }
namespace UnityEngine.Assertions { }
namespace UnityEngine.Presets { }
namespace Unity { }
