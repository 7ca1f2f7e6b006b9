// Stands in for StrangeIoC's [Inject] attribute (global namespace, as in StrangeIoC): marks a field or
// property for the injection binder; the name picks a named binding (e.g. ContextKeys.CONTEXT_VIEW).
using System;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class Inject : Attribute
{
    public Inject()
    {
    }

    public Inject(object name)
    {
        this.name = name;
    }

    public object name { get; }
}
