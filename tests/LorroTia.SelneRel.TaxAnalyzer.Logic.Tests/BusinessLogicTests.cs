using System;
using Xunit;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Tests
{
    /// <summary>
    /// The income tax worksheet function on the made-up tax data of 018 (canton NW 2024, municipality
    /// Ennetdorf: municipal multiplier 120 %, Protestant church 10 %; see tests/VelbeVik.Tests for the tariff).
    /// All arguments are strings, as Excel passes them.
    /// </summary>
    public class BusinessLogicTests
    {
        [Fact]
        public void IncomeTaxOfASingleProtestantAddsTheLevelsNamedByTheTaxpayerFlags()
        {
            // Simple tax on 85,000: 20,000 x 2 % + 30,000 x 4 % + 25,000 x 6 % = 3,100 for the canton,
            // 3,720 for the municipality, 310 for the church; federal 20,000 x 1 % + 35,000 x 3 % = 1,250.
            Assert.Equal(8380m, SteuerbetragEinkommen("15", "85000"));

            // Canton (2) and municipality (4) only: 3,100 + 3,720.
            Assert.Equal(6820m, SteuerbetragEinkommen("6", "85000"));
        }

        [Fact]
        public void AnAmountThatIsNoNumberIsRefused()
        {
            Assert.Throws<InvalidCastException>(() => SteuerbetragEinkommen("15", "achtzigtausend"));
        }

        [Fact]
        public void AnUnknownMunicipalityIsRefusedWithTheConvertersOwnError()
        {
            var error = Assert.Throws<InvalidCastException>(() => SteuerbetragEinkommen("15", "85000", "Nirgendwo"));
            Assert.Contains("'Nirgendwo' and value 'NW'", error.Message);
        }

        private static decimal SteuerbetragEinkommen(string steuernehmer, string betrag, string municipality = "Ennetdorf")
            => BusinessLogic.SteuerbetragEinkommen("2024", steuernehmer, "NW", municipality, "2", betrag, betrag, "1", "", "", "", "0",
                "0", "", "", "0", "", "", "", "", ".");
    }
}
