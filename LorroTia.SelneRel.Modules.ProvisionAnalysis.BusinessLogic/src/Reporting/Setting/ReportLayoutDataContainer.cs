/*
 * Stores report layouts, each with an id, a localizable name and the list of report sections it
 * includes. A Get/Set extension pair for each section type reads or toggles that type in the list.
 * Every getter checks whether the section occurs at least once. Every setter goes through SetFlag,
 * which changes the list only when the requested state differs from the current one.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting.Setting
{
    [DataModelClass]
    public class ReportLayoutDataContainer
    {
        public Collection<ReportLayoutItem> LayoutItems { get; set; } = new Collection<ReportLayoutItem>();
    }

    public static class ReportLayoutExtension
    {
        /// <summary>
        /// Any returns true even if the section occurs several times, so duplicates in a
        /// deserialized or directly assigned list do not change the answer.
        /// </summary>
        public static bool GetHasTitle(this ReportLayoutItem layout)
        {
            return
                layout.IncludedSectionList.Any(section => section == ReportSectionType.Title);
        }

        public static void SetHasTitle(this ReportLayoutItem layout, bool value)
        {
            SetFlag(layout, value, ReportSectionType.Title);
        }

        public static bool GetHasContent(this ReportLayoutItem layout)
        {
            return
                layout.IncludedSectionList.Any(section => section == ReportSectionType.Content);
        }

        public static void SetHasContent(this ReportLayoutItem layout, bool value)
        {
            SetFlag(layout, value, ReportSectionType.Content);
        }

        public static bool GetHasIntroduction(this ReportLayoutItem layout)
        {
            return
                layout.IncludedSectionList.Any(section => section == ReportSectionType.Introduction);
        }

        public static void SetHasIntroduction(this ReportLayoutItem layout, bool value)
        {
            SetFlag(layout, value, ReportSectionType.Introduction);
        }

        public static bool GetHasBasicData(this ReportLayoutItem layout)
        {
            return
                layout.IncludedSectionList.Any(section => section == ReportSectionType.BasicData);
        }

        public static void SetHasBasicData(this ReportLayoutItem layout, bool value)
        {
            SetFlag(layout, value, ReportSectionType.BasicData);
        }

        public static bool GetHasTotalOverview(this ReportLayoutItem layout)
        {
            return
                layout.IncludedSectionList.Any(section => section == ReportSectionType.TotalOverview);
        }

        public static void SetHasTotalOverview(this ReportLayoutItem layout, bool value)
        {
            SetFlag(layout, value, ReportSectionType.TotalOverview);
        }

        public static bool GetHasPersonOverview(this ReportLayoutItem layout)
        {
            return
                layout.IncludedSectionList.Any(
                    section => section == ReportSectionType.PersonOverview);
        }

        public static bool GetHasPersonNumbers(this ReportLayoutItem layout)
        {
            return
                layout.IncludedSectionList.Any(
                    section => section == ReportSectionType.PersonNumbers);
        }

        public static void SetHasPersonOverview(this ReportLayoutItem layout, bool value)
        {
            SetFlag(layout, value, ReportSectionType.PersonOverview);
        }

        public static void SetHasPersonNumbers(this ReportLayoutItem layout, bool value)
        {
            SetFlag(layout, value, ReportSectionType.PersonNumbers);
        }

        public static bool GetHasDetailScenario(this ReportLayoutItem layout)
        {
            return
                layout.IncludedSectionList.Any(
                    section => section == ReportSectionType.DetailScenario);
        }

        public static void SetHasDetailScenario(this ReportLayoutItem layout, bool value)
        {
            SetFlag(layout, value, ReportSectionType.DetailScenario);
        }

        /// <summary>
        /// Example: for [Title, Content, Title], SetHasTitle(false) removes both Title entries and
        /// leaves [Content]. SetHasTitle(true) on a list that already holds Title changes nothing,
        /// so no duplicate is added.
        /// </summary>
        private static void SetFlag(this ReportLayoutItem layout, bool value, ReportSectionType flag)
        {
            // Compares current presence with the wanted value, and when they are equal there is
            // nothing to do.
            if (layout.IncludedSectionList.Any(section => section == flag) != value)
            {
                if (value)
                {
                    // Appends at the end, so a newly enabled section follows those already
                    // present.
                    layout.IncludedSectionList.Add(flag);
                }
                else
                {
                    // ToList takes a snapshot of the matching entries before removal. Without it,
                    // the collection would change while the query over it was still being
                    // enumerated, which throws.
                    var items =
                        layout.IncludedSectionList.Where(section => section == flag).ToList();
                    layout.IncludedSectionList.RemoveRange(items);
                }
            }
        }
    }

    [Serializable]
    [DataModelClass]
    public class ReportLayoutItem
    {
        public Guid Id { get; set; }
        public LocalizableString LocalizedName { get; set; } = new LocalizableString();

        /// <summary>
        /// Starts empty, so a new layout includes no sections until setters add them.
        /// </summary>
        private Collection<ReportSectionType> includedSections = new Collection<ReportSectionType>();

        public Collection<ReportSectionType> IncludedSectionList
        {
            get
            {
                return includedSections;
            }
            // Accepts any value, including null. After a null assignment the extension methods
            // fail, because Any is called on a null source.
            set
            {
                includedSections = value;
            }
        }
    }
}
