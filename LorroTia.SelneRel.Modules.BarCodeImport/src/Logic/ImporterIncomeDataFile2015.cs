/*
 * Builds one import dossier for a single tax year by reading form fields from an
 * IETaxContentLoader, addressed by page, category and row coordinates. The ScanTax object handed
 * to GetDossier is not used. ImportBarcodeData reads the family first. Reading the children also
 * fills the child-care totals and the child-to-cost map. The income variant is read next: a main
 * ZH domicile with all domain details, then real-estate domiciles, then tax-dwelling business
 * entries that attach to existing domiciles where possible, and last the self-employment
 * domiciles. Whether a second person exists decides whether each form column 2 goes to the Second
 * fields or is added into the Leading fields, and the tax year moves training costs and child care
 * between places.
 */
#pragma warning disable 1591
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using LorroTia.EvriVia.UtilitiesStandard.Extensions;
    using LorroTia.EvriVia.UtilitiesStandard.Mapping;
    using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons;
    using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Properties;
    using LorroTia.SelneRel.Modules.DataImport.DataModel;
    using LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;
    using LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.ScanTaxXml;
    using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Import.ScanTaxXml;
    using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using ImportDossier = LorroTia.SelneRel.Modules.DataImport.DataModel.Dossier;

    /// <summary>
    /// Every value comes from the reader, and the members share the tax year and the child-care
    /// accumulators, so the family must be read before the income data.
    /// </summary>
    internal class ImporterIncomeDataFile2015 : BarCodeReaderBase<ScanTax>
    {
        // *** FIELDS ***
        private const string ForeignCountry = "EX";
        /// <summary>
        /// The only source of form values; the constructor sets it and nothing replaces it.
        /// </summary>
        private readonly IETaxContentLoader reader;
        /// <summary>
        /// Read once at construction. It sets the 1 January to 31 December range of every domicile.
        /// Before 2016 it puts training costs on the occupational expenses, and before 2021 it puts
        /// child care into the flat CareOfInfants fields.
        /// </summary>
        private readonly Int32 year;
        /// <summary>
        /// ReadChildrenData subtracts each child's amount from these totals, so after the children
        /// are read they hold the negative of the summed amounts; ReadDomainOtherCostsAndDeductions
        /// uses them. Nothing resets them, so a later GetDossier call on the same instance keeps
        /// adding to them.
        /// </summary>
        private decimal careCostsFederal;
        private decimal careCostsCanton;
        /// <summary>
        /// Maps each child read to the amount from the same column that feeds careCostsFederal.
        /// ReadThirdPartyChildCareData turns the positive entries into records. Entries are only
        /// ever added.
        /// </summary>
        private readonly Dictionary<Child, decimal> thirdPartyChildCares = new Dictionary<Child, decimal>();

        // *** CONSTRUCTION ***
        public ImporterIncomeDataFile2015(IETaxContentLoader scanTaxReader)
        {
            // The reader is the only data source, because the ScanTax passed to
            // GetDossier is not used.
            if (scanTaxReader == null)
            {
                throw new ArgumentNullException("scanTaxReader");
            }

            this.reader = scanTaxReader;
            // Reading the year here lets every reader rely on it before the first import call.
            this.year = this.reader.ReadField<Int32>(ETaxFormSubjectField.Year);
        }

        /// <summary>
        /// Each call reads the whole form again through the reader and builds a new dossier.
        /// </summary>
        public override ImportDossier GetDossier(ScanTax barCodeData)
        {
            return this.ImportBarcodeData();
        }

        public override string GetStampType()
        {
            return Resources.bcv;
        }

        // *** FUNCTIONS ***
        private T GetValue<T>(Int32 page, Int32 physicalCategory, Int32 physicalProperty, Int32 category)
        {
            // Puts null in the second slot of the field address. This form serves fields given by
            // page, two physical coordinates and a row index or category.
            return this.reader.ReadField<T>(
                new ETaxFormField(page, null, physicalCategory, physicalProperty, category));
        }

        private T GetValue<T>(Int32 page, Int32 physicalCategory, Int32 physicalProperty, Int32 category, Int32 subcategory)
        {
            // Fills all five slots. Repeated blocks such as 505, 7 and 11 pass their row index in
            // the second slot.
            return this.reader.ReadField<T>(
                new ETaxFormField(page, physicalCategory, physicalProperty, category, subcategory));
        }

        // *** FUNCTIONS ***
        private ImportDossier ImportBarcodeData()
        {
            // The family must come first: reading the children fills the care-cost fields and
            // thirdPartyChildCares, and PersonSecond then decides how every income reader splits
            // the columns.
            var family = this.ReadFamilyData();

            var incomeVariant = new IncomeVariant
            {
                Year = this.year,
                Description = String.Format(CultureInfo.CurrentCulture, Resources.bdl, this.year),
                Family = family
            };

            // Sets TaxPayerLeading and all domiciles on the variant in place.
            this.ReadIncomeVariant(incomeVariant);

            var dossier = new ImportDossier
                {
                    IncomeVariant = incomeVariant,
                    Version = 103
                };

            return dossier;
        }

        // *** FIRST LEVEL READERS ***
        private Family ReadFamilyData()
        {
            // Name, birth date, city and zip come from subject fields, not from page coordinates.
            var family = new Family { Name = this.reader.ReadField<String>(ETaxFormSubjectField.Name) };

            var personDateOfBirth = this.reader.ReadField<DateTime>(ETaxFormSubjectField.DateOfBirth);
            // The reader returns DateTime.MinValue when there is no date; that value is stored as
            // null.
            family.PersonLeading.DateOfBirth = personDateOfBirth == DateTime.MinValue ? (DateTime?)null : personDateOfBirth;
            family.PersonLeading.City = this.reader.ReadField<String>(ETaxFormSubjectField.City);

            family.PersonLeading.Zip = (Int16)this.reader.ReadField<Int32>(ETaxFormSubjectField.ZipCode);
            family.PersonLeading.Denomination = null;
            CivilStateType ps;
            // The civil state is read as text from page 1 and converted. ps then decides the
            // partnership and also becomes the second person's civil state.
            BarCodeConverter.TryConvert(this.GetValue<String>(1, 201, 1, 1), out ps);
            family.PersonLeading.CivilState = ps;

            // Maps the civil state to the partnership: Married gives Marriage, Regpartnership gives
            // Registered, and every other state gives Single. PersonSecond exists only when the
            // converted partnership counts a second person as active. hasSecondIncome later
            // depends on that.
            family.Partnership = ps == CivilStateType.Married ? PartnershipType.Marriage :
                 ps == CivilStateType.Regpartnership ? PartnershipType.Registered : PartnershipType.Single;

            if (CommonHelper.IsSecondPersonActive(PartnershipTypeConverter.Instance.Convert(family.Partnership)))
            {
                // The second person gets only the civil state here; the second-person income
                // figures come later from the form's column 2.
                var personSecond = new Person { CivilState = ps, Denomination = null };
                family.PersonSecond = personSecond;
            }

            // Reading the children also changes the care-cost fields, so this call must run before
            // ReadIncomeVariant.
            family.Children.AddRange(this.ReadChildrenData());

            return family;
        }

        private List<Child> ReadChildrenData()
        {
            var result = new List<Child>();

            // Item1 and Item2 are the first and last row index of the child block. The loop
            // includes both ends and does not run when Item1 is greater than Item2.
            var repetitionChildren = this.reader.CheckFieldListIndex(2, null, 102);
            for (var index = repetitionChildren.Item1; index <= repetitionChildren.Item2; index++)
            {
                // The birth date sets EducationUntilAge, which is at least 18 and otherwise the
                // child's age in the tax year plus one. For 2015, a child born 2000 gives max(18,
                // 16) = 18 and one born 1990 gives max(18, 26) = 26. A MinValue date gives 18.
                var birthDate = this.GetValue<DateTime>(2, 102, 2, index);
                // A set flag makes the child External and a clear flag makes it Home.
                var habitationType = this.GetValue<Boolean>(2, 102, 8, index);
                // These two flags decide the parents' shares. A set leading flag gives Full to
                // both parents. Otherwise a set second flag gives None to the leading parent and
                // Half to the second. With neither flag set, both parents get Half.
                var alimonyLeading = this.GetValue<Boolean>(2, 102, 9, index);
                var alimonySecond = this.GetValue<Boolean>(2, 102, 7, index);

                // This amount is kept in a variable because it both reduces careCostsFederal and
                // becomes the child's cost in thirdPartyChildCares.
                var careCostForReducedValueDedution = this.GetValue<Decimal>(2, 102, 3, index);
                // Two children with 3000 and 2000 in this column leave careCostsFederal at -5000.
                // The canton column is handled the same way in the next line.
                this.careCostsFederal -= careCostForReducedValueDedution;
                this.careCostsCanton -= this.GetValue<Decimal>(2, 102, 4, index);

                var child = new Child
                {
                    Firstname = this.GetValue<String>(2, 102, 1, index),
                    DateOfBirth = birthDate,
                    ChildrenHabitationType = habitationType
                                            ? ChildrenHabitationType.External
                                            : ChildrenHabitationType.Home,
                    EducationUntilAge = birthDate <= DateTime.MinValue
                                            ? 18
                                            : Math.Max(18, (this.year - birthDate.Year) + 1),
                    ParentLeadingPart = alimonyLeading ? ChildrenResponsibilityType.Full :
                        alimonySecond ? ChildrenResponsibilityType.None : ChildrenResponsibilityType.Half,
                    ParentSecondPart = alimonyLeading ? ChildrenResponsibilityType.Full :
                        ChildrenResponsibilityType.Half,
                };
                result.Add(child);
                // The key is the same Child instance added to the family, so a later
                // ThirdPartyChildCare refers to that family child.
                this.thirdPartyChildCares.Add(child, careCostForReducedValueDedution);
            }

            return result;
        }

        private void ReadIncomeVariant(IncomeVariant incomeVariant)
        {
            // A single taxpayer holds every domicile; no second taxpayer object is created.
            var incomeTaxPayer = new IncomeTaxPayer();
            // The main domicile's municipality is the same subject city field that was stored as
            // PersonLeading.City.
            var municipality = this.reader.ReadField<String>(ETaxFormSubjectField.City);
            var fromDate = new DateTime(incomeVariant.Year, 1, 1);
            var toDate = new DateTime(incomeVariant.Year, 12, 31);

            // The main domicile is always canton ZH and covers the whole tax year. Its details are
            // read before it joins the list, so it is the first domicile in Domiciles.
            var mainDomicile = this.CreateIncomeDomicile(CantonType.ZH, fromDate, toDate, municipality, IncomeDomicileType.Main, false);
            // PersonSecond exists only when the partnership counts a second active person. It
            // switches the readers from adding column 2 into Leading to storing it in the Second
            // fields.
            var hasSecondIncome = incomeVariant.Family.PersonSecond != null;
            this.ReadIncomeDetails(mainDomicile, hasSecondIncome);
            incomeTaxPayer.Domiciles.Add(mainDomicile);

            incomeVariant.TaxPayerLeading = incomeTaxPayer;

            // The order matters. ReadIncomeDomicile adds the real-estate domiciles.
            // ReadIncomeTaxPayer then reuses existing domiciles by municipality or canton, so a
            // dwelling can attach to the main or a real-estate domicile. The self-employment
            // domiciles are added last, so they are never matched.
            this.ReadIncomeDomicile(incomeTaxPayer);
            this.ReadIncomeTaxPayer(incomeTaxPayer);
            this.ReadSelfEmployment(incomeTaxPayer);
        }

        private void ReadIncomeDetails(IncomeDomicile incomeDomicile, bool hasSecondIncome)
        {
            var incomeDetail = new IncomeDetail();

            // Only a main domicile gets the domain data; any other domicile gets an empty
            // IncomeDetail. Only the main domicile reaches this method.
            if (incomeDomicile.IsMainTaxDomicile)
            {
                incomeDetail.Purchase = this.ReadDomainPrivateBusinessIncome(hasSecondIncome);
                incomeDetail.Various = this.ReadDomainOtherCostsAndDeductions(hasSecondIncome);
                incomeDetail.Pensions = this.ReadDomainPensions(hasSecondIncome);
                incomeDetail.Assets.AddRange(this.ReadDomainAssetsData());
                incomeDetail.Corrections.AddRange(this.ReadDomainBeneficialOwners());
                incomeDetail.Debts.AddRange(this.ReadDomainDebts());
                // Before 2021 this list stays empty, because ReadThirdPartyChildCareData returns
                // no entries.
                incomeDetail.ThirdPartyChildCares.AddRange(this.ReadThirdPartyChildCareData());
            }

            incomeDomicile.IncomeDetails = incomeDetail;
        }

        private List<ThirdPartyChildCare> ReadThirdPartyChildCareData()
        {
            var result = new List<ThirdPartyChildCare>();

            // Before 2021 child care goes into the CareOfInfants fields in
            // ReadDomainOtherCostsAndDeductions instead, so no records are built.
            if (this.year < 2021)
            {
                return result;
            }

            foreach (var careCost in this.thirdPartyChildCares)
            {
                // A zero or negative amount makes no record. A child with 3000 gives one record
                // with EffectiveCosts 3000.
                if (careCost.Value <= 0)
                {
                    continue;
                }

                var child = careCost.Key;

                // Responsibility copies the leading parent's share set in ReadChildrenData.
                var thirdPartyData = new ThirdPartyChildCare
                {
                    Child = child,
                    Responsibility = child.ParentLeadingPart,
                    EffectiveCosts = careCost.Value
                };
                result.Add(thirdPartyData);
            }

            return result;
        }

        // *** SECOND LEVEL READERS ***
        private IncomeDomicile CreateIncomeDomicile(CantonType? canton, DateTime fromDate, DateTime toDate, String municipality, IncomeDomicileType incomeDomicileType, Boolean isForeignCountry)
        {
            // Wraps the canton, municipality and foreign flag into DomicileData and passes them on
            // to the overload.
            var domicileData = new DomicileData { Canton = canton, Municipality = municipality, IsForeignCountry = isForeignCountry };

            return this.CreateIncomeDomicile(domicileData, fromDate, toDate, incomeDomicileType);
        }

        /// <summary>
        /// Only the Main type sets IsMainTaxDomicile; Business and RealEstate both give false, and
        /// the type is not stored otherwise. IncomeDetails is left for the caller to set.
        /// </summary>
        private IncomeDomicile CreateIncomeDomicile(DomicileData domicileData, DateTime fromDate, DateTime toDate, IncomeDomicileType incomeDomicileType)
            => new IncomeDomicile
            {
                StartDate = fromDate,
                EndDate = toDate,
                IsMainTaxDomicile = incomeDomicileType == IncomeDomicileType.Main,
                DomicileData = domicileData
            };

        /// <summary>
        /// Every field follows one pattern. With a second person, column 1 goes to Leading and
        /// column 2 to Second. Without one, both columns go to Leading: 50000 and 20000 give
        /// EmploymentNetLeading 70000.
        /// </summary>
        private IncomeDetailPurchase ReadDomainPrivateBusinessIncome(Boolean hasSecondIncome)
        {
            var result = new IncomeDetailPurchase
            {
                EmploymentNetLeading = hasSecondIncome ? this.GetValue<decimal>(2, 211, 1, 1) : this.GetValue<decimal>(2, 211, 1, 1) + this.GetValue<decimal>(2, 211, 2, 1),
                OtherIncomeLeading = hasSecondIncome ? this.GetValue<decimal>(2, 212, 1, 1) : this.GetValue<decimal>(2, 212, 1, 1) + this.GetValue<decimal>(2, 212, 2, 1),
                AttendanceFeeLeading = hasSecondIncome ? this.GetValue<decimal>(2, 214, 1, 1) : this.GetValue<decimal>(2, 214, 1, 1) + this.GetValue<decimal>(2, 214, 2, 1),
                OasiContributionsNonGainfulLeading = hasSecondIncome ? this.GetValue<decimal>(2, 302, 1, 1) : this.GetValue<decimal>(2, 302, 1, 1) + this.GetValue<decimal>(2, 302, 2, 1),
            };

            // Row 213 is added on top of row 212, so OtherIncomeLeading is the sum of both rows.
            result.OtherIncomeLeading += hasSecondIncome ? this.GetValue<decimal>(2, 213, 1, 1) : this.GetValue<decimal>(2, 213, 1, 1) + this.GetValue<decimal>(2, 213, 2, 1);

            // HasLobLeading is true when net employment is positive or the page-1 flag is set. For
            // a single filer a set flag in either column counts.
            var hasLobLeading = Constants.Zero < result.EmploymentNetLeading
                               || (hasSecondIncome ? this.GetValue<Boolean>(1, 117, 1, 1)
                                                : this.GetValue<Boolean>(1, 117, 1, 1)
                                                || this.GetValue<Boolean>(1, 117, 2, 1));
            result.HasLobLeading = hasLobLeading;

            result.OccupationalExpensesLeading = hasSecondIncome ? this.GetValue<decimal>(6, 502, 1, 1) : this.GetValue<decimal>(6, 502, 1, 1) + this.GetValue<decimal>(6, 502, 2, 1);

            var occupationalExpenses = new IncomeDetailOccupationalExpenses
            {
                TravelCostsLeading = hasSecondIncome ? this.GetValue<decimal>(6, 101, 1, 1) : this.GetValue<decimal>(6, 101, 1, 1) + this.GetValue<decimal>(6, 101, 2, 1),
                LunchOutCostsLeading = hasSecondIncome ? this.GetValue<decimal>(6, 201, 1, 1) : this.GetValue<decimal>(6, 201, 1, 1) + this.GetValue<decimal>(6, 201, 2, 1),
                WeeklyStayCostsLeading = hasSecondIncome ? this.GetValue<decimal>(6, 301, 1, 1) : this.GetValue<decimal>(6, 301, 1, 1) + this.GetValue<decimal>(6, 301, 2, 1),
                SecondIncomeLeading = hasSecondIncome ? this.GetValue<Boolean>(6, 602, 1, 1) : this.GetValue<Boolean>(6, 602, 1, 1) || this.GetValue<Boolean>(6, 602, 2, 1)
            };

            // Before 2016 the training costs go on the occupational expenses. From 2016
            // ReadDomainOtherCostsAndDeductions puts the same fields on IncomeDetailVarious, so
            // each year fills only one of the two places.
            if (this.year < 2016)
            {
                occupationalExpenses.TrainingCostsLeading = hasSecondIncome ? this.GetValue<decimal>(6, 401, 1, 1) : this.GetValue<decimal>(6, 401, 1, 1) + this.GetValue<decimal>(6, 401, 2, 1);
            }

            // The Second fields are set only with a second person. Otherwise they keep their
            // defaults, because column 2 has already gone into Leading.
            if (hasSecondIncome)
            {
                result.EmploymentNetSecond = this.GetValue<decimal>(2, 211, 2, 1);
                result.OtherIncomeSecond = this.GetValue<decimal>(2, 212, 2, 1);
                result.OtherIncomeSecond += this.GetValue<decimal>(2, 213, 2, 1);
                result.AttendanceFeeSecond = this.GetValue<decimal>(2, 214, 2, 1);
                result.OasiContributionsNonGainfulSecond = this.GetValue<decimal>(2, 302, 2, 1);

                // The second person's LOB flag is column 3 of row 117, not column 2 as for the
                // amounts.
                bool hasLobSecond = result.EmploymentNetSecond > Constants.Zero || this.GetValue<bool>(1, 117, 3, 1);
                result.HasLobSecond = hasLobSecond;

                occupationalExpenses.LunchOutCostsSecond = this.GetValue<decimal>(6, 201, 2, 1);
                occupationalExpenses.WeeklyStayCostsSecond = this.GetValue<decimal>(6, 301, 2, 1);
                occupationalExpenses.TravelCostsSecond = this.GetValue<decimal>(6, 101, 2, 1);

                if (this.year < 2016)
                {
                    occupationalExpenses.TrainingCostsSecond = this.GetValue<decimal>(6, 401, 2, 1);
                }

                result.OccupationalExpensesSecond = this.GetValue<decimal>(6, 502, 2, 1);
                occupationalExpenses.SecondIncomeSecond = this.GetValue<Boolean>(6, 602, 2, 1);
            }

            result.OccupationalExpenses = occupationalExpenses;

            return result;
        }

        /// <summary>
        /// Collects training costs, assistance, donations, alimony, health and handicap costs,
        /// pension payments and child care, mixing single fields with repeated blocks.
        /// </summary>
        private IncomeDetailVarious ReadDomainOtherCostsAndDeductions(bool hasSecondIncome)
        {
            var result = new IncomeDetailVarious();
            if (this.year >= 2016)
            {
                result.TrainingCostsLeading = hasSecondIncome
                            ? this.GetValue<decimal>(6, 401, 1, 1)
                            : this.GetValue<decimal>(6, 401, 1, 1)
                            + this.GetValue<decimal>(6, 401, 2, 1);
                if (hasSecondIncome)
                {
                    result.TrainingCostsSecond = this.GetValue<decimal>(6, 401, 2, 1);
                }
            }

            // Only column 1 is read here. Column 2 is added at the end, and only with a second
            // person, so for a single filer column 2 of row 241 is never read.
            result.AssistanceReceived = this.GetValue<decimal>(2, 241, 1, 1);
            result.DonationsPoliticalParties = this.GetValue<decimal>(4, 401, 1, 1);

            // The index range of the alimony block also drives the reads from list 201. Both
            // amounts are summed over all rows.
            var repetitionAlimonyData = this.reader.CheckFieldListIndex(5, null, 101);
            for (var index = repetitionAlimonyData.Item1; index <= repetitionAlimonyData.Item2; index++)
            {
                result.AlimoniesPayed += this.GetValue<decimal>(5, 101, 1, index);
                result.AssistancePayed += this.GetValue<decimal>(5, 201, 1, index);
            }

            result.DonationsCharity = this.GetValue<decimal>(5, 301, 1, 1);
            result.HealthExpenses = this.GetValue<decimal>(5, 402, 1, 1);
            result.HandicapExpenses = this.GetValue<decimal>(5, 501, 1, 1);

            // Each row of block 505 is one payment. Rows with an empty or zero type are skipped,
            // and a type that is not numeric makes Int32.Parse throw a FormatException.
            var repetition3AData = this.reader.CheckFieldListIndex(505);
            for (var index = repetition3AData.Item1; index <= repetition3AData.Item2; index++)
            {
                var paymentTypeString = this.GetValue<String>(505, index, 4, 1, 1);
                if (String.IsNullOrEmpty(paymentTypeString))
                {
                    continue;
                }

                var paymentType = Int32.Parse(paymentTypeString);
                if (paymentType == 0)
                {
                    continue;
                }

                // A single filer books every payment to Leading. With a second person, the row's
                // field 900 decides.
                var isLeading = hasSecondIncome == false || this.GetValue<Boolean>(505, index, 900, 1, 1);
                // Types 1 and 3 add to the LOB payments and type 2 to the 3A payments; any other
                // type is dropped.
                if (paymentType == 1 || paymentType == 3)
                {
                    if (isLeading)
                    {
                        result.PaymentLobLeading += this.GetValue<decimal>(505, index, 3, 1, 1);
                    }
                    else
                    {
                        result.PaymentLobSecond += this.GetValue<decimal>(505, index, 3, 1, 1);
                    }
                }
                else if (paymentType == 2)
                {
                    if (isLeading)
                    {
                        result.Payment3ALeading += this.GetValue<decimal>(505, index, 3, 1, 1);
                    }
                    else
                    {
                        result.Payment3ASecond += this.GetValue<decimal>(505, index, 3, 1, 1);
                    }
                }
            }

            // Before 2021 both fields get careCostsCanton plus careCostsFederal, so totals of
            // -4000 and -5000 make both -9000. From 2021 only the canton field is set here, and
            // the federal side comes from the ThirdPartyChildCare records.
            if (this.year < 2021)
            {
                result.CareOfInfantsCanton = this.careCostsCanton + this.careCostsFederal;
                result.CareOfInfantsFederal = result.CareOfInfantsCanton;
            }
            else
            {
                result.CareOfInfantsCanton = this.careCostsCanton;
            }

            if (hasSecondIncome)
            {
                result.AssistanceReceived += this.GetValue<decimal>(2, 241, 2, 1);
            }

            return result;
        }

        /// <summary>
        /// Uses the same split as the income readers. OtherPension collects rows 224, 225, 231, 232
        /// and 233, so one person's other pensions come from five rows.
        /// </summary>
        private IncomeDetailPension ReadDomainPensions(bool hasSecondIncome)
        {
            var result = new IncomeDetailPension
            {
                LifeAnnuitiesLeading =
                            hasSecondIncome
                                ? this.GetValue<decimal>(2, 226, 1, 1)
                                : this.GetValue<decimal>(2, 226, 1, 1)
                                + this.GetValue<decimal>(2, 226, 2, 1),
                OasiPensionLeading =
                            hasSecondIncome
                                ? this.GetValue<decimal>(2, 221, 1, 1)
                                : this.GetValue<decimal>(2, 221, 1, 1)
                                + this.GetValue<decimal>(2, 221, 2, 1),
                LobPensionLeading =
                            hasSecondIncome
                                ? this.GetValue<decimal>(2, 223, 1, 1)
                                : this.GetValue<decimal>(2, 223, 1, 1)
                                + this.GetValue<decimal>(2, 223, 2, 1),
                OtherPensionLeading =
                            hasSecondIncome
                                ? this.GetValue<decimal>(2, 224, 1, 1)
                                : this.GetValue<decimal>(2, 224, 1, 1)
                                + this.GetValue<decimal>(2, 224, 2, 1)
            };

            // Row 225 uses columns 4 and 5, and rows 231 and 232 use columns 3 and 4, not columns
            // 1 and 2.
            result.OtherPensionLeading += hasSecondIncome
                                               ? this.GetValue<decimal>(2, 225, 4, 1)
                                               : this.GetValue<decimal>(2, 225, 4, 1)
                                               + this.GetValue<decimal>(2, 225, 5, 1);

            result.OtherPensionLeading += hasSecondIncome
                                              ? this.GetValue<decimal>(2, 231, 3, 1)
                                              : this.GetValue<decimal>(2, 231, 3, 1)
                                              + this.GetValue<decimal>(2, 231, 4, 1);

            result.OtherPensionLeading += hasSecondIncome
                                              ? this.GetValue<decimal>(2, 232, 3, 1)
                                              : this.GetValue<decimal>(2, 232, 3, 1)
                                              + this.GetValue<decimal>(2, 232, 4, 1);

            result.OtherPensionLeading += hasSecondIncome
                                              ? this.GetValue<decimal>(2, 233, 1, 1)
                                              : this.GetValue<decimal>(2, 233, 1, 1)
                                              + this.GetValue<decimal>(2, 233, 2, 1);

            if (hasSecondIncome)
            {
                result.LifeAnnuitiesSecond = this.GetValue<decimal>(2, 226, 2, 1);
                result.OasiPensionSecond = this.GetValue<decimal>(2, 221, 2, 1);
                result.LobPensionSecond = this.GetValue<decimal>(2, 223, 2, 1);
                result.OtherPensionSecond = this.GetValue<decimal>(2, 224, 2, 1);
                result.OtherPensionSecond += this.GetValue<decimal>(2, 225, 5, 1);
                result.OtherPensionSecond += this.GetValue<decimal>(2, 231, 4, 1);
                result.OtherPensionSecond += this.GetValue<decimal>(2, 232, 4, 1);
                result.OtherPensionSecond += this.GetValue<decimal>(2, 233, 2, 1);
            }

            return result;
        }

        /// <summary>
        /// Creates one business domicile for each row of block 11.
        /// </summary>
        private void ReadSelfEmployment(IncomeTaxPayer incomeTaxPayer)
        {
            var repetition11Data = this.reader.CheckFieldListIndex(11);
            for (var index11 = repetition11Data.Item1; index11 <= repetition11Data.Item2; index11++)
            {
                this.ReadSelfEmploymentDomicile(incomeTaxPayer, index11);
            }
        }

        private void ReadSelfEmploymentDomicile(IncomeTaxPayer incomeTaxPayer, Int32 index11)
        {
            // A row without a canton name is ignored. A name that does not convert still creates a
            // domicile, with a null canton.
            var cantonName = this.GetValue<String>(11, index11, 900, 1, 1);
            if (String.IsNullOrEmpty(cantonName))
            {
                return;
            }

            CantonType? canton = null;
            if (!CantonTypeConverter.Instance.TryConvertValue(cantonName, out canton))
            {
                canton = null;
            }

            var fromDate = new DateTime(this.year, 1, 1);
            var toDate = new DateTime(this.year, 12, 31);

            // Each row gets its own domicile with an empty municipality, even when another row
            // names the same canton.
            var incomeDomicile = this.CreateIncomeDomicile(canton, fromDate, toDate, String.Empty, IncomeDomicileType.Business, false);
            incomeDomicile.IncomeDetails = new IncomeDetail();

            var profit = this.GetValue<decimal>(11, index11, 43, 1, 1);
            var outsideCapital = this.GetValue<decimal>(11, index11, 133, 1, 1);
            var assets = this.GetValue<decimal>(11, index11, 207, 1, 1);

            // Assets is stored as assets plus outside capital: 100000 and 30000 give 130000, while
            // OutsideCapital keeps 30000.
            var businessData = new IncomeDetailBusiness
            {
                Description = Resources.bcs,
                IsMain = true,
                Profit = profit,
                OutsideCapital = outsideCapital,
                Assets = assets + outsideCapital
            };
            incomeDomicile.IncomeDetails.Business.Add(businessData);

            var profitFederal = this.GetValue<decimal>(11, index11, 54, 1, 1);
            // The correction holds the federal profit minus the profit. A federal profit of 42000
            // against 40000 gives 2000, and a lower federal profit gives a negative value.
            var correction = new IncomeDetailCorrection
            {
                Description = Resources.bct,
                ValueIncomeFederal = profitFederal - profit
            };
            incomeDomicile.IncomeDetails.Corrections.Add(correction);

            incomeTaxPayer.Domiciles.Add(incomeDomicile);
        }

        /// <summary>
        /// Reads three repeated groups, each given as a data list and a selection list on page 8.
        /// </summary>
        private void ReadIncomeTaxPayer(IncomeTaxPayer incomeTaxPayer)
        {
            this.ReadDomicileData(incomeTaxPayer, 102, 101);
            this.ReadDomicileData(incomeTaxPayer, 202, 201);
            this.ReadDomicileData(incomeTaxPayer, 302, 301);
        }

        private void ReadDomicileData(IncomeTaxPayer incomeTaxPayer, Int32 pageData, Int32 pageSelection)
        {
            // Each row gets a new business entry under a domicile that is matched or created from
            // the row's municipality.
            var repetition8Data = this.reader.CheckFieldListIndex(8, null, pageData);
            for (var index8 = repetition8Data.Item1; index8 <= repetition8Data.Item2; index8++)
            {
                var municipality = this.GetValue<String>(8, pageData, 22, index8);

                var businessData = this.ReadTaxDwellingData(incomeTaxPayer, municipality);
                // IsMain comes from the selection list's single field, negated. It is the same
                // value for every row of the group, so a set flag makes all of that group's
                // entries not main.
                businessData.IsMain = !this.GetValue<Boolean>(8, pageSelection, 1, 1);
                businessData.Description = this.GetValue<String>(8, pageData, 1, index8);
                businessData.Profit = this.GetValue<Decimal>(8, pageData, 6, index8);
                businessData.Assets = this.GetValue<Decimal>(8, pageData, 7, index8);
                businessData.IsLeading = this.GetValue<Boolean>(8, pageData, 34, index8);
            }
        }

        /// <summary>
        /// Finds or creates the domicile for a dwelling, adds a new empty business entry to it and
        /// returns that entry. The caller's later assignments therefore show up in the dossier.
        /// </summary>
        private IncomeDetailBusiness ReadTaxDwellingData(IncomeTaxPayer incomeTaxPayer, String municipality)
        {
            IncomeDomicile incomeDomicile = null;
            var taxDwellingCantonType = (CantonType?)null;

            // An exact, case-sensitive municipality match among the existing domiciles is tried
            // first. A null municipality matches a domicile whose municipality is also null.
            var municipalityDomicile = incomeTaxPayer.Domiciles.FirstOrDefault(f => string.Equals(f.DomicileData.Municipality, municipality, StringComparison.InvariantCulture));

            if (municipalityDomicile != null)
            {
                incomeDomicile = municipalityDomicile;
            }
            else
            {
                // The candidates are the enum names of the available cantons plus EX, which marks
                // a place abroad.
                var cantons = CommonLogic.GetAvailableCantons().Select(c => (CantonType?)c).ToList();
                var cantonNames = cantons.Select(c => c.ToString()).ToList();
                cantonNames.Add(ForeignCountry);
                string cantonName = null;

                if (municipality != null)
                {
                    // Only two-character pieces split at spaces, commas or semicolons are tried;
                    // "Winterthur ZH" yields "ZH". Empty pieces between adjacent separators have
                    // length 0 and drop out.
                    var nameParts =
                            municipality.Split(new[] { " ", ",", ";" }, StringSplitOptions.None)
                            .Where(s => s.Length == 2)
                            .Select(s => s.ToString())
                            .ToList();

                    foreach (var namePart in nameParts)
                    {
                        // The first piece that matches a name, ignoring case, wins, and the later
                        // pieces are not checked.
                        cantonName = cantonNames.FirstOrDefault(f => string.Equals(f, namePart, StringComparison.InvariantCultureIgnoreCase));
                        if (cantonName != null)
                        {
                            break;
                        }
                    }
                }

                // When a canton results, the first domicile with that canton is reused. Since the
                // main domicile comes first with ZH, a "ZH" piece attaches to it if ZH is among
                // the available cantons.
                if (CantonTypeConverter.Instance.TryConvertValue(cantonName, out taxDwellingCantonType))
                {
                    if (taxDwellingCantonType.HasValue)
                    {
                        var dossierCanton =
                            incomeTaxPayer.Domiciles.FirstOrDefault(f => f.DomicileData.Canton == taxDwellingCantonType);
                        if (dossierCanton != null)
                        {
                            incomeDomicile = dossierCanton;
                        }
                    }
                }

                if (incomeDomicile == null)
                {
                    // With no match, a new business domicile is added with the converted canton,
                    // which may be null, and the foreign flag set when the piece was EX.
                    bool isForeignCountry = string.Equals(cantonName, ForeignCountry, StringComparison.InvariantCultureIgnoreCase);
                    var taxDomiceFromDate = new DateTime(this.year, 1, 1);
                    var taxDomiceToDate = new DateTime(this.year, 12, 31);
                    incomeDomicile = this.CreateIncomeDomicile(taxDwellingCantonType, taxDomiceFromDate, taxDomiceToDate, municipality, IncomeDomicileType.Business, isForeignCountry);
                    incomeTaxPayer.Domiciles.Add(incomeDomicile);
                }
            }

            // A reused domicile may lack details or a Business collection, so both are created
            // when missing.
            if (incomeDomicile.IncomeDetails == null)
            {
                incomeDomicile.IncomeDetails = new IncomeDetail();
            }

            if (incomeDomicile.IncomeDetails.Business == null)
            {
                incomeDomicile.IncomeDetails.Business = new Collection<IncomeDetailBusiness>();
            }

            var taxDwellingData = new IncomeDetailBusiness();

            incomeDomicile.IncomeDetails.Business.Add(taxDwellingData);

            return taxDwellingData;
        }

        /// <summary>
        /// Adds one real-estate entry for each row of block 7, grouping the rows into domiciles by
        /// resolved canton and municipality.
        /// </summary>
        private void ReadIncomeDomicile(IncomeTaxPayer incomeTaxPayer)
        {
            var repetition7Data = this.reader.CheckFieldListIndex(7);
            for (var index7 = repetition7Data.Item1; index7 <= repetition7Data.Item2; index7++)
            {
                var postalCode = this.GetValue<string>(7, index7, 2, 1, 1);
                // Rows without a postal code are skipped.
                if (String.IsNullOrEmpty(postalCode))
                {
                    continue;
                }

                CantonType? canton = null;
                string municipality = null;

                // Fix for 2395: System.FormatException thrown when Barcode contains non-parsable postalCode
                Int16 postalCodeNumber;
                // Only the first four characters are parsed: "8400A" gives 8400, while "840" or
                // "ABCD" leave canton and municipality null.
                if (postalCode.Length >= 4 && Int16.TryParse(postalCode.Substring(0, 4), out postalCodeNumber))
                {
                    // The number is looked up for the tax year. A null result leaves the
                    // municipality null and passes null to the canton conversion.
                    var foundMunicipalityResult = CommonLogic.GetCantonMunicipalityFromFsoNumber(this.year, postalCodeNumber);
                    municipality = foundMunicipalityResult?.Municipality;

                    if (!CantonTypeConverter.Instance.TryConvertValue(foundMunicipalityResult?.Canton, out canton))
                    {
                        canton = null;
                    }
                }

                IncomeDomicile incomeDomicile = null;

                // A domicile is reused only when both canton and municipality are known; otherwise
                // each row gets its own new domicile.
                if (canton.HasValue && municipality != null)
                {
                    incomeDomicile = incomeTaxPayer.Domiciles.SingleOrDefault(
                        e => e.DomicileData.Canton == canton && e.DomicileData.Municipality == municipality);
                }

                if (incomeDomicile == null)
                {
                    var fromDate = new DateTime(this.year, 1, 1);
                    var toDate = new DateTime(this.year, 12, 31);

                    // With no municipality found, the raw postal code text becomes the domicile's
                    // municipality.
                    incomeDomicile = this.CreateIncomeDomicile(
                        canton, fromDate, toDate, String.IsNullOrWhiteSpace(municipality) ? postalCode : municipality, IncomeDomicileType.RealEstate, false);
                    incomeDomicile.IncomeDetails = new IncomeDetail();
                    incomeTaxPayer.Domiciles.Add(incomeDomicile);
                }

                var realEstate = this.ReadRealEstateCanton(index7);
                incomeDomicile.IncomeDetails.RealEstates.Add(realEstate);
            }
        }

        /// <summary>
        /// Reads one property row from block 7 into an IncomeDetailRealEstate.
        /// </summary>
        private IncomeDetailRealEstate ReadRealEstateCanton(Int32 index7)
        {
            // TaxablePropertyValue uses this field and falls back to field 3 in category 1 when
            // this one is zero.
            var fireInsuranceValues = this.GetValue<decimal>(7, index7, 3, 2, 1);
            var result = new IncomeDetailRealEstate
            {
                Description = this.GetValue<String>(7, index7, 2, 2, 1),
                ConstructionYear = IntConverter.Instance.GetIntValue(this.GetValue<String>(7, index7, 1, 3, 1)),
                TaxablePropertyValue = fireInsuranceValues == 0 ?
                    this.GetValue<decimal>(7, index7, 3, 1, 1) : fireInsuranceValues,
                NotionalRentalValueCanton = this.GetValue<decimal>(7, index7, 101, 1, 1),
            };
            var rentalValueFederal = this.GetValue<decimal>(7, index7, 102, 1, 1);
            // A positive value in field 102 replaces the canton rental value read from field 101.
            if (rentalValueFederal > Constants.Zero)
            {
                result.NotionalRentalValueCanton = rentalValueFederal;
            }

            // The federal rental value is derived from the canton value: divided by 85.4,
            // multiplied by Constants.OneHundred, then Math.Floor rounds it down to a multiple of
            // Constants.Ten, so a positive result never rounds up.
            var notionalRentalValue = result.NotionalRentalValueCanton / 85.4m * Constants.OneHundred;
            result.NotionalRentalValueFederal = Math.Floor(notionalRentalValue / Constants.Ten) * Constants.Ten;
            // Rental income sums rows 103 to 109; row 104 reads category 2 and the other rows
            // category 1.
            result.RentalIncome = this.GetValue<decimal>(7, index7, 103, 1, 1);
            result.RentalIncome += this.GetValue<decimal>(7, index7, 104, 2, 1);
            result.RentalIncome += this.GetValue<decimal>(7, index7, 105, 1, 1);
            result.RentalIncome += this.GetValue<decimal>(7, index7, 106, 1, 1);
            result.RentalIncome += this.GetValue<decimal>(7, index7, 107, 1, 1);
            result.RentalIncome += this.GetValue<decimal>(7, index7, 108, 1, 1);
            result.RentalIncome += this.GetValue<decimal>(7, index7, 109, 1, 1);
            // The owner-occupied share is derived from the summed rental income, so it must be
            // computed after all seven rows are added.
            result.ShareOfPropertyOccupiedByOwner = Mapping.RealEstateHelper.GetShareOfPropertyOccupiedByOwner(result.RentalIncome);
            result.GroundRent = this.GetValue<decimal>(7, index7, 202, 1, 1);
            result.GroundRent += this.GetValue<decimal>(7, index7, 201, 1, 1);
            // The federal and canton expenses read the same two fields, so they are always equal.
            result.ExpensesFederal = this.GetValue<decimal>(7, index7, 203, 2, 1);
            result.ExpensesFederal += this.GetValue<decimal>(7, index7, 204, 1, 1);
            result.ExpensesCanton = this.GetValue<decimal>(7, index7, 203, 2, 1);
            result.ExpensesCanton += this.GetValue<decimal>(7, index7, 204, 1, 1);

            return result;
        }

        /// <summary>
        /// Always returns exactly one debt entry, even when both amounts are zero.
        /// </summary>
        private Collection<IncomeDetailDebt> ReadDomainDebts()
        {
            return new Collection<IncomeDetailDebt>
            {
                this.ReadDebtDataFirstSaveConstruction()
            };
        }
        
        /// <summary>
        /// Amount comes from column 2 and interest from column 1 of row 301 on page 4.
        /// </summary>
        private IncomeDetailDebt ReadDebtDataFirstSaveConstruction()
        {
            var result = new IncomeDetailDebt
            {
                Amount = this.GetValue<decimal>(4, 301, 2, 1),
                Interests = this.GetValue<Decimal>(4, 301, 1, 1)
            };

            return result;
        }

        /// <summary>
        /// Builds the assets in a fixed order: one net miscellaneous entry, one entry per vehicle
        /// row, then two single-value entries.
        /// </summary>
        private Collection<IncomeDetailAsset> ReadDomainAssetsData()
        {
            var assets = new Collection<IncomeDetailAsset>();

            var totalValue = this.GetValue<decimal>(3, 120, 3, 1);
            var deductedValue = this.GetValue<decimal>(3, 105, 3, 1);
            var deductedIncome = this.GetValue<decimal>(3, 105, 1, 1);
            // Value and income have the deducted row taken off. A total of 50000 with 10000
            // deducted gives 40000, and incomes of 800 and 200 with 100 deducted give 900.
            var assetValue = totalValue - deductedValue;
            var incomeFirst = this.GetValue<decimal>(3, 120, 1, 1);
            var incomeSecond = this.GetValue<decimal>(3, 120, 2, 1);
            var assetCosts = this.GetValue<decimal>(3, 140, 1, 1);
            var assetIncome = incomeFirst + incomeSecond - deductedIncome;

            // assetCosts goes into the parameter named income, which fills Costs; assetIncome goes
            // through interests into Income.
            assets.Add(
                this.CreateAsset(
                    assetValue,
                    Resources.bdi,
                    AssetType.Misc,
                    assetCosts,
                    interests: assetIncome));

            var repetitionVehicles = this.reader.CheckFieldListIndex(29, null, 100);
            for (var index = repetitionVehicles.Item1; index <= repetitionVehicles.Item2; index++)
            {
                var assetsType = this.GetValue<String>(29, 100, 10, index);
                // Vehicle rows without a type are skipped.
                if (String.IsNullOrEmpty(assetsType))
                {
                    continue;
                }

                var assetsDescription = this.GetValue<String>(29, 100, 30, index);
                // The percentage field is divided by Constants.OneHundred and stored as
                // ParticipationPart.
                var usagePercentage = this.GetValue<decimal>(29, 100, 70, index) / Constants.OneHundred;
                var vehicleIncomeFirst = this.GetValue<decimal>(29, 100, 110, index);
                var vehicleIncomeSecond = this.GetValue<decimal>(29, 100, 120, index);
                var property = this.GetValue<decimal>(29, 100, 140, index);
                // Only the type text "2" marks a business asset; any other text gives false.
                var isBusinessAsset = String.Equals(assetsType, "2", StringComparison.InvariantCultureIgnoreCase);
                var vehicleIncome = vehicleIncomeFirst + vehicleIncomeSecond;

                assets.Add(
                    this.CreateAsset(
                        property,
                        assetsDescription,
                        AssetType.Vehicles,
                        null,
                        isBusinessAsset,
                        usagePercentage,
                        vehicleIncome));
            }

            // The last two entries are added even when their values are zero.
            assets.Add(
                this.CreateAsset(
                    this.GetValue<decimal>(4, 101, 1, 1),
                    Resources.bdf,
                    AssetType.Misc));

            assets.Add(
                this.CreateAsset(
                    this.GetValue<decimal>(4, 201, 1, 1),
                    Resources.bda,
                    AssetType.LifeInsurance));

            return assets;
        }

        /// <summary>
        /// Copies the arguments onto the asset and uses 0 or false for any omitted optional
        /// argument. income becomes Costs and interests becomes Income.
        /// </summary>
        private IncomeDetailAsset CreateAsset(decimal capitalStart, String moveableAssetsDescription, AssetType moveableAssetType, decimal? income = null, Boolean? isBusinessAsset = null, decimal? participationPart = null, decimal? interests = null)
        {
            return new IncomeDetailAsset
            {
                AssetType = moveableAssetType,
                Description = moveableAssetsDescription,
                Value = capitalStart,
                Costs = income ?? 0M,
                IsBusinessAsset = isBusinessAsset ?? false,
                ParticipationPart = participationPart ?? 0M,
                Income = interests ?? 0M
            };
        }

        /// <summary>
        /// Adds a correction only for a non-zero amount, so at most two: column 1 as the leading
        /// entry and column 2 as the second. Column 2 is read even for a single filer.
        /// </summary>
        private List<IncomeDetailCorrection> ReadDomainBeneficialOwners()
        {
            var beneficialOwners = new List<IncomeDetailCorrection>();

            var inheritanceVoluntarySelf = this.GetValue<Decimal>(2, 251, 1, 1);
            if (inheritanceVoluntarySelf != Constants.Zero)
            {
                beneficialOwners.Add(
                    this.CreateBeneficialOwner(inheritanceVoluntarySelf, Resources.bdj));
            }

            var inheritanceVoluntaryPartner = this.GetValue<Decimal>(2, 251, 2, 1);
            if (this.GetValue<Decimal>(2, 251, 2, 1) != Constants.Zero)
            {
                beneficialOwners.Add(
                    this.CreateBeneficialOwner(inheritanceVoluntaryPartner, Resources.bdk));
            }

            return beneficialOwners;
        }

        /// <summary>
        /// The same amount goes to both the canton and the federal income value.
        /// </summary>
        private IncomeDetailCorrection CreateBeneficialOwner(decimal inheritanceVoluntary, String description)
        {
            return
                new IncomeDetailCorrection
                {
                    Description = description,
                    ValueIncomeCanton = inheritanceVoluntary,
                    ValueIncomeFederal = inheritanceVoluntary
                };
        }
    }
}
#pragma warning restore 1591
