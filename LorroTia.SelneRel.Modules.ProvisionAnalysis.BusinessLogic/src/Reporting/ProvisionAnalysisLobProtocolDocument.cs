/*
 * Builds a printable protocol for one occupational pension plan of one person in a provision
 * variant, as a series of numbered six-column table blocks. The constructor receives the variant,
 * the provision, the plan input and its calculated result and keeps them in read-only fields. When
 * the base class asks for content, the class emits these blocks in order: the person block, the
 * basic data block, the plan definition block if the plan is registered by insurance certificate,
 * and the benefits block, then optional remarks and disclaimer blocks. Each block builder adds a
 * table to Protocol and then registers matching column widths through CreateLayoutBlocks under the
 * same generated block name. Block numbers are read from Protocol.Blocks.Count while each block is
 * built, so the call order decides the numbering.
 */
namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.BusinessObjects.Helper;
    using LorroTia.SelneRel.BusinessObjects.Localization;
    using LorroTia.SelneRel.BusinessObjects.Provision;
    using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
    using LorroTia.SelneRel.BusinessObjects.Provision.Localization;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Properties;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Helper;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Lob;
    using LorroTia.SelneRel.Reporting.CodeGeneratedReports;
    using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Converter;
    using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;
    using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
    using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Extensions;
    using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Helper;
    using LorroTia.SelneRel.ReportingInterfaces.Definition;
    using LorroTia.SelneRel.ReportingInterfaces.Engine;
    using LorroTia.SelneRel.ReportingInterfaces.Parameter;
    using Providence.Calculation.Logic;
    using Providence.Calculation.Data;
    using Providence.Calculation.Data.BusinessObjects;
    using SavingContribution = LorroTia.SelneRel.BusinessObjects.Provision.Lob.SavingContribution;

    /// <summary>
    /// Protocol and GeneralReportParameters are not declared here and come from ProtocolDocument;
    /// the entry point for building the content is the CreateProtocolDocumentContent override.
    /// </summary>
    public class ProvisionAnalysisLobProtocolDocument : ProtocolDocument
    {
        /// <summary>
        /// Width of the leading numbering column in CreateLayoutBlocks. It is also subtracted from
        /// the label area, so the number column and the label column together take exactly
        /// LABEL_AREA_WIDTH_IN_PERCENT of the table width.
        /// </summary>
        private const int NUMBER_COLUMN_WIDTH = 5;

        /// <summary>
        /// Its id is compared with the variant's leading provision to decide which family member
        /// the protocol describes. Its employment list supplies the employment description in the
        /// basic block.
        /// </summary>
        private readonly Provision provision;

        /// <summary>
        /// Plan input data: registration type, insurer, employment, existing capital, reporting
        /// date and the plan definition with its saving contributions and risk rates.
        /// </summary>
        private readonly LobPlan lobPlan;

        /// <summary>
        /// Calculated figures for lobPlan: insured salaries, capital totals, conversion rates,
        /// retirement benefits at the regular and desired ages, and risk benefits.
        /// </summary>
        private readonly LobPlanResult lobPlanResult;

        /// <summary>
        /// Supplies the family, the analysis date and the general settings, including the interest
        /// switch read in the benefits block.
        /// </summary>
        private readonly ProvisionVariant variant;

        /// <summary>
        /// The value 2 serves two roles here. It is the indent depth for sub-rows, and it is the
        /// zero-based column position given to SetCustomConverter, which is the third column, after
        /// the number and label columns.
        /// </summary>
        private const int LEVEL_ONE = 2;

        /// <summary>
        /// The value 4 has three uses: the deeper indent for pension rows, the number of variable
        /// columns passed to CreateLayoutBlocks, and column position 4 in the salary definition
        /// rows. The two fixed columns plus these four give the six columns every block adds.
        /// </summary>
        private const int LEVEL_TWO = 4;

        /// <summary>
        /// This is a fraction, not a percentage. The number and label columns together get 0.35 of
        /// the main table width, and the remaining 0.65 is split evenly over the variable columns.
        /// </summary>
        private const decimal LABEL_AREA_WIDTH_IN_PERCENT = 0.35M;

        #region Public

        /// <summary>
        /// Getter-only and initialized to an empty list, so callers can add items but cannot
        /// replace the list itself.
        /// </summary>
        public IList<ReportGraphicData> GraphicDatas { get; } = new List<ReportGraphicData>();

        /// <summary>
        /// Stores the inputs without checking them. Later methods dereference them (variant.Family,
        /// lobPlanResult.PlanDefinitionResult, lobPlan.PlanDefinition), so a null argument surfaces
        /// as an exception during content creation rather than here. Only the general parameters
        /// are handed to the base class.
        /// </summary>
        public ProvisionAnalysisLobProtocolDocument(ProvisionVariant variant, Provision provision, LobPlan lobPlan, LobPlanResult lobPlanResult, ReportDefinition report, ReportParameterContainer reportParameterContainer) :
            base(reportParameterContainer.GeneralParameters)
        {
            this.variant = variant;
            this.provision = provision;
            this.lobPlan = lobPlan;
            this.lobPlanResult = lobPlanResult;

            // Writes a flag on the caller's report definition object, so the change stays visible
            // to whoever else holds that report after construction.
            report.OmitFirstTransformation = true;
        }

        protected override ProtocolFormatType GetProtocolFormat()
        {
            // No predefined protocol format; CreateLayoutBlocks registers each block under this
            // same None format name.
            return ProtocolFormatType.None;
        }

        public override bool GetIsLandscape(PageSizeType pageSize)
        {
            // Portrait for every page size; the parameter is not consulted.
            return false;
        }
        #endregion

        #region Protected
        protected override void CreateProtocolDocumentContent() 
        {
            // True when this protocol's provision is the variant's leading provision. Otherwise
            // every person-specific lookup below uses the second person of the family.
            bool forLeading = variant.ProvisionLeading.Id == provision.Id;
            // Order matters here. Each builder numbers its heading from Protocol.Blocks.Count, so
            // moving or adding a call changes the numbers printed on all later blocks.
            CreatePersonBlock(forLeading);
            CreateBasicBlock();
            // The plan definition block is only built for plans registered by insurance
            // certificate. When it is skipped, the benefits block takes the next number.
            if (lobPlan.LobRegistrationType == LobRegistrationType.InsuranceCertificate)
            {
                CreatePlanDefinitionBlock(forLeading);
            }

            CreateBenefitsBlock(forLeading);


            // Remarks are added only when the text contains a non-whitespace character; null,
            // empty or whitespace-only text produces no block.
            if (!string.IsNullOrWhiteSpace(this.GeneralReportParameters.RemarksText))
            {
                // A fresh GUID string is used as the block name. It only has to be unique, so that
                // the block can be paired with its layout entry.
                this.CreateRemarksBlock(Guid.NewGuid().ToString());
            }

            if (this.GeneralReportParameters.WithDisclaimer)
            {
                this.CreateDisclaimerBlock(Guid.NewGuid().ToString());
            }

        }
        #endregion

        #region Private
        /// <summary>
        /// Builds the insured person block: a heading row, date of birth, gender, retirement age
        /// and year, and, when the person has children in their care, a list of those children.
        /// forLeading selects the leading or the second person of the family.
        /// </summary>
        private void CreatePersonBlock(bool forLeading)
        {
            // Random name shared by the table block and the layout entry added in
            // CreateLayoutBlocks; both must use the same string or the widths will not apply to
            // this table.
            var block = Guid.NewGuid().ToString();

            // The block is added before the heading cells are built, so Protocol.Blocks.Count
            // below already includes it. If this is the first block, the heading is formatted with
            // the count 1.
            var table = Protocol.AddBlock(block, TableStyleType.Main).AddRow().AddTable(TableStyleType.Main, true);
            // Six columns are added. CreateLayoutBlocks(block, LEVEL_TWO) registers two fixed
            // widths plus four variable widths for them, so adding or removing a column here needs
            // a matching change there.
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true);
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true);
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true);
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true);

            // There is no fallback; if the selected person is null, the property reads below
            // throw.
            var person = forLeading ? variant.Family.PersonLeading : variant.Family.PersonSecond;

            // The heading fills all six columns: the number, the title, the person's short
            // description in the third column, and empty strings for the rest.
            List<ProtocolCell> personCells = new List<ProtocolCell>
            {
               new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, String.Format(CultureInfo.CurrentCulture, ReportStrings.Numbering, Protocol.Blocks.Count)),
               new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, ReportStrings.LobProtocolInsuredPerson),
               new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, LorroTia.SelneRel.BusinessObjects.Helper.PersonDescriptionGenerator.GenerateShortPersonDescription(person, variant.Family.Name, forLeading, false)),
               new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, String.Empty),
               new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, String.Empty),
               new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, String.Empty),
            };
            table.AddRow(personCells, true);

            // Cells: null in column 0, the label in column 1 and the date of birth in column 2.
            // The converter is applied from position LEVEL_ONE to LEVEL_ONE, which is column 2, so
            // only the date is printed as a short date.
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, ReportStrings.LobProtocolDateOfBirth, person.DateOfBirth, null)
            .SetCustomConverter(DateTimeToStringConverter.ShortDate, LEVEL_ONE, LEVEL_ONE);

            GenderTypeLocalizer localizer = new GenderTypeLocalizer();
            // person.Gender.Value throws InvalidOperationException when the gender is not set, so
            // a person without a gender stops protocol creation here.
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, ReportStrings.LobProtocolGender, localizer.GetLocalizedString(person.Gender.Value), null);

            // The two branches differ only in which person is passed. The analysis year and the
            // final desired retirement age from the result are the same in both.
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, ReportStrings.LobProtocolRetirementAgeAndYear,
                forLeading
                    ? LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Helper.PersonDescriptionGenerator.GetLobRetirementAgeAndYearDescription(variant.Family.PersonLeading, variant.DateOfAnalysis.Year, lobPlanResult.RetirementFinalDesiredAge)
                    : LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Helper.PersonDescriptionGenerator.GetLobRetirementAgeAndYearDescription(variant.Family.PersonSecond, variant.DateOfAnalysis.Year, lobPlanResult.RetirementFinalDesiredAge));

            // Keeps only children for whom the selected parent has Full or Mixed responsibility.
            // Children with any other responsibility value for this parent are left out of this
            // person's protocol.
            List<Child> children = variant.Family.Children.Where(c => forLeading ? c.ParentLeadingPart == ChildrenResponsibilityType.Full || c.ParentLeadingPart == ChildrenResponsibilityType.Mixed : c.ParentSecondPart == ChildrenResponsibilityType.Full || c.ParentSecondPart == ChildrenResponsibilityType.Mixed).ToList();

            // With no matching children, the spacer, header and child rows are all left out.
            if (children.Any())
            {
                // Spacer row in table-head style that separates sections. The same pattern comes
                // before every sub-header in this class.
                table.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.TableHead);
                // Header positions: child name in column 1, date of birth in column 2, an empty
                // column 3, pension-until age in column 4 and the responsible parent in column 5.
                // These match the child rows below.
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, ReportStrings.LobProtocolHeaderChildren, ReportStrings.LobProtocolHeaderDateOfBirth, String.Empty, ReportStrings.LobProtocolHeaderChildrenPensionUntil, ReportStrings.LobProtocolHeaderBelongsTo).AppendFontStyle(FontStyleType.Bold);

                foreach (Child child in children)
                {
                    // Each child row follows the header layout. The null leaves column 3 blank,
                    // and the date of birth in column 2 is converted to a short date as in the
                    // person row.
                    table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, child.Firstname, child.DateOfBirth, null, child.EducationUntilAge, Logic.Helper.FamilyDescriptionGenerator.GetChildrenResponsibility(child, variant))
                        .SetCustomConverter(DateTimeToStringConverter.ShortDate, LEVEL_ONE, LEVEL_ONE);
                }
            }

            // LEVEL_TWO is passed as the number of variable columns: the four value columns after
            // the number and label columns.
            CreateLayoutBlocks(block, LEVEL_TWO);
        }

        /// <summary>
        /// Builds the basic data block: employment, plan type and insurer, then an income section
        /// with gross income and insured salaries, then the existing retirement capital at the
        /// plan's reporting date.
        /// </summary>
        private void CreateBasicBlock()
        {
            var block = Guid.NewGuid().ToString();
            var table = Protocol.AddBlock(block, TableStyleType.Main).AddRow().AddTable(TableStyleType.Main, true);
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
            // The four value columns print numbers in the current culture with no decimal places,
            // so incomes and capitals are rounded on display.
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);

            List<ProtocolCell> infoCells = new List<ProtocolCell>
            {
               new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, String.Format(CultureInfo.CurrentCulture, ReportStrings.Numbering, Protocol.Blocks.Count)),
               new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, ReportStrings.LobProtocolBaseData),
               new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, String.Empty),
               new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, String.Empty),
               new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, String.Empty),
               new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, String.Empty),
            };
            table.AddRow(infoCells, true);

            // Finds the plan's employment by id. SingleOrDefault gives null when no employment
            // matches, and ?. then leaves the cell empty. It throws InvalidOperationException if
            // more than one employment has that id.
            table.AddRowWithDefaultCellStyle(null, ReportStrings.LobProtocolEmployment, provision.EarnedIncomeDetails.Employments.SingleOrDefault(emp => emp.Id == lobPlan.EmploymentId)?.Description, null, null)
                .SetColSpan(2, 2);

            // The plan type text is built by a helper from the whole plan object.
            string planTypeDescription = LobPlanDescriptionGenerator.GenerateDescription(lobPlan);
            table.AddRowWithDefaultCellStyle(null, ReportStrings.LobProtocolPlanType, planTypeDescription, null, null)
                .SetColSpan(2, 2);

            table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, ReportStrings.LobProtocolInsurer, lobPlan.Insurer)
                .SetColSpan(2, 2);

            table.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.TableHead);
            // Income
            table.AddRowWithDefaultCellStyle(null, ReportStrings.LobProtocolIncome, null, ReportStrings.LobProtocolAmount, ReportStrings.LobProtocolAge, ReportStrings.LobProtocolRisk)
                .AppendFontStyle(FontStyleType.Bold);
            // The income header has Amount in column 3, so gross income comes after an extra null
            // to land under it. The value is null when the plan has no employment.
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, ReportStrings.LobProtocolGrossIncome.Indent(LEVEL_ONE), null, lobPlan.Employment?.GrossIncome);

            // The insured salaries for retirement and for risk land in columns 4 and 5, under the
            // Age and Risk headers.
            table.AddRowWithDefaultCellStyle(null, ReportStrings.LobProtocolInsuredSalary.Indent(LEVEL_ONE), null, null, lobPlanResult.InsuredSalaryAge, lobPlanResult.InsuredSalaryRisk);

            table.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.TableHead);
            // Pension capital
            table.AddRowWithDefaultCellStyle(null, ReportStrings.LobProtocolExistingRetirementCapital, null, ReportStrings.LobProtocolMandatory, ReportStrings.LobProtocolSupplementary, ReportStrings.LobProtocolTotal)
                .AppendFontStyle(FontStyleType.Bold);
            // The reporting date is formatted to text first because it is embedded in the label
            // string, not placed in a cell with a converter.
            string date = DateTimeToStringConverter.ShortDate.Convert(lobPlan.ReportingDate);
            // Mandatory and supplementary capital come from the plan input, while the total comes
            // from the result. The total column therefore shows the calculated value, not a sum
            // formed here.
            table.AddRowWithDefaultCellStyle(
                null,
                String.Format(CultureInfo.CurrentCulture, ReportStrings.LobProtocolCapitalAt, date).Indent(LEVEL_ONE), null,
                lobPlan.ExistingCapitalMandatory,
                lobPlan.ExistingCapitalSupplementary,
                lobPlanResult.ExistingCapitalTotal);
            
            CreateLayoutBlocks(block, LEVEL_TWO);
        }

        /// <summary>
        /// Builds the plan definition block: coordination deduction, salary definitions, saving
        /// contribution age groups, interest and conversion rates, and risk benefit rates with
        /// their waiting period and base.
        /// </summary>
        private void CreatePlanDefinitionBlock(bool forLeading)
        {
            var block = Guid.NewGuid().ToString();
            var table = Protocol.AddBlock(block, TableStyleType.Main).AddRow().AddTable(TableStyleType.Main, true);
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true);
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true);
            // The last two columns default to percentages with three decimals because most rows
            // here carry rates in them. Rows that put amounts there override the converter per
            // cell.
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCulturePercentThreeDecimals);
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCulturePercentThreeDecimals);

            List<ProtocolCell> definitionCells = new List<ProtocolCell>
            {
                   new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, String.Format(CultureInfo.CurrentCulture, ReportStrings.Numbering, Protocol.Blocks.Count)),
                   new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, ReportStrings.LobProtocolPlandefinition),
                   new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, string.Empty),
                   new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, string.Empty),
                   new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, string.Empty),
                   new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, string.Empty),

            };
            table.AddRow(definitionCells, true);
            var planDefinitionResult = lobPlanResult.PlanDefinitionResult;
            var planDefinition = lobPlan.PlanDefinition;

            // The deduction sits in column 5, whose default converter shows percentages. The
            // converter for positions 5 to 5 switches just that cell to a whole-number amount.
            table.AddRowWithDefaultCellStyle(null, ReportStrings.LobProtocolCoordinationDeduction, null, null, null, planDefinitionResult.CoordinationDeduction)
                .SetCustomConverter(DecimalConverter.CurrentCultureNoDecimalPlaces, 5, 5);

            SalaryDefinitionTypeLocalizer salaryDefinitionTypeLocalizer = new SalaryDefinitionTypeLocalizer();
            // The localized salary definition type goes in column 3 and the amount in column 4.
            // Column 4 defaults to a percentage, so the next lines override it at position
            // LEVEL_TWO (4).
            var salaryRetirementRow = table.AddRowWithDefaultCellStyle(null, ReportStrings.LobProtocolSalaryDefinitionRetiremment, null, salaryDefinitionTypeLocalizer.GetLocalizedString(planDefinition.SalaryDefinitionTypeAge), planDefinitionResult.SalaryDefinitionAge);
            salaryRetirementRow.SetColSpan(2, 2);
            salaryRetirementRow.SetCustomConverter(DecimalConverter.CurrentCultureNoDecimalPlaces, LEVEL_TWO, LEVEL_TWO);

            var salaryRiskRow = table.AddRowWithDefaultCellStyle(null, ReportStrings.LobProtocolSalaryDefinitionRisk, null, salaryDefinitionTypeLocalizer.GetLocalizedString(planDefinition.SalaryDefinitionTypeRisk), planDefinitionResult.SalaryDefinitionRisk);
            salaryRiskRow.SetColSpan(2, 2);
            salaryRiskRow.SetCustomConverter(DecimalConverter.CurrentCultureNoDecimalPlaces, LEVEL_TWO, LEVEL_TWO);

            table.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.TableHead);
            table.AddRowWithDefaultCellStyle(null, ReportStrings.LobProtocolSavingContributions, ReportStrings.LobProtocolFrom, ReportStrings.LobProtocolTo, ReportStrings.LobProtocolMandatory, ReportStrings.LobProtocolSupplementary).AppendFontStyle(FontStyleType.Bold);
            int count;
            // Rows are printed in order of starting age, but the number in each label is the
            // position in the unsorted list plus one. For a list [from 45, from 25], the first
            // printed row (from 25) is labelled 2 and the second (from 45) is labelled 1.
            foreach (SavingContribution savingContribution in planDefinition.SavingContributions.OrderBy(sc => sc.From))
            {
                count = planDefinition.SavingContributions.IndexOf(savingContribution) + 1;
                // Single needs exactly one result per contribution id; a missing or duplicated
                // result throws InvalidOperationException.
                SavingContributionResult savingContributionResultAdd = planDefinitionResult.SavingContributionResults.Single(lp => lp.Id == savingContribution.Id);

                // Reads the gender and birth date of the same person selected by forLeading, to
                // work out the regular benefit retirement age.
                GenderType? gender = forLeading ? variant.Family.PersonLeading.Gender : variant.Family.PersonSecond.Gender;
                DateTime? date = forLeading ? variant.Family.PersonLeading.DateOfBirth : variant.Family.PersonSecond.DateOfBirth;
                ProvidenceDataProvider providenceDataProvider = ProvidenceDataProvider.Instance;
                // A gender that is null or anything other than Male is passed as false, and the
                // birth year is null when no date of birth is set.
                PensionAge benefitRetirementAge = providenceDataProvider.GetBenefitRetirementAge(gender == GenderType.Male, date?.Year, variant.DateOfAnalysis.Year);

                int? fromAge = savingContribution.From;
                // A contribution flagged as a special rate after regular retirement starts one
                // year after the benefit retirement age instead of at its stored From. For
                // example, if benefitRetirementAge.Year is 65, the row shows 66.
                if (savingContribution.IsSpecialRateAfterRegularRetirement)
                {
                    fromAge = benefitRetirementAge.Year + 1;
                }

                int? toAge = savingContributionResultAdd.ToAge;
                // The last group before regular retirement ends at the benefit retirement age.
                // Otherwise the result's ToAge is used, and a null value leaves the cell empty.
                if (savingContributionResultAdd.IsLastBeforeRegularRetirement)
                {
                    toAge = benefitRetirementAge.Year;
                }

                // From and to ages go in columns 2 and 3. The mandatory and supplementary
                // contribution parts go in columns 4 and 5, where the percent converter applies.
                table.AddRowWithDefaultCellStyle(null, String.Format(CultureInfo.CurrentCulture, ReportStrings.LobProtocolAgeGroup, count).Indent(LEVEL_ONE), fromAge, toAge, savingContribution.MandatoryPart, savingContribution.SupplementaryPart);
            }

            table.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.TableHead);
            table.AddRowWithDefaultCellStyle(null, ReportStrings.LobProtocolRetirementPensions, null, null, ReportStrings.LobProtocolMandatory, ReportStrings.LobProtocolSupplementary).AppendFontStyle(FontStyleType.Bold);
            // The interest and conversion rates are taken from the calculated result and shown as
            // three-decimal percentages in columns 4 and 5.
            table.AddRowWithDefaultCellStyle(null, ReportStrings.LobProtocolInterests.Indent(LEVEL_ONE), null, null, planDefinitionResult.InterestRateMandatory, planDefinitionResult.InterestRateSupplementary);
            table.AddRowWithDefaultCellStyle(null, ReportStrings.LobProtocolConversionRate.Indent(LEVEL_ONE), null, null, planDefinitionResult.ConversionRateMandatory, planDefinitionResult.ConversionRateSupplementary);

            table.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.TableHead);
            table.AddRowWithDefaultCellStyle(null, ReportStrings.LobProtocolRiskBenefits, ReportStrings.LobProtocolWaitingPeriod, ReportStrings.LobProtocolBase, ReportStrings.LobProtocolIllness, ReportStrings.LobProtocolAccident).AppendFontStyle(FontStyleType.Bold);
            // Localizes the benefit base enum shown in column 3 of each risk row.
            RiskBenefitBaseTypeLocalizer localizer = new RiskBenefitBaseTypeLocalizer();
            // Illness rates come from the plan definition result, while accident rates come
            // straight from the plan input. Only the disability pension row shows a waiting
            // period, as text in whole months.
            table.AddRowWithDefaultCellStyle(null, ReportStrings.LobProtocolDisabilityPension.Indent(LEVEL_ONE), FromDayToMonthsAndDays(lobPlan.PlanDefinition.DisabilityPensionWaitingPeriodInDays), localizer.GetLocalizedString(lobPlan.PlanDefinition.DisabilityPensionBenefitBase), planDefinitionResult.DisabilityPensionRateIllness, lobPlan.PlanDefinition.DisabilityPensionRateAccident);
            table.AddRowWithDefaultCellStyle(null, ReportStrings.LobProtocolDisabilityChildrenPension.Indent(LEVEL_ONE), null, localizer.GetLocalizedString(lobPlan.PlanDefinition.DisabilityChildrenPensionBenefitBase), planDefinitionResult.DisabilityChildrenPensionRateIllness, lobPlan.PlanDefinition.DisabilityChildrenPensionRateAccident);
            table.AddRowWithDefaultCellStyle(null, ReportStrings.LobProtocolSurvivorPension.Indent(LEVEL_ONE), null, localizer.GetLocalizedString(lobPlan.PlanDefinition.SurvivorsPensionBenefitBase), planDefinitionResult.SurvivorsPensionRateIllness, lobPlan.PlanDefinition.SurvivorsPensionRateAccident);
            table.AddRowWithDefaultCellStyle(null, ReportStrings.LobProtocolOrphansPension.Indent(LEVEL_ONE), null, localizer.GetLocalizedString(lobPlan.PlanDefinition.OrphansPensionBenefitBase), planDefinitionResult.OrphansPensionRateIllness, lobPlan.PlanDefinition.OrphansPensionRateAccident);
            // For death capital the base is a fixed text instead of a localized enum value.
            table.AddRowWithDefaultCellStyle(null, ReportStrings.LobProtocolDeathCapital.Indent(LEVEL_ONE), null, ReportStrings.LobProtocolDeathCapitalInsuredIncome, planDefinitionResult.DeathCapitalRateIllness, lobPlan.PlanDefinition.DeathCapitalRateAccident);

            CreateLayoutBlocks(block, LEVEL_TWO);
        }

        /// <summary>
        /// Builds a current situation block with the same income and existing capital sections as
        /// the basic block, but without the employment, plan type and insurer rows. Here the Amount
        /// header and gross income are both in column 2.
        /// </summary>
        private void CreateCurrentSituationBlock()
        {
            var block = Guid.NewGuid().ToString();
            var table = Protocol.AddBlock(block, TableStyleType.Main).AddRow().AddTable(TableStyleType.Main, true);
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);

            List<ProtocolCell> infoCells = new List<ProtocolCell>
            {
               new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, String.Format(CultureInfo.CurrentCulture, ReportStrings.Numbering, Protocol.Blocks.Count)),
               new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, ReportStrings.LobProtocolCurrentSituation),
               new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, String.Empty),
               new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, String.Empty),
               new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, String.Empty),
               new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, String.Empty),
            };
            table.AddRow(infoCells, true);

            // Income
            table.AddRowWithDefaultCellStyle(null, ReportStrings.LobProtocolIncome, ReportStrings.LobProtocolAmount, null, ReportStrings.LobProtocolAge, ReportStrings.LobProtocolRisk).AppendFontStyle(FontStyleType.Bold);
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, ReportStrings.LobProtocolGrossIncome.Indent(LEVEL_ONE), lobPlan.Employment?.GrossIncome);
            table.AddRowWithDefaultCellStyle(null, ReportStrings.LobProtocolInsuredSalary.Indent(LEVEL_ONE), null, null, lobPlanResult.InsuredSalaryAge, lobPlanResult.InsuredSalaryRisk);

            table.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.TableHead);
            // Pension capital
            table.AddRowWithDefaultCellStyle(null, ReportStrings.LobProtocolExistingRetirementCapital, null, ReportStrings.LobProtocolMandatory, ReportStrings.LobProtocolSupplementary, ReportStrings.LobProtocolTotal).AppendFontStyle(FontStyleType.Bold);
            string date = DateTimeToStringConverter.ShortDate.Convert(lobPlan.ReportingDate);
            table.AddRowWithDefaultCellStyle(null, String.Format(CultureInfo.CurrentCulture, ReportStrings.LobProtocolCapitalAt, date).Indent(LEVEL_ONE), null,
                lobPlan.ExistingCapitalMandatory, lobPlan.ExistingCapitalSupplementary, lobPlanResult.ExistingCapitalTotal);

            CreateLayoutBlocks(block, LEVEL_TWO);
        }

        /// <summary>
        /// Builds the benefits block: retirement benefits at regular retirement, optional sections
        /// for the first and final desired retirement, then risk benefits for illness and for
        /// accident. Every retirement value row picks its with-interest or without-interest figures
        /// through the same variant setting.
        /// </summary>
        private void CreateBenefitsBlock(bool forLeading)
        {
            var block = Guid.NewGuid().ToString();
            var table = Protocol.AddBlock(block, TableStyleType.Main).AddRow().AddTable(TableStyleType.Main, true);
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);

            List<ProtocolCell> resultCells = new List<ProtocolCell>
            {
                   new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, String.Format(CultureInfo.CurrentCulture, ReportStrings.Numbering, Protocol.Blocks.Count)),
                   new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, ReportStrings.LobProtocolBenefits),
                   new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, String.Empty),
                   new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, String.Empty),
                   new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, String.Empty),
                   new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, String.Empty),
            };
            table.AddRow(resultCells, true);

            table.AddRowWithDefaultCellStyle(null, ReportStrings.LobProtocolRetirementBenefitsAtRegularRetirement, ReportStrings.LobProtocolAge, ReportStrings.LobProtocolMandatory, ReportStrings.LobProtocolSupplementary, ReportStrings.LobProtocolTotal)
                .AppendFontStyle(FontStyleType.Bold);

            // The gender is dereferenced with .Value below, so a person without a gender throws
            // there.
            GenderType? gender = forLeading ? variant.Family.PersonLeading.Gender : variant.Family.PersonSecond.Gender;
            DateTime? date = forLeading ? variant.Family.PersonLeading.DateOfBirth : variant.Family.PersonSecond.DateOfBirth;
#pragma warning disable CS0612 // Typ oder Element ist veraltet
            int oasiRetirementYear = RetirementDateLogic.GetOasiRetirementAgeIgnoringOasi21(gender.Value, date?.Year, variant.DateOfAnalysis.Year, false);
#pragma warning restore CS0612 // Typ oder Element ist veraltet
            // The year value lands in column 2, under the Age header.
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, ReportStrings.LobProtocolRetirementAgeAndYear.Indent(LEVEL_ONE), oasiRetirementYear);
            // Conversion rates are shown only for insurance-certificate plans, the same condition
            // that controls the plan definition block.
            if (lobPlan.LobRegistrationType == LobRegistrationType.InsuranceCertificate)
            {
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, ReportStrings.LobProtocolConversionRate.Indent(LEVEL_ONE), null, lobPlanResult.PensionConversionRateMandatoryAtRegularRetirement, lobPlanResult.PensionConversionRateSupplementaryAtRegularRetirement)
                .SetCustomConverter(DecimalConverter.CurrentCulturePercentThreeDecimals, null, null);
            }

            // This one switch decides, for all retirement sections, whether capitals, pensions and
            // totals are shown with or without interest. The projected capital label switches with
            // it, so the text matches the figures.
            bool withInterests = variant.GeneralSettings.WithIntrest;
            LobPlanRetirementBenefitsResultRegular benefitsResultRegular = lobPlanResult.RetirementBenefitsAtRegularRetirement;
            // The mandatory and supplementary capital parts are objects read through .Capital,
            // while the totals are plain decimals.
            decimal mandatoryCapital = withInterests ? benefitsResultRegular.DrawedRetirementCapitalMandatoryWithInterests.Capital : benefitsResultRegular.DrawedRetirementCapitalMandatoryWithoutInterests.Capital;
            decimal supplementaryCapital = withInterests ? benefitsResultRegular.DrawedRetirementCapitalSupplementaryWithInterests.Capital : benefitsResultRegular.DrawedRetirementCapitalSupplementaryWithoutInterests.Capital;
            decimal totalCapital = withInterests ? benefitsResultRegular.DrawedRetirementCapitalTotalWithInterests : benefitsResultRegular.DrawedRetirementCapitalTotalWithoutInterests;
            string projectedCapitalDescription = withInterests ? ReportStrings.LobProtocolProjectedCapitalWithInterests : ReportStrings.LobProtocolProjectedCapitalWithoutInterests;

            table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, projectedCapitalDescription.Indent(LEVEL_ONE), null, mandatoryCapital, supplementaryCapital, totalCapital);

            decimal mandatoryPension = withInterests ? benefitsResultRegular.RetirementPensionMandatoryWithInterests : benefitsResultRegular.RetirementPensionMandatoryWithoutInterests;
            decimal supplementaryPension = withInterests ? benefitsResultRegular.RetirementPensionSupplementaryWithInterests : benefitsResultRegular.RetirementPensionSupplementaryWithoutInterests;
            decimal totalPension = withInterests ? benefitsResultRegular.RetirementPensionTotalWithInterests : benefitsResultRegular.RetirementPensionTotalWithoutInterests;
            string pensionDescription = ReportStrings.LobProtocolRetirementPensions;
            // Pension rows are indented at LEVEL_TWO, one step deeper than the projected capital
            // row above them.
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, ReportStrings.LobProtocolRetirementPensions.Indent(LEVEL_TWO), null, mandatoryPension, supplementaryPension, totalPension);


            decimal mandatoryChildrenPension = withInterests ? benefitsResultRegular.RetirementChildrenPensionMandatoryWithInterests : benefitsResultRegular.RetirementChildrenPensionMandatoryWithoutInterests;
            decimal supplementaryChildrenPension = withInterests ? benefitsResultRegular.RetirementChildrenPensionSupplementaryWithInterests : benefitsResultRegular.RetirementChildrenPensionSupplementaryWithoutInterests;
            decimal totalChildrenPension = withInterests ? benefitsResultRegular.RetirementChildrenPensionTotalWithInterests : benefitsResultRegular.RetirementChildrenPensionTotalWithoutInterests;
            string childrenPensionDescription = ReportStrings.LobProtocolRetirementChildrenPension;
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, ReportStrings.LobProtocolRetirementChildrenPension.Indent(LEVEL_TWO), null, mandatoryChildrenPension, supplementaryChildrenPension, totalChildrenPension);

            // This section appears only when the result holds benefits for a first desired
            // retirement; when that is null, the spacer, header and all its rows are left out.
            if (lobPlanResult.RetirementBenefitsAtFirstDesiredRetirement != null)
            {
                table.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.TableHead);
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, ReportStrings.LobProtocolRetirementBenefitsADesiredPartialRetirement, ReportStrings.LobProtocolAge, ReportStrings.LobProtocolMandatory, ReportStrings.LobProtocolSupplementary, ReportStrings.LobProtocolTotal).AppendFontStyle(FontStyleType.Bold);
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, ReportStrings.LobProtocolRetirementAgeAndYear.Indent(LEVEL_ONE), lobPlanResult.RetirementFirstDesiredAge);
                // The share of benefits drawn sits in column 2 and is shown as a percentage
                // instead of the whole-number default.
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, ReportStrings.LobProtocolRetirementBenefitsPart.Indent(LEVEL_ONE), lobPlanResult.DrawingRetirementBenefitsFirstDesiredRate)
                    .SetCustomConverter(DecimalConverter.CurrentCulturePercent, null, null);

                if (lobPlan.LobRegistrationType == LobRegistrationType.InsuranceCertificate)
                {
                    table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, ReportStrings.LobProtocolConversionRate.Indent(LEVEL_ONE), null, lobPlanResult.PensionConversionRateMandatoryAtFirstDesiredRetirement, lobPlanResult.PensionConversionRateSupplementaryAtFirstDesiredRetirement)
                    .SetCustomConverter(DecimalConverter.CurrentCulturePercentThreeDecimals, null, null);
                }

                // Uses the same with-or-without-interest selection as the regular section, but on
                // the desired result type. A change to the regular rows usually needs the same
                // change in both desired sections.
                LobPlanRetirementBenefitsResultDesired benefitsResultDesired = lobPlanResult.RetirementBenefitsAtFirstDesiredRetirement;
                decimal mandatoryCapitalDesired = withInterests ? benefitsResultDesired.DrawedRetirementCapitalMandatoryWithInterests.Capital : benefitsResultDesired.DrawedRetirementCapitalMandatoryWithoutInterests.Capital;
                decimal supplementaryCapitalDesired = withInterests ? benefitsResultDesired.DrawedRetirementCapitalSupplementaryWithInterests.Capital : benefitsResultDesired.DrawedRetirementCapitalSupplementaryWithoutInterests.Capital;
                decimal totalCapitalDesired = withInterests ? benefitsResultDesired.DrawedRetirementCapitalTotalWithInterests : benefitsResultDesired.DrawedRetirementCapitalTotalWithoutInterests;
                string projectedCapitalDescriptionDesired = withInterests ? ReportStrings.LobProtocolProjectedCapitalWithInterests : ReportStrings.LobProtocolProjectedCapitalWithoutInterests;
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, projectedCapitalDescriptionDesired.Indent(LEVEL_ONE), null, mandatoryCapitalDesired, supplementaryCapitalDesired, totalCapitalDesired);

                decimal mandatoryPensionDesired = withInterests ? benefitsResultDesired.RetirementPensionMandatoryWithInterests : benefitsResultDesired.RetirementPensionMandatoryWithoutInterests;
                decimal supplementaryPensionDesired = withInterests ? benefitsResultDesired.RetirementPensionSupplementaryWithInterests : benefitsResultDesired.RetirementPensionSupplementaryWithoutInterests;
                decimal totalPensionDesired = withInterests ? benefitsResultDesired.RetirementPensionTotalWithInterests : benefitsResultDesired.RetirementPensionTotalWithoutInterests;
                string pensionDescriptionDesired = ReportStrings.LobProtocolRetirementPensions;
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, ReportStrings.LobProtocolRetirementPensions.Indent(LEVEL_TWO), null, mandatoryPensionDesired, supplementaryPensionDesired, totalPensionDesired);

                decimal mandatoryChildrenPensionDesired = withInterests ? benefitsResultDesired.RetirementChildrenPensionMandatoryWithInterests : benefitsResultDesired.RetirementChildrenPensionMandatoryWithoutInterests;
                decimal supplementaryChildrenPensionDesired = withInterests ? benefitsResultDesired.RetirementChildrenPensionSupplementaryWithInterests : benefitsResultDesired.RetirementChildrenPensionSupplementaryWithoutInterests;
                decimal totalChildrenPensionDesired = withInterests ? benefitsResultDesired.RetirementChildrenPensionTotalWithInterests : benefitsResultDesired.RetirementChildrenPensionTotalWithoutInterests;
                string childrenPensionDescriptionDesired = ReportStrings.LobProtocolRetirementChildrenPension;
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, ReportStrings.LobProtocolRetirementChildrenPension.Indent(LEVEL_TWO), null, mandatoryChildrenPensionDesired, supplementaryChildrenPensionDesired, totalChildrenPensionDesired);
            }

            // Final desired retirement section, shown only when its result is present. It has the
            // same structure as the first desired section but no row for the share of benefits
            // drawn.
            if (lobPlanResult.RetirementBenefitsAtFinalDesiredRetirementAge != null)
            {
                table.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.TableHead);
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, ReportStrings.LobProtocolRetirementBenefitsAtFinalDesiredRetirement, ReportStrings.LobProtocolAge, ReportStrings.LobProtocolMandatory, ReportStrings.LobProtocolSupplementary, ReportStrings.LobProtocolTotal).AppendFontStyle(FontStyleType.Bold);
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, ReportStrings.LobProtocolRetirementAgeAndYear.Indent(LEVEL_ONE), lobPlanResult.RetirementFinalDesiredAge);

                if (lobPlan.LobRegistrationType == LobRegistrationType.InsuranceCertificate)
                {
                    table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, ReportStrings.LobProtocolConversionRate.Indent(LEVEL_ONE), null, lobPlanResult.PensionConversionRateMandatoryAtFinalDesiredRetirementAge, lobPlanResult.PensionConversionRateSupplementaryAtFinalDesiredRetirementAge)
                    .SetCustomConverter(DecimalConverter.CurrentCulturePercentThreeDecimals, null, null);
                }

                LobPlanRetirementBenefitsResultDesired benefitsResultDesired = lobPlanResult.RetirementBenefitsAtFinalDesiredRetirementAge;
                decimal mandatoryCapitalDesired = withInterests ? benefitsResultDesired.DrawedRetirementCapitalMandatoryWithInterests.Capital : benefitsResultDesired.DrawedRetirementCapitalMandatoryWithoutInterests.Capital;
                decimal supplementaryCapitalDesired = withInterests ? benefitsResultDesired.DrawedRetirementCapitalSupplementaryWithInterests.Capital : benefitsResultDesired.DrawedRetirementCapitalSupplementaryWithoutInterests.Capital;
                decimal totalCapitalDesired = withInterests ? benefitsResultDesired.DrawedRetirementCapitalTotalWithInterests : benefitsResultDesired.DrawedRetirementCapitalTotalWithoutInterests;
                string projectedCapitalDescriptionDesired = withInterests ? ReportStrings.LobProtocolProjectedCapitalWithInterests : ReportStrings.LobProtocolProjectedCapitalWithoutInterests;
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, projectedCapitalDescriptionDesired.Indent(LEVEL_ONE), null, mandatoryCapitalDesired, supplementaryCapitalDesired, totalCapitalDesired);

                decimal mandatoryPensionDesired = withInterests ? benefitsResultDesired.RetirementPensionMandatoryWithInterests : benefitsResultDesired.RetirementPensionMandatoryWithoutInterests;
                decimal supplementaryPensionDesired = withInterests ? benefitsResultDesired.RetirementPensionSupplementaryWithInterests : benefitsResultDesired.RetirementPensionSupplementaryWithoutInterests;
                decimal totalPensionDesired = withInterests ? benefitsResultDesired.RetirementPensionTotalWithInterests : benefitsResultDesired.RetirementPensionTotalWithoutInterests;
                string pensionDescriptionDesired = ReportStrings.LobProtocolRetirementPensions;
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, ReportStrings.LobProtocolRetirementPensions.Indent(LEVEL_TWO), null, mandatoryPensionDesired, supplementaryPensionDesired, totalPensionDesired);

                decimal mandatoryChildrenPensionDesired = withInterests ? benefitsResultDesired.RetirementChildrenPensionMandatoryWithInterests : benefitsResultDesired.RetirementChildrenPensionMandatoryWithoutInterests;
                decimal supplementaryChildrenPensionDesired = withInterests ? benefitsResultDesired.RetirementChildrenPensionSupplementaryWithInterests : benefitsResultDesired.RetirementChildrenPensionSupplementaryWithoutInterests;
                decimal totalChildrenPensionDesired = withInterests ? benefitsResultDesired.RetirementChildrenPensionTotalWithInterests : benefitsResultDesired.RetirementChildrenPensionTotalWithoutInterests;
                string childrenPensionDescriptionDesired = ReportStrings.LobProtocolRetirementChildrenPension;
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, ReportStrings.LobProtocolRetirementChildrenPension.Indent(LEVEL_TWO), null, mandatoryChildrenPensionDesired, supplementaryChildrenPensionDesired, totalChildrenPensionDesired);
            }

            // Illness risk benefits: pensions with mandatory, supplementary and total parts, and
            // the waiting period shown for the disability pension.
            table.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.TableHead);
            table.AddRowWithDefaultCellStyle(null, ReportStrings.LobProtocolIllness, ReportStrings.LobProtocolWaitingPeriod, ReportStrings.LobProtocolMandatory, ReportStrings.LobProtocolSupplementary, ReportStrings.LobProtocolTotal).AppendFontStyle(FontStyleType.Bold);
            table.AddRowWithDefaultCellStyle(null, ReportStrings.LobProtocolDisabilityPension.Indent(LEVEL_ONE), FromDayToMonthsAndDays(lobPlanResult.DisabilityPensionWaitingPeriodInDays), lobPlanResult.DisabilityPensionIllnessMandatory, lobPlanResult.DisabilityPensionIllnessSupplementary, lobPlanResult.DisabilityPensionIllnessTotal);
            table.AddRowWithDefaultCellStyle(null, ReportStrings.LobProtocolDisabilityChildrenPension.Indent(LEVEL_ONE), null, lobPlanResult.DisabilityChildrenPensionIllnessMandatory, lobPlanResult.DisabilityChildrenPensionIllnessSupplementary, lobPlanResult.DisabilityChildrenPensionIllnessTotal);
            table.AddRowWithDefaultCellStyle(null, ReportStrings.LobProtocolSurvivorPension.Indent(LEVEL_ONE), null, lobPlanResult.SurvivorsPensionIllnessMandatory, lobPlanResult.SurvivorsPensionIllnessSupplementary, lobPlanResult.SurvivorsPensionIllnessTotal);
            table.AddRowWithDefaultCellStyle(null, ReportStrings.LobProtocolOrphansPension.Indent(LEVEL_ONE), null, lobPlanResult.OrphansPensionIllnessMandatory, lobPlanResult.OrphansPensionIllnessSupplementary, lobPlanResult.OrphansPensionIllnessTotal);
            // Death capital fills only the total column; the waiting period, mandatory and
            // supplementary cells are null.
            table.AddRowWithDefaultCellStyle(null, 
                ReportStrings.LobProtocolDeathCapital.Indent(LEVEL_ONE), 
                null, 
                null,
                null, 
                lobPlanResult.DeathCapitalIllnessTotal.Capital);

            // The accident section repeats the illness layout with the accident figures from the
            // result.
            table.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.TableHead);
            table.AddRowWithDefaultCellStyle(null, ReportStrings.LobProtocolAccident, ReportStrings.LobProtocolWaitingPeriod, ReportStrings.LobProtocolMandatory, ReportStrings.LobProtocolSupplementary, ReportStrings.LobProtocolTotal).AppendFontStyle(FontStyleType.Bold);
            table.AddRowWithDefaultCellStyle(null, ReportStrings.LobProtocolDisabilityPension.Indent(LEVEL_ONE), FromDayToMonthsAndDays(lobPlanResult.DisabilityPensionWaitingPeriodInDays), lobPlanResult.DisabilityPensionAccidentMandatory, lobPlanResult.DisabilityPensionAccidentSupplementary, lobPlanResult.DisabilityPensionAccidentTotal);
            table.AddRowWithDefaultCellStyle(null, ReportStrings.LobProtocolDisabilityChildrenPension.Indent(LEVEL_ONE), null, lobPlanResult.DisabilityChildrenPensionAccidentMandatory, lobPlanResult.DisabilityChildrenPensionAccidentSupplementary, lobPlanResult.DisabilityChildrenPensionAccidentTotal);
            table.AddRowWithDefaultCellStyle(null, ReportStrings.LobProtocolSurvivorPension.Indent(LEVEL_ONE), null, lobPlanResult.SurvivorsPensionAccidentMandatory, lobPlanResult.SurvivorsPensionAccidentSupplementary, lobPlanResult.SurvivorsPensionAccidentTotal);
            table.AddRowWithDefaultCellStyle(null, ReportStrings.LobProtocolOrphansPension.Indent(LEVEL_ONE), null, lobPlanResult.OrphansPensionAccidentMandatory, lobPlanResult.OrphansPensionAccidentSupplementary, lobPlanResult.OrphansPensionAccidentTotal);
            table.AddRowWithDefaultCellStyle(null,
                ReportStrings.LobProtocolDeathCapital.Indent(LEVEL_ONE),
                null,
                null,
                null, 
                lobPlanResult.DeathCapitalAccidentTotal.Capital);

            // Same width layout as the other blocks: two fixed columns plus four variable ones.
            CreateLayoutBlocks(block, LEVEL_TWO);
        }

        /// <summary>
        /// Registers column widths for one table block. blockname must equal the name passed to
        /// Protocol.AddBlock. The widths always add up to the main table width. For example, with a
        /// width of 170 the number column gets 5, the label 170 × 0.35 − 5 = 54.5, and each of four
        /// variable columns 170 × 0.65 / 4 = 27.625, totalling 170.
        /// </summary>
        private void CreateLayoutBlocks(string blockname, int variableColumnsCount)
        {
            ProtocolParametersBlock blockLayout = new ProtocolParametersBlock { Name = blockname };
            // The type name comes from the same None format that GetProtocolFormat returns.
            blockLayout.Type.Name = ProtocolFormatTypeHelper.GetProtocolFormatString(ProtocolFormatType.None);

            decimal mainTableWidth = GetMainTableWidth();

            // The number column's width is taken out of the label area here. This keeps the two
            // fixed columns at exactly 0.35 of the table width.
            string labelWidth = ProtocolHelper.GetMeasurementString(mainTableWidth * LABEL_AREA_WIDTH_IN_PERCENT - NUMBER_COLUMN_WIDTH);
            string numberWdith = ProtocolHelper.GetMeasurementString(NUMBER_COLUMN_WIDTH);

            blockLayout.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth { Id = 0, Value = numberWdith });
            blockLayout.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth { Id = 1, Value = labelWidth });

            // Variable column ids continue after the two fixed columns, so they start at 2 and run
            // to 1 + variableColumnsCount.
            int fisrtVariableColumn = blockLayout.Type.Widths.Count;
            // The remaining 0.65 of the width is divided evenly, so every variable column gets the
            // same width regardless of its content.
            var variableWidth = ProtocolHelper.GetMeasurementString((mainTableWidth * (1.00M - LABEL_AREA_WIDTH_IN_PERCENT)) / variableColumnsCount);
            for (int i = 0; i < variableColumnsCount; i++)
            {
                blockLayout.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth { Id = i + fisrtVariableColumn, Value = variableWidth });
            }

            // Adds the layout to the protocol parameters; it is linked to its table block only
            // through the shared name.
            Protocol.Parameters.Blocks.Add(blockLayout);
        }

        /// <summary>
        /// Turns a day count into localized text of whole months, such as a number followed by the
        /// singular or plural month word. Any leftover days returned by the helper are dropped.
        /// </summary>
        private string FromDayToMonthsAndDays(int? days)
        {
            // Item1 of the helper's result is read as the month count. A null day count skips the
            // helper and gives null.
            int? months = days == null ? null : (int?)UnitsJugglerWrapper.FromDayToMonthsAndDays(days.Value).Item1;

            if (months == null)
            {
                // Returning null leaves the waiting period cell empty instead of printing text.
                return null;
            }

            // The plural word is used only for more than one month. For example, 3 months gets the
            // plural, while 1 and 0 both get the singular.
            string monthDescription = months.Value > 1 ? ReportStrings.LobProtocolMonthPlural : ReportStrings.LobProtocolMonthSingular;
            // The format string receives the number first and the chosen month word second,
            // formatted in the current culture.
            return String.Format(CultureInfo.CurrentCulture, ReportStrings.LobProtocolMonthDescription, months.Value, monthDescription);
        }
        #endregion
    }

}
