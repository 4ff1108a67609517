/*
 * A lazily created single instance turns an arbitrary object into a nullable DateTime by parsing
 * the text from its ToString() with DateTime.TryParse.
 */
namespace LorroTia.SelneRel.Modules.BarCodeImport
{
    #region Using Directives

    using System;

    using ItemChoiceType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.ItemChoiceType;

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

        public DateTime? ToDateTime(object value, ItemChoiceType? itemChoiceType)
        {
            // Only a null value yields null; any other object goes through parsing.
            if (value != null)
            {
                // TryParse uses the current thread culture, so the same day/month text can parse
                // to different dates, or fail, on machines with different cultures.
                if (DateTime.TryParse(value.ToString(), out DateTime parsedDate))
                {
                    // Whatever the itemChoiceType, each branch below returns the same parsedDate.
                    if (itemChoiceType != null)
                    {
                        switch (itemChoiceType)
                        {
                            case ItemChoiceType.year:
                            case ItemChoiceType.yearMonth:
                                return parsedDate;
                            case ItemChoiceType.yearMonthDay:
                                return parsedDate;
                        }
                    }

                    return parsedDate;
                }

                // On a failed parse, parsedDate holds default(DateTime), which is
                // DateTime.MinValue, so a non-null input such as "abc" returns MinValue rather
                // than null.
                return parsedDate;
            }

            return null;
        }
        #endregion Methods

        /// <summary>
        /// Lazy&lt;T&gt; defaults to thread-safe creation, so Instance always returns one shared
        /// converter.
        /// </summary>
        private static readonly Lazy<VisitorAnswerConverter> _lazy = new Lazy<VisitorAnswerConverter>(() => new VisitorAnswerConverter());
    }
}
