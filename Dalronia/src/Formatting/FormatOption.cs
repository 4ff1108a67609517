using System;

namespace Dalronia.Formatting
{
    /// <summary>
    /// Defines the value type of Attribute
    /// </summary>
    internal enum FormatOption
    {
        /// <summary>
        /// Definition of a CT_Format
        /// </summary>
        Format = 0x0000,

        /// <summary>
        /// The plain layout pass (no measuring); the layout code compares a state's mode with it or with 0.
        /// </summary>
        Default = Format,

        /// <summary>
        /// Standard is 1 and MaxWidth is 2, so the members are distinct values and not flags to
        /// combine.
        /// </summary>
        Standard = 0x0001,

        /// <summary>
        /// width attribute for table-column and border elements
        /// </summary>
        MaxWidth = 0x0002
    }
}
