using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Provides a <see cref="IDossierDao"/> that has logging applied whilst dealing with <see cref="Dossier"/>
    /// </summary>
    public class DossierDao : DaoBase<Dossier>, IDossierDao
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DossierDao"/> class.
        /// </summary>
        /// <param name="wrappedDao">The wrapped dao.</param>
        public DossierDao(IDossierDao wrappedDao) : base(wrappedDao)
        {
        }
    }
}
