/*
 * A single shared instance, created lazily on first use of Instance, maps a string code to a
 * PartnershipType through one switch.
 */
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.VD._2022
{
    #region Using Directives

    using System;

    using PartnershipType = LorroTia.SelneRel.Modules.DataImport.DataModel.PartnershipType;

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

        public PartnershipType ToPartnershipType(string value)
        {
            PartnershipType? partnershipType = null;

            // A null string matches no case, so it behaves like any unknown code.
            switch (value)
            {
                // Four codes share the Single branch; "2" maps to Marriage and "6" to Registered.
                case "1":
                case "3":
                case "4":
                case "5":
                    partnershipType = PartnershipType.Single;
                    break;

                case "2":
                    partnershipType = PartnershipType.Marriage;
                    break;

                case "6":
                    partnershipType = PartnershipType.Registered;
                    break;
            }

            // Unmatched codes leave the nullable empty, so the result is default(PartnershipType),
            // the enum's zero member, and not necessarily Single; "7", "" and null all land here.
            return partnershipType.GetValueOrDefault();
        }

        #endregion Methods

        /// <summary>
        /// Lazy&lt;T&gt; is thread-safe by default, so concurrent first calls still build one
        /// instance.
        /// </summary>
        private static readonly Lazy<VisitorAnswerConverter> _lazy = new Lazy<VisitorAnswerConverter>(() => new VisitorAnswerConverter());
    }
}
