/*
 * Packs a layout size rule into one struct: a raw length, weight and priority, a kind byte from 0
 * to 8, and a suppressed flag. The Length, Weight and Priority getters reinterpret the raw values
 * by kind, clamping them or forcing infinities, while the Raw properties, Page and Flags bypass
 * that. The Is setters only raise kind, MergeFrom combines two specs upward, and ShouldRender uses
 * kind to decide whether a spec is drawn on a first or a repeated pass.
 */
namespace Dalronia.Formatting {
    using System;
    using Dalronia.Formatting.Layout;
  struct SizeSpec {
        public const byte FixedKind = 0;
        public const byte MinKind = 1;
        public const byte MaxKind = 2;
        public const byte AutoKind = 3;
        public const float UnsetValue = -1f;
        public const float MaxValue = 3.4028235E+38f;
        public const byte DefaultKind = 0;
        public const byte StarKind = 4;
        public const byte ContentKind = 5;
        public const byte ParagraphKind = 6;
        public const byte HeaderKind = 7;
        public const byte FooterKind = 8;
        public const float MinInfinity = float.NegativeInfinity;
        public const float Infinity = float.PositiveInfinity;
        public const float One = 1;
        private bool suppressed;
        private byte kind;
        private float lengthValue;
        private float weightValue;
        private float priorityValue;

        public SizeSpec(float length, float weight, float priority) {
            lengthValue = length;
            weightValue = weight;
            priorityValue = priority;
            kind = 0;
            suppressed = false;
        }

        public SizeSpec(float length, float weight, float priority, bool isSuppressed, byte sizeKind) {
            lengthValue = length;
            weightValue = weight;
            priorityValue = priority;
            suppressed = isSuppressed;
            kind = sizeKind;
        }

        public static SizeSpec Auto {
            // kind stays 0 here, so Length's negative infinity comes from the raw value, not from
            // the kind 3 case.
            get { return new SizeSpec(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity); }
        }

        public bool IsSuppressed {
            get { return suppressed; }
            set { suppressed = value; }
        }

        /// <summary>
        /// True when no line may break inside: a keep within the line of always, or a suppressed
        /// spec.
        /// </summary>
        public bool IsFinished {
            // Holds when Length is positive infinity. That happens for kinds 0 to 2 whenever they
            // are suppressed, otherwise when the raw length is itself positive infinity, and never
            // for kind 3.
            get { return float.IsPositiveInfinity(Length); }
        }

        public bool IsStar {
            get { return kind == 4; }
            // true raises kinds below 4 but leaves 5 to 8 unchanged; false resets only kind 4 to
            // 0.
            set {
                if (value) {
                    if (4 > kind) {
                        kind = 4;
                    }
                }
                else if (4 == kind) {
                    kind = 0;
                }
            }
        }

        public float Length {
            // Kind 1 floors the raw length at -1 and kind 2 at float.MaxValue, so a kind 2 length
            // of 50 reads as 3.4028235E+38. NaN reads as the floor. Suppression makes kinds 0 to 2
            // positive infinity, and kinds 4 and up ignore suppression.
            get {
                switch (kind) {
                    case 0:
                        if (!suppressed) {
                            return lengthValue;
                        }

                        return float.PositiveInfinity;
                    case 1:
                        if (!suppressed) {
                            if (!(lengthValue > -1f)) {
                                return -1f;
                            }

                            return lengthValue;
                        }

                        return float.PositiveInfinity;
                    case 2:
                        if (!suppressed) {
                            if (!(lengthValue > 3.4028235E+38f)) {
                                return 3.4028235E+38f;
                            }

                            return lengthValue;
                        }

                        return float.PositiveInfinity;
                    case 3:
                        return float.NegativeInfinity;
                    default:
                        return lengthValue;
                }
            }
            set { lengthValue = value; }
        }

        public float Weight {
            // Only kinds 0 and 4 expose a weight, and kind 4 floors it at 1, so 0.5 reads as 1.
            // Every other kind reads negative infinity.
            get {
                if (kind == 0) {
                    if (!suppressed) {
                        return weightValue;
                    }

                    return float.PositiveInfinity;
                }

                if (kind == 4) {
                    if (!suppressed) {
                        if (!(weightValue > 1f)) {
                            return 1f;
                        }

                        return weightValue;
                    }

                    return float.PositiveInfinity;
                }

                return float.NegativeInfinity;
            }
            set { weightValue = value; }
        }

        public float Priority {
            // Follows the same rules as Weight, except that other kinds return the raw priority.
            get {
                if (kind == 0) {
                    if (!suppressed) {
                        return priorityValue;
                    }

                    return float.PositiveInfinity;
                }

                if (kind == 4) {
                    if (!suppressed) {
                        if (!(priorityValue > 1f)) {
                            return 1f;
                        }

                        return priorityValue;
                    }

                    return float.PositiveInfinity;
                }

                return priorityValue;
            }
            set { priorityValue = value; }
        }

        /// <summary>
        /// Each raw value takes the larger, suppression sticks once either spec is suppressed, and
        /// the higher kind wins. Example: length 10 with kind 4, merged with length 20 with kind 6,
        /// gives 20 and 6.
        /// </summary>
        public void MergeFrom(SizeSpec other) {
            lengthValue = System.Math.Max(lengthValue, other.lengthValue);
            weightValue = System.Math.Max(weightValue, other.weightValue);
            priorityValue = System.Math.Max(priorityValue, other.priorityValue);
            suppressed |= other.suppressed;
            if (kind < other.kind) {
                kind = other.kind;
            }
        }

        /// <summary>
        /// Kind and suppression are left unchanged.
        /// </summary>
        public void CopyFrom(ref SizeSpec source) {
            lengthValue = source.lengthValue;
            weightValue = source.weightValue;
            priorityValue = source.priorityValue;
        }

        public bool IsContent {
            get { return kind == 5; }
            // Here and in the setters below, false changes nothing and true never lowers a higher
            // kind.
            set {
                if (value && kind < 5) {
                    kind = 5;
                }
            }
        }

        public bool IsParagraph {
            get { return kind == 6; }
            set {
                if (value && kind < 6) {
                    kind = 6;
                }
            }
        }

        public bool IsHeader {
            get { return kind == 7; }
            set {
                if (value && kind < 7) {
                    kind = 7;
                }
            }
        }

        public bool IsFooter {
            get { return kind == 8; }
            set {
                if (value && kind < 8) {
                    kind = 8;
                }
            }
        }

        /// <summary>
        /// In auto mode only kind 3 renders, and only on the first pass. Kinds 5 and 6 render only
        /// on the first pass. Kind 7 renders on repeats only without overflow, and kind 8 only with
        /// it. All other kinds never render.
        /// </summary>
        public bool ShouldRender(bool isAuto, StageTracker tracker, bool repeated) {
            if (IsSuppressed || tracker.IsDirty) {
                return false;
            }

            if (isAuto) {
                return !repeated && kind == 3;
            }

            if (kind == 6 || kind == 5) {
                return !repeated;
            }

            if (kind == 7) {
                if (!repeated) {
                    return true;
                }

                return !tracker.HasOverflow;
            }

            if (kind == 8) {
                if (!repeated) {
                    return true;
                }

                return tracker.HasOverflow;
            }

            return false;
        }

        public byte Flags {
            get { return kind; }
            set { kind = value; }
        }

        public float RawLength {
            get { return lengthValue; }
            set { lengthValue = value; }
        }

        public float RawWeight {
            get { return weightValue; }
            set { weightValue = value; }
        }

        /// <summary>
        /// Reads and writes the raw priority.
        /// </summary>
        public float Page {
            get { return priorityValue; }
            set { priorityValue = value; }
        }
    }
}
