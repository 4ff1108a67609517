namespace LorroTia.SelneRel.BusinessLogic.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager => resourceMan ?? (resourceMan = new ResourceManager("LorroTia.SelneRel.BusinessLogic.Properties.Resources", typeof(Resources).Assembly));

        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        ///   Looks up a localized string similar to The argument &apos;{0}&apos; must not be null or empty..
        /// </summary>
        internal static string ExceptionTextArgumentNull
        {
            get { return ResourceManager.GetString("ExceptionTextArgumentNull", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The data structure version {0} is not supported by {1}..
        /// </summary>
        internal static string ExceptionTextDataStructureVersionNotSupported
        {
            get { return ResourceManager.GetString("ExceptionTextDataStructureVersionNotSupported", resourceCulture); }
        }
    }
}
