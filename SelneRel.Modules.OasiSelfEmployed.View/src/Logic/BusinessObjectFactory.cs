using System;
using LorroTia.SelneRel.DataManager;

namespace LorroTia.SelneRel.Modules.OasiSelfEmployed.View.Logic
{
    /// <summary>
    /// Creates self-employed variants through the repository, with the defaults the view expects.
    /// </summary>
    internal static class BusinessObjectFactory
    {
        /// <summary>
        /// A new variant for the current year, with its income and equity capital parts; not yet
        /// added to the repository.
        /// </summary>
        public static BusinessObjects.OasiSelfEmployed CreateVariant()
        {
            var variant = Repository.Instance.OasiSelfEmployed.CreateOasiSelfEmployed();
            variant.Year = DateTime.Today.Year;
            return variant;
        }
    }
}
