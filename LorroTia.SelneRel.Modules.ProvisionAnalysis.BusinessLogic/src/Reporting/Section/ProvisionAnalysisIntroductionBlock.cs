/*
 * Builds the opening part of a provision analysis report as three table blocks in a fixed order: a
 * title, the salutation followed by the introduction text, and a signature. All three blocks are
 * created with the same newly generated GUID string as their first constructor argument. The
 * signature lines come from the PersonalSettings singleton, and each one is written only if it has
 * content.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.Config;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Properties;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting.Section {
    /// <summary>
    /// Section of Provision Analysis Reporting.
    /// </summary>
    internal static class ProvisionAnalysisIntroductionBlock {
        /// <summary>
        /// Returns a new list holding exactly three blocks; the salutation and introduction text
        /// are written as passed in.
        /// </summary>
        public static IList<ProtocolBlock> CreateIntroductionBlocks(ProvisionVariant variant, string introductionText, string salutation) {
            var sections = new List<ProtocolBlock>();
            // first block
            var introduction = Guid.NewGuid().ToString();
            // Only this first block is given an explicit Id, which is a second GUID separate from
            // the shared one.
            var block = new ProtocolBlock(introduction, TableStyleType.Main) {
                Id = Guid.NewGuid().ToString()
            };
            // The title row passes "header" where every other row passes string.Empty.
            block.AddRow(false, false, false, ReportStrings.ProvisionAnalysisIntroductionTitle, "header");
            sections.Add(block);

            // second block
            var theBusiness = new ProtocolBlock(introduction, TableStyleType.Main);
            theBusiness.AddRow(false, false, false, salutation, string.Empty);
            theBusiness.AddRow(false, false, false, introductionText, string.Empty);
            sections.Add(theBusiness);

            // last-block
            var signature = new ProtocolBlock(introduction, TableStyleType.Main);
            // Trim removes whitespace left at either end when some name parts are empty, so the
            // check below skips a result that is only spaces.
            string fullTitle = string.Format(CultureInfo.CurrentCulture, ReportStrings.ProvisionAnalysisTitleFirstnameLastname,
                PersonalSettings.Instance.PersonalizeTitle,
                PersonalSettings.Instance.PersonalizeFirstname,
                PersonalSettings.Instance.PersonalizeName).Trim();
            if (!string.IsNullOrWhiteSpace(fullTitle)) {
                signature.AddRow(false, false, false, fullTitle, string.Empty);
            }

            // Each optional signature line is skipped when it is null, empty or whitespace.
            string description = PersonalSettings.Instance.PersonalizeDescription;
            if (!string.IsNullOrWhiteSpace(description)) {
                signature.AddRow(false, false, false, description, string.Empty);
            }

            string company = PersonalSettings.Instance.Company;
            if (!string.IsNullOrWhiteSpace(company)) {
                signature.AddRow(false, false, false, company, string.Empty);
            }

            // The signature block is added even when none of its three rows were written.
            sections.Add(signature);
            return sections;
        }
    }
}
