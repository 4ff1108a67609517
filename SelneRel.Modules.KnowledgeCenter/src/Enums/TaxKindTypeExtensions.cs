using Five.Services.Knowledge.Core.Model.V1.Enums;

namespace SelneRel.Modules.KnowledgeCenter.Enums
{
    /// <summary>
    /// Switches single tax kinds of a filter on and off.
    /// </summary>
    public static class TaxKindTypeExtensions
    {
        /// <summary>
        /// The flags with the given kind set when value is true, cleared otherwise.
        /// </summary>
        public static TaxKindType SetFlagValue(this TaxKindType flags, TaxKindType flag, bool value)
        {
            return value ? flags | flag : flags & ~flag;
        }
    }
}
