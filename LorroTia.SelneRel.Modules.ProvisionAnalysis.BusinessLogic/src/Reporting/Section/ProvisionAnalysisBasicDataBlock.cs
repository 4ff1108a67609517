/*
 * Builds the report blocks for the basic data section of a provision analysis: a title header,
 * personal data, tax data, children and needs. Each public method creates its own ProtocolBlock in
 * the Main table style, adds a table, fills it with rows and returns the block; the methods share
 * no state. The personal and tax blocks build one column per person: the leading person is always
 * first, and a second column is added only when IsSecondPersonRequired approves the family's
 * partnership. Labels come from ReportStrings, and values are projected from a per-person list
 * with Extract.
 */
namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting.Section
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.BusinessObjects.Helper;
    using LorroTia.SelneRel.BusinessObjects.Localization;
    using LorroTia.SelneRel.BusinessObjects.Provision;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Properties;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Helper;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
    using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;
    using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
    using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Extensions;

    internal static partial class ProvisionAnalysisBasicDataBlock
    {
        private const int INDENT_LEVEL_ONE = 2;
        private const int INDENT_LEVEL_TWO = 4;

        /// <summary>
        /// The block name and the Id are separate fresh GUIDs, so each call yields a block with new
        /// identifiers regardless of the arguments.
        /// </summary>
        public static ProtocolBlock CreateBasicDataHeaderBlock(string blockName, ProvisionVariant variant, ProvisionVariantResult result)
        {
            // Create data model
            var protocolBlock = new ProtocolBlock(
                Guid.NewGuid().ToString(),
                TableStyleType.Main)
            {
                Id = Guid.NewGuid().ToString(),
            };

            // The only row holds the localized section title with the "header" tag.
            protocolBlock.AddRow(
                false,
                false,
                false,
                ReportStrings.ProvisionAnalysisBasicDataTitle,
                "header");

            // Return created protocol
            return protocolBlock;
        }

        /// <summary>
        /// Two parallel lists are built, person descriptions for the column headers and (birth
        /// date, retirement age) tuples for the values, so position i in each belongs to the same
        /// person.
        /// </summary>
        public static ProtocolBlock CreatePersonalDataBlock(string blockname, ProvisionVariant variant, ProvisionVariantResult result, PersonSelectionType personSelectionType)
        {
            var protocolBlock = new ProtocolBlock(blockname, TableStyleType.Main);
            var persons = new List<string>();
            var data = new List<(string BirthDate, int? Age)>();

            // The leading person is always described and listed first, with true as the last
            // argument; the second person below gets false.
            persons.Add(BusinessObjects.Helper.PersonDescriptionGenerator.GenerateShortPersonDescription(variant.Family.PersonLeading, variant.Family.Name, true));
            // The birth date is formatted with ToShortDateString, so its format follows the
            // current culture; a missing date gives null instead of throwing.
            data.Add((variant.Family.PersonLeading.DateOfBirth?.ToShortDateString(), result.ProvisionLeadingResult.ProvisionPersonalSettingsResult.RetirementAge));

            var needsSecondPersond = ProvisionAnalysisCalculator.IsSecondPersonRequired(variant.Family.Partnership);

            if (needsSecondPersond)
            {
                // When the partnership needs a second column but no second person exists, a null
                // header is added so the column count still matches the data list.
                persons.Add(variant.Family.PersonSecond is null
                    ? null
                    : BusinessObjects.Helper.PersonDescriptionGenerator.GenerateShortPersonDescription(variant.Family.PersonSecond, variant.Family.Name, false));
                // Both null-conditionals let a missing second person or a missing second result
                // produce null date and age, and the second column is kept.
                data.Add((variant.Family.PersonSecond?.DateOfBirth?.ToShortDateString(), result.ProvisionSecondResult?.ProvisionPersonalSettingsResult.RetirementAge));
            }

            var table = CreateProtocolBlockTable(
                protocolBlock,
                blockname,
                ReportStrings.ProvisionAnalysisBasicDataPersonalData,
                persons,
                ContentAlignmentType.Right);

            // Extract turns each tuple into one cell in column order; for a couple needing two
            // columns this row has two values, for a single person one.
            table.AddRowWithDefaultCellStyle(
                ReportStrings.ProvisionAnalysisBasicDataBirthDate,
                data.Extract(item => item.BirthDate));
            table.AddRowWithDefaultCellStyle(
                ReportStrings.ProvisionAnalysisBasicDataPlanedPension,
                data.Extract(item => item.Age));

            return protocolBlock;
        }

        public static ProtocolBlock CreateTaxDataBlock(string blockname, ProvisionVariant variant, PersonSelectionType personSelectionType)
        {
            var protocolBlock = new ProtocolBlock(blockname, TableStyleType.Main);
            var persons = new List<string>();
            // Each entry pairs a person with the same variant.DomicileData, because domicile is
            // stored per household, not per person.
            var data = new List<(Person Person, DomicileData)>();

            persons.Add(BusinessObjects.Helper.PersonDescriptionGenerator.GenerateShortPersonDescription(variant.Family.PersonLeading, variant.Family.Name, true));
            data.Add((variant.Family.PersonLeading, variant.DomicileData));

            var needsSecondPersond = ProvisionAnalysisCalculator.IsSecondPersonRequired(variant.Family.Partnership);

            if (needsSecondPersond)
            {
                persons.Add(variant.Family.PersonSecond is null
                    ? null
                    : BusinessObjects.Helper.PersonDescriptionGenerator.GenerateShortPersonDescription(variant.Family.PersonSecond, variant.Family.Name, false));
                // The second person is added even when null; the rows below tolerate a null person
                // and show an empty value for it.
                data.Add((variant.Family.PersonSecond, variant.DomicileData));
            }

            var table = CreateProtocolBlockTable(
                protocolBlock,
                blockname,
                ReportStrings.ProvisionAnalysisBasicDataTaxData,
                persons,
                ContentAlignmentType.Right);

            // Canton and municipality appear only in the leading person's column, found by Id. A
            // null second person has a null Id, so it fails the match and gets an empty string
            // like any other non-leading entry.
            table.AddRowWithDefaultCellStyle(
                ReportStrings.ProvisionAnalysisBasicDataCantonMunicipality,
                data.Extract(item => item.Person?.Id == variant.Family.PersonLeading.Id
                    ? string.Format(System.Globalization.CultureInfo.CurrentCulture, ReportStrings.ProvisionAnalysisBasicDataCantonMunicipalityFormat, CantonTypeLocalizer.GetLocalizedString(item.Item2.Canton), item.Item2.Municipality)
                    : string.Empty));

            table.AddRowWithDefaultCellStyle(
                ReportStrings.ProvisionAnalysisBasicDataDenomination,
                data.Extract(item => item.Person is null ? string.Empty : DenominationTypeLocalizer.GetLocalizedString(item.Person.Denomination.GetValueOrDefault())));

            // First() does not fail here because the leading person's entry is always added.
            var householdData = data.First().Item2;
            // The parish row is added only when at least one parish is set; if both are null or
            // empty the row is left out.
            if (!string.IsNullOrEmpty(householdData.ParishLeading) || !string.IsNullOrEmpty(householdData.ParishSecond))
            {
                table.AddRowWithDefaultCellStyle(
                    ReportStrings.ProvisionAnalysisBasicDataParish,
                    data.Extract(item => item.Person?.Id == variant.Family.PersonLeading.Id
                        ? item.Item2.ParishLeading
                        : item.Item2.ParishSecond));
            }

            return protocolBlock;
        }

        /// <summary>
        /// Builds a four-column table of name, birth date, education-until-age and responsibility,
        /// with one row per child.
        /// </summary>
        public static ProtocolBlock CreateChildrenDataBlock(string blockname, ProvisionVariant variant)
        {
            var children = variant.Family.Children;
            var hasChildren = children.Any();
            var protocolBlock = new ProtocolBlock(blockname, TableStyleType.Main);

            // Create table for children
            var table = protocolBlock.AddRow().AddTable(
                TableStyleType.Main,
                true);

            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true);
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true);
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true);

            // The header row is italic; without children, the three value headers are empty
            // strings, so only the children label shows.
            var cells = new List<ProtocolCell>()
            {
                new (ContentAlignmentType.Left, FontStyleType.Italic, true, ReportStrings.ProvisionAnalysisBasicDataChildren),
                new (ContentAlignmentType.Right, FontStyleType.Italic, true, hasChildren ? ReportStrings.ProvisionAnalysisBasicDataBirthDate : string.Empty),
                new (ContentAlignmentType.Right, FontStyleType.Italic, true, hasChildren ? ReportStrings.ProvisionAnalysisBasicDataChildrenPensionUntilAge : string.Empty),
                new (ContentAlignmentType.Right, FontStyleType.Italic, true, hasChildren ? ReportStrings.ProvisionAnalysisBasicDataChildrenBelongsTo : string.Empty),
            };

            table.AddRow(cells, true, RowStyleType.Neutral);

            if (!hasChildren)
            {
                // With no children, one row carries the no-children text, and the remaining cells
                // are filled with empty values.
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(ReportStrings.ProvisionAnalysisBasicDataNoChildren);
            }
            else
            {
                foreach (var child in children)
                {
                    // A null or empty first name is replaced by the localized placeholder, so
                    // every row has a label.
                    var firstName = string.IsNullOrEmpty(child.Firstname) ? ReportStrings.ProvisionAnalysisBasicDataChildrenWithoutName : child.Firstname;
                    // Responsibility text comes from FamilyDescriptionGenerator using the child
                    // and the whole variant.
                    table.AddRowWithDefaultCellStyle(firstName, child.DateOfBirth?.ToShortDateString(), child.EducationUntilAge, Logic.Helper.FamilyDescriptionGenerator.GetChildrenResponsibility(child, variant));
                }
            }

            return protocolBlock;
        }

        /// <summary>
        /// Unlike the personal and tax blocks, the column headers are passed in by the caller, and
        /// the values come from GetData. Each header matches the value at the same position only if
        /// the caller builds them for the same selection and partnership.
        /// </summary>
        public static ProtocolBlock CreateNeedsBlock(string blockname, ProvisionVariantResult result, IEnumerable<string> headerDescriptions, PersonSelectionType personSelectionType, PartnershipType partnership)
        {
            var protocolBlock = new ProtocolBlock(blockname, TableStyleType.Main);

            var table = CreateProtocolBlockTable(
                protocolBlock,
                blockname,
                ReportStrings.ProvisionAnalysisBasicDataNeeds,
                headerDescriptions,
                ContentAlignmentType.Right);

            // GetData takes the leading settings and the second person's settings, which are null
            // when there is no second result, and chooses which ones to include based on the
            // person selection and the partnership.
            var settingsResult = ReportHelper.GetData(
                result.ProvisionLeadingResult.ProvisionPersonalSettingsResult,
                result.ProvisionSecondResult?.ProvisionPersonalSettingsResult,
                personSelectionType,
                partnership);

            // GetValueOrDefault turns a missing need into the type's default, so a null
            // RetirementNeedsEffective appears as 0 and not as an empty cell. The rows below
            // handle their values the same way.
            table.AddRowWithDefaultCellStyle(
                ReportStrings.ProvisionAnalysisBasicDataNeedsPensioning,
                settingsResult.Extract(item => item.RetirementNeedsEffective.GetValueOrDefault()));

            table.AddRowWithDefaultCellStyle(
                ReportStrings.ProvisionAnalysisBasicDataNeedsDisability,
                settingsResult.Extract(item => item.DisabilityNeedsEffective.GetValueOrDefault()));

            table.AddRowWithDefaultCellStyle(
                ReportStrings.ProvisionAnalysisBasicDataNeedsDisabilityShortTerm,
                settingsResult.Extract(item => item.DisabilityShortTermNeedsEffective.GetValueOrDefault()));

            table.AddRowWithDefaultCellStyle(
                ReportStrings.ProvisionAnalysisBasicDataNeedsDeath,
                settingsResult.Extract(item => item.DeathNeedsEffective.GetValueOrDefault()));

            return protocolBlock;
        }
    }
}
