using System;

namespace LorroTia.SelneRel.Modules.Tax1Migration.Attributes
{
    /// <summary>
    /// Attribute to mark properties as collections of items read from and written to XML.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    internal sealed class IsCollectionAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets a value indicating whether the items sit inside a wrapper element named
        /// after the property (true) or directly beside each other (false).
        /// </summary>
        public bool IsNestedCollection { get; set; }

        /// <summary>
        /// Gets or sets the name of the item elements.
        /// </summary>
        public string NodeName { get; set; }

        /// <summary>
        /// Gets or sets the name of the item elements inside the wrapper of a nested collection.
        /// </summary>
        public string NestedNodeName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the items should be automatically read. If
        /// <c>true</c>, the items are read, otherwise they are ignored.
        /// </summary>
        public bool AutoRead { get; set; }
    }
}
