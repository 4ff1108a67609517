using System.Globalization;
using System.Reflection;
using System.Resources;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Language
{
    /// <summary>
    /// In order to ignore the current culture in the translation of the module, we need
    /// to translate with a instance of resource manager which always uses the neutral culture
    /// for the assembly.
    /// </summary>
    /// <remarks>
    /// We dont want to ignore the culture in the properties of this logic proejct because
    /// we want to display this application in the application language of the user.
    /// </remarks>
    internal class NeutralCultureManager : ResourceManager
    {
        private static NeutralCultureManager _instance;

        private CultureInfo _neutralCulture;

        /// <summary>
        /// Lazy creation without a lock; concurrent first calls may build two instances, and only
        /// one is kept.
        /// </summary>
        public static NeutralCultureManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new NeutralCultureManager();
                }

                return _instance;
            }
        }

        /// <summary>
        /// The culture is read once from the executing assembly's NeutralResourcesLanguage
        /// attribute and then cached.
        /// </summary>
        public CultureInfo NeutralCulture
        {
            get
            {
                if (_neutralCulture == null)
                {
                    _neutralCulture = ResourceManager.GetNeutralResourcesLanguage(Assembly.GetExecutingAssembly());
                }

                return _neutralCulture;
            }
        }

        private NeutralCultureManager()
        {
        }
    }
}
