// Stands in for third-party namespaces that src/ only imports (no type of theirs is used): empty
// declarations that satisfy the using lines.
namespace Adic { }
namespace Aliyun.OSS.Common { }
namespace Aliyun.OSS.Transform { }
namespace Aliyun.OSS.Util { }
namespace BestHTTP.SignalR.Hubs { }
namespace BestHTTP.SignalR.Json { }
namespace BestHTTP.SignalR.Messages { }
namespace BestHTTP.SignalR.Transports { }
namespace Dest.Math { }
namespace DestMath { }
namespace DigitalOpus.MB.Core { }
namespace DigitalRuby.FastLineRenderer { }
namespace Divillysausages.MaterialPresets { }
namespace HighlightingSystem { }
namespace igzv.MeasurementTapeRuler { }
namespace LibTessDotNet { }
namespace MeasurementTapeRuler { }
namespace melon.SplineMeshTools { }
namespace NativeWebSocket { }
namespace PlatformSupport.Collections.ObjectModel { }
namespace SimpleFileBrowser { }
namespace SimpleJSON { }
namespace TrueShadow { }
namespace Xft { }
namespace zxing.common.detector { }
