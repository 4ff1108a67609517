/*
 * Splits a text graphic's characters into runs of glyphs that share a font and the chosen
 * per-character properties, and hands each run with its transform to RunFlushed subscribers.
 * LayoutText walks the characters with a TextNavigator. It flushes the current run whenever the
 * font changes or a property whose bit is in the break mask changes. It then records sizes,
 * spacings, scales, advances, angles and spans in the shared RunState before appending the glyph.
 * Flush applies any per-glyph offset and rotation around the callback, then moves the transform
 * past the run by its accumulated offset. InitRun must seed the property lists before the loop,
 * because the update methods and the offset arithmetic index slot 0.
 */
using System;
using System.Collections.Generic;

using Dalronia.Fonts;
using Dalronia.Publisher.Output.Graphics;
using Dalronia.Text;

namespace Dalronia.Drawing.Text
{
    /// <summary>
    /// Layouts on one instance share the fields below, so two graphics cannot be laid out on it at
    /// the same time.
    /// </summary>
    internal class TextLayouter
    {
        /// <summary>
        /// When true, a run also ends after any character while slot 0 of WordSpacings is nonzero,
        /// and after a space while slot 0 of HorizontalScales is nonzero.
        /// </summary>
        private bool splitSpacingRuns;
        /// <summary>
        /// When true, glyphs of embeddable fonts that still have UserTag -1 get a tag from the
        /// font's MapCode as they are added.
        /// </summary>
        private readonly bool mapCodes;
        /// <summary>
        /// Running transform; each Flush moves it past the emitted run, so it carries the position
        /// from one run to the next.
        /// </summary>
        private AffineMatrix transform;
        /// <summary>
        /// Set in the Bottom-side branch of LayoutText, applied only around the RunFlushed call and
        /// cleared by Flush.
        /// </summary>
        private AffineMatrix rotation;
        private AffineMatrix offset;
        /// <summary>
        /// End side of the writing orientation: Left shifts the transform before a run is emitted,
        /// other sides after, and Bottom turns on the per-glyph placement logic.
        /// </summary>
        private Side side;
        /// <summary>
        /// True while a flush has just started a new run for the current character, so the update
        /// methods clear their lists instead of appending to the old run.
        /// </summary>
        private bool startNewRun;
        /// <summary>
        /// Each constant flag comes from a break-mask bit in InitRun; when set, its list keeps a
        /// single value in slot 0 that is overwritten instead of growing with each change.
        /// </summary>
        private bool constantCharSpacings;
        private bool constantHorizontalScales;
        private bool constantWordSpacings;
        private bool constantAdvances;
        private bool constantAngles;
        private bool constantSpans;
        /// <summary>
        /// Reused across runs and calls: Flush clears the text, glyphs and offsets, but the
        /// property lists keep their values until InitRun or an update replaces them.
        /// </summary>
        private readonly RunState run = new RunState();
        private bool constantFontSizes = true;

        public TextLayouter(bool mapCodes)
        {
            this.mapCodes = mapCodes;
        }

        public TextLayouter(bool mapCodes, bool splitSpacingRuns)
        {
            this.mapCodes = mapCodes;
            this.splitSpacingRuns = splitSpacingRuns;
        }

        /// <summary>
        /// Asked for each space with a nonzero Advance; returning true ends the run after that
        /// space. Having any subscriber also keeps HorizontalScales to one overwritten slot.
        /// </summary>
        public event FontFilter FontFilterRequested;

        /// <summary>
        /// The RunState is cleared right after this call, so handlers must copy anything they keep.
        /// </summary>
        public event RunFlushHandler RunFlushed;

        /// <summary>
        /// When set, it alone decides which code points get the upright Bottom-side placement.
        /// </summary>
        public IGlyphFilter CharacterFilter { get; set; }

        /// <summary>
        /// Without a filter, a code point is included only if it lies in one of three fixed ranges;
        /// for example 0x4E00 is included and 0x41 is not.
        /// </summary>
        private bool IsIncluded(int ch)
        {
            if (CharacterFilter != null)
            {
                return CharacterFilter.IsIncluded(ch);
            }

            if (0x4E00 <= ch && ch <= 0x9FFF)
            {
                return true;
            }

            if (0x3400 <= ch && ch <= 0x4DBF)
            {
                return true;
            }

            if (0xFE10 <= ch && ch <= 0xFE1F)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// breakMask selects which changes reported in CharEntry.Growth start a new run (bit 2 font
        /// size, 8 char spacing, 16 horizontal scale, 32 word spacing, 64 span, 128 angle); bit 4
        /// only sets up advances and is then handled through kerning.
        /// </summary>
        public void LayoutText(TextGraphic graphic, int breakMask)
        {
            // The side is read before the empty check, so it is updated even for an empty graphic.
            side = WritingOrientation.Create(0, graphic.Style).End;

            TextSpan span = graphic.Text;
            if (span.IsEmpty)
            {
                return;
            }

            var navigator = new TextNavigator(graphic.Text.Start);
            InitRun(breakMask, navigator);

            // Any alignment other than Normal puts every character in its own run.
            bool flushEachChar = !(graphic.Style == TextAlignment.Normal);
            // Clears bit 4, so an advance change alone no longer breaks a run; with constant
            // advances, a nonzero kerning breaks before the following character instead.
            breakMask &= -5;
            bool flushBeforeNext = false;
            transform = graphic.Transform;
            bool kerningBreak = false;

            while (navigator.MoveNext(graphic.Text.EndNode, 65535))
            {
                TextData.CharEntry entry = navigator.Entry;
                // Characters without a font or flagged hidden add no glyph and no offset.
                if (entry.Font == null || (entry.Flags & TextFlags.Hidden) != 0)
                {
                    continue;
                }

                int changes = entry.Growth;
                // Set while handling the previous character, so this break falls after that
                // character rather than before it.
                if (flushBeforeNext)
                {
                    startNewRun = true;
                    Flush();
                }

                flushBeforeNext = false;
                if ((changes & breakMask) != 0 || kerningBreak || flushEachChar)
                {
                    startNewRun = true;
                    Flush();
                }

                if (constantAdvances && (changes & 4) != 0)
                {
                    // Evaluated after the break test, so a nonzero kerning ends the run before the
                    // next character, and the flag stays set until another bit-4 change resets it.
                    kerningBreak = !(navigator.Kerning == 0d);
                }

                // Code point 32 is the space character.
                if (FontFilterRequested != null && navigator.Advance != 0d && entry.CodePoint == 32
                    && FontFilterRequested(entry.Font.font))
                {
                    flushBeforeNext = true;
                }

                // A font change always starts a new run, whatever the break mask says.
                if (!entry.Font.font.Equals(run.CurrentFont))
                {
                    startNewRun = true;
                    Flush();
                    run.CurrentFont = entry.Font.font;
                }

                // Advances go first because UpdateAdvances pads against PendingText.Length before
                // this character is appended; each handled bit is cleared so the remaining checks
                // are skipped once no bits are left.
                if (changes != 0)
                {
                    if ((changes & 4) != 0)
                    {
                        UpdateAdvances(navigator);
                        changes ^= 4;
                    }

                    if (changes != 0)
                    {
                        if ((changes & 2) != 0)
                        {
                            UpdateFontSizes(navigator);
                            changes ^= 2;
                        }

                        if ((changes & 16) != 0)
                        {
                            UpdateHorizontalScales(navigator);
                            changes ^= 16;
                        }

                        if ((changes & 32) != 0)
                        {
                            UpdateWordSpacings(navigator);
                            changes ^= 32;
                        }

                        if (changes != 0)
                        {
                            if ((changes & 8) != 0)
                            {
                                UpdateCharSpacings(navigator);
                            }

                            if ((changes & 64) != 0)
                            {
                                UpdateSpans(navigator);
                            }

                            if ((changes & 128) != 0)
                            {
                                UpdateAngles(navigator);
                            }
                        }
                    }
                }

                // Cleared only after the updates, so they still see the new-run state set by any
                // flush above.
                startNewRun = false;
                double width = entry.Font.Width(WritingOrientation.Default);
                // On the Bottom side, included code points stay upright and are moved by an
                // offset, while others get a quarter-turn rotation; Flush applies whichever values
                // were set last, then clears them.
                if (side == Side.Bottom)
                {
                    if (IsIncluded(entry.CodePoint))
                    {
                        // Example: Ascent 800, UnitsPerEm 1000, size 10 and width 1 give an offset
                        // of (-5, -8).
                        double ascent = (double)run.CurrentFont.Ascent / run.CurrentFont.UnitsPerEm;
                        offset = new AffineMatrix(1d, 0d, 0d, 1d, -0.5 * run.FontSizes[0] * width, -run.FontSizes[0] * ascent);
                        // The width becomes the bounding-box sum, and the rest of the em, size
                        // times (1 - width), becomes a trailing shift; a sum of 0.9 at size 10
                        // leaves 1.
                        width = entry.Font.BBox[Side.Top] + entry.Font.BBox[Side.Bottom];
                        run.trailingOffset = run.FontSizes[0] * (1d - width);
                    }
                    else
                    {
                        rotation = new AffineMatrix(0d, -1d, 1d, 0d, 0d, 0d);
                        offset = new AffineMatrix(1d, 0d, 0d, 1d,
                            -0.5 * run.FontSizes[0] * (run.CurrentFont.Ascent + run.CurrentFont.Descent) / run.CurrentFont.UnitsPerEm, 0d);
                    }
                }

                run.PendingText.Append((char)entry.CodePoint);
                if (mapCodes && entry.Font.UserTag == -1 && entry.Font.Font.IsEmbeddable)
                {
                    entry.Font.UserTag = entry.Font.font.MapCode(entry.Font.glyphIndex);
                }

                run.Glyphs.Add(entry.Font);
                // Offset along the line: size times (glyph width plus the last advance), plus
                // spacing, all scaled by Position. Example: size 12, width 0.5, last advance 0,
                // spacing 1 and Position 1 add 7.
                run.pendingOffset += (run.FontSizes[0] * (width + (run.Advances.Count > 0 ? run.Advances[run.Advances.Count - 1] : 0d))
                                      + navigator.Spacing) * navigator.Position;
                if (entry.CodePoint == 32)
                {
                    // Spaces also add Advance scaled by Position.
                    run.pendingOffset += navigator.Advance * navigator.Position;
                    if (splitSpacingRuns && run.HorizontalScales[0] != 0d)
                    {
                        flushBeforeNext = true;
                    }
                }

                if (splitSpacingRuns && run.WordSpacings[0] != 0d)
                {
                    flushBeforeNext = true;
                }

                // A hyphen flag adds a '-' glyph, looked up through the font's encoding, after the
                // character; its offset uses the same formula without the advance term.
                if ((entry.Flags & TextFlags.Hyphen) != 0)
                {
                    run.PendingText.Append('-');
                    int hyphenCode = entry.Font.font.Encoding.GlyphIndexByCode(45);
                    GlyphMetrics hyphen = entry.Font.font.GetGlyph(hyphenCode);
                    if (mapCodes && hyphen.UserTag == -1 && hyphen.Font.IsEmbeddable)
                    {
                        hyphen.UserTag = entry.Font.font.MapCode(hyphenCode);
                    }

                    run.Glyphs.Add(hyphen);
                    run.pendingOffset += (run.FontSizes[0] * hyphen.Width(WritingOrientation.Default) + navigator.Spacing) * navigator.Position;
                }
            }

            // Emits the last run; Flush does nothing when no text is pending.
            Flush();
        }

        /// <summary>
        /// Seeds each property list with the cursor's starting value, so slot 0 exists before
        /// LayoutText indexes it. Index -2 marks a cursor at the end, where zeros are used (1 for
        /// angles, null for spans). Because the RunState survives between calls, most lists are
        /// only added to when they do not already hold exactly one entry.
        /// </summary>
        private void InitRun(int breakMask, TextCursor cursor)
        {
            bool atEnd = cursor.Index == -2;

            constantFontSizes = (breakMask & 2) != 0;
            if (constantFontSizes)
            {
                run.FontSizes.Clear();
                run.FontSizes.Add(atEnd ? 0d : cursor.Size);
            }

            if ((constantCharSpacings = (breakMask & 8) != 0) && run.CharSpacings.Count != 1)
            {
                run.CharSpacings.Add(atEnd ? 0d : cursor.Offset);
            }

            // A FontFilterRequested subscriber also forces a single slot, matching
            // UpdateHorizontalScales.
            if ((constantHorizontalScales = (breakMask & 16) != 0) || FontFilterRequested != null)
            {
                if (run.HorizontalScales.Count != 1)
                {
                    run.HorizontalScales.Add(atEnd ? 0d : cursor.Advance);
                }
            }

            if (constantWordSpacings = (breakMask & 32) != 0)
            {
                if (run.WordSpacings.Count != 1)
                {
                    run.WordSpacings.Add(atEnd ? 0d : cursor.Spacing);
                }
                else
                {
                    // Unlike most other lists, an existing single slot is overwritten with the new
                    // starting value.
                    run.WordSpacings[0] = atEnd ? 0d : cursor.Spacing;
                }
            }

            if (constantAdvances = (breakMask & 4) != 0)
            {
                if (run.Advances.Count != 1)
                {
                    run.Advances.Add(atEnd ? 0d : cursor.Kerning);
                }
            }
            else
            {
                // Without constant advances, the list is reset to one starting kerning; Flush
                // clears it again after every run.
                run.Advances.Clear();
                run.Advances.Add(atEnd ? 0d : cursor.Kerning);
            }

            if ((constantAngles = (breakMask & 128) != 0) && run.Angles.Count != 1)
            {
                run.Angles.Add(atEnd ? 1d : cursor.Position);
            }

            if ((constantSpans = (breakMask & 64) != 0) && run.Spans.Count != 1)
            {
                run.Spans.Add(atEnd ? null : cursor.Style);
            }
        }

        /// <summary>
        /// Offset and rotation are undone in reverse order after the callback, so the base
        /// transform only gains the docking shift and any trailing shift.
        /// </summary>
        private void Flush()
        {
            if (run.PendingText.Length == 0)
            {
                return;
            }

            // On the Left side the shift happens before the callback, so the handler already sees
            // the moved transform; other sides shift after it.
            bool shiftFirst = side == Side.Left;
            if (shiftFirst)
            {
                Vector2D shift = DockingHelper.GetOffset(side, run.pendingOffset);
                transform = transform.Multiply(1d, 0d, 0d, 1d, shift.X, shift.Y);
            }

            if (offset != null)
            {
                transform = transform.Multiply(offset);
            }

            if (rotation != null)
            {
                transform = transform.Multiply(rotation);
            }

            if (RunFlushed != null)
            {
                RunFlushed(transform, run);
            }

            if (rotation != null)
            {
                transform = transform.Multiply(rotation.Invert());
            }

            if (offset != null)
            {
                transform = transform.Multiply(offset.Invert());
            }

            if (!shiftFirst)
            {
                Vector2D shift = DockingHelper.GetOffset(side, run.pendingOffset);
                transform = transform.Multiply(1d, 0d, 0d, 1d, shift.X, shift.Y);
            }

            if (run.trailingOffset != 0d)
            {
                Vector2D trailing = DockingHelper.GetOffset(side, run.trailingOffset);
                transform = transform.Multiply(1d, 0d, 0d, 1d, trailing.X, trailing.Y);
            }

            // Font sizes, spacings, scales, angles and spans are not cleared here and carry their
            // last values into the next run.
            rotation = null;
            offset = null;
            run.PendingText.Length = 0;
            run.Glyphs.Clear();
            run.pendingOffset = 0d;
            run.trailingOffset = 0d;
            if (!constantAdvances)
            {
                run.Advances.Clear();
            }
        }

        /// <summary>
        /// Each Update method follows one pattern: with its constant flag it overwrites slot 0;
        /// otherwise it clears the list at a new run and appends one value per change, so the list
        /// holds one entry per change within the run.
        /// </summary>
        private void UpdateSpans(TextNavigator navigator)
        {
            if (constantSpans)
            {
                run.Spans[0] = navigator.Style;
                return;
            }

            if (startNewRun)
            {
                run.Spans.Clear();
            }

            run.Spans.Add(navigator.Style);
        }

        private void UpdateAngles(TextNavigator navigator)
        {
            if (constantAngles)
            {
                run.Angles[0] = navigator.Position;
                return;
            }

            if (startNewRun)
            {
                run.Angles.Clear();
            }

            run.Angles.Add(navigator.Position);
        }

        private void UpdateWordSpacings(TextNavigator navigator)
        {
            if (constantWordSpacings)
            {
                run.WordSpacings[0] = navigator.Spacing;
                return;
            }

            if (startNewRun)
            {
                run.WordSpacings.Clear();
            }

            run.WordSpacings.Add(navigator.Spacing);
        }

        private void UpdateHorizontalScales(TextNavigator navigator)
        {
            // A FontFilterRequested subscriber also forces the single-slot form.
            if (constantHorizontalScales || FontFilterRequested != null)
            {
                run.HorizontalScales[0] = navigator.Advance;
                return;
            }

            if (startNewRun)
            {
                run.HorizontalScales.Clear();
            }

            run.HorizontalScales.Add(navigator.Advance);
        }

        /// <summary>
        /// Without constant advances, the list is kept one entry longer than the pending text.
        /// Missing entries are padded with the last value, or, if the list is empty, with the
        /// kerning before the navigator's kerning index. The current kerning then fills the extra
        /// slot. Example: 3 pending characters and [a] become [a, a, a, k].
        /// </summary>
        private void UpdateAdvances(TextNavigator navigator)
        {
            if (constantAdvances)
            {
                run.Advances[0] = navigator.Kerning;
                return;
            }

            if (run.Advances.Count < run.PendingText.Length)
            {
                double fill = run.Advances.Count == 0
                    ? navigator.Owner.Kernings[navigator.Owner.Kernings.PreviousIndex(navigator.KerningIndex)]
                    : run.Advances[run.Advances.Count - 1];
                for (int i = run.Advances.Count; i < run.PendingText.Length; i++)
                {
                    run.Advances.Add(fill);
                }
            }

            // This happens when the list already has its extra slot, as when InitRun's seed is the
            // only entry and no text is pending; the slot is replaced instead of added.
            if (run.Advances.Count == run.PendingText.Length + 1)
            {
                run.Advances[run.Advances.Count - 1] = navigator.Kerning;
                return;
            }

            run.Advances.Add(navigator.Kerning);
        }

        private void UpdateFontSizes(TextNavigator navigator)
        {
            if (constantFontSizes)
            {
                run.FontSizes[0] = navigator.Size;
                return;
            }

            if (startNewRun)
            {
                run.FontSizes.Clear();
            }

            run.FontSizes.Add(navigator.Size);
        }

        private void UpdateCharSpacings(TextNavigator navigator)
        {
            if (constantCharSpacings)
            {
                run.CharSpacings[0] = navigator.Offset;
                return;
            }

            if (startNewRun)
            {
                run.CharSpacings.Clear();
            }

            run.CharSpacings.Add(navigator.Offset);
        }

        /// <summary>
        /// Mutable data of the run being built, passed to RunFlushed; lists whose constant flag is
        /// set hold their single value in slot 0.
        /// </summary>
        public class RunState
        {
            /// <summary>
            /// Distance covered by the pending glyphs; Flush turns it into a shift through
            /// DockingHelper.
            /// </summary>
            public double pendingOffset;
            /// <summary>
            /// Extra shift applied after the run, set only for upright Bottom-side glyphs.
            /// </summary>
            public double trailingOffset;
            public Dalronia.Fonts.Font CurrentFont;
            public List<double> FontSizes = new List<double>();
            public List<double> CharSpacings = new List<double>();
            public List<double> HorizontalScales = new List<double>();
            public List<double> WordSpacings = new List<double>();
            public List<double> Advances = new List<double>();
            public List<double> Angles = new List<double>();
            public List<GlyphMetrics> Glyphs = new List<GlyphMetrics>();
            public List<WritingOrientation> Spans = new List<WritingOrientation>();
            /// <summary>
            /// Characters of the run, including a '-' added for hyphens; its length drives the
            /// padding in UpdateAdvances.
            /// </summary>
            public readonly TextBuilder PendingText = new TextBuilder();
        }

        /// <summary>
        /// Returning true makes a space in that font end the run after it.
        /// </summary>
        public delegate bool FontFilter(Dalronia.Fonts.Font font);

        public delegate void RunFlushHandler(AffineMatrix transform, RunState run);
    }
}
