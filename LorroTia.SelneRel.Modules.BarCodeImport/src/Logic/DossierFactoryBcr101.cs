/*
 * Builds one import dossier for a single tax year from values that IScanTaxReader reads off a
 * scanned tax return. The constructor reads the year. Create then runs a fixed chain:
 * CreateDossier, then CreateIncomeVariant, then CreateFamily, then CreateIncomeTaxPayer. The tax
 * payer step assembles the main domicile, extra domiciles for other municipalities named on the
 * real-estate and business pages, and occupational boxes, then books any remaining
 * sole-proprietorship profit on the main domicile. Every value is addressed by numeric coordinates
 * through the private ReadValue helper, and repeating rows are walked between inclusive start and
 * end indices. Free-text codes are mapped to enums by case-insensitive string comparison.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.Exceptions;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Properties;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using LorroTia.SelneRel.Modules.DataImport.Logic.Mapping;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using ImportDossier = LorroTia.SelneRel.Modules.DataImport.DataModel.Dossier;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic;

/// <summary>
///   Dossier Factory für die Barcode Reader Software.
/// </summary>
internal class DossierFactoryBcr101 : DossierFactoryBase<object>
{
  /// <summary>
  /// Source of every imported value. It is set once in the constructor and read by all builder
  /// methods.
  /// </summary>
  private readonly IScanTaxReader _scanTaxReader;

  /// <summary>
  /// Tax year read once at construction. It feeds the variant's year and description, sets every
  /// domicile period to 1 January through 31 December, and picks the subfield used in
  /// CreateVarious.
  /// </summary>
  private readonly int _year;

  public DossierFactoryBcr101(IScanTaxReader scanTaxReader)
  {
    // The year is read from the reader right below, so a null reader must be rejected before that
    // call.
    if (scanTaxReader is null)
    {
      throw new ArgumentNullException(nameof(scanTaxReader));
    }

    _scanTaxReader = scanTaxReader;
    // The year must be known before Create runs, because every domicile and the variant
    // description use it.
    _year = _scanTaxReader.ReadValue<int>(Definition.Field.Page1.Year);
  }

  /// <summary>
  /// Each call builds a brand-new dossier and rereads every field from the reader. Nothing is
  /// cached between calls except the year.
  /// </summary>
  public ImportDossier Create(object source)
  {
    return CreateDossier();
  }

  /// <summary>
  /// Returns a fixed resource string. It does not depend on the scanned data.
  /// </summary>
  public string GetWatermark()
  {
    return Resources.bcw;
  }

  /// <summary>
  /// Packs the five coordinates (content part, area index, sub-index, field number, subfield
  /// number) into a Definition.ValueReference and reads the value as T. Sub-index 0 addresses the
  /// non-repeating part of an area, and loops pass their row index here.
  /// </summary>
  private T ReadValue<T>(int contentPartNumber, int areaIndex, int subIndex, int fieldNumber, int subFieldNumber)
  {
    return _scanTaxReader.ReadValue<T>(new Definition.ValueReference(contentPartNumber, areaIndex, subIndex,
      fieldNumber, subFieldNumber));
  }

  /// <summary>
  ///   One-time creation of a tax dossier in which the data is imported.
  /// </summary>
  /// <returns> Tax dossier. </returns>
  private ImportDossier CreateDossier()
  {
    // The dossier carries exactly one income variant, and that variant holds both the family and
    // the leading tax payer.
    var dossier = new ImportDossier { Version = 103, IncomeVariant = CreateIncomeVariant() };

    return dossier;
  }

  /// <summary>
  /// Reads the leading person, derives the partnership from the civil state, adds a second person
  /// when the partnership calls for one, and collects the children. The result must exist before
  /// the tax payer is built, because domiciles use the leading person's city and zip and businesses
  /// match on the leading person's first name.
  /// </summary>
  private Family CreateFamily()
  {
    var family = new Family
    {
      Name = _scanTaxReader.ReadValue<string>(Definition.Field.Page1.Name),
      PersonLeading = new Person
      {
        LastName = ReadValue<string>(10, 1, 0, 13, 1),
        FirstName = ReadValue<string>(10, 1, 0, 13, 2),
        Street = ReadValue<string>(10, 1, 0, 13, 5),
        City = _scanTaxReader.ReadValue<string>(Definition.Field.Page1.Municipality),
        Zip = (short)_scanTaxReader.ReadValue<int>(Definition.Field.Page1.Zip),
        DateOfBirth = ReadValue<DateTime?>(10, 1, 0, 20, 1),
        Employer = ReadValue<string>(10, 1, 0, 20, 5),
        EmployerCity = ReadValue<string>(10, 1, 0, 20, 7),
        OasiNumber = ReadValue<string>(10, 1, 0, 65, 1),
        Denomination = ToDenominationType(ReadValue<string>(10, 1, 0, 20, 3)),
        CivilState = ToCivilStateType(ReadValue<string>(10, 1, 0, 20, 2))
      }
    };
    // The partnership is derived only from the parsed civil state. Married maps to Marriage, a
    // registered partnership maps to Registered, and divorced, widowed, single or unrecognised
    // text all map to Single.
    switch (family.PersonLeading.CivilState)
    {
      case CivilStateType.Married:
        family.Partnership = PartnershipType.Marriage;

        break;
      case CivilStateType.Regpartnership:
        family.Partnership = PartnershipType.Registered;

        break;
      default:
        family.Partnership = PartnershipType.Single;

        break;
    }

    // The second person is created only when the shared helper reports a second person for the
    // converted partnership type. Otherwise PersonSecond stays unset.
    if (CommonHelper.IsSecondPersonActive(DataImport.Logic.Mapping.EnumConverter.PartnershipTypeConverter.Instance.Convert(family.Partnership)))
    {
      // The second person reads only name, birth date, denomination and employer fields. Street,
      // city, zip and civil state are copied from the leading person.
      family.PersonSecond = new Person
      {
        LastName = ReadValue<string>(10, 1, 0, 13, 3),
        FirstName = ReadValue<string>(10, 1, 0, 13, 4),
        Street = family.PersonLeading.Street,
        City = family.PersonLeading.City,
        Zip = family.PersonLeading.Zip,
        DateOfBirth = ReadValue<DateTime?>(10, 1, 0, 22, 1),
        Denomination = ToDenominationType(ReadValue<string>(10, 1, 0, 22, 3)),
        CivilState = family.PersonLeading.CivilState,
        Employer = ReadValue<string>(10, 1, 0, 22, 5),
        EmployerCity = ReadValue<string>(10, 1, 0, 22, 7)
      };
    }

    // Children is always a fresh collection, even when no rows yield a child. Later code can rely
    // on it not being null.
    family.Children = new Collection<Child>();

    // Child rows are the sub-indices of content part 10, area 1. The loop visits start and end
    // inclusively, and rows without a first name are skipped by CreateChild.
    var range = _scanTaxReader.ReadSubRange(10, 1);

    for (var i = range.StartIndex; i <= range.EndIndex; i++)
    {
      var child = CreateChild(i, family);
      if (child is not null)
      {
        family.Children.Add(child);
      }
    }

    return family;
  }

  /// <summary>
  /// Returns null when the row's first-name field is empty, which marks an unused child row.
  /// Otherwise it fills denomination, habitation, birth date, parental responsibility and the age
  /// until which education runs.
  /// </summary>
  private Child CreateChild(int pageIndex, Family family)
  {
    var firstName = ReadValue<string>(10, 1, pageIndex, 30, 1);

    if (string.IsNullOrEmpty(firstName))
    {
      return null;
    }

    // A true value in subfield 4 marks the child as living externally. False or a missing value
    // gives Home.
    var child = new Child
    {
      Firstname = firstName,
      Denomination = ToDenominationType(ReadValue<string>(10, 1, pageIndex, 30, 3)),
      ChildrenHabitationType =
          ReadValue<bool>(10, 1, pageIndex, 30, 4)
            ? ChildrenHabitationType.External
            : ChildrenHabitationType.Home
    };

    // The birth date falls back to a year-only value. For example, a cell read as the integer year
    // Y becomes 1 January of Y, and an empty cell leaves DateOfBirth unset.
    var dateOfBirth = ToDateTime(pageIndex);

    if (dateOfBirth is not null)
    {
      child.DateOfBirth = dateOfBirth;
    }

    // The meaning of this flag depends on the partnership. In a marriage it decides whether the
    // second parent also has full responsibility; otherwise it decides whether the leading parent
    // has any.
    var visitParent = ReadValue<bool>(10, 1, pageIndex, 30, 8);

    // For married couples the leading parent always gets Full. The second parent gets None when
    // the flag is set and Full otherwise.
    if (family.Partnership == PartnershipType.Marriage)
    {
      child.ParentLeadingPart = ChildrenResponsibilityType.Full;
      child.ParentSecondPart = visitParent
          ? ChildrenResponsibilityType.None
          : ChildrenResponsibilityType.Full;
    }
    else
    {
      // Outside marriage only the leading parent's share is set, as Full when the flag is set and
      // None otherwise. ParentSecondPart keeps its default.
      child.ParentLeadingPart = visitParent
          ? ChildrenResponsibilityType.Full
          : ChildrenResponsibilityType.None;
    }

    // Only the year of this date is used. It is combined with the birth year to get an age limit.
    var educationUntilAge = ReadValue<DateTime?>(10, 1, pageIndex, 30, 7);

    // The age is the year difference plus one, with a minimum of 18. A child born in year Y with
    // an education date in year Y+22 gets 23, while one with an education date in year Y+10 gets
    // 18.
    if (educationUntilAge is not null && child.DateOfBirth is not null)
    {
      child.EducationUntilAge =
          Math.Max(educationUntilAge.Value.Year - child.DateOfBirth.Value.Year + 1, 18);
    }
    else if (child.DateOfBirth is not null)
    {
      // Without an education date the current clock year is used instead. The result for the same
      // scan therefore grows as the import is run in later years, and it is still never below 18.
      child.EducationUntilAge = Math.Max(DateTime.Now.Year - child.DateOfBirth.Value.Year + 1, 18);
    }

    return child;
  }

  /// <summary>
  /// Reads the same cell twice: first as a full date, then, if that gives the default DateTime, as
  /// an integer year. A year of zero means no birth date and returns null.
  /// </summary>
  private DateTime? ToDateTime(int pageIndex)
  {
    var val = ReadValue<DateTime>(10, 1, pageIndex, 30, 2);

    if (val != default)
    {
      return val;
    }

    var year = ReadValue<int>(10, 1, pageIndex, 30, 2);

    if (year == 0)
    {
      return null;
    }

    // A year-only entry is pinned to 1 January of that year.
    return new DateTime(year, 1, 1);
  }

  /// <summary>
  /// Maps written-out and abbreviated denomination labels to the enum by exact, case-insensitive
  /// comparison. Any other text, including null or empty, returns null, so the denomination stays
  /// unset.
  /// </summary>
  private DenominationType? ToDenominationType(string denomination)
  {
    if (string.Equals(denomination, "römisch-katholisch", StringComparison.OrdinalIgnoreCase)
        || string.Equals(denomination, "röm.-kath.", StringComparison.OrdinalIgnoreCase)
        || string.Equals(denomination, "r.-kath.", StringComparison.OrdinalIgnoreCase))
    {
      return DenominationType.RomanCatholic;
    }

    if (string.Equals(denomination, "christ-katholisch", StringComparison.OrdinalIgnoreCase)
        || string.Equals(denomination, "christ-kath", StringComparison.OrdinalIgnoreCase)
        || string.Equals(denomination, "chr.-k.", StringComparison.OrdinalIgnoreCase))
    {
      return DenominationType.ChristianCatholic;
    }

    if (string.Equals(denomination, "reformiert", StringComparison.OrdinalIgnoreCase)
        || string.Equals(denomination, "reform.", StringComparison.OrdinalIgnoreCase))
    {
      return DenominationType.Evangelical;
    }

    // All three labels collapse into Other. The enum cannot tell "none" apart from "another"
    // denomination.
    if (string.Equals(denomination, "keine/andere", StringComparison.OrdinalIgnoreCase) ||
        string.Equals(denomination, "keine/and.", StringComparison.OrdinalIgnoreCase) ||
        string.Equals(denomination, "andere", StringComparison.OrdinalIgnoreCase))
    {
      return DenominationType.Other;
    }

    return null;
  }

  /// <summary>
  /// Maps the civil-state label to the enum by exact, case-insensitive comparison. The parameter
  /// holds civil-state text despite its name.
  /// </summary>
  private CivilStateType? ToCivilStateType(string denomination)
  {
    if (string.Equals(denomination, "verheiratet", StringComparison.OrdinalIgnoreCase))
    {
      return CivilStateType.Married;
    }

    if (string.Equals(denomination, "geschieden", StringComparison.OrdinalIgnoreCase))
    {
      return CivilStateType.Divorced;
    }

    if (string.Equals(denomination, "eingetragene Partnerschaft", StringComparison.OrdinalIgnoreCase))
    {
      return CivilStateType.Regpartnership;
    }

    if (string.Equals(denomination, "verwitwet", StringComparison.OrdinalIgnoreCase))
    {
      return CivilStateType.Widowed;
    }

    // Any label not matched above, including null or empty, is treated as Single. That in turn
    // gives PartnershipType.Single in CreateFamily.
    return CivilStateType.Single;
  }

  /// <summary>
  /// The family is built first because CreateIncomeTaxPayer needs it. The same family instance is
  /// stored on the variant and used for every domicile.
  /// </summary>
  private IncomeVariant CreateIncomeVariant()
  {
    // The order matters: CreateIncomeTaxPayer reads family.PersonLeading.City, Zip and FirstName.
    var family = CreateFamily();
    var incomeVariant = new IncomeVariant
    {
      Year = _year,
      Description = string.Format(Resources.bcu, _year),
      Family = family,
      TaxPayerLeading = CreateIncomeTaxPayer(family)
    };

    return incomeVariant;
  }

  /// <summary>
  /// Builds the leading tax payer's domiciles. The main domicile comes first, then one extra
  /// domicile per distinct municipality on the real-estate page and on the two business pages, then
  /// the occupational boxes. Finally it books any sole-proprietorship profit not yet covered on the
  /// main domicile.
  /// </summary>
  private IncomeTaxPayer CreateIncomeTaxPayer(Family family)
  {
    var taxPayer = new IncomeTaxPayer { Domiciles = new Collection<IncomeDomicile>() };

    // The main domicile is added first, so its municipality already counts in the duplicate checks
    // below. A real-estate or business row in the home municipality therefore never creates a
    // second domicile.
    taxPayer.Domiciles.Add(CreateDomicileMain(family));

    // Real-estate rows are the index range of content part 114, and each row names its
    // municipality in field 18. CreateRealEstates walks the same range again for each domicile to
    // pick that domicile's rows.
    var range = _scanTaxReader.ReadRange(114);

    for (var i = range.StartIndex; i <= range.EndIndex; i++)
    {
      var municipality = ReadValue<string>(114, i, 0, 18, 1);

      // A row opens a new domicile only when its municipality is non-empty and differs, ignoring
      // case, from every municipality already listed. Two rows for the same place therefore share
      // one domicile.
      if (!string.IsNullOrEmpty(municipality) &&
          !taxPayer.Domiciles.Any(x => string.Equals(municipality,
            x.DomicileData.Municipality,
            StringComparison.OrdinalIgnoreCase)))
      {
        taxPayer.Domiciles.Add(CreateDomicileOther(municipality, family));
      }
    }

    // Both business pages are scanned the same way, with municipality in field 10, subfield 1. The
    // same page pair is used in CreateBusiness.
    var commonPages = new Collection<int> { 328, 329 };

    foreach (var commonPage in commonPages)
    {
      var commonRange = _scanTaxReader.ReadRange(commonPage);

      for (var i = commonRange.StartIndex; i <= commonRange.EndIndex; i++)
      {
        var municipality = ReadValue<string>(commonPage, i, 0, 10, 1);

        if (!string.IsNullOrEmpty(municipality) &&
            !taxPayer.Domiciles.Any(x => string.Equals(municipality,
              x.DomicileData.Municipality,
              StringComparison.OrdinalIgnoreCase)))
        {
          taxPayer.Domiciles.Add(CreateDomicileOther(municipality, family));
        }
      }
    }

    // The occupational boxes are added before the profit reconciliation. Their leading or second
    // sole-proprietorship profit is therefore already part of the sums subtracted below.
    taxPayer.Domiciles.AddRange(CreateOccupationalIncomeBoxes());

    // Sum of leading sole-proprietorship profit already booked in any domicile, from the business
    // pages or the occupational box.
    var profits = taxPayer.Domiciles
        .SelectMany(x => x.IncomeDetails.Business.Where(b => b.IsLeading && b.BusinessType == BusinessType.SoleProprietorship))
        .Sum(x => x.Profit);
    // Remainder of the two totals minus what is already booked. For example, totals of 50000 and
    // 10000 with 45000 already booked leave 15000, which is added as a new leading business on the
    // main domicile. A negative remainder is also added.
    var realProfit = ReadValue<decimal>(10, 1, 0, 110, 1) + ReadValue<decimal>(10, 1, 0, 114, 1) - profits;

    if (realProfit != decimal.Zero)
    {
      // Exactly one domicile has IsMainTaxDomicile set, because only CreateDomicileMain sets it to
      // true. Single therefore finds it.
      taxPayer.Domiciles.Single(x => x.IsMainTaxDomicile)
        .IncomeDetails.Business.Add(new IncomeDetailBusiness
          { BusinessType = BusinessType.SoleProprietorship, IsLeading = true, Profit = realProfit });
    }

    // Same reconciliation for the second person's sole-proprietorship profit. It uses its own pair
    // of total fields and considers only businesses with IsLeading false.
    var profits2 = taxPayer.Domiciles
        .SelectMany(x => x.IncomeDetails.Business.Where(b => !b.IsLeading && b.BusinessType == BusinessType.SoleProprietorship))
        .Sum(x => x.Profit);
    var realProfit22 = ReadValue<decimal>(10, 1, 0, 111, 1) + ReadValue<decimal>(10, 1, 0, 115, 1) - profits2;

    if (realProfit22 != decimal.Zero)
    {
      taxPayer.Domiciles.Single(x => x.IsMainTaxDomicile)
        .IncomeDetails.Business.Add(new IncomeDetailBusiness
          { BusinessType = BusinessType.SoleProprietorship, IsLeading = false, Profit = realProfit22 });
    }

    return taxPayer;
  }

  /// <summary>
  /// Builds the home domicile from the leading person's city and zip. It is the only domicile that
  /// also receives assets, corrections, debts, pensions, purchase and various income.
  /// </summary>
  private IncomeDomicile CreateDomicileMain(Family family)
  {
    // CreateRealEstates also sets the domicile's canton and foreign flag through its out
    // parameters. These come from the last real-estate row kept for this domicile, or null and
    // false when no row is kept.
    var incomeDetail = new IncomeDetail
    {
      RealEstates = CreateRealEstates(family.PersonLeading.City, true, out var canton, out var isForeignCountry),
      Assets = CreateAssets(),
      Business = CreateBusiness(family.PersonLeading.City, family),
      Corrections = CreateCorrections(),
      Debts = CreateDebts(),
      Pensions = CreatePension(),
      Purchase = CreatePurchase(),
      Various = CreateVarious()
    };

    // The city string is used for both Municipality and City. The zip is null when the leading
    // person has none.
    var domicileData = new DomicileData
    {
      Municipality = family.PersonLeading.City,
      ZipCode = family.PersonLeading.Zip is null ? null : (int)family.PersonLeading.Zip,
      City = family.PersonLeading.City,
      Canton = canton,
      IsForeignCountry = isForeignCountry
    };

    return new IncomeDomicile
    {
      StartDate = new DateTime(_year, 1, 1),
      EndDate = new DateTime(_year, 12, 31),
      IsMainTaxDomicile = true,
      DomicileData = domicileData,
      DomicileType = IncomeDomicileType.Main,
      IncomeDetails = incomeDetail
    };
  }

  /// <summary>
  /// Builds a secondary domicile for a municipality found on the real-estate or business pages. It
  /// carries only real estate and business income for that name, without a zip.
  /// </summary>
  private IncomeDomicile CreateDomicileOther(string name, Family family)
  {
    var incomeDetail = new IncomeDetail
    {
      RealEstates = CreateRealEstates(name, false, out var canton, out var isForeignCountry),
      Business = CreateBusiness(name, family)
    };

    var domicileData = new DomicileData
    {
      Municipality = name,
      City = name,
      Canton = canton,
      IsForeignCountry = isForeignCountry
    };

    // The domicile counts as a business domicile when at least one business row matched the name,
    // and as a real-estate domicile otherwise.
    return new IncomeDomicile
    {
      StartDate = new DateTime(_year, 1, 1),
      EndDate = new DateTime(_year, 12, 31),
      IsMainTaxDomicile = false,
      DomicileData = domicileData,
      DomicileType = incomeDetail.Business.Any()
          ? IncomeDomicileType.Business
          : IncomeDomicileType.RealEstate,
      IncomeDetails = incomeDetail
    };
  }

  /// <summary>
  /// Produces up to two domicile-less business boxes, one for the leading person and one for the
  /// second. A box is created when either of its two values is positive.
  /// </summary>
  private Collection<IncomeDomicile> CreateOccupationalIncomeBoxes()
  {
    var incomeDomiciles = new Collection<IncomeDomicile>();

    var realProfit = ReadValue<decimal>(10, 1, 0, 118, 1);
    var oasiValues = ReadValue<decimal>(10, 1, 0, 434, 1);

    if (realProfit > decimal.Zero ||
        oasiValues > decimal.Zero)
    {
      incomeDomiciles.Add(CreateBoxOccupationalExpenses(realProfit, oasiValues, true));
    }

    var realProfitSecond = ReadValue<decimal>(10, 1, 0, 119, 1);
    var oasiValuesSecond = ReadValue<decimal>(10, 1, 0, 435, 1);

    if (realProfitSecond > decimal.Zero ||
        oasiValuesSecond > decimal.Zero)
    {
      incomeDomiciles.Add(CreateBoxOccupationalExpenses(realProfitSecond, oasiValuesSecond, false));
    }

    return incomeDomiciles;
  }

  /// <summary>
  /// The first value becomes the business profit and the second becomes the business's Assets. The
  /// leading flag also selects one of two resource descriptions.
  /// </summary>
  private IncomeDomicile CreateBoxOccupationalExpenses(decimal profit, decimal income, bool leading)
  {
    var descriptionPart = leading ? Resources.bci : Resources.bcj;

    return new IncomeDomicile
    {
      StartDate = new DateTime(_year, 1, 1),
      EndDate = new DateTime(_year, 12, 31),
      IsMainTaxDomicile = false,
      DomicileData = new DomicileData(),
      DomicileType = IncomeDomicileType.Business,
      IncomeDetails = new IncomeDetail
      {
        Business = new Collection<IncomeDetailBusiness>
        {
          new()
          {
            Description = descriptionPart,
            IsLeading = leading,
            Profit = profit,
            Assets = income,
            BusinessType = BusinessType.SoleProprietorship
          }
        }
      }
    };
  }

  /// <summary>
  /// Collects the real-estate rows of content part 114 that belong to one domicile. As a side
  /// effect it outputs the canton and foreign flag of the last row it keeps.
  /// </summary>
  private Collection<IncomeDetailRealEstate> CreateRealEstates(string name, bool mainDomicile,
    out CantonType? canton, out bool isForeignCountry)
  {
    var result = new Collection<IncomeDetailRealEstate>();

    var pageNumber = 114;

    // Defaults for the case where no row is kept for this domicile.
    canton = null;
    isForeignCountry = false;

    var range = _scanTaxReader.ReadRange(pageNumber);

    for (var i = range.StartIndex; i <= range.EndIndex; i++)
    {
      var municipality = ReadValue<string>(pageNumber, i, 0, 18, 1);

      var rentalValue =
          ReadValue<decimal>(pageNumber, i, 0, 31, 3) +
          ReadValue<decimal>(pageNumber, i, 0, 32, 3) +
          ReadValue<decimal>(pageNumber, i, 0, 63, 1) +
          ReadValue<decimal>(pageNumber, i, 0, 60, 4) -
          ReadValue<decimal>(pageNumber, i, 0, 38, 1);

      var estateRental =
          ReadValue<decimal>(pageNumber, i, 0, 33, 1) +
          ReadValue<decimal>(pageNumber, i, 0, 34, 1) +
          ReadValue<decimal>(pageNumber, i, 0, 35, 2) +
          ReadValue<decimal>(pageNumber, i, 0, 36, 1);

      // The owner-occupied share is derived by the shared helper from the summed rental income
      // alone.
      var propertyShare = Mapping.RealEstateHelper.GetShareOfPropertyOccupiedByOwner(estateRental);

      // Rows from another municipality are dropped for secondary domiciles. For the main domicile
      // they are dropped too, unless the municipality field is empty.
      if (!string.Equals(municipality, name, StringComparison.OrdinalIgnoreCase))
      {
        if (mainDomicile == false)
        {
          continue;
        }

        // A row with a different, non-empty municipality belongs to the secondary domicile created
        // for that name.
        if (!string.IsNullOrEmpty(municipality))
        {
          continue;
        }

        // A row with no municipality is kept for the main domicile only when its rental value or
        // rental income is non-zero. This keeps unused rows out.
        if (rentalValue == decimal.Zero && estateRental == decimal.Zero)
        {
          continue;
        }
      }

      // Field 23 is read as a canton code. When it does not convert, the canton is reset to null
      // rather than left at an earlier row's value.
      var address = ReadValue<string>(pageNumber, i, 0, 23, 1);

      if (!DataImport.Logic.Mapping.EnumConverter.CantonTypeConverter.Instance.TryConvertValue(address, out canton))
      {
        canton = null;
      }

      // The foreign flag is true only when this code equals "AU", ignoring case, and it is
      // overwritten for every kept row.
      isForeignCountry = string.Equals(address, "AU", StringComparison.OrdinalIgnoreCase);

      // When the flag in field 41, subfield 2 is set, federal expenses come from field 62.
      // Otherwise they equal the cantonal expenses from field 44.
      var expenseFederal =
          ReadValue<bool>(pageNumber, i, 0, 41, 2)
              ? ReadValue<decimal>(pageNumber, i, 0, 62, 1)
              : ReadValue<decimal>(pageNumber, i, 0, 44, 1);

      // Usage codes not listed in the switch, including an empty or missing code, leave the
      // property as Misc.
      var realEstateTypeUnknown = RealEstateType.Misc;
      var usage = ReadValue<string>(pageNumber, i, 0, 25, 1);

      // The usage code is compared as an exact string. Values with extra spaces or leading zeros
      // that differ from these strings fall through to Misc.
      switch (usage)
      {
        case "11":
        case "21":
        case "14":
          realEstateTypeUnknown = RealEstateType.FamilyHome;

          break;
        case "10":
        case "13":
          realEstateTypeUnknown = RealEstateType.Appartment;

          break;
        case "12":
          realEstateTypeUnknown = RealEstateType.Usufructuary;

          break;
        case "20":
        case "24":
        case "25":
          realEstateTypeUnknown = RealEstateType.Business;

          break;
      }

      // The same rental value is used for both the cantonal and the federal notional rent.
      // IsBusiness follows only from the usage code.
      result.Add(new IncomeDetailRealEstate
      {
        BuyDate = ReadValue<DateTime?>(pageNumber, i, 0, 24, 1),
        ConstructionYear = ReadValue<int>(pageNumber, i, 0, 22, 1),
        Description = ReadValue<string>(pageNumber, i, 0, 16, 1),
        ExpensesCanton = ReadValue<decimal>(pageNumber, i, 0, 44, 1),
        ExpensesCantonLumpsum = ReadValue<bool>(pageNumber, i, 0, 40, 1),
        ExpensesFederal = expenseFederal,
        ExpensesFederalLumpsum = ReadValue<bool>(pageNumber, i, 0, 40, 1),
        IsBusiness = realEstateTypeUnknown == RealEstateType.Business,
        NotionalRentalValueCanton = rentalValue,
        NotionalRentalValueFederal = rentalValue,
        RealEstateType = realEstateTypeUnknown,
        RentalIncome = estateRental,
        SellDate = ReadValue<DateTime?>(pageNumber, i, 0, 26, 1),
        TaxablePropertyValue = ReadValue<decimal>(pageNumber, i, 0, 53, 1),
        ShareOfPropertyOccupiedByOwner = propertyShare
      });
    }

    return result;
  }

  /// <summary>
  /// Gathers assets for the main domicile from single summary fields, from repeating rows of
  /// content part 10, and from the securities rows of content part 100. It ends with two cost-only
  /// entries.
  /// </summary>
  private Collection<IncomeDetailAsset> CreateAssets()
  {
    var result = new Collection<IncomeDetailAsset>();

    // Single-field entries are added only when positive. Zero or negative amounts produce no
    // asset.
    var bank = ReadValue<decimal>(10, 1, 0, 404, 1);

    if (bank > decimal.Zero)
    {
      result.Add(new IncomeDetailAsset
      {
        AssetType = AssetType.Account,
        Description = Resources.bbc,
        Value = bank
      });
    }

    var fkList = ReadValue<decimal>(10, 1, 0, 413, 1);

    if (fkList > decimal.Zero)
    {
      result.Add(new IncomeDetailAsset
      {
        AssetType = AssetType.Securities,
        Value = fkList
      });
    }

    // Each sub-row of content part 10, area 1 may hold one extra asset, whose description and
    // value sit in field 410.
    var range = _scanTaxReader.ReadSubRange(10, 1);

    for (var i = range.StartIndex; i <= range.EndIndex; i++)
    {
      var other = ReadValue<decimal>(10, 1, i, 410, 5);

      if (other > decimal.Zero)
      {
        result.Add(new IncomeDetailAsset
        {
          AssetType = AssetType.Misc,
          Description = ReadValue<string>(10, 1, i, 410, 1),
          Value = other
        });
      }
    }

    var various = ReadValue<decimal>(10, 1, 0, 416, 2);

    if (various > decimal.Zero)
    {
      result.Add(new IncomeDetailAsset
      {
        AssetType = AssetType.Account,
        Description = ReadValue<string>(10, 1, 0, 416, 1),
        Value = various
      });
    }

    // Life and the value from field 414 form one combined entry, added when either is positive.
    // The field 414 amount is stored as the asset value and life as its income.
    var life = ReadValue<decimal>(10, 1, 0, 164, 1);
    var fuj = ReadValue<decimal>(10, 1, 0, 414, 1);

    if (life > decimal.Zero || fuj > decimal.Zero)
    {
      result.Add(new IncomeDetailAsset
      {
        AssetType = AssetType.Account,
        Description = Resources.bbf,
        Value = fuj,
        Income = life
      });
    }

    // Securities rows come from content part 100, area 1. Each row is one holding with a value and
    // three income fields that are summed.
    var rangeAssets = _scanTaxReader.ReadSubRange(100, 1);

    for (var i = rangeAssets.StartIndex; i <= rangeAssets.EndIndex; i++)
    {
      var value = ReadValue<decimal>(100, 1, i, 200, 13);
      var income =
          ReadValue<decimal>(100, 1, i, 200, 14) +
          ReadValue<decimal>(100, 1, i, 200, 15) +
          ReadValue<decimal>(100, 1, i, 200, 16);

      // Rows with neither value nor income are skipped before any code is checked.
      if (value == decimal.Zero && income == decimal.Zero)
      {
        continue;
      }

      var name = ReadValue<string>(100, 1, i, 200, 7);
      var name2 = ReadValue<string>(100, 1, i, 200, 8);
      // The two name parts are joined with " - " when the second is present. For example, "Alpha"
      // and "Beta" give "Alpha - Beta", and "Alpha" with an empty second part stays "Alpha".
      var nameV = string.IsNullOrEmpty(name2) ? name : name + " - " + name2;
      var type = ReadValue<string>(100, 1, i, 200, 2);
      var paper = ReadValue<string>(100, 1, i, 200, 4);

      // Rows with type code VK or LE are not imported as assets at all.
      if (string.Equals(type, "VK", StringComparison.OrdinalIgnoreCase) ||
          string.Equals(type, "LE", StringComparison.OrdinalIgnoreCase))
      {
        continue;
      }

      // Holdings default to Account. Either a first field equal to "N" or a listed paper code
      // turns them into Securities.
      var assetType = AssetType.Account;

      if (string.Equals(ReadValue<string>(100, 1, i, 200, 1), "N", StringComparison.OrdinalIgnoreCase))
      {
        assetType = AssetType.Securities;
      }

      if (string.Equals(paper, "AK", StringComparison.OrdinalIgnoreCase) ||
          string.Equals(paper, "SW", StringComparison.OrdinalIgnoreCase) ||
          string.Equals(paper, "MG", StringComparison.OrdinalIgnoreCase) ||
          string.Equals(paper, "AS", StringComparison.OrdinalIgnoreCase) ||
          string.Equals(paper, "DA", StringComparison.OrdinalIgnoreCase) ||
          string.Equals(paper, "DF", StringComparison.OrdinalIgnoreCase) ||
          string.Equals(paper, "FG", StringComparison.OrdinalIgnoreCase) ||
          string.Equals(paper, "KO", StringComparison.OrdinalIgnoreCase) ||
          string.Equals(paper, "OB", StringComparison.OrdinalIgnoreCase) ||
          string.Equals(paper, "OP", StringComparison.OrdinalIgnoreCase) ||
          string.Equals(paper, "PS", StringComparison.OrdinalIgnoreCase) ||
          string.Equals(paper, "DV", StringComparison.OrdinalIgnoreCase))
      {
        assetType = AssetType.Securities;
      }

      if (string.Equals(paper, "DK", StringComparison.OrdinalIgnoreCase) ||
          string.Equals(paper, "KK", StringComparison.OrdinalIgnoreCase))
      {
        assetType = AssetType.Securities;
      }

      if (string.Equals(paper, "QB", StringComparison.OrdinalIgnoreCase) ||
          string.Equals(paper, "NG", StringComparison.OrdinalIgnoreCase))
      {
        assetType = AssetType.Securities;
      }

      // Type codes GM or GF mark the holding as a business asset, and paper code QB gives a full
      // participation share of 1. All others get 0.
      var isBusinessAsset = string.Equals(type, "GM", StringComparison.OrdinalIgnoreCase) ||
                            string.Equals(type, "GF", StringComparison.OrdinalIgnoreCase);
      var participationPart =
          string.Equals(paper, "QB", StringComparison.OrdinalIgnoreCase) ? decimal.One : decimal.Zero;

      result.Add(new IncomeDetailAsset
      {
        AssetType = assetType,
        Description = nameV,
        Value = value,
        Income = income,
        IsBusinessAsset = isBusinessAsset,
        ParticipationPart = participationPart
      });
    }

    // The two cost entries are added for any non-zero amount, including negative ones, unlike the
    // asset entries above, which need a positive amount.
    var costs = ReadValue<decimal>(100, 1, 0, 310, 1);

    if (costs != decimal.Zero)
    {
      result.Add(new IncomeDetailAsset
      {
        AssetType = AssetType.Account, Description = Resources.bbe, Costs = costs
      });
    }

    var costs2 = ReadValue<decimal>(100, 1, 0, 311, 1);

    if (costs2 != decimal.Zero)
    {
      result.Add(new IncomeDetailAsset
      {
        AssetType = AssetType.Account, Description = Resources.bbg, Costs = costs2
      });
    }

    return result;
  }

  /// <summary>
  /// Returns one sole-proprietorship entry for every row on the two business pages whose
  /// municipality equals the given one, ignoring case. Called once per domicile with that
  /// domicile's name.
  /// </summary>
  private Collection<IncomeDetailBusiness> CreateBusiness(string municipality, Family person)
  {
    var result = new Collection<IncomeDetailBusiness>();
    var enumerator = new Collection<int> { 328, 329 };
    // Keys of asset amounts already used in this call. The list is local, so the same amount can
    // still be counted again by a call for another domicile.
    var assetsItems = new List<string>();

    foreach (var page in enumerator)
    {
      var range = _scanTaxReader.ReadRange(page);

      for (var i = range.StartIndex; i <= range.EndIndex; i++)
      {
        if (!string.Equals(ReadValue<string>(page, i, 0, 10, 1),
              municipality,
              StringComparison.OrdinalIgnoreCase))
        {
          continue;
        }

        // The profit field depends on the page: field 247 on page 328, and field 124 on page 329.
        var grossProfit = page == 328
          ? ReadValue<decimal>(page, i, 0, 247, 1)
          : ReadValue<decimal>(page, i, 0, 124, 1);

        // A row belongs to the leading person when its owner name equals the leading person's
        // first name, ignoring case. Any other name, including an empty one, makes it a
        // second-person business.
        var leading = string.Equals(person.PersonLeading.FirstName, ReadValue<string>(page, i, 0, 12, 1),
          StringComparison.OrdinalIgnoreCase);
        // Assets are read from content part 335 at the same row index, regardless of which
        // business page is being read.
        var assets = ReadValue<decimal>(335, i, 0, 312, 1);

        if (assets > decimal.Zero)
        {
          // The key joins the row index and amount, for example "335_2_1000". When page 329 row 2
          // finds the same amount already taken by page 328 row 2, its assets are set to zero so
          // the amount is counted once.
          var key = $"335_{i}_{assets}";

          if (assetsItems.Contains(key))
          {
            assets = decimal.Zero;
          }
          else
          {
            assetsItems.Add(key);
          }
        }

        // HasLob can only be true for page 328 rows, where field 226 is positive.
        result.Add(new IncomeDetailBusiness
        {
          Description = ReadValue<string>(page, i, 0, 13, 1),
          BusinessType = BusinessType.SoleProprietorship,
          IsLeading = leading,
          HasLob = page == 328 && ReadValue<decimal>(page, i, 0, 226, 1) > decimal.Zero,
          Assets = assets,
          Profit = grossProfit,
          StartDate = ReadValue<DateTime?>(page, i, 0, 16, 3),
          EndDate = ReadValue<DateTime?>(page, i, 0, 16, 4)
        });
      }
    }

    return result;
  }

  /// <summary>
  /// Each sub-row of content part 200 can yield two debts, one from field 20 and one from field 30.
  /// Each is added when its amount is non-zero, and both are typed as private credit.
  /// </summary>
  private Collection<IncomeDetailDebt> CreateDebts()
  {
    var result = new Collection<IncomeDetailDebt>();
    var range = _scanTaxReader.ReadSubRange(200, 1);

    for (var i = range.StartIndex; i <= range.EndIndex; i++)
    {
      var commonLoan = ReadValue<decimal>(200, 1, i, 20, 2);

      if (commonLoan != decimal.Zero)
      {
        result.Add(new IncomeDetailDebt
        {
          Description = ReadValue<string>(200, 1, i, 20, 1),
          Amount = commonLoan,
          Interests = ReadValue<decimal>(200, 1, i, 20, 4),
          DebtType = DebtType.PrivateCredit
        });
      }

      var other = ReadValue<decimal>(200, 1, i, 30, 3);

      if (other != decimal.Zero)
      {
        result.Add(new IncomeDetailDebt
        {
          Description = ReadValue<string>(200, 1, i, 30, 1),
          Amount = other,
          Interests = ReadValue<decimal>(200, 1, i, 30, 5),
          DebtType = DebtType.PrivateCredit
        });
      }
    }

    return result;
  }

  /// <summary>
  /// Pensions come from fixed summary fields of content part 10. Each "other pension" amount adds
  /// two fields, and leading and second person are read from paired fields.
  /// </summary>
  private IncomeDetailPension CreatePension()
  {
    var income = new IncomeDetailPension
    {
      OasiPensionLeading = ReadValue<decimal>(10, 1, 0, 130, 1),
      OasiPensionSecond = ReadValue<decimal>(10, 1, 0, 131, 1),
      LifeAnnuitiesLeading = ReadValue<decimal>(10, 1, 0, 134, 1),
      LifeAnnuitiesSecond = ReadValue<decimal>(10, 1, 0, 135, 1),
      OtherPensionLeading =
        ReadValue<decimal>(10, 1, 0, 136, 1) +
        ReadValue<decimal>(10, 1, 0, 132, 3),
      OtherPensionSecond =
        ReadValue<decimal>(10, 1, 0, 137, 1) +
        ReadValue<decimal>(10, 1, 0, 133, 3),
      LossOfAcquisitionCompensationLeading = ReadValue<decimal>(10, 1, 0, 140, 1),
      LossOfAcquisitionCompensationSecond = ReadValue<decimal>(10, 1, 0, 141, 1),
      DirectlyPaidOutChildrenAndFamilyAllowance = ReadValue<decimal>(10, 1, 0, 145, 1)
    };

    return income;
  }

  /// <summary>
  /// Turns up to five summary amounts into income corrections. Alimonies received and alimony
  /// payments keep their sign, while the register, private and consulting amounts are negated, so
  /// 1200 becomes a correction of -1200. Zero amounts add nothing.
  /// </summary>
  private Collection<IncomeDetailCorrection> CreateCorrections()
  {
    var corrections = new Collection<IncomeDetailCorrection>();

    var alimoniesReceived = ReadValue<decimal>(10, 1, 0, 166, 1);

    if (alimoniesReceived != decimal.Zero)
    {
      corrections.Add(
        new IncomeDetailCorrection
        {
          Description = string.Format(Resources.bcl, ReadValue<string>(10, 1, 0, 166, 2)),
          ValueIncomeCanton = alimoniesReceived,
          ValueIncomeFederal = alimoniesReceived
        });
    }

    var alimonyPayments = ReadValue<decimal>(10, 1, 0, 178, 1);

    if (alimonyPayments != decimal.Zero)
    {
      corrections.Add(new IncomeDetailCorrection
      {
        Description = Resources.bco,
        ValueIncomeCanton = alimonyPayments,
        ValueIncomeFederal = alimonyPayments
      });
    }

    // The register value is subtracted from both cantonal and federal income.
    var registerBook = ReadValue<decimal>(10, 1, 0, 256, 1);

    if (registerBook != decimal.Zero)
    {
      corrections.Add(new IncomeDetailCorrection
      {
        Description = Resources.bcm,
        ValueIncomeCanton = registerBook * -1,
        ValueIncomeFederal = registerBook * -1
      });
    }

    var private2 = ReadValue<decimal>(10, 1, 0, 258, 2);

    if (private2 != decimal.Zero)
    {
      corrections.Add(new IncomeDetailCorrection
      {
        Description = string.Format(Resources.bcn, ReadValue<string>(10, 1, 0, 258, 1)),
        ValueIncomeCanton = private2 * -1,
        ValueIncomeFederal = private2 * -1
      });
    }

    var consulting = ReadValue<decimal>(10, 1, 0, 286, 1);

    if (consulting != decimal.Zero)
    {
      corrections.Add(new IncomeDetailCorrection
      {
        Description = Resources.bck,
        ValueIncomeCanton = consulting * -1,
        ValueIncomeFederal = consulting * -1
      });
    }

    return corrections;
  }

  /// <summary>
  /// Net employment income per person is the sum of two fields. A positive sum also sets that
  /// person's HasLob flag.
  /// </summary>
  private IncomeDetailPurchase CreatePurchase()
  {
    var innerCollectLeading = ReadValue<decimal>(10, 1, 0, 100, 1) +
                              ReadValue<decimal>(10, 1, 0, 106, 1);
    var innerCollectSecond = ReadValue<decimal>(10, 1, 0, 101, 1) +
                             ReadValue<decimal>(10, 1, 0, 107, 1);
    var innerCollectCapitalLeading = ReadValue<decimal>(10, 1, 0, 104, 1);
    var innerCollectCapitalSecond = ReadValue<decimal>(10, 1, 0, 105, 1);

    var oasiContributionNonGainfulLeading = ReadValue<decimal>(10, 1, 0, 284, 1);
    var oasiContributionNonGainfulSecond = ReadValue<decimal>(10, 1, 0, 285, 1);

    // Occupational expense totals are read from content parts 105 and 107, the same parts that
    // CreateOccupationalExpenses uses for the detailed items.
    var income = new IncomeDetailPurchase
    {
      OccupationalExpenses = CreateOccupationalExpenses(),
      EmploymentNetLeading = innerCollectLeading,
      EmploymentNetSecond = innerCollectSecond,
      EmploymentSecondaryLeading = innerCollectCapitalLeading,
      EmploymentSecondarySecond = innerCollectCapitalSecond,
      HasLobLeading = innerCollectLeading > decimal.Zero,
      HasLobSecond = innerCollectSecond > decimal.Zero,
      OasiContributionsNonGainfulLeading = oasiContributionNonGainfulLeading,
      OasiContributionsNonGainfulSecond = oasiContributionNonGainfulSecond,
      OccupationalExpensesLeading = ReadValue<decimal>(105, 1, 0, 220, 2),
      OccupationalExpensesSecond = ReadValue<decimal>(107, 1, 0, 221, 2)
    };

    return income;
  }

  /// <summary>
  /// Content part 105 holds the leading person's expense fields and part 107 the second person's.
  /// Each cost is the sum of several fields, and a positive field 236 or 237 marks a secondary
  /// income.
  /// </summary>
  private IncomeDetailOccupationalExpenses CreateOccupationalExpenses()
  {
    var occupationalExpensesLeading = new IncomeDetailOccupationalExpenses
    {
      TravelCostsLeading = ReadValue<decimal>(105, 1, 0, 202, 1)
                           + ReadValue<decimal>(105, 1, 0, 204, 1)
                           + ReadValue<decimal>(105, 1, 0, 206, 1)
                           + ReadValue<decimal>(105, 1, 0, 280, 1)
                           + ReadValue<decimal>(105, 1, 0, 284, 1),
      TravelCostsSecond = ReadValue<decimal>(107, 1, 0, 203, 1) +
                          ReadValue<decimal>(107, 1, 0, 205, 1) +
                          ReadValue<decimal>(107, 1, 0, 207, 1) +
                          ReadValue<decimal>(107, 1, 0, 281, 1) +
                          ReadValue<decimal>(107, 1, 0, 285, 1),
      LunchOutCostsLeading = ReadValue<decimal>(105, 1, 0, 212, 3) +
                             ReadValue<decimal>(105, 1, 0, 214, 3) +
                             ReadValue<decimal>(105, 1, 0, 216, 2),
      LunchOutCostsSecond = ReadValue<decimal>(107, 1, 0, 213, 3) +
                            ReadValue<decimal>(107, 1, 0, 215, 3) +
                            ReadValue<decimal>(107, 1, 0, 217, 2),
      WeeklyStayCostsLeading = ReadValue<decimal>(105, 1, 0, 228, 1) +
                               ReadValue<decimal>(105, 1, 0, 230, 1),
      WeeklyStayCostsSecond = ReadValue<decimal>(107, 1, 0, 229, 1) +
                              ReadValue<decimal>(107, 1, 0, 231, 1),
      SecondIncomeLeading = ReadValue<decimal>(105, 1, 0, 236, 1) > decimal.Zero,
      SecondIncomeSecond = ReadValue<decimal>(107, 1, 0, 237, 1) > decimal.Zero
    };
    return occupationalExpensesLeading;
  }

  /// <summary>
  /// Reads various income and deductions from content parts 10, 160 and 163. Child care costs are
  /// summed per level and then negated, so 3000 in total becomes -3000.
  /// </summary>
  private IncomeDetailVarious CreateVarious()
  {
    // The subfield for the LOB payments depends on the tax year read in the constructor. Years
    // below the threshold read subfield 2 and later years read subfield 1.
    var versionPage = _year < 2023 ? 2 : 1;
    var income = new IncomeDetailVarious
    {
      AssistanceReceived = ReadValue<decimal>(10, 1, 0, 160, 1),
      AssistancePayed = ReadValue<decimal>(10, 1, 0, 354, 2),
      AlimoniesReceived = ReadValue<decimal>(10, 1, 0, 161, 1),
      AlimoniesPayed =
        ReadValue<decimal>(10, 1, 0, 254, 1) +
        ReadValue<decimal>(10, 1, 0, 255, 1),
      Payment3ALeading = ReadValue<decimal>(10, 1, 0, 260, 1),
      Payment3ASecond = ReadValue<decimal>(10, 1, 0, 261, 1),
      PaymentLobLeading = ReadValue<decimal>(10, 1, 0, 280, versionPage),
      PaymentLobSecond = ReadValue<decimal>(10, 1, 0, 282, versionPage),
      HealthInsurancePrimes = ReadValue<decimal>(163, 1, 0, 20, 1) +
                              ReadValue<decimal>(163, 1, 0, 21, 1),
      HealthInsurancePrimesReduction = ReadValue<decimal>(163, 1, 0, 26, 1),
      OtherInsurancePrimes = ReadValue<decimal>(163, 1, 0, 22, 1) +
                             ReadValue<decimal>(163, 1, 0, 23, 1),
      HandicapExpenses = ReadValue<decimal>(10, 1, 0, 320, 1),
      DonationsCharity = ReadValue<decimal>(10, 1, 0, 324, 1),
      DonationsPoliticalParties = ReadValue<decimal>(10, 1, 0, 325, 1),
      CareOfInfantsCanton = (ReadValue<decimal>(160, 1, 0, 10, 1) +
                             ReadValue<decimal>(160, 1, 0, 20, 1)) *
          -1,
      CareOfInfantsFederal = (ReadValue<decimal>(160, 1, 0, 11, 1) +
                              ReadValue<decimal>(160, 1, 0, 21, 1)) *
          -1,
      LumpSumPaymentForRecurringPayments = ReadValue<decimal>(10, 1, 0, 170, 2),
      LumpSumPaymentForRecurringPaymentsYears = ReadValue<int>(10, 1, 0, 170, 1),
      TrainingCostsLeading = ReadValue<decimal>(10, 1, 0, 248, 1),
      TrainingCostsSecond = ReadValue<decimal>(10, 1, 0, 249, 1)
    };

    return income;
  }
}
