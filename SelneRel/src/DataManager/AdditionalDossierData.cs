/*
 * Serializable wrapper around a list of key/value entries; the handler converts it to and from the
 * byte array stored as a dossier's common settings.
 */
using System;
using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.DataManager
{
    [Serializable]
    public class AdditionalDossierData
    {
        #region Constructors

        public AdditionalDossierData()
        {
            Entries = new Collection<AdditionalDossierDataEntry>();
        }

        #endregion

        #region Properties
        public Collection<AdditionalDossierDataEntry> Entries { get; set; }

        #endregion
    }
}
