using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Import.ScanTaxXml;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping;
using Xunit;
using E13 = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2;
using E15 = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3;
using V3 = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3;
using DM = LorroTia.SelneRel.Modules.DataImport.DataModel;
using ZH16 = LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2016;
using ZH17 = LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2017;

public class ZurichImportTests
{
    /// <summary>A Zurich return of the year whose deduction carries the given canton extension.</summary>
    private static E15.message AZurichReturn(int year, object deductionExtension)
    {
        var extension = new XmlDocument();
        using (XmlWriter writer = extension.CreateNavigator().AppendChild())
        {
            new XmlSerializer(deductionExtension.GetType()).Serialize(writer, deductionExtension);
        }

        var partner1 = new E15.personDataPartner1Type
        {
            partnerPersonIdentification = new E15.partnerPersonIdentificationType { officialName = "Graf", firstName = "Marc", vn = 7564445556667, sex = E15.sexType.Item1, sexSpecified = true },
            addressInformation = new E15.addressType { postalAddress = new E15.postalAddressType { addressInformation = new E15.addressInformationType { street = "Bahnhofstrasse" } } },
            religion = "111",
            maritalStatusTax = new V3.maritalDataType { maritalStatus = E13.maritalStatusType.Item1, maritalStatusSpecified = true },
            taxMunicipality = new V3.swissMunicipalityType { municipalityName = "Uster", cantonAbbreviation = E13.cantonAbbreviationType.ZH, cantonAbbreviationSpecified = true }
        };
        var deduction = new E15.deductionType { cantonExtension = new E15.cantonExtensionType { Any = extension.DocumentElement } };
        return new E15.message
        {
            header = new E15.headerType { periodFrom = new DateTime(year, 1, 1), periodFromSpecified = true },
            content = new E15.contentType { mainForm = new E15.mainFormType { personDataPartner1 = partner1, deduction = deduction } }
        };
    }

    [Fact]
    public void AZurichReturnOf2016KeepsTheFederalAmountOfPartyDonations()
    {
        var extension = new ZH16.deductionExtension
        {
            furtherDeductionPoliticalPartyEffectiveAmount = "12000",
            furtherDeductionPoliticalPartyDeductibleAmount = new[] { new ZH16.deductionExtensionFurtherDeductionPoliticalPartyDeductibleAmount { cantonalTax = "10000", federalTax = "10100" } }
        };

        DM.IncomeDetail details = Assert.Single(new TaxReturnMapper<E15.message>(new Zuerich16(), AZurichReturn(2016, extension)).Read().Dossier.IncomeVariant.TaxPayerLeading.Domiciles).IncomeDetails;

        Assert.Equal(10000m, details.Various.DonationsPoliticalParties);
        Assert.Contains(details.Corrections, c => c.ValueIncomeCanton == 0m && c.ValueIncomeFederal == -100m);
    }

    [Fact]
    public void AZurichReturnOf2017KeepsTheFederalAmountOfPartyDonations()
    {
        var extension = new ZH17.deductionExtension
        {
            furtherDeductionPoliticalPartyEffectiveAmount = "12000",
            furtherDeductionPoliticalPartyDeductibleAmount = new[] { new ZH17.deductionExtensionFurtherDeductionPoliticalPartyDeductibleAmount { cantonalTax = "10000", federalTax = "10100" } }
        };

        DM.IncomeDetail details = Assert.Single(new TaxReturnMapper<E15.message>(new Zuerich17(), AZurichReturn(2017, extension)).Read().Dossier.IncomeVariant.TaxPayerLeading.Domiciles).IncomeDetails;

        Assert.Equal(10000m, details.Various.DonationsPoliticalParties);
        Assert.Contains(details.Corrections, c => c.ValueIncomeCanton == 0m && c.ValueIncomeFederal == -100m);
    }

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
