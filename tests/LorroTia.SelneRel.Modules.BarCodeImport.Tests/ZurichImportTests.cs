using System.Collections.Generic;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Import.ScanTaxXml;
using Xunit;
using DM = LorroTia.SelneRel.Modules.DataImport.DataModel;

public class ZurichImportTests
{
    /// <summary>The fields of a scanned return: the year, and the values given by form, field, sub field and row.</summary>
    private sealed class ScannedReturn(int year, Dictionary<(int, int, int, int), string> values) : IETaxContentLoader
    {
        public T ReadField<T>(ETaxFormField field) =>
            values.TryGetValue((field.Identification, field.FieldNumber, field.Idx, field.Sequence), out string value) ? (T)(object)value : default;

        public T ReadField<T>(ETaxFormSubjectField field) => field == ETaxFormSubjectField.Year ? (T)(object)year : default;

        public (int, int) CheckFieldListIndex(int itemIndex, int? periodOfTax, int fieldNumber) => (1, 0);

        public (int, int) CheckFieldListIndex(int itemIndex, int? periodOfTax) => (1, 0);

        public (int, int) CheckFieldListIndex(int itemIndex) => (1, 0);
    }

    [Fact]
    public void ADivorcedFilerOfAScannedReturnIsSingle()
    {
        // civil state (form 1, field 201): eCH-0011 code 4, divorced
        var scanned = new ScannedReturn(2015, new Dictionary<(int, int, int, int), string> { [(1, 201, 1, 1)] = "4" });

        DM.Family family = new ImporterIncomeDataFile2015(scanned).GetDossier(null).IncomeVariant.Family;

        Assert.Equal(DM.PartnershipType.Single, family.Partnership);
        Assert.Null(family.PersonSecond);
    }
}
