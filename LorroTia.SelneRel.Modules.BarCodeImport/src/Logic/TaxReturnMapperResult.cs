using System;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using ImportDossier = LorroTia.SelneRel.Modules.DataImport.DataModel.Dossier;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    /// <summary>
    /// Contains the result of reading the barcode data.
    /// </summary>
    public class TaxReturnMapperResult
    {
        private readonly ImportDossier dossier;
        private readonly string userInfoHtml;

        /// <summary>
        /// Initializes a new instance of the <see cref="TaxReturnMapperResult" /> class.
        /// </summary>
        /// <param name="dossier">The read tax dossier.</param>
        /// <param name="userInfoHtml">The read user information as html text.</param>
        /// <exception cref="System.ArgumentNullException">dossier - The dossier must not be null.</exception>
        public TaxReturnMapperResult(ImportDossier dossier, string userInfoHtml)
        {
            // The dossier is required, but the user info text may be null because mappers are not
            // required to supply notes.
            if (dossier == null) {
                throw new ArgumentNullException(nameof(dossier));
            }

            this.dossier = dossier;
            this.userInfoHtml = userInfoHtml;
        }

        /// <summary>
        /// Gets the read dossier.
        /// </summary>
        /// <value>
        /// The dossier.
        /// </value>
        public ImportDossier Dossier
        {
            get
            {
                return dossier;
            }
        }

        /// <summary>
        /// Gets the read user information.
        /// </summary>
        /// <value>
        /// The user information text.
        /// </value>
        public string UserInfoHtml
        {
            get
            {
                return this.userInfoHtml;
            }
        }
    }
}
