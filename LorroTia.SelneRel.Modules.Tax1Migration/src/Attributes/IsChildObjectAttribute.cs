using System;

namespace LorroTia.SelneRel.Modules.Tax1Migration.Attributes
{
    /// <summary>
    /// Attribute to mark properties as child objects.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    internal sealed class IsChildObjectAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets a value indicating whether the properties inside the child object should
        /// be automatically read. If <c>true</c>, the properties are read, otherwise they are ignored.
        /// </summary>
        public bool AutoRead { get; set; }
    }
}
