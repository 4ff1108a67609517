using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Localization;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Progression;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;
using Xunit;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Tests
{
    public class EnumLocalizerTests
    {
        /// <summary>
        /// Members listed in withoutText may lack a text. Each gap is named as Type.Member, so a
        /// failure tells which resource entry is missing.
        /// </summary>
        private static IEnumerable<string> MissingTexts<T>(EnumLocalizer<T> localizer, params T[] withoutText)
        {
            return localizer.GetLocalizedEnumList()
                .Where(e => !withoutText.Contains(e.Value) && string.IsNullOrWhiteSpace(e.Description))
                .Select(e => $"{typeof(T).Name}.{e.Value}");
        }

        /// <summary>
        /// Each localizer of this assembly reads its texts from the embedded resources; a wrong
        /// resource name or a member without a case gives no text.
        /// </summary>
        [Fact]
        public void EveryLocalizerGivesATextForTheMembersItShows()
        {
            // NetTax and NetTaxWithExpenses are exempt from the text check.
            var missing = MissingTexts(new ProgressionTaxTypeLocalizer(), ProgressionTaxType.NetTax, ProgressionTaxType.NetTaxWithExpenses)
                .Concat(MissingTexts(new RepartitionDomicileTypeLocalizer()))
                .Concat(MissingTexts(new WithSecondPillarTypeLocalizer()))
                .Concat(MissingTexts(new RankingShowLocalizer()))
                .Concat(MissingTexts(new RankingGraphicTypeLocalizer()))
                .Concat(MissingTexts(new RankingGraphicColorPaletteTypeLocalizer()))
                .ToList();

            // All gaps are collected first, so one run reports every missing text and not just the
            // first.
            Assert.Empty(missing);
            // One exact text as well, because a non-blank text alone would also pass with a wrong
            // resource.
            Assert.Equal("Income tax", new ProgressionTaxTypeLocalizer().GetLocalizedString(ProgressionTaxType.Income));
        }
    }
}
