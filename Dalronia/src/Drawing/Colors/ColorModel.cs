/*
 * Defines the abstract base for color-space models and one DeviceN-kind definition that carries a
 * name, a label and per-channel values. The base keeps a component array given at construction and
 * leaves kind, channel count and emptiness to subclasses. By default it returns null for Alternate
 * and Complement and throws on RGB conversion. Equality goes through a sealed object override into
 * the typed Equals each subclass supplies, which must agree with its GetHashCode.
 */
using System;
using System.Collections;

namespace Dalronia.Drawing.Colors
{
    internal abstract class ColorModel : IEquatable<ColorModel>
    {
        #region -- Protected Fields --

        /// <summary>
        /// Holds the very array handed to the constructor, not a copy; ColorDefinition passes an
        /// empty array here and keeps its channel data in its own values field.
        /// </summary>
        protected double[] Components;

        #endregion

        #region -- Abstract Properties --

        public abstract ColorSpaceKind Type { get; }

        #endregion

        #region -- Public Methods --

        public virtual ColorModel Alternate { get { return null; } }

        public virtual ColorModel Complement { get { return null; } }

        public abstract int ChannelCount { get; }

        /// <summary>
        /// Models that have no RGB equivalent of their own (calibrated, indexed, separation and
        /// DeviceN spaces) do not convert.
        /// </summary>
        public virtual ColorValue ToRgb(ColorValue color)
        {
            throw new NotSupportedException();
        }

        public virtual ColorValue FromRgb(ColorValue color)
        {
            throw new NotSupportedException();
        }

        public abstract bool IsEmpty { get; }

        /// <summary>
        /// Any argument that is not a ColorModel, including null, reaches the typed Equals as null,
        /// so subclasses only handle one case.
        /// </summary>
        public sealed override bool Equals(object obj)
        {
            return Equals(obj as ColorModel);
        }

        public abstract bool Equals(ColorModel other);

        public abstract override int GetHashCode();

        #endregion

        #region -- Constructors --

        protected ColorModel(params double[] components)
        {
            this.Components = components;
        }

        #endregion
    }

    internal partial class ColorDefinition : ColorModel
    {
        /// <summary>
        /// A null Values array reports zero channels instead of throwing; otherwise three values
        /// give three channels.
        /// </summary>
        public override int ChannelCount { get { return values == null ? 0 : values.Length; } }

        public override bool IsEmpty { get { return false; } }

        public override ColorSpaceKind Type { get { return ColorSpaceKind.DeviceN; } }

        public override bool Equals(ColorModel other)
        {
            var cs = other as ColorDefinition;
            // Values compare element by element, so two distinct arrays {0.2, 0.5} and {0.2, 0.5}
            // count as equal, while {0.5, 0.2} does not.
            return cs != null && name.Equals(cs.name) && ((IStructuralEquatable)values).Equals(cs.values, StructuralComparisons.StructuralEqualityComparer) && label.Equals(cs.label);
        }

        public override int GetHashCode()
        {
            // Hashes the same three fields as Equals, using element-wise array hashing, so
            // definitions that compare equal also hash alike.
            return name.GetHashCode() + ((IStructuralEquatable)values).GetHashCode(StructuralComparisons.StructuralEqualityComparer) + label.GetHashCode();
        }

        #region -- Private Fields --

        private string name;
        private double[] values;
        private string label;

        #endregion

        #region -- Public Properties --

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public double[] Values
        {
            get { return values; }
            set { values = value; }
        }

        public string Label
        {
            get { return label; }
            set { label = value; }
        }

        #endregion

        #region -- Constructors --

        public ColorDefinition()
            : base(new double[0])
        {
        }

        #endregion
    }
}
