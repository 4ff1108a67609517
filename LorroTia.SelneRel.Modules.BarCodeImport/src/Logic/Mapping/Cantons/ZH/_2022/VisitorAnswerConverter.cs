/*
 * A lazily created single instance maps an eCH 2013_2 marital status to a PartnershipType, with
 * every status outside the two matched ones counted as Single.
 */
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2022
{
    #region Using Directives

    using System;

    using LorroTia.SelneRel.Modules.DataImport.DataModel;

    using maritalStatusType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.maritalStatusType;

    #endregion Using Directives

    internal class VisitorAnswerConverter
    {
        #region Constructors

        private VisitorAnswerConverter()
        {
        }

        #endregion Constructors

        #region Properties

        public static VisitorAnswerConverter Instance
        {
            get { return _lazy.Value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Takes the enum rather than a code string, so the mapping depends on how the XmlEnum
        /// values were deserialized.
        /// </summary>
        public PartnershipType ToPartnershipType(maritalStatusType value)
        {
            switch (value)
            {
                case maritalStatusType.Item2:
                    return PartnershipType.Marriage;

                case maritalStatusType.Item6:
                    return PartnershipType.Registered;

                // Item1, Item3 to Item5, Item7 and any integer cast outside the defined members
                // all return Single explicitly here.
                default:
                    return PartnershipType.Single;
            }
        }

        #endregion Methods

        private static readonly Lazy<VisitorAnswerConverter> _lazy = new Lazy<VisitorAnswerConverter>(() => new VisitorAnswerConverter());
    }
}
