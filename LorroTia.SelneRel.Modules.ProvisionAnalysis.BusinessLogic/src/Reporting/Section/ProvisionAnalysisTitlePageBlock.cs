/*
 * Builds the title page of the provision analysis report as three protocol blocks: a title block,
 * an empty spacer block, and a block whose nested five-column table holds the family's names and
 * addresses followed by the consultant's contact details. The family part shows the two persons
 * side by side when their addresses differ, and one combined description and address when they
 * match. Consultant details come from PersonalSettings.Instance. Personal lines and company lines
 * are gathered into numbered rows, so that each row can carry a personal value on the left and a
 * company value on the right, before the rows are written in key order.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.Config;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Properties;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Helper;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting.Section
{
    internal static class ProvisionAnalysisTitlePageBlock
    {
        #region Constants

        private const string ROW_TYPE_FRONT_TITLE = "fronttitle";
        private const string ROW_TYPE_TITLE = "title";

        #endregion Constants

        #region Public Methods

        /// <summary>
        /// Adds protocol blocks for title page to given protocol.
        /// </summary>
        /// <param name="blockname">Name of the block.</param>
        /// <param name="variant">The provision variant containing the necessary
        /// information for title page blocks. </param>
        /// <param name="title">Title that is displayed on top of the title page.</param>
        /// <param name="subTitle">Subtitle that is displayed on top of the title page.</param>
        /// <returns>Returns a collection containing the created protocol blocks.</returns>
        public static IList<ProtocolBlock> CreateTitlePageTextBlocks(
            string blockname,
            ProvisionVariant variant,
            string title,
            string subTitle, bool hasSecond)
        {
            var result = new List<ProtocolBlock>();
            var titleBlock = new ProtocolBlock(blockname, TableStyleType.Main);
            titleBlock.AddRow(false, false, false, title, ROW_TYPE_FRONT_TITLE);
            titleBlock.AddRow(false, false, false, subTitle,
                                  ROW_TYPE_TITLE);
            result.Add(titleBlock);

            // The spacer block holds a single empty row that separates the title rows from the
            // family part.
            var spacerBlock = new ProtocolBlock(blockname, TableStyleType.Main);
            spacerBlock.AddRow(false, false, false, string.Empty, string.Empty);
            result.Add(spacerBlock);

            var familyAndConsultantBlock = new ProtocolBlock(blockname, TableStyleType.Main);

            // All family and consultant rows go into this one nested table of five left-aligned
            // columns, and the column spans set on each row decide how its cells share those five
            // columns.
            var td = familyAndConsultantBlock.AddRow(false, false, false, string.Empty, string.Empty).AddTable(TableStyleType.Main);
            td.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
            td.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
            td.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
            td.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
            td.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);

            // The bold family heading appears only when a second person is flagged and the family
            // has at least one child; it spans all five columns.
            if (hasSecond && variant.Family.Children.Any())
            {
                var rowFamily = td.AddRowWithDefaultCellStyleCustomStyle(false, RowStyleType.Neutral, ReportStrings.ProvisionAnalysisFamilyTitle);
                rowFamily.AppendFontStyle(FontStyleType.Bold);
                rowFamily.SetColSpan(5);
            }

            // Both short descriptions use the family name and differ in the third argument, which
            // is true for the leading person and false for the second.
            var leadingPersonDescription = LorroTia.SelneRel.BusinessObjects.Helper.PersonDescriptionGenerator
                   .GenerateShortPersonDescription(variant.Family.PersonLeading, variant.Family.Name, true, false);
            var secondPersonDescription = LorroTia.SelneRel.BusinessObjects.Helper.PersonDescriptionGenerator
                   .GenerateShortPersonDescription(variant.Family.PersonSecond, variant.Family.Name, false, false);

            // Besides its result, HasSameAddress reports through its out parameters whether each
            // person has a valid address, and both branches below rely on these two flags.
            if (!FamilyDescriptionGenerator.HasSameAddress(variant,
                out var leadingHasValidAddress,
                out var secondHasValidAddress))
            {
                // Different addresses: three rows put the leading person in the left cell and the
                // second person in the right cell, with a null middle cell between them, and a
                // person without a valid address gets null street and zip/city cells.
                td.AddRowWithDefaultCellStyleCustomStyle(
                    false,
                    RowStyleType.Neutral,
                    leadingPersonDescription,
                    null,
                    secondPersonDescription).SetColSpan(2).SetColSpan(2, 2);
                td.AddRowWithDefaultCellStyleCustomStyle(
                    false,
                    RowStyleType.Neutral,
                    leadingHasValidAddress ? variant.Family.PersonLeading.Street : null,
                    null,
                    secondHasValidAddress ? variant.Family.PersonSecond.Street : null).SetColSpan(2).SetColSpan(2, 2);
                td.AddRowWithDefaultCellStyleCustomStyle(
                    false,
                    RowStyleType.Neutral,
                    leadingHasValidAddress ? PersonDescriptionGenerator.GetZipCity(variant.Family.PersonLeading) : null,
                    null,
                    secondHasValidAddress ? PersonDescriptionGenerator.GetZipCity(variant.Family.PersonSecond) : null).SetColSpan(2).SetColSpan(2, 2);
            }
            else
            {
                // Same address: one family description row spanning all five columns, written only
                // when the description is not blank.
                var familyDescription = FamilyDescriptionGenerator.GenerateFamilyDescription(variant, false);

                if (!string.IsNullOrWhiteSpace(familyDescription))
                {
                    td.AddRowWithDefaultCellStyleCustomStyle(
                        false,
                        RowStyleType.Neutral,
                        familyDescription).SetColSpan(5);
                }

                // The shared address is always taken from the leading person, whichever of the two
                // flags is true.
                if (leadingHasValidAddress || secondHasValidAddress)
                {
                    // Both persons have the same address and only one will be displayed. //
                    td.AddRowWithDefaultCellStyleCustomStyle(
                        false,
                        RowStyleType.Neutral,
                        variant.Family.PersonLeading.Street).SetColSpan(5);

                    td.AddRowWithDefaultCellStyleCustomStyle(
                        false,
                        RowStyleType.Neutral,
                        PersonDescriptionGenerator.GetZipCity(variant.Family.PersonLeading)).SetColSpan(5);
                }
            }

            // Two empty separator rows divide the family part from the consultant part.
            td.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.Separator).SetColSpan(5);
            td.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.Separator).SetColSpan(5);

            // Person.
            var leadingFullName =
                string.Format(
                    CultureInfo.CurrentCulture,
                    ReportStrings.ProvisionAnalysisTitleFirstnameLastname,
                    PersonalSettings.Instance.PersonalizeTitle,
                    PersonalSettings.Instance.PersonalizeFirstname,
                    PersonalSettings.Instance.PersonalizeName).Trim();

            var leadingDescription = PersonalSettings.Instance.PersonalizeDescription;
            var consultantCompany = PersonalSettings.Instance.Company;
            // IsNullOrEmpty is used here, so a value made only of spaces still counts as
            // available, while the rows below skip such values through IsNullOrWhiteSpace.
            var relevantInformationAvailable = !string.IsNullOrEmpty(leadingFullName) ||
                !string.IsNullOrEmpty(leadingDescription) ||
                !string.IsNullOrEmpty(consultantCompany);

            // Without a name, description or company the consultant heading and rows are left out,
            // and the block holds only the family part.
            if (!relevantInformationAvailable) {
                result.Add(familyAndConsultantBlock);
                return result;
            }

            var rowConsultant = td.AddRowWithDefaultCellStyleCustomStyle(
                false,
                RowStyleType.Neutral,
                ReportStrings.ProvisionAnalysisYourConsultant);
            rowConsultant.AppendFontStyle(FontStyleType.Bold);
            rowConsultant.SetColSpan(5);

            // Maps a row number, starting at 1, to the cells of that row; the personal entries
            // below take rows 1, 2, 3 and so on in order, skipping absent values, so their row
            // numbers stay contiguous.
            var dic = new ConcurrentDictionary<int, List<string>>();
            var index = 1;

            if (!string.IsNullOrWhiteSpace(leadingFullName)) {
                dic.TryAdd(index++, new List<string> { leadingFullName, null });
            }

            if (!string.IsNullOrWhiteSpace(leadingDescription)) {
                dic.TryAdd(index++, new List<string> { leadingDescription, null });
            }

            var phone = PersonalSettings.Instance.PersonalizePhone;
            if (!string.IsNullOrWhiteSpace(phone)) {
                // Phone, fax and mobile rows hold a label, the value and a null cell, three cells
                // in all, whereas name and description rows hold the text and one null cell.
                dic.TryAdd(
                    index++,
                    new List<string> {
                    ReportStrings.ConsultantPhone,
                    phone,
                    null });
            }

            var fax = PersonalSettings.Instance.PersonalizeFax;
            if (!string.IsNullOrWhiteSpace(fax)) {
                dic.TryAdd(
                    index++,
                    new List<string> {
                    ReportStrings.ConsultantFax,
                    fax,
                    null });
            }

            var mobile = PersonalSettings.Instance.PersonalizeMobile;
            if (!string.IsNullOrWhiteSpace(mobile)) {
                dic.TryAdd(
                    index++,
                    new List<string> {
                    ReportStrings.ConsultantMobile,
                    mobile,
                    null });
            }

            var email = PersonalSettings.Instance.PersonalizeEmail;
            if (!string.IsNullOrWhiteSpace(email)) {
                // Email takes the next free row without incrementing, since no later personal
                // entry needs a row number.
                dic.TryAdd(index, new List<string> { email, null });
            }

            // Company entries restart at row 1 and are appended to the personal row with the same
            // number, forming a right-hand column beside it.
            index = 1;

            if (!string.IsNullOrWhiteSpace(consultantCompany)) {
                // If the personal side has no row with this number, a new row starts with two null
                // cells so the company value still lands in the third cell; for example, with only
                // a name set, row 1 becomes [name, null, company] and the address goes into a new
                // row [null, null, address].
                if (!dic.TryGetValue(index++, out var currentDefinition)) {
                    dic.TryAdd(index - 1, currentDefinition = new List<string> { null, null });
                }

                currentDefinition?.AddRange(new List<string> { consultantCompany });
            }

            var companyAddress = PersonalSettings.Instance.CompanyAddress;
            if (!string.IsNullOrWhiteSpace(companyAddress)) {
                if (!dic.TryGetValue(index++, out var currentDefinition)) {
                    dic.TryAdd(index - 1, currentDefinition = new List<string> { null, null });
                }

                currentDefinition?.AddRange(new List<string> { companyAddress });
            }

            // Zip and city are joined through the ProvisionAnalysisZipCity format string using the
            // current culture.
            var companyZipCity =
                string.Format(
                    CultureInfo.CurrentCulture,
                    ReportStrings.ProvisionAnalysisZipCity,
                    PersonalSettings.Instance.CompanyZip,
                    PersonalSettings.Instance.CompanyCity);

            if (!string.IsNullOrWhiteSpace(companyZipCity)) {
                if (!dic.TryGetValue(index++, out var currentDefinition)) {
                    dic.TryAdd(index - 1, currentDefinition = new List<string> { null, null });
                }

                currentDefinition?.AddRange(new List<string> { companyZipCity });
            }

            var companyPhone = PersonalSettings.Instance.CompanyPhone;
            if (!string.IsNullOrWhiteSpace(companyPhone)) {
                if (!dic.TryGetValue(index++, out var currentDefinition)) {
                    dic.TryAdd(index - 1, currentDefinition = new List<string> { null, null });
                }

                // Company phone and fax add two cells, a label and a value, where company,
                // address, zip/city and website each add one.
                currentDefinition?.AddRange(new List<string>
                {
                    ReportStrings.ConsultantCompanyPhone,
                    companyPhone,
                });
            }

            var companyFax = PersonalSettings.Instance.CompanyFax;
            if (!string.IsNullOrWhiteSpace(companyFax)) {
                if (!dic.TryGetValue(index++, out var currentDefinition)) {
                    dic.TryAdd(index - 1, currentDefinition = new List<string> { null, null });
                }

                currentDefinition?.AddRange(new List<string>
                {
                    ReportStrings.ConsultantCompanyFax,
                    companyFax,
                });
            }

            var companyWebsite = PersonalSettings.Instance.CompanyHomepage;
            if (!string.IsNullOrWhiteSpace(companyWebsite)) {
                if (!dic.TryGetValue(index++, out var currentDefinition)) {
                    dic.TryAdd(index - 1, currentDefinition = new List<string> { null, null });
                }

                currentDefinition?.AddRange(new List<string> { companyWebsite });
            }

            // Rows are written in ascending key order, since the dictionary does not define an
            // enumeration order.
            foreach (var kvp in dic.OrderBy(o => o.Key)) {
                var toAdd = kvp.Value.ToArray();

                var tr = td.AddRowWithDefaultCellStyleCustomStyle(
                    false,
                    RowStyleType.Neutral,
                    toAdd);

                // Spans depend on the merged cell count; a row of five cells, such as a personal
                // phone row joined with a company phone row, matches no case and gets no span.
                switch (toAdd.Count()) {
                    case 2: {
                            // Two cells are a personal name or description line with nothing
                            // beside it.
                            tr.SetColSpan(2);
                        }

                        break;

                    // Three cells with a null second cell are a one-cell personal line, or an
                    // empty personal side, joined with a one-cell company entry; a phone, fax or
                    // mobile row alone, [label, value, null], gets no span.
                    case 3: {
                            if (toAdd[1] == null) {
                                tr.SetColSpan(2).SetColSpan(2, 2);
                            }
                        }

                        break;

                    // A null second cell means a two-cell left side followed by a company label
                    // and value; otherwise the row is a personal label, value and null cell
                    // followed by a one-cell company entry such as the website.
                    case 4: {
                            if (toAdd[1] == null) {
                                tr.SetColSpan(2);
                            }
                            else {
                                tr.SetColSpan(2, 3);
                            }
                        }

                        break;
                }
            }

            // Both return paths add this block last, so the list always holds three blocks in the
            // order title, spacer, family and consultant.
            result.Add(familyAndConsultantBlock);
            return result;
        }

        #endregion Public Methods
    }
}
