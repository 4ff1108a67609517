/*
 * One serializable string key/value pair kept with a dossier; the handler treats keys as unique.
 */
using System;

namespace LorroTia.SelneRel.DataManager
{
    [Serializable]
    public class AdditionalDossierDataEntry
    {
        #region Properties

        public string Key { get; set; }

        public string Value { get; set; }
        #endregion
    }
}
