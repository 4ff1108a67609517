/*
 * Builds OxyPlot charts of a person's provision income against the need: a compare plot with one
 * horizontal stacked bar per event and one segment per pillar, and a detail plot that draws
 * periodic benefits over age for one event. Both entry points share the default model, axis and
 * series builders, and each returns the model together with a LegendInformation that the caller
 * renders instead of the OxyPlot legend. In the detail plot, CreateNeedSeries runs before
 * CreateDetailGraphicsSeries, because each income point takes its need and gap from the need
 * points already built. Shared legend lists and title hash sets carry state between the two detail
 * panels.
 */
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.BusinessObjects.Provision.Settings;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Events;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.Logic.Common;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Legends;
using OxyPlot.Series;
using Providence.Calculation.Logic.Helper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Language = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Language;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Graphics
{
    /// <summary>
    /// Holds only constants and one localizer instance, so one instance can build several plots in
    /// sequence; every plot gets fresh axes, series and legend lists.
    /// </summary>
    internal class ProvisionAnalysisPlotter
    {
        /// <summary>
        /// Standard numeric format with no decimals and culture-specific group separators, used by
        /// every value axis label formatter.
        /// </summary>
        private const string Y_AXIS_STRING_FORMAT = "N0";

        /// <summary>
        /// Horizontal fractions for the split short-term disability layout: the short-term panel
        /// ends at 0.29, the long-term panel starts at 0.31, and the gray divider fills the gap
        /// between them.
        /// </summary>
        private const double
            DETAIL_GRAPH_SHORTTERM_SPLIT_FACTOR = 0.3,
            DETAIL_GRAPH_SHORTTERM_SPLIT_MARGIN = 0.01;

        /// <summary>
        /// Fraction of one event's horizontal slot trimmed off each end of its need line in the
        /// compare plot.
        /// </summary>
        private const double OVERVIEW_GRAPH_NEED_MARGIN = 0.2;

        /// <summary>
        /// Shared tracker key for both need series, so the view can pick a tracker template by this
        /// key.
        /// </summary>
        private const string NEED_SERIES_TRACKER_KEY = "TrackerNeed";

        /// <summary>
        /// Gives the localized pillar names used as bar series titles and overview item titles.
        /// </summary>
        private readonly PillarTypeLocalizer pillarTypeLocalizer = new PillarTypeLocalizer();

        #region ProvisionCompare

        /// <summary>
        /// Builds the compare plot for one person, selected by leading. It makes one stacked
        /// BarSeries per pillar, adds one category per event, and fills one item per pillar per
        /// event, plus a need line when an event has a need at its benefit start date. Throws if
        /// the selected person's result is null, or if an event type has no result or more than
        /// one.
        /// </summary>
        public Graphic CreateComparePlot(ProvisionVariant variant,
            ProvisionVariantResult variantResult,
            bool leading,
            Language language,
            ColorPalette colorPalette,
            StylePalette stylePalette)
        {
            // The OxyPlot legend is hidden here; pillar and need entries go into the returned
            // LegendInformation instead.
            var model = CreateDefaultPlotModel();

            model.IsLegendVisible = false;

            // Event labels run down the left side, so the bars lie horizontally with the values on
            // the bottom axis.
            var categoryAxis = new CategoryAxis
            {
                MajorGridlineStyle = LineStyle.None,
                MinorGridlineStyle = LineStyle.None,
                TextColor = OxyColor.FromRgb(108, 108, 108),
                MajorGridlineColor = OxyColor.FromRgb(192, 192, 192),
                TicklineColor = OxyColor.FromRgb(192, 192, 192),
                MajorGridlineThickness = 2,
                Position = AxisPosition.Left,
                AbsoluteMaximum = 10,
                IsPanEnabled = false,
                IsZoomEnabled = false
            };

            // Values start at exactly 0 with no padding and are formatted with N0, e.g. 12345.6
            // shows as "12,346" in an English culture.
            var verticalValueAxis = new LinearAxis
            {
                Title = " ",
                AxisTitleDistance = 5,
                TextColor = OxyColor.FromRgb(108, 108, 108),
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.None,
                TickStyle = TickStyle.None,
                Minimum = 0,
                MajorGridlineColor = OxyColor.FromRgb(192, 192, 192),
                TicklineColor = OxyColor.FromRgb(192, 192, 192),
                TitleColor = OxyColor.FromRgb(77, 117, 158),
                TitleFontSize = 16,
                Position = AxisPosition.Bottom,
                MinimumPadding = 0,
                AbsoluteMinimum = 0,
                IsPanEnabled = false,
                IsZoomEnabled = false,
                LabelFormatter = value => value.ToString(Y_AXIS_STRING_FORMAT, CultureInfo.CurrentCulture),
            };

            model.Axes.Add(categoryAxis);
            model.Axes.Add(verticalValueAxis);

            // The dictionary keeps each pillar's series so that CreateSeriesDataForEvent can
            // append that pillar's item for every event in the same order.
            var pillarSeries = CreateSeriesForPillars(colorPalette, stylePalette, leading);
            model.Series.AddRange(pillarSeries.Values);

            // Leading selects the first person's result; otherwise the second person's result is
            // plotted.
            var variantResultForPerson = variantResult.ProvisionLeadingResult;
            if (!leading)
            {
                variantResultForPerson = variantResult.ProvisionSecondResult;
            }

            if (variantResultForPerson == null)
            {
                throw new InvalidOperationException("Cannot create plot, result is missing");
            }

            var eventLocalizer = new EventTypeLocalizer();

            int eventCategoryIndex = 0;
            // Each remaining EventType becomes one category, in the order Enum.GetValues returns.
            var availableEvents = GetAvailableEvents();
            var numEvents = availableEvents.Count;

            // A hidden 0 to 1 axis on which each event gets an equal 1/numEvents slice, so the
            // need line can be drawn over its event's bar.
            var needXAxis = CreateDefaultXAxis();
            needXAxis.Minimum = 0.0;
            needXAxis.Maximum = 1.0;
            needXAxis.IsAxisVisible = false;
            model.Axes.Add(needXAxis);
            var showNeedInLegend = false;

            foreach (var availableEvent in availableEvents)
            {
                var availableEventDescription = eventLocalizer.GetLocalizedString(availableEvent);
                categoryAxis.Labels.Add(availableEventDescription);

                // Single requires exactly one result per event type and throws on none or
                // duplicates.
                var eventForPerson = variantResultForPerson.EventResults.Single(evRes => evRes.EventType == availableEvent);

                // Adds one item to every pillar series at this category index, including
                // zero-value items, so the stacked series stay aligned per category.
                CreateSeriesDataForEvent(eventCategoryIndex, eventForPerson, pillarSeries, colorPalette, leading);

                // Returns null when no need period covers the benefit start date; in that case no
                // line is drawn and the need legend entry depends on other events.
                var needSeries = CreateOverviewNeedSeries(eventForPerson, colorPalette, eventCategoryIndex, numEvents,
                    needXAxis, verticalValueAxis);
                if (needSeries != null)
                {
                    showNeedInLegend = true;
                    model.Series.Add(needSeries);
                }

                eventCategoryIndex++;
            }

            var legendInformation = new LegendInformation();
            // Only pillars with at least one positive item across all events get a legend entry,
            // so empty pillars stay out of the legend.
            var legendEntries = pillarSeries
                .Where(entry => entry.Value.Items.Any(item => item.Value > 0))
                .Select(entry => new LegendEntry
                {
                    LineStyle = null,
                    PillarType = entry.Key,
                    Title = PillarToTitleConverter.GetTitleForPillar(entry.Key),
                    Color = PillarToColorConverter.GetColorForPillar(colorPalette, entry.Key, leading)
                })
                .ToList();

            // The need entry is a solid line entry with PillarType.NotSet, so it is drawn as a
            // line rather than a filled block.
            var needLegendEntry = new LegendEntry
            {
                PillarType = PillarType.NotSet,
                Title = Properties.Resources.ProvisionAnalysisLegendNeed,
                Color = colorPalette.Need,
                LineStyle = LineStyle.Solid
            };

            // The entries go into the leading or the second slot of LegendInformation, matching
            // the person who was plotted, with the person's first description as the name.
            if (leading)
            {
                legendInformation.PersonLeadingName =
                    ReportHelper.GetPersonDescriptions(variant.Family, PersonSelectionType.Leading).FirstOrDefault();
                legendInformation.PersonLeadingLegendEntries = legendEntries;
                if (showNeedInLegend)
                {
                    legendInformation.PersonLeadingLegendEntries.Add(needLegendEntry);
                }

                legendInformation.PersonLeadingLegendEntries =
                    legendInformation.PersonLeadingLegendEntries.Distinct().ToList();
            }
            else
            {
                legendInformation.PersonSecondName = ReportHelper
                    .GetPersonDescriptions(variant.Family, PersonSelectionType.Second)
                    .FirstOrDefault();
                legendInformation.PersonSecondLegendEntries = legendEntries;
                if (showNeedInLegend)
                {
                    legendInformation.PersonSecondLegendEntries.Add(needLegendEntry);
                }

                legendInformation.PersonSecondLegendEntries =
                    legendInformation.PersonSecondLegendEntries.Distinct().ToList();
            }

            // Called last, once all bar series items and need series have been added to the model.
            model.TransposeBarSeries();
            return new Graphic
            {
                PlotModel = model,
                LegendInformation = legendInformation
            };
        }

        /// <summary>
        /// Draws one flat need line across the event's slice of the hidden 0 to 1 axis, at the base
        /// amount of the need period that contains the benefit start date. SingleOrDefault throws
        /// if more than one need period contains that date.
        /// </summary>
        private static LineSeries CreateOverviewNeedSeries(EventResult eventResult, ColorPalette colorPalette,
            int categoryIndex, int numEvents, Axis needXAxis, Axis valueAxis)
        {
            var needForPerson = eventResult.Need.SingleOrDefault(n => eventResult.BenefitStartDate >= n.StartDate && eventResult.BenefitStartDate <= n.EndDate);
            if (needForPerson == null)
            {
                return null;
            }

            // Example with 4 events and index 1: start = 0.25 and end = 0.5.
            double start = (double) categoryIndex / (double) numEvents;
            double end = start + 1.0 / numEvents;

            var lineSeries = new LineSeries();
            // With 4 events the margin is 0.2 / 4 = 0.05, so the line runs from 0.30 to 0.45 and
            // stays inside its slot.
            double xMarginFactor = OVERVIEW_GRAPH_NEED_MARGIN / numEvents;
            lineSeries.Points.Add(new DataPoint(start + xMarginFactor, (double)needForPerson.BaseAmount));
            lineSeries.Points.Add(new DataPoint(end - xMarginFactor, (double)needForPerson.BaseAmount));
            lineSeries.TrackerKey = NEED_SERIES_TRACKER_KEY;
            lineSeries.XAxisKey = needXAxis.Key;
            lineSeries.YAxisKey = valueAxis.Key;

            lineSeries.Color = colorPalette.Need;
            lineSeries.StrokeThickness = 6;
            lineSeries.Title = Properties.Resources.ProvisionAnalysisLegendNeed;

            return lineSeries;
        }

        /// <summary>
        /// Lists every EventType except None, in ascending order of underlying value as
        /// Enum.GetValues returns them.
        /// </summary>
        private static List<EventType> GetAvailableEvents()
        {
            var availableEvents = new List<EventType>();
            foreach (EventType eventType in Enum.GetValues(typeof(EventType)))
            {
                if (eventType == EventType.None)
                {
                    continue;
                }
                availableEvents.Add(eventType);
            }

            return availableEvents;
        }

        /// <summary>
        /// CreateSeriesForPillars and every per-event fill use this same ordering, so series and
        /// items line up.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<PillarType> GetAvailablePillars()
            => SequenceAttribute.GetEnumOrderedBySequence<PillarType>(new[] { PillarType.NotSet });

        /// <summary>
        /// Creates one empty stacked bar series per available pillar, keyed by pillar; the items
        /// are added later per event.
        /// </summary>
        private Dictionary<PillarType, BarSeries> CreateSeriesForPillars(ColorPalette colorPalette, StylePalette stylePalette,
            bool leading)
        {
            var pillarSeries = new Dictionary<PillarType, BarSeries>();

            foreach (var pillar in GetAvailablePillars())
            {
                var serie = CreateBarSeries(pillar, BenefitType.NotSet, colorPalette, stylePalette, true, leading);
                pillarSeries.Add(pillar, serie);
            }

            return pillarSeries;
        }

        /// <summary>
        /// All bars use IsStacked, so the pillar values of one category add up along the value
        /// axis, with white strokes separating the segments.
        /// </summary>
        private BarSeries CreateBarSeries(PillarType pillar, BenefitType benefitDescriptionType,
            ColorPalette colorPalette, StylePalette stylePalette, bool isExisting, bool leading)
        {
            var color = PillarToColorConverter.GetColorForPillar(colorPalette, pillar, benefitDescriptionType,
                isExisting, leading);
            var title = pillarTypeLocalizer.GetLocalizedString(pillar);
            var series = new BarSeries
            {
                BarWidth = 0.1,
                StrokeThickness = stylePalette.ProvisionColumnSeriesStrokeWidth ?? 1,
                Title = title,
                IsStacked = true,
                FillColor = color,
                StrokeColor = OxyColors.White
            };

            return series;
        }

        /// <summary>
        /// Appends exactly one overview item per available pillar to its series for the given
        /// category. Throws if the dictionary lacks a pillar, which cannot happen when it came from
        /// CreateSeriesForPillars.
        /// </summary>
        private void CreateSeriesDataForEvent(
            int categoryIndex,
            EventResult eventData,
            Dictionary<PillarType, BarSeries> pillarSeries,
            ColorPalette colorPalette,
            bool isLeading)
        {
            foreach (var pillar in GetAvailablePillars())
            {
                if (!pillarSeries.TryGetValue(pillar, out var series))
                {
                    throw new InvalidOperationException("Series for pillar type missing");
                }

                series.Items.Add(GetBenefitDetailGraphicForOverview(eventData, pillar, categoryIndex, colorPalette,
                    isLeading));
            }
        }

        /// <summary>
        /// Builds the bar item for one pillar at one event. Its Value is that pillar's sum of
        /// benefits active at the benefit start date, and it also carries the event total, the
        /// need, the gap, and per-benefit child items for the tracker.
        /// </summary>
        private BenefitDetailGraphic GetBenefitDetailGraphicForOverview(
            EventResult eventData,
            PillarType pillar,
            int categoryIndex,
            ColorPalette colorPalette,
            bool isLeading)
        {
            // Keeps every benefit definition of the event, whatever its pillar, that is active at
            // the benefit start date; an open end (null) counts as still active.
            var benefitDefinitionsForPillar = eventData
                .BenefitDefinitionResults
                .Where(b => b.StartDate <= eventData.BenefitStartDate && (b.EndDate == null || b.EndDate >= eventData.BenefitStartDate))
                .ToList();

            // The need base amount at the benefit start date, or 0 when no need period contains
            // that date.
            var specificNeed = eventData.Need.SingleOrDefault(n => eventData.BenefitStartDate >= n.StartDate && eventData.BenefitStartDate <= n.EndDate)?.BaseAmount
                               ?? decimal.Zero;
            var total =
                benefitDefinitionsForPillar
                    .Sum(b => b.BaseAmountPension);
            // Example: benefits of 30,000 and 12,000 with a need of 50,000 give a total of 42,000
            // and a gap of -8,000; a negative value is a gap, a positive one an overage.
            var gapOverage = total - specificNeed;

            var allIncomesForPillar = new List<BenefitDetailGraphic>();
            foreach (var benefit in benefitDefinitionsForPillar)
            {
                var chart = new BenefitDetailGraphic
                {
                    CategoryIndex = categoryIndex,
                    Value = (double)benefit.BaseAmountPension,
                    Amount = benefit.BaseAmountPension,
                    Year = eventData.BenefitStartDate.Year,
                    IsCapital = benefit.IsCapital,
                    TotalAmount = total,
                    PillarType = benefit.PillarType,
                    Title = BenefitDescriptionGenerator.GenerateDescription(benefit),
                    Color = PillarToColorConverter.GetColorForPillar(colorPalette, benefit.PillarType, benefit.BenefitType, benefit.IsExisting, isLeading),
                    Need = specificNeed,
                    GapOverage = gapOverage
                };
                allIncomesForPillar.Add(chart);
            }

            // Only this pillar's active benefits go into the bar segment's value; with no matching
            // benefit the value is 0 and the segment has no height.
            var currentPillarTotalAmount = benefitDefinitionsForPillar
                .Where(b => b.PillarType == pillar)
                .Sum(b => b.BaseAmountPension);

            // Marks this pillar's children so that the tracker can highlight them among all
            // benefits of the event.
            allIncomesForPillar
                .Where(child => child.PillarType == pillar).ToList()
                .ForEach(item => { item.IsSelected = true; });

            // Children keep their own benefit colors, while the aggregate item uses the pillar's
            // base color with BenefitType.NotSet and isExisting true.
            return new BenefitDetailGraphic
            {
                CategoryIndex = categoryIndex,
                Value = (double)currentPillarTotalAmount,
                Year = eventData.BenefitStartDate.Year,
                IsCapital = false,
                Amount = currentPillarTotalAmount,
                TotalAmount = total,
                Title = pillarTypeLocalizer.GetLocalizedString(pillar),
                Color = PillarToColorConverter.GetColorForPillar(colorPalette, pillar, BenefitType.NotSet, true, isLeading),
                AllBenefitsAtPointOfTime = allIncomesForPillar,
                Need = specificNeed,
                GapOverage = gapOverage
            };
        }
        #endregion

        #region ProvisionDetail

        /// <summary>
        /// Converts between yearly and monthly amounts: short-term need amounts are multiplied by
        /// 1/12, and the short-term axis maximum is the yearly maximum divided by 12.
        /// </summary>
        private const decimal YEAR_TO_MONTH_INCOME_FACTOR = 12;

        //Using 10000 makes sure that the last digit requires rounding, 12 400 -> 20 000, 14 500 -> 20 000 etc.
        private const decimal Y_AXIS_ROUND_FACTOR = 10000;

        /// <summary>
        /// Builds the detail plot of one event for one person. When short-term disability applies,
        /// the plot is split into a narrow left panel for benefits of type Year and a right panel
        /// for benefits of type Month; otherwise only the right panel is built. Age axes are in
        /// exact years since the birth date, paired with a calendar-year axis and, with a partner,
        /// the partner's age axis. Both panels share one value maximum, rounded up.
        /// </summary>
        public Graphic CreateDetailPlot(ProvisionVariantResult provisionVariantResult,
            ProvisionVariant provisionVariant,
            EventType eventType,
            bool leading,
            Language language,
            ColorPalette colorPalette,
            StylePalette stylePalette
            , bool withLegend
            , bool showShortTerm //Allow to only show short term disability if required, show on full details tab
            )
        {
            // For the second person the roles swap, so from here on person and provisionResult
            // always mean the plotted person and personSecond means the partner.
            var person = provisionVariant.Family.PersonLeading;
            var personSecond = provisionVariant.Family.PersonSecond;
            var provisionResult = provisionVariantResult.ProvisionLeadingResult;
            var provisionSecondResult = provisionVariantResult.ProvisionSecondResult;
            if (!leading)
            {
                person = provisionVariant.Family.PersonSecond;
                personSecond = provisionVariant.Family.PersonLeading;
                provisionResult = provisionVariantResult.ProvisionSecondResult;
                provisionSecondResult = provisionVariantResult.ProvisionLeadingResult;
            }

            // Partner axes, the partner retirement line and the spouse-based gap end apply only
            // when the partnership needs a second person and spouse benefits are enabled.
            var personRequieredForPartnerShip = ProvisionAnalysisCalculator.IsSecondPersonRequired(provisionVariant.Family.Partnership);
            var withPartnerShip = personRequieredForPartnerShip && provisionVariant.GeneralSettings.WithSpouseBenefits;

            // Throws unless the plotted result holds exactly one result for the requested event
            // type.
            var eventSelected = provisionResult.EventResults.Single(e => e.EventType == eventType);

            // For the retirement need filter this becomes the earlier of the two retirement dates
            // when a partner is included, and stays the person's own date otherwise.
            var retirementDate = provisionResult.ProvisionPersonalSettingsResult.RetirementDate;
            var dummyAgeRetirementDate = retirementDate;
            DateTime? dateOfBirthSecond = null;

            // The partner's birth date is only captured here, so the spouse-age gap end later
            // needs all three conditions to hold.
            if (withPartnerShip && provisionSecondResult != null && personSecond != null)
            {
                var retirementDateSecond = provisionSecondResult.ProvisionPersonalSettingsResult.RetirementDate;
                dummyAgeRetirementDate = retirementDate.Min(retirementDateSecond);
                dateOfBirthSecond = personSecond.DateOfBirth;
            }

            // Visibility of the OxyPlot legend follows withLegend, but legend entries are still
            // collected for LegendInformation.
            var model = CreateDefaultPlotModel(withLegend);

            var legendEntryStacked = new List<LegendEntry>();

            // These sets hold titles already added per person, so a title repeated across
            // definitions or across both panels gives one legend entry.
            var legendEntryHashLeading = new HashSet<string>();
            var legendEntryHashSecond = new HashSet<string>();

            var legendEntryLines = new List<LegendEntry>();

            // Throws if the plotted person has no birth date.
            var dateOfBirth = person.DateOfBirth.Value;

            // Returns the age one month after a date; short-term series use it to add a closing
            // point when a definition has a single benefit.
            double GetDummyAgeOutFromMonat(DateTime t) =>
                DateTimeHelpers.TotalYearsDifferenceExact(t.AddMonths(1), dateOfBirth);

            // The long-term counterpart, one year after the date, giving a single yearly bar its
            // right edge.
            double GetDummyAgeOutFromYears(DateTime t) =>
                DateTimeHelpers.TotalYearsDifferenceExact(t.AddYears(1), dateOfBirth);

            var provisionAnalysisDate = provisionVariant.DateOfAnalysis;

            var dummyAgeDelta = 0.0;

            // The short-term panel is used only when the caller asks for it, the settings enable
            // short-term disability, and the event is disability from accident or illness.
            var useShortTerm = showShortTerm && provisionVariant.GeneralSettings.WithShortTermDisability && (eventSelected.EventType == EventType.DisabilityAccident ||
                                eventSelected.EventType == EventType.DisabilityIllness);
            var shortTerm = useShortTerm;

            // Receives the highest stacked short-term amount, which is monthly; it stays 0 without
            // the short-term panel, so it then has no effect on the shared maximum.
            var needMultiplier = 0.0m;

            Axis dummyAgeAxis = null;

            // Everything in this block builds the left short-term panel: its age, calendar-year
            // and partner axes, the divider, and the monthly need and income series.
            if(shortTerm)
            {
                // Half a month in years (about 0.042), subtracted from both ends of the age range.
                dummyAgeDelta = 0.5 / 12.0;

                // Age axis of the short-term panel, from the age at the analysis date to the age
                // at the benefit start date, limited to the left 29% of the width.
                var avyXAxis = CreateDefaultXAxis();
                avyXAxis.MajorStep = 1.0;
                avyXAxis.EndPosition =  DETAIL_GRAPH_SHORTTERM_SPLIT_FACTOR - DETAIL_GRAPH_SHORTTERM_SPLIT_MARGIN;
                avyXAxis.Minimum = DateTimeHelpers.TotalYearsDifferenceExact(provisionAnalysisDate, dateOfBirth);
                avyXAxis.Maximum = DateTimeHelpers.TotalYearsDifferenceExact(eventSelected.BenefitStartDate, dateOfBirth);

                //Use min and max!
                var periodicBenefits = eventSelected.BenefitDefinitionResults
                    .SelectMany(bd => bd.PeriodicBenefits.Where(pb => pb.PeriodicBenefitType == PeriodicBenefitType.Year))
                    .ToList();

                //Falls NUrBeschrAnuität mit ZeitVertrag gelichzeitig bezogen werden, muss auch diese beachtet werden!
                if (periodicBenefits.Count > 0)
                {
                    // Widens the range so that every Year-type periodic benefit period fits, from
                    // the earliest period start to the latest period end.
                    avyXAxis.Minimum = Math.Min(avyXAxis.Minimum, DateTimeHelpers.TotalYearsDifferenceExact(periodicBenefits.Min(pp => pp.PeriodStart), dateOfBirth));
                    avyXAxis.Minimum = Math.Min(avyXAxis.Minimum, DateTimeHelpers.TotalYearsDifferenceExact(provisionAnalysisDate, dateOfBirth));
                    avyXAxis.Maximum = Math.Max(avyXAxis.Maximum, DateTimeHelpers.TotalYearsDifferenceExact(periodicBenefits.Max(pp => pp.PeriodEnd), dateOfBirth));
                    avyXAxis.Maximum = Math.Max(avyXAxis.Maximum, DateTimeHelpers.TotalYearsDifferenceExact(eventSelected.BenefitStartDate, dateOfBirth));
                }

                // Both ends shift by the same half month, so the span of the axis stays the same.
                avyXAxis.Minimum = avyXAxis.Minimum - dummyAgeDelta;
                avyXAxis.Maximum = avyXAxis.Maximum - dummyAgeDelta ;

                avyXAxis.TextColor = colorPalette.PersonLeading;
                model.Axes.Add(avyXAxis);

                // Calendar-year axis on top, with the year plus the fraction of the year already
                // past, e.g. 1 July gives about the year plus 0.5.
                var bvxXAxis = CreateDefaultXAxis();
                bvxXAxis.Position = AxisPosition.Top;
                bvxXAxis.AxislineStyle = LineStyle.None;
                bvxXAxis.MajorStep = 1.0; 
                bvxXAxis.EndPosition = DETAIL_GRAPH_SHORTTERM_SPLIT_FACTOR - DETAIL_GRAPH_SHORTTERM_SPLIT_MARGIN;
                bvxXAxis.Minimum = provisionAnalysisDate.Year + DateTimeHelpers.TotalYearsDifferenceExact(provisionAnalysisDate, new DateTime(provisionAnalysisDate.Year, 1, 1));
                bvxXAxis.Maximum = eventSelected.BenefitStartDate.Year + DateTimeHelpers.TotalYearsDifferenceExact(eventSelected.BenefitStartDate, new DateTime(eventSelected.BenefitStartDate.Year, 1, 1));
                bvxXAxis.TextColor = colorPalette.PersonLeading;
                model.Axes.Add(bvxXAxis);

                // The partner's age axis uses the same span shifted by the birth date difference
                // as TotalYearsDifferenceExact returns it, so the same positions read as the
                // partner's age.
                if (withPartnerShip && personSecond != null && personSecond.DateOfBirth != null)
                {
                    var dateOfBirthDelta = DateTimeHelpers.TotalYearsDifferenceExact(person.DateOfBirth.Value, personSecond.DateOfBirth.Value);
                    var avzXAxis = CreateDefaultXAxis();
                    avzXAxis.AxisTickToLabelDistance = 20;
                    avzXAxis.AxislineStyle = LineStyle.None;
                    avzXAxis.MajorStep = 1.0;
                    avzXAxis.EndPosition = DETAIL_GRAPH_SHORTTERM_SPLIT_FACTOR - DETAIL_GRAPH_SHORTTERM_SPLIT_MARGIN;
                    avzXAxis.Minimum = avyXAxis.Minimum + dateOfBirthDelta;
                    avzXAxis.Maximum = avyXAxis.Maximum + dateOfBirthDelta;
                    avzXAxis.TextColor = colorPalette.PersonSecond;
                    model.Axes.Add(avzXAxis);
                }

                // Hidden 0 to 1 axes covering the whole plot area, so the divider rectangle can be
                // placed in fractions of the width.
                var columnXAxis = CreateDefaultXAxis();
                columnXAxis.Position = AxisPosition.Bottom;
                columnXAxis.AxislineStyle = LineStyle.None;
                columnXAxis.AxislineThickness = 0;
                columnXAxis.IsAxisVisible = false;
                columnXAxis.MajorGridlineStyle = LineStyle.None;
                columnXAxis.MinorGridlineStyle = LineStyle.None;
                columnXAxis.ExtraGridlineStyle = LineStyle.None;
                columnXAxis.TickStyle = TickStyle.None;
                columnXAxis.Minimum = 0.0;
                columnXAxis.Maximum = 1.0;
                model.Axes.Add(columnXAxis);

                var columnYAxis = CreateDefaultYAxis();
                columnYAxis.Position = AxisPosition.Left;
                columnYAxis.AxislineStyle = LineStyle.None;
                columnYAxis.AxislineThickness = 0;
                columnYAxis.IsAxisVisible = false;
                columnYAxis.MajorGridlineStyle = LineStyle.None;
                columnYAxis.MinorGridlineStyle = LineStyle.None;
                columnYAxis.ExtraGridlineStyle = LineStyle.None;
                columnYAxis.TickStyle = TickStyle.None;
                columnYAxis.Minimum = 0.0;
                columnYAxis.Maximum = 1.0;
                model.Axes.Add(columnYAxis);

                // Gray band from 0.29 to 0.31 of the width, over the full height, between the two
                // panels.
                var rectangle = new RectangleAnnotation
                {
                    MinimumX = DETAIL_GRAPH_SHORTTERM_SPLIT_FACTOR - DETAIL_GRAPH_SHORTTERM_SPLIT_MARGIN,
                    MaximumX = DETAIL_GRAPH_SHORTTERM_SPLIT_FACTOR + DETAIL_GRAPH_SHORTTERM_SPLIT_MARGIN,
                    MinimumY = 0.0,
                    MaximumY = 1.0,
                    Fill = OxyColor.FromArgb(255, 220, 220, 220),
                    XAxisKey = columnXAxis.Key,
                    YAxisKey = columnYAxis.Key
                };
                model.Annotations.Add(rectangle);

                //Create unique key for axis
                dummyAgeAxis = CreateDefaultYAxis();
                dummyAgeAxis.MajorGridlineStyle = LineStyle.None;

                //Axis for the need of trackerkey
                model.Axes.Add(dummyAgeAxis);

                // Need points are scaled by 1/12 to monthly amounts, and the income series looks
                // them up by age.
                var needSeries = CreateNeedSeries(eventSelected, dateOfBirth, avyXAxis, dummyAgeAxis, colorPalette,
                    dummyAgeRetirementDate, true, 1m / YEAR_TO_MONTH_INCOME_FACTOR);

                // Draws Year-type periodic benefits on the short-term axes, grouped by period,
                // with the due date's month recorded on each point.
                var pillarResult = CreateDetailGraphicsSeries(colorPalette, stylePalette, eventSelected, dateOfBirth,
                    provisionVariant.GeneralSettings.UseCapitalAsPension, avyXAxis, dummyAgeAxis,
                    PeriodicBenefitType.Year,
                    legendEntryHashLeading, legendEntryHashSecond, legendEntryLines, legendEntryStacked,
                    b => b.DueDate.Month,
                    GetDummyAgeOutFromMonat,
                    person.Id, needSeries.ItemsSource.OfType<NeedDetailGraphic>().ToList());

                // The short-term maximum is kept to scale the shared value axis at the end.
                model.Series.AddRange(pillarResult.pillarSeries);
                needMultiplier = pillarResult.maxTotalAmount;

                model.Series.Add(needSeries);
            }

            // Age axis of the long-term panel; with short term it starts right of the divider and
            // runs from the benefit start date instead of the analysis date.
            var xAxisLS = CreateDefaultXAxis();
            var startDate = provisionAnalysisDate;
            if(shortTerm)
            {
                xAxisLS.StartPosition = DETAIL_GRAPH_SHORTTERM_SPLIT_FACTOR + DETAIL_GRAPH_SHORTTERM_SPLIT_MARGIN;
                startDate = eventSelected.BenefitStartDate;
            }
            xAxisLS.Minimum = DateTimeHelpers.TotalYearsDifferenceExact(startDate, dateOfBirth);

            // Default right end of the axis, replaced below when the settings give an end age.
            var gapCalculationEndUntilDate = provisionVariantResult.EndDateOfAnalysis;

            var providesGapCalculationEndDate = false;

            // The end age is never below the retirement age: until-age 60 with retirement at 65
            // still ends at birth date plus 65.
            if (provisionVariant.GeneralSettings.GapCalculationTypeRetirement == GapCalculationTypeRetirement.UntilCertainAge)
            {
                if (provisionVariant.GeneralSettings.GapCalculationRetirementUntilAge != null)
                {
                    var endAge = Math.Max(provisionVariant.GeneralSettings.GapCalculationRetirementUntilAge.Value, provisionResult.ProvisionPersonalSettingsResult.RetirementAge);
                    gapCalculationEndUntilDate = dateOfBirth.AddYears(endAge);
                    providesGapCalculationEndDate = true;
                }
            }

            // Same rule based on the partner's birth date and retirement age; this needs
            // dateOfBirthSecond, which is only set when the partner is included.
            if (provisionVariant.GeneralSettings.GapCalculationTypeRetirement == GapCalculationTypeRetirement.UntilCertainAgeOfSpouse)
            {
                if (provisionVariant.GeneralSettings.GapCalculationRetirementUntilAge != null && dateOfBirthSecond != null)
                {
                    var endAge = Math.Max(provisionVariant.GeneralSettings.GapCalculationRetirementUntilAge.Value, provisionSecondResult.ProvisionPersonalSettingsResult.RetirementAge);
                    gapCalculationEndUntilDate = ((DateTime)dateOfBirthSecond).AddYears(endAge);
                    providesGapCalculationEndDate = true;
                }
            }

            // An end before the axis start would give an empty range, so the end of analysis is
            // used and benefits may widen the axis again.
            if (gapCalculationEndUntilDate < startDate)
            {
                gapCalculationEndUntilDate = provisionVariantResult.EndDateOfAnalysis;
                providesGapCalculationEndDate = false;
            }

            xAxisLS.Maximum = DateTimeHelpers.TotalYearsDifferenceExact(gapCalculationEndUntilDate, dateOfBirth);

            var periodicBenefitsLS =
                eventSelected.BenefitDefinitionResults
                    .SelectMany(bd => bd.PeriodicBenefits.Where(pb => pb.PeriodicBenefitType == PeriodicBenefitType.Month))
                    .ToList();

            //Falls NUrBeschrAnuität mit ZeitVertrag gelichzeitig bezogen werden, muss auch diese beachtet werden!
            if (periodicBenefitsLS.Any())
            {
                // Month-type benefits move the left end to the earliest due date, or to the
                // earlier panel start if that comes first.
                xAxisLS.Minimum = DateTimeHelpers.TotalYearsDifferenceExact(periodicBenefitsLS.Min(pp => pp.DueDate), dateOfBirth);
                if(shortTerm)
                {
                    // With short term, the 0.5 added here cancels the 0.5 subtracted below, so the
                    // axis starts exactly at the earlier age; e.g. 45.0 becomes 45.5 and then 45.0
                    // again.
                    xAxisLS.Minimum = Math.Min(xAxisLS.Minimum, DateTimeHelpers.TotalYearsDifferenceExact(eventSelected.BenefitStartDate, dateOfBirth)) + 0.5;
                }
                else
                {
                    xAxisLS.Minimum = Math.Min(xAxisLS.Minimum, DateTimeHelpers.TotalYearsDifferenceExact(provisionAnalysisDate, dateOfBirth));
                }
                // When an end age is set, it fixes the right end, and later benefits are cut off
                // rather than widening the axis.
                if (!providesGapCalculationEndDate)
                {
                    xAxisLS.Maximum = Math.Max(xAxisLS.Maximum, DateTimeHelpers.TotalYearsDifferenceExact(periodicBenefitsLS.Max(pp => pp.DueDate), dateOfBirth));
                }
            }

            // Half a year of padding on each side, so yearly bars centered on the first and last
            // ages are not clipped.
            xAxisLS.Minimum = xAxisLS.Minimum - 0.5;
            xAxisLS.Maximum = xAxisLS.Maximum + 0.5;

            xAxisLS.TextColor = colorPalette.PersonLeading;
            model.Axes.Add(xAxisLS);

            // Calendar-year axis on top of the long-term panel; its maximum is the age maximum
            // plus the birth year, e.g. 85.5 with birth year 1980 gives 2065.5.
            var avxXAxisLS = CreateDefaultXAxis();
            avxXAxisLS.Position = AxisPosition.Top;
            avxXAxisLS.AxislineStyle = LineStyle.None;
            avxXAxisLS.StartPosition = xAxisLS.StartPosition;
            // Starts half a year before the year of the panel's start date, in line with the
            // half-year padding of the age axis.
            avxXAxisLS.Minimum = (shortTerm ? eventSelected.BenefitStartDate.Year : provisionAnalysisDate.Year) - 0.5;
            avxXAxisLS.Maximum = xAxisLS.Maximum + dateOfBirth.Year;
            avxXAxisLS.TextColor = colorPalette.PersonLeading;
            model.Axes.Add(avxXAxisLS);

            Axis avzXAxisLS = null;
            // Partner age axis under the long-term panel; its key is kept for the partner's
            // retirement line.
            if (withPartnerShip && personSecond != null && personSecond.DateOfBirth != null)
            {
                var dateOfBirthDeltaLS = DateTimeHelpers.TotalYearsDifferenceExact(person.DateOfBirth.Value, personSecond.DateOfBirth.Value);
                avzXAxisLS = CreateDefaultXAxis();
                avzXAxisLS.AxisTickToLabelDistance = 20;
                avzXAxisLS.AxislineStyle = LineStyle.None;
                avzXAxisLS.StartPosition = xAxisLS.StartPosition;
                avzXAxisLS.Minimum = xAxisLS.Minimum + dateOfBirthDeltaLS;
                avzXAxisLS.Maximum = xAxisLS.Maximum + dateOfBirthDeltaLS;
                avzXAxisLS.TextColor = colorPalette.PersonSecond;
                model.Axes.Add(avzXAxisLS);
            }

            // With the short-term panel on the left, this value axis moves to the right side, away
            // from the divider.
            var yAxisLS = CreateDefaultYAxis();

            if (shortTerm)
            {
                yAxisLS.Position = AxisPosition.Right;
            }

            model.Axes.Add(yAxisLS);

            // The long-term need is unscaled, and for disability it covers only needs starting in
            // or after the benefit start year.
            var needSeriesLS = CreateNeedSeries(eventSelected, dateOfBirth, xAxisLS, yAxisLS, colorPalette, 
                dummyAgeRetirementDate,
                false);

            // Draws Month-type benefits with no month on the points, sharing the legend sets and
            // lists with the short-term panel.
            var pillarResultLS = CreateDetailGraphicsSeries(colorPalette, stylePalette, eventSelected,
                dateOfBirth, provisionVariant.GeneralSettings.UseCapitalAsPension,
                xAxisLS, yAxisLS,
                PeriodicBenefitType.Month,
                legendEntryHashLeading, legendEntryHashSecond, legendEntryLines, legendEntryStacked,
                b => null,
                GetDummyAgeOutFromYears,
                person.Id, needSeriesLS.ItemsSource.OfType<NeedDetailGraphic>().ToList()
            );

            var pillarIncomeSeriesLS = pillarResultLS.Item1;


            model.Series.AddRange(pillarIncomeSeriesLS);

            model.Series.Add(needSeriesLS);

            // The monthly short-term maximum is turned into a yearly amount, e.g. 3,000 gives
            // 36,000, so both panels can share one scale.
            var totalLow = Math.Max(needMultiplier * YEAR_TO_MONTH_INCOME_FACTOR, pillarResultLS.Item2);

            //Berechnung vom Maximum der Y-Achse:
            totalLow = Math.Max(totalLow, eventSelected.Need.Select(need => need.Amount).DefaultIfEmpty(decimal.Zero).Max());

            var totalHigh = totalLow;
            // Rounds up to the next full 10,000, always at least one step: 12,400 gives 20,000,
            // and 20,000 gives 30,000.
            totalLow = (Math.Floor(totalLow / Y_AXIS_ROUND_FACTOR) + 1) * Y_AXIS_ROUND_FACTOR;

            // Add additional rounds if low is too near to the culumn, allows space on top
            const decimal minDistance = 5000;
            // Example: 17,000 rounds to 20,000, leaving only 3,000 above the top, so the maximum
            // becomes 30,000.
            if ((totalLow - totalHigh) < minDistance)
                totalLow += Y_AXIS_ROUND_FACTOR;

            // Only the maximum is set here; the minimum stays 0 from CreateDefaultYAxis.
            yAxisLS.Maximum = (double)totalLow;

            if(dummyAgeAxis!=null)
            {
                // The short-term monthly axis gets one twelfth of the yearly maximum, e.g. 60,000
                // gives 5,000, so both panels keep the same height per yearly amount.
                dummyAgeAxis.Maximum = (double)(totalLow / YEAR_TO_MONTH_INCOME_FACTOR);
            }

            // Legend entries are sorted by pillar sequence, then by title; the list for the
            // plotted person is named legendEntryAll and the partner's is legendEntrySecondAll.
            var legendEntryAll = legendEntryLines
                .OrderBy(o => SequenceAttribute.GetEnumSequence(o.PillarType))
                .ThenBy(o => o.Title)
                .ToList();
            var legendEntrySecondAll = legendEntryStacked
                .OrderBy(o => SequenceAttribute.GetEnumSequence(o.PillarType))
                .ThenBy(o => o.Title)
                .ToList();

            // The plotted person's retirement line is drawn only for the retirement event, as a
            // dotted vertical line at the retirement age.
            if (eventSelected.EventType == EventType.Retirement)
            {
                #region RetirementLines

                var retirementLine1 = new LineAnnotation
                {
                    Type = LineAnnotationType.Vertical,
                    X = DateTimeHelpers.TotalYearsDifferenceExact(provisionResult.ProvisionPersonalSettingsResult.RetirementDate, dateOfBirth),
                    Color = colorPalette.PersonLeading,
                    StrokeThickness = 4.0,
                    LineStyle = LineStyle.Dot,
                    XAxisKey = xAxisLS.Key
                };
                model.Annotations.Add(retirementLine1);

                AddRetirementLegendEntry(colorPalette.PersonLeading, legendEntryAll);
                #endregion
            }

            // The partner's retirement line is drawn for any event when a partner axis exists,
            // placed at the partner's retirement age on that axis.
            if (withPartnerShip && provisionSecondResult != null && personSecond != null && personSecond.DateOfBirth != null &&
                avzXAxisLS != null)
            {
                #region RetirementLines person 2

                var retirementLine2 = new LineAnnotation
                {
                    Type = LineAnnotationType.Vertical,
                    X = DateTimeHelpers.TotalYearsDifferenceExact(provisionSecondResult.ProvisionPersonalSettingsResult.RetirementDate, personSecond.DateOfBirth.Value),
                    Color = colorPalette.PersonSecond,
                    StrokeThickness = 4.0,
                    LineStyle = LineStyle.Dot,
                    XAxisKey = avzXAxisLS.Key,
                };
                model.Annotations.Add(retirementLine2);

                AddRetirementLegendEntry(colorPalette.PersonSecond, legendEntrySecondAll);

                #endregion
            }

            // The need entry is added after sorting, so it always comes last in the plotted
            // person's legend.
            legendEntryAll.Add(new LegendEntry
            {
                PillarType = PillarType.NotSet,
                Title = Properties.Resources.ProvisionAnalysisLegendNeed,
                Color = colorPalette.Need,
                LineStyle = LineStyle.Solid
            });


            var legendInformation = new LegendInformation
            {
                PersonLeadingLegendEntries = legendEntryAll,
                PersonSecondLegendEntries = legendEntrySecondAll,
                PersonLeadingName = person.FirstName + " " + person.LastName
            };


            // The partner name is set whenever a partner exists, even if partnership benefits are
            // off and the partner's list stays empty.
            if (personSecond != null)
            {
                legendInformation.PersonSecondName = personSecond.FirstName + " " + personSecond.LastName;
            }

            return new Graphic
            {
                PlotModel = model,
                LegendInformation = legendInformation
            };
        }

        /// <summary>
        /// Adds a dotted-line legend entry for a retirement line in the color of its person.
        /// </summary>
        private static void AddRetirementLegendEntry(OxyColor color, List<LegendEntry> legendEntries)
        {
            var legendEntry = new LegendEntry
            {
                PillarType = PillarType.NotSet,
                Title = Properties.Resources.ProvisionAnalysisLegendRetirementLinesText,
                LineStyle = LineStyle.Dot,
                Color = color
            };

            legendEntries.Add(legendEntry);
        }


        /// <summary>
        /// Shared model defaults: a horizontal legend below the plot area in reverse item order,
        /// and only a bottom border on the plot area.
        /// </summary>
        private static PlotModel CreateDefaultPlotModel(bool withLegend = true)
        {
            var legend = new Legend
            {
                LegendOrientation = LegendOrientation.Horizontal,
                LegendPlacement = LegendPlacement.Outside,
                LegendPosition = LegendPosition.BottomCenter,
                LegendBackground = OxyColor.FromAColor(200, OxyColors.White),
                LegendBorder = OxyColor.FromRgb(190, 207, 223),
                LegendTextColor = OxyColor.FromRgb(77, 117, 158),
                LegendPadding = 20,
                LegendItemOrder = LegendItemOrder.Reverse
            };

            var model = new PlotModel()
            {
                DefaultFont = "Segoe UI",
                IsLegendVisible = withLegend,
                PlotAreaBorderThickness = new OxyThickness(0, 0, 0, 2),
                PlotAreaBorderColor = OxyColor.FromRgb(192, 192, 192),
                Legends = { legend }
            };

            return model;
        }

        /// <summary>
        /// Creates one bar series per benefit definition, bound by property name to
        /// BenefitDetailGraphic.AgeExact for x and AmountAbsolut for y. AmountAbsolut is the
        /// running total within a period group, so the bars show stacked heights.
        /// </summary>
        private static LinearBarSeries CreateDefaultIncomeLineBarSeries(PillarType pillar,
                                                        BenefitType benefitDescriptionType,
                                                        ColorPalette colorPalette,
                                                        StylePalette stylePalette,
                                                        ICollection<BenefitDetailGraphic> incomes,
                                                        Axis xAxis,
                                                        Axis yAxis, bool isExisting, bool isLeading)
        {
            var color = PillarToColorConverter.GetColorForPillar(colorPalette, pillar, benefitDescriptionType, isExisting, isLeading);
            var title = PillarToTitleConverter.GetTitleForPillar(pillar, benefitDescriptionType, isExisting);
            var barSeries = new LinearBarSeries
            {
                ItemsSource = incomes,
                DataFieldX = PropertyHelper<BenefitDetailGraphic>.GetPropertyName(p => p.AgeExact),
                DataFieldY = PropertyHelper<BenefitDetailGraphic>.GetPropertyName(p => p.AmountAbsolut),
                XAxisKey = xAxis.Key,
                YAxisKey = yAxis.Key,
                BarWidth = 100,
                RenderInLegend = false,
                FillColor = color,
                StrokeThickness = stylePalette.ProvisionLineBarSeriesStrokeWidth ?? 2,
                StrokeColor = OxyColors.White,
                Title = title,
            };

            return barSeries;
        }

        /// <summary>
        /// Each axis gets a new GUID key, so series and annotations can refer to it even when
        /// several axes share one position.
        /// </summary>
        private static LinearAxis CreateDefaultXAxis()
        {
            var axis = new LinearAxis
            {
                IsPanEnabled = false,
                IsZoomEnabled = false,
                FontSize = 16,
                TextColor = OxyColor.FromRgb(108, 108, 108),
                TicklineColor = OxyColor.FromRgb(192, 192, 192),
                MajorGridlineColor = OxyColor.FromRgb(192, 192, 192),
                MajorGridlineThickness = 2.0,
                Position = AxisPosition.Bottom,
                Key = Guid.NewGuid().ToString()
            };

            return axis;
        }

        /// <summary>
        /// Value axis fixed at a minimum of 0 with no padding; pan and zoom are off, and labels use
        /// the N0 format.
        /// </summary>
        private static LinearAxis CreateDefaultYAxis()
        {
            var axis = new LinearAxis
            {
                Title = " ",
                AxisTitleDistance = 5,
                TextColor = OxyColor.FromRgb(108, 108, 108),
                FontSize = 16,
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.None,
                TickStyle = TickStyle.None,
                MajorGridlineColor = OxyColor.FromRgb(192, 192, 192),
                TicklineColor = OxyColor.FromRgb(192, 192, 192),
                TitleColor = OxyColor.FromRgb(77, 117, 158),
                TitleFontSize = 16,
                MinimumPadding = 0,
                Minimum = 0,
                AbsoluteMinimum = 0,
                IsPanEnabled = false,
                IsZoomEnabled = false,
                Position = AxisPosition.Left,
                LabelFormatter = value => value.ToString(Y_AXIS_STRING_FORMAT, CultureInfo.CurrentCulture),
                Key = Guid.NewGuid().ToString()
            };

            return axis;
        }

        /// <summary>
        /// Makes one plot point for a periodic benefit and adds it to its group. It raises the
        /// group's running total by the benefit's amount and stores that total as the bar height.
        /// The group list is shared by all points of the group, so the tracker can list every
        /// benefit due at that time.
        /// </summary>
        private static BenefitDetailGraphic CreateBenefitIncome(
            BenefitDefinitionResult benefitDefinition,
            PeriodicBenefitResult benefit,
            int groupIndex,
            bool useCapitalAsPension,
            Dictionary<int, List<BenefitDetailGraphic>> incomesGroupedByGroupIndex,
            Dictionary<int, decimal> absoluteAmountsByGroupIndex,
            DateTime dateOfBirth,
            int? month, //Only used in short term case
            double ageExact, //Only used in clasic case
            ColorPalette colorPalette,
            int personId
        )
        {
            // Capital benefits show their capital amount unless the settings ask for capital as
            // pension; all other benefits show the pension amount.
            var amount = !useCapitalAsPension && benefitDefinition.IsCapital ? benefit.AmountCapital : benefit.AmountPension;

            // The group list and running total are created on first use of a period; later points
            // of the same period reuse them.
            if (!incomesGroupedByGroupIndex.TryGetValue(groupIndex, out var allIncomesForAgeOrMonth))
            {
                allIncomesForAgeOrMonth = new List<BenefitDetailGraphic>();
                incomesGroupedByGroupIndex.Add(groupIndex, allIncomesForAgeOrMonth);
            }

            if (!absoluteAmountsByGroupIndex.ContainsKey(groupIndex))
            {
                absoluteAmountsByGroupIndex.Add(groupIndex, decimal.Zero);
            }

            // Example: a first pillar's 1,000 gives 1,000 and a second pillar's 500 in the same
            // period gives 1,500, so the second bar reaches above the first.
            absoluteAmountsByGroupIndex[groupIndex] += amount;
            var absoluteAmount = absoluteAmountsByGroupIndex[groupIndex];

            // The point is colored by owner: it counts as leading when the definition belongs to
            // the plotted person's id.
            var income = new BenefitDetailGraphic
            {
                AgeExact = ageExact,
                Age = benefit.DueDate.Year - dateOfBirth.Year,
                Title = BenefitDescriptionGenerator.GenerateDescription(benefitDefinition),
                IsCapital = benefitDefinition.IsCapital,
                PillarType = benefitDefinition.PillarType,
                Year = benefit.DueDate.Year,
                Month = month,
                Amount = amount,
                AmountAbsolut = absoluteAmount,
                AllBenefitsAtPointOfTime = allIncomesForAgeOrMonth,
                Color = PillarToColorConverter.GetColorForPillar(
                    colorPalette,
                    benefitDefinition.PillarType,
                    benefitDefinition.BenefitType,
                    benefitDefinition.IsExisting,
                    benefitDefinition.OwnerId == personId)
            };

            // The shared list grows after each point is made, so the finished point of any group
            // sees every benefit of that group.
            allIncomesForAgeOrMonth.Add(income);

            return income;
        }

        /// <summary>
        /// Builds the income bar series of one panel for the chosen periodic benefit type. It walks
        /// pillars in sequence order, with the plotted person's definitions first, so running
        /// totals stack in that order. It returns the series plus the highest group total, which is
        /// 0 when there are no benefits. It also appends legend entries per person through the
        /// shared title sets.
        /// </summary>
        private static (List<Series> pillarSeries, decimal maxTotalAmount) CreateDetailGraphicsSeries(
            ColorPalette colorPalette,
            StylePalette stylePalette,
            EventResult eventSelected,
            DateTime dateOfBirth,
            bool useCapitalAsPension,
            Axis xAxis, Axis yAxis,
            PeriodicBenefitType periodicBenefitType,
            HashSet<string> legendEntryHashLeading, HashSet<string> legendEntryHashSecond, List<LegendEntry> legendEntriesLeading,
            List<LegendEntry> legendEntriesSecond,
            Func<PeriodicBenefitResult, int?> getMonth,
            Func<DateTime, double> getNextDummyAge,
            int personId,
            IList<NeedDetailGraphic> needDetails)
        {
            var icomesSeries = new List<Series>();

            // Keyed by the benefit's Period, the running totals give bar heights, and their
            // largest value is returned as the panel maximum.
            var maxAmountByGroupIndex = new Dictionary<int, decimal>();
            var incomesGroupedByGroupIndex = new Dictionary<int, List<BenefitDetailGraphic>>();

            foreach (var pillar in GetAvailablePillars())
            {
                // OrderByDescending on a bool puts definitions owned by the plotted person first
                // within each pillar.
                foreach (var benefitDefinition in eventSelected.BenefitDefinitionResults
                    .Where(bd => bd.PillarType == pillar)
                    .OrderByDescending(b => b.OwnerId == personId)
                    .ToList())
                {
                    // Definitions with no benefits of this type make no series and no legend
                    // entry.
                    var benefits = benefitDefinition.PeriodicBenefits.Where(pb => pb.PeriodicBenefitType == periodicBenefitType).ToList();
                    if (benefits.Any())
                    {
                        var points = new List<BenefitDetailGraphic>();
                        foreach (var benefit in benefits)
                        {
                            var group = benefit.Period;
                            // Bar positions use 360-day years, the same measure as the need
                            // points, so the need lookup by age matches them.
                            var ageExact = DateTimeHelpers.TotalYearsDifference360DaysInYear(benefit.DueDate, dateOfBirth);

                            var month = getMonth(benefit);

                            var income = CreateBenefitIncome(benefitDefinition, benefit, group, useCapitalAsPension, incomesGroupedByGroupIndex,
                                maxAmountByGroupIndex, dateOfBirth, month, ageExact, colorPalette, personId);

                            // Takes the latest need point at or before the benefit's age; with
                            // none, the empty default need is used.
                            var needs = needDetails.Where(nd => nd.AgeExact <= ageExact).ToList();
                            var need = new NeedDetailGraphic() { AgeExact = ageExact };
                            if (needs.Count > 1)
                            {
                                need = needs.OrderByDescending<NeedDetailGraphic, double>(nd => nd.AgeExact).First();
                            }
                            else if (needs.Count == 1)
                            {
                                need = needs.Single();
                            }
                            // TotalAmount is not set yet at this point; the gap is computed again
                            // once all group totals are known.
                            income.Need = need.Amount;
                            income.GapOverage = income.TotalAmount - income.Need;

                            points.Add(income);
                        }

                        // A lone benefit gets a second point one month or one year later, carrying
                        // only an AgeExact, so the bar series has a following x value.
                        if (benefits.Count == 1)
                        {
                            points.Add(new BenefitDetailGraphic
                            {
                                AgeExact = getNextDummyAge(benefits[0].DueDate)
                            });
                        }

                        var isLeading = benefitDefinition.OwnerId == personId;
                        var series = CreateDefaultIncomeLineBarSeries(pillar, benefitDefinition.BenefitType, colorPalette,
                            stylePalette, points, xAxis, yAxis,
                            benefitDefinition.IsExisting, isLeading);

                        // The first series with a given title adds a legend entry for its owner;
                        // for a partner-owned definition the else branch fills the second list.
                        if (isLeading && legendEntryHashLeading.Add(series.Title))
                        {
                            legendEntriesLeading.Add(new LegendEntry
                            {
                                LineStyle = null,
                                PillarType = pillar,
                                Title = series.Title,
                                Color = series.FillColor
                            });
                        }
                        else if(!isLeading && legendEntryHashSecond.Add(series.Title))
                        {
                            legendEntriesSecond.Add(new LegendEntry
                            {
                                LineStyle = null,
                                PillarType = pillar,
                                Title = series.Title,
                                Color = series.FillColor
                            });
                        }

                        // Inserting at the front reverses the order, so each series is drawn
                        // before the ones created ahead of it; as OxyPlot renders series in list
                        // order, the shorter running totals end up painted over the taller ones.
                        icomesSeries.Insert(0, series);
                    }
                }
            }

            // Once all points exist, each group's plain amount sum becomes the total on every
            // point in it, and the gap is recomputed against each point's own need.
            foreach (var pillarIncomeGroupedByCategoryIndex in incomesGroupedByGroupIndex.Values)
            {
                var total = pillarIncomeGroupedByCategoryIndex.Sum(b => b.Amount);

                pillarIncomeGroupedByCategoryIndex.ForEach(item => { item.TotalAmount = total; });
                pillarIncomeGroupedByCategoryIndex.ForEach(item => { item.GapOverage = total - item.Need; });
            }

            // The highest running total over all groups, or 0 when no benefit of this type exists.
            var maxAmount = decimal.Zero;
            if (maxAmountByGroupIndex.Any())
            {
                maxAmount = maxAmountByGroupIndex.Max(item => item.Value);
            }

            return (icomesSeries, maxAmount);
        }

        /// <summary>
        /// Turns the event's need periods into a step line with two points per period, at the start
        /// and end ages, both at the period amount times the multiplier. The points are exposed
        /// through ItemsSource, so callers can reuse them for the income gap lookup.
        /// </summary>
        private static LineSeries CreateNeedSeries(
            EventResult eventSelected,
            DateTime dateOfBirth,
            Axis xAxis,
            Axis yAxis,
            ColorPalette colorPalette,
            DateTime earlierRetirementDate,
            bool shortTerm,
            decimal multiplier = 1.0m)
        {
            var eventNeeds = new Collection<NeedDetailGraphic>();

            // By default every need period is drawn, which is the case for short-term disability
            // and for any other event types.
            var needs = (IEnumerable<NeedResult>)eventSelected.Need;

            // For retirement, only needs starting in or after the year of the earlier retirement
            // date are drawn.
            if (eventSelected.EventType == EventType.Retirement)
            {
                needs = eventSelected.Need.Where(need => need.StartDate.Year >= earlierRetirementDate.Year);
            }
            else if (eventSelected.EventType == EventType.DisabilityIllness ||
                     eventSelected.EventType == EventType.DisabilityAccident)
            {
                // The long-term disability line drops needs that start before the benefit start
                // year; the short-term panel keeps them all.
                if (!shortTerm)
                {
                    needs = eventSelected.Need.Where(need => need.StartDate.Year >= eventSelected.BenefitStartDate.Year);
                }
            }

            // Ages use 360-day years, e.g. a need from age 65.0 to 85.0 at 40,000 gives the points
            // (65.0, 40,000) and (85.0, 40,000).
            foreach (var need in needs)
            {
                eventNeeds.Add(new NeedDetailGraphic
                {
                    AgeExact = DateTimeHelpers.TotalYearsDifference360DaysInYear(need.StartDate, dateOfBirth),
                    Amount = need.Amount * multiplier
                });
                eventNeeds.Add(new NeedDetailGraphic
                {
                    AgeExact = DateTimeHelpers.TotalYearsDifference360DaysInYear(need.EndDate, dateOfBirth),
                    Amount = need.Amount * multiplier
                });
            }

            // Left out of the OxyPlot legend, since the need entry is added to LegendInformation
            // by the callers.
            var lineSeries = new LineSeries
            {
                TrackerKey = NEED_SERIES_TRACKER_KEY,
                ItemsSource = eventNeeds,
                DataFieldX = PropertyHelper<NeedDetailGraphic>.GetPropertyName(p => p.AgeExact),
                DataFieldY = PropertyHelper<NeedDetailGraphic>.GetPropertyName(p => p.Amount),
                XAxisKey = xAxis.Key,
                YAxisKey = yAxis.Key,
                RenderInLegend = false,
                StrokeThickness = 5,
                Color = colorPalette.Need,
                Title = Properties.Resources.ProvisionAnalysisLegendNeed,
            };

            return lineSeries;
        }
        #endregion
    }
}
