using System;
using System.Collections.Generic;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Events;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.Overlays
{
    /// <summary>
    /// Implementation of <see cref="IComparer{BenefitDefinitionResult}"/> for the <see cref="DetailTableViewModel" />.
    /// Sorting:
    /// 1. <see cref="PillarType"/>: Left, Right (from <see cref="SequenceAttribute"/>).
    /// 2. <see cref="BenefitDefinitionResult.IsExisting"/>: True (means existing benefit definition result), False (means new or modified benefit definition results).
    /// 3. <see cref="BenefitDefinitionResult.StartDate"/>: lower first.
    /// 4. <see cref="BenefitDefinitionResult.OwnerId"/>: modification result first.
    /// 5. <see cref="BenefitType"/>: (from <see cref="SequenceAttribute"/>).
    /// </summary>
    internal class BenefitDefinitionResultComparerForDetailTable : IComparer<BenefitDefinitionResult>
    {
        private readonly int ownerIdFirst;
        public BenefitDefinitionResultComparerForDetailTable(int ownerIdFirst)
        {
            this.ownerIdFirst = ownerIdFirst;
        }

        /// <summary>
        /// Throws on null arguments, so lists passed to a sort with this comparer must not contain
        /// null rows.
        /// </summary>
        public int Compare(BenefitDefinitionResult first, BenefitDefinitionResult second)
        {
            if (first == null)
            {
                throw new ArgumentNullException("first");
            }
            if (second == null)
            {
                throw new ArgumentNullException("second");
            }

            // First sort by PillarType.
            var firstSequence = SequenceAttribute.GetEnumSequence(first.PillarType);
            var secondSequence = SequenceAttribute.GetEnumSequence(second.PillarType);
            // Order follows the SequenceAttribute values of PillarType, not the enum's numeric
            // values.
            var comparePillarTypes = firstSequence.CompareTo(secondSequence);
            if (comparePillarTypes != 0)
            {
                return comparePillarTypes;
            }

            // Second sort by IsExisting.
            if (first.IsExisting != second.IsExisting)
            {
                // Existing results (IsExisting true) sort before new or modified ones.
                if (!first.IsExisting)
                {
                    return 1;
                }

                return -1;
            }

            // Third sort by StartDate, lower first.
            if (first.StartDate > second.StartDate)
            {
                return 1;
            }

            if (first.StartDate < second.StartDate)
            {
                return -1;
            }

            // Fourth sort by OwnerId (const).
            if (first.OwnerId != second.OwnerId)
            {
                // Same pillar, existing flag and start date but different owners: the row of
                // ownerIdFirst always comes before the other owner's row.
                if (first.OwnerId == ownerIdFirst)
                {
                    return -1;
                }

                if (second.OwnerId == ownerIdFirst)
                {
                    return 1;
                }

                // Two results that differ in owner but where neither is ownerIdFirst have no
                // defined order, so this comparer only works when every compared row belongs
                // either to ownerIdFirst or to one other owner.
                throw new InvalidOperationException("Failed to compare Benefit definition results unknown owner!");
            }

            // Last (fifth) sort by BenefitType.
            var firstBenefitSequence = SequenceAttribute.GetEnumSequence(first.BenefitType);
            var secondBenefitSequence = SequenceAttribute.GetEnumSequence(second.BenefitType);
            // Returns 0 when benefit types share a sequence, so such rows count as equal and a
            // sort may leave them in any order.
            return firstBenefitSequence.CompareTo(secondBenefitSequence);
        }
    }
}
