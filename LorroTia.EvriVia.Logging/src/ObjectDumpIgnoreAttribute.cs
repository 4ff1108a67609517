namespace LorroTia.EvriVia.Logging
{
    using System;

    /// <summary>
    /// Leaves a property out of ErrorDumpObject/WarnDumpObject, for example a back reference to a parent.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ObjectDumpIgnoreAttribute : Attribute
    {
    }
}
