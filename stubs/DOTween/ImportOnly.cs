// Stands in for DG.Tweening.Core, which src/ imports but takes no type from.
namespace DG.Tweening.Core { }
