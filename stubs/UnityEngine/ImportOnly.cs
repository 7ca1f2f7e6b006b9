// Empty namespaces under Unity's names that src/ imports and uses nothing from (compiled into Game).
namespace UnityEngine.Networking { }
namespace UnityEngine.Assertions { }
namespace UnityEngine.Presets { }
namespace UnityEngine.UI.Utile.Polygon { }
namespace Unity { }
