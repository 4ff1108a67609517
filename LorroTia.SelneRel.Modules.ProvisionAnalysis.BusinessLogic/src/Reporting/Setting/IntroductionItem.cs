/*
 * Serializable data item that holds an id together with a localizable title and description for a
 * report introduction.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting.Setting
{
    [Serializable]
    [DataModelClass]
    public class IntroductionItem
    {
        #region Constructor

        /// <summary>
        /// Starts with empty localizable strings rather than null, so an item created without
        /// arguments has a usable title and description.
        /// </summary>
        public IntroductionItem()
        {
            LocalizableTitle = new LocalizableString();
            LocalizableDescription = new LocalizableString();
        }

        /// <summary>
        /// Stores the arguments as given with no null checks, so null title or description values
        /// stay null.
        /// </summary>
        public IntroductionItem(Guid id, LocalizableString localizableTitle, LocalizableString localizableDescription)
        {
            Id = id;
            LocalizableTitle = localizableTitle;
            LocalizableDescription = localizableDescription;
        }

        #endregion

        #region XmlProperties

        public Guid Id { get; set; }
        public LocalizableString LocalizableTitle { get; set; }
        public LocalizableString LocalizableDescription { get; set; }

        #endregion
    }
}
