/*
 * A lazily created single instance maps an eCH 2015_3 sexType to the import GenderType.
 */
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.VD._2022
{
    #region Using Directives

    using System;

    using LorroTia.SelneRel.Modules.DataImport.DataModel;

    #endregion using Directives

    #region Using Directives

    using sexType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.sexType;

    #endregion using Directives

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

        /// <summary>
        /// The static field is set before Instance can first read it, even though it is declared
        /// below the property.
        /// </summary>
        private static readonly Lazy<VisitorAnswerConverter> _lazy = new Lazy<VisitorAnswerConverter>(() => new VisitorAnswerConverter());

        public GenderType ToGenderType(sexType value)
        {
            switch (value)
            {
                case sexType.Item1:
                    return GenderType.Male;

                case sexType.Item2:
                    return GenderType.Female;

                // Any value other than Item1 or Item2, such as an out-of-range cast, also returns
                // Male, so after mapping it reads the same as Item1.
                default:
                    return GenderType.Male;
            }
        }
    }
}
