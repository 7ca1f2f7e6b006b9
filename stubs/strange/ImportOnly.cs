// Stands in for StrangeIoC namespaces that src/ imports but takes no type from.
namespace strange.extensions.injector.api { }
namespace strange.extensions.mediation.api { }
namespace strange.extensions.signal.api { }
namespace strange.extensions.dispatcher.eventdispatcher.api { }
namespace strange.extensions.dispatcher.eventdispatcher.impl { }
