/*
 * Describes one legend row with its pillar, title, color and optional line style.
 */
using System;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using OxyPlot;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Graphics
{
    public class LegendEntry : IEquatable<LegendEntry>
    {
        public PillarType PillarType { get; set; }

        public string Title { get; set; }

        public OxyColor Color { get; set; }

        public OxyPlot.LineStyle? LineStyle { get; set; }

        /// <summary>
        /// Two entries are equal when they are the same object or their titles match by ordinal
        /// comparison. Pillar, color and line style are ignored, and GetHashCode hashes only the
        /// title to agree with this.
        /// </summary>
        public bool Equals(LegendEntry other)
        {
            if (other is null)
            {
                return false;
            }

            return ReferenceEquals(this, other) || string.Equals(Title, other.Title);
        }

        public override int GetHashCode()
        {
            return !(Title is null) ? Title.GetHashCode() : 0;
        }
    }
}
