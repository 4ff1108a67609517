using System.Linq;
using LorroTia.SelneRel.BusinessObjects.Export;
using Xunit;

namespace LorroTia.SelneRel.BusinessObjects.Tests
{
    public class CountryTypeTests
    {
        // Read as the data export reads an enum value's code: the ExportableCode of its member.
        private static string ExportedCode(CountryType country) =>
            typeof(CountryType).GetMember(country.ToString()).Single()
                .GetCustomAttributes(typeof(ExportableCodeAttribute), false).Cast<ExportableCodeAttribute>().Single().Value;

        [Fact]
        public void SwitzerlandExportsItsCodeInLowercaseLikeItsNeighbours()
        {
            Assert.Equal("sau", ExportedCode(CountryType.Sau));
            Assert.Equal("che", ExportedCode(CountryType.Che));
        }
    }
}
