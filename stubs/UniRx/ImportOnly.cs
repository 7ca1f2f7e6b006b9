// Stands in for UniRx.Triggers, which src/ imports but takes no type from.
namespace UniRx.Triggers { }
