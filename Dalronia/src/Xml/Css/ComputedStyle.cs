/*
 * Holds an immutable style made of a color, a display value, a border line style and an ordered
 * list of StyleRule slots, plus a nested builder that fills one from XML attributes and interns
 * the result. The builder starts as a copy of a source style, and ApplyAttributes routes each
 * attribute to a reader that writes either its own fields or a per-slot StyleRuleBuilder. Every
 * write carries a priority, so a more specific attribute is not overwritten by a broader one.
 * Create then looks the finished state up in a shared Set, so equal styles share one instance, and
 * Reset returns the builder to the source state for the next node.
 */
using System;
using System.Collections.Generic;
using Dalronia.Collections;
using Dalronia.Drawing.Colors;
using Dalronia.IO;
using Dalronia.Xml.Attributes;

namespace Dalronia.Xml.Css
{
    /// <summary>
    /// Equality and hashing cover every field, including the rule list, which lets instances act as
    /// keys in the interning Set used by StyleBuilder.Create.
    /// </summary>
    internal class ComputedStyle : IEquatable<ComputedStyle>
    {
        /// <summary>
        /// Stays null when there are no slots; ChildCount and the indexer treat null and empty
        /// alike.
        /// </summary>
        private List<StyleRule> rules;
        private ColorValue color;
        private Alignment2 display = Alignment2.None;
        private LineStyle border = LineStyle.Border;

        /// <summary>
        /// Used by Create to copy a builder's state into a new standalone instance.
        /// </summary>
        private ComputedStyle(ComputedStyle src)
        {
            Set(src);
        }

        /// <summary>
        /// Copies src into this instance, reusing the existing list and its StyleRule objects where
        /// possible rather than allocating new ones. A null src leaves everything unchanged.
        /// </summary>
        private void Set(ComputedStyle src)
        {
            if (src == null)
            {
                return;
            }
            color = src.color;
            display = src.display;
            border = src.border;
            if (src.rules != null)
            {
                if (rules == null)
                {
                    rules = new List<StyleRule>();
                }
                // Trims surplus slots first so that after the loop the list length matches src.
                // For example, 5 local slots and 3 in src leaves 3.
                if (rules.Count > src.rules.Count)
                {
                    rules.RemoveRange(src.rules.Count, rules.Count - src.rules.Count);
                }

                for (int i = 0; i < src.rules.Count; i++)
                {
                    if (i < rules.Count)
                    {
                        // Existing slots are updated in place; only slots past the current end are
                        // appended.
                        rules[i].Set(src.rules[i]);
                    }
                    else
                    {
                        rules.Add(new StyleRule(src.rules[i]));
                    }
                }
            }
            else
            {
                // A source with no rules clears the list entirely instead of leaving stale slots.
                rules = null;
            }
        }

        public ColorValue Color
        {
            get { return color; }
        }

        public Alignment2 Display
        {
            get { return display; }
        }

        public LineStyle Border
        {
            get { return border; }
        }

        public StyleRule this[int ind]
        {
            get
            {
                // Returns null when there are no rules or ind is past the end, so callers can
                // probe slots without checking ChildCount first.
                if (rules == null || ind >= rules.Count)
                {
                    return null;
                }
                return rules[ind];
            }
        }

        public int ChildCount
        {
            get { return rules == null ? 0 : rules.Count; }
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ComputedStyle);
        }

        public override int GetHashCode()
        {
            // Combines color, display and border with the multiplier 359 and then adds the
            // rule-list hash, so equal styles always hash alike.
            return ((((359 * CommonUtilities.GetHashCode(color) + display.GetHashCode()) * 359 + border.GetHashCode()) + GetRulesHashCode()));
        }

        /// <summary>
        /// Sums the rule hashes. Addition ignores order, so two lists holding the same rules in a
        /// different order get the same value; Equals still decides whether they match.
        /// </summary>
        private int GetRulesHashCode()
        {
            if (rules == null)
            {
                return 0;
            }
            int hash = 0;
            foreach (StyleRule rule in rules)
            {
                hash += rule.GetHashCode();
            }
            return hash;
        }

        public bool Equals(ComputedStyle other)
        {
            // Color and rule lists go through CommonUtilities helpers, while the two enum-like
            // fields are compared directly.
            return other != null
                && CommonUtilities.Equals<ColorValue>(color, other.color)
                && display == other.display
                && border == other.border
                && CommonUtilities.Equals<StyleRule>(rules, other.rules);
        }

        /// <summary>
        /// Mutable style used while reading one node's attributes. It owns a pool of
        /// StyleRuleBuilders that temporarily take the place of entries in the inherited rules
        /// list. Call ApplyAttributes, then Create to get an interned ComputedStyle; Create also
        /// resets the builder.
        /// </summary>
        public class StyleBuilder : ComputedStyle
        {
            /// <summary>
            /// Interning table of finished styles. Create looks the builder up here and inserts a
            /// new entry only when no equal style is present.
            /// </summary>
            private readonly Set<ComputedStyle> set;
            /// <summary>
            /// The style that Reset restores to and that ReadDisplay falls back to; SetParent
            /// replaces it.
            /// </summary>
            private ComputedStyle source;
            /// <summary>
            /// Passed to every StyleRuleBuilder this builder creates.
            /// </summary>
            private readonly Set<StyleRule> ruleSet;
            /// <summary>
            /// Supplies the starting values for new rule builders and the size and keep-ratio
            /// values used when a size attribute leaves them out.
            /// </summary>
            private readonly StyleRule emptyRule;
            /// <summary>
            /// Highest priority accepted so far for color; zeroed by Reset.
            /// </summary>
            private int colorPriority;
            private int displayPriority;
            private int borderPriority;
            /// <summary>
            /// One more than the highest slot index touched through the indexer since the last
            /// Reset; Create only converts builders below this bound.
            /// </summary>
            private int count;
            /// <summary>
            /// Current node and attribute, set by ApplyAttributes so that OnHandleBadAttribute can
            /// report them with the value being read.
            /// </summary>
            private IXmlNode node;
            private AttributeDefinition attr;
            private AttributeWriter handleBadAttribute;
            /// <summary>
            /// Reused across Reset calls; builders[i] is the only builder that is ever placed in
            /// slot i.
            /// </summary>
            private readonly List<StyleRule.StyleRuleBuilder> builders = new List<StyleRule.StyleRuleBuilder>();

            /// <summary>
            /// Null set, emptyRule or ruleSet arguments are replaced with fresh empty instances, so
            /// the builder always has valid collaborators.
            /// </summary>
            public StyleBuilder(ComputedStyle source, Set<ComputedStyle> set, StyleRule emptyRule, Set<StyleRule> ruleSet)
                : base(source)
            {
                this.source = source;
                this.set = set ?? new Set<ComputedStyle>();
                this.emptyRule = emptyRule ?? new StyleRule(null);
                this.ruleSet = ruleSet ?? new Set<StyleRule>();
            }

            /// <summary>
            /// The check uses &gt;=, so an equal priority overwrites. Because Reset zeroes the
            /// priority, the first write after a reset always succeeds. For example, color at
            /// priority 3 and then a shorthand color at priority 1 keeps the priority-3 value.
            /// </summary>
            public void SetColor(ColorValue color, int priority)
            {
                if (priority >= colorPriority)
                {
                    this.color = color;
                    colorPriority = priority;
                }
            }

            public void SetDisplay(Alignment2 display, int priority)
            {
                if (priority >= displayPriority)
                {
                    this.display = display;
                    displayPriority = priority;
                }
            }

            public void SetBorder(LineStyle border, int priority)
            {
                if (priority >= borderPriority)
                {
                    this.border = border;
                    borderPriority = priority;
                }
            }

            /// <summary>
            /// Returns the writable builder for slot ind and installs it in the rules list. An
            /// index of -1 means the attribute was not part of a per-slot list and maps to slot 0.
            /// </summary>
            public StyleRule.StyleRuleBuilder this[int ind]
            {
                get
                {
                    if (ind == -1)
                    {
                        ind = 0;
                    }
                    if (rules == null)
                    {
                        rules = new List<StyleRule>();
                    }
                    // Grows the builder pool so that builders[ind] exists.
                    while (ind >= builders.Count)
                    {
                        builders.Add(new StyleRule.StyleRuleBuilder(emptyRule, ruleSet));
                    }
                    // Pads the rules list with pool builders, so every slot up to ind can be
                    // written.
                    while (ind >= rules.Count)
                    {
                        rules.Add(builders[rules.Count]);
                    }
                    // If the slot still holds an inherited StyleRule, the builder first takes on
                    // its values and then replaces it, so fields the node does not set keep their
                    // inherited values.
                    if (rules[ind] != builders[ind])
                    {
                        builders[ind].Set(rules[ind]);
                        rules[ind] = builders[ind];
                    }
                    // Records the touched slot, so reading a slot through this indexer also
                    // extends count.
                    count = Math.Max(count, ind + 1);
                    return builders[ind];
                }
            }

            /// <summary>
            /// Only stores the new source. It takes effect at the next Reset, or when ReadDisplay
            /// meets a null display value.
            /// </summary>
            public void SetParent(ComputedStyle parent)
            {
                source = parent;
            }

            /// <summary>
            /// Clears every pooled builder, restores fields and rules from source, and zeroes all
            /// priorities and count, so the next ApplyAttributes starts from the parent's state.
            /// </summary>
            public void Reset()
            {
                foreach (StyleRule.StyleRuleBuilder builder in builders)
                {
                    builder.Reset();
                }
                Set(source);
                colorPriority = 0;
                displayPriority = 0;
                count = 0;
                borderPriority = 0;
            }

            public ComputedStyle Create()
            {
                // The builder itself is the lookup key, so the lookup uses its current,
                // unconverted state.
                int hash = set.GetHashCode(this);
                int index = set.FindEntry(this, hash);
                if (index == -1)
                {
                    ComputedStyle res;
                    if (count != 0)
                    {
                        // Replaces each builder in slots below count with the StyleRule it
                        // produces. This must happen before the copy below, so the stored style
                        // holds StyleRules and not the builders that Reset is about to clear.
                        for (int i = 0; i < count; i++)
                        {
                            StyleRule.StyleRuleBuilder builder = rules[i] as StyleRule.StyleRuleBuilder;
                            if (builder != null)
                            {
                                rules[i] = builder.Create();
                            }
                        }
                    }
                    // Inserts the new style with a starting value of 1. Reset must run after the
                    // copy, because it overwrites this builder's state.
                    set.Insert(hash, (res = new ComputedStyle(this)), 1);
                    Reset();
                    return res;
                }
                Reset();
                // An equal style already exists: its counter is incremented and the shared
                // instance is returned. The builders are never converted on this path.
                set.Entries[index].value++;
                return set.Entries[index].Key;
            }

            public bool ApplyAttributes(IXmlNode nd)
            {
                // Returns false, leaving the state unchanged, for a null node, a node without
                // attributes, or a node whose Depth is even; only odd-depth nodes are applied.
                if (nd == null || nd.Attributes == null || (nd.Depth & 1) == 0)
                {
                    return false;
                }
                node = nd;
                foreach (KeyValuePair<AttributeDefinition, IAttributeValue> attribute in nd.Attributes)
                {
                    // Dispatches on the definition's Hash. attr is stored in a field at the same
                    // time so that any bad-value report names the attribute being read. Individual
                    // properties use priority 3, the position pair 2 and the all-in-one list 1, so
                    // more specific attributes win whatever their order.
                    switch ((attr = attribute.Key).Hash)
                    {
                        case 369:
                            ReadColor(attr.GetAttribute(nd, attribute.Value), 3);
                            break;
                        case 370:
                            ReadImage(attr.GetAttribute(nd, attribute.Value), -1, 3);
                            break;
                        case 378:
                            ReadRepeat(attr.GetAttribute(nd, attribute.Value), -1, 3);
                            break;
                        case 366:
                            ReadBorderStyle(attr.GetAttribute(nd, attribute.Value), -1, 3);
                            break;
                        case 373:
                            ReadPosition(attr.GetAttribute(nd, attribute.Value), -1, 2);
                            break;
                        case 374:
                            ReadPositionX(attr.GetAttribute(nd, attribute.Value), -1, 3);
                            break;
                        case 375:
                            ReadPositionY(attr.GetAttribute(nd, attribute.Value), -1, 3);
                            break;
                        case 368:
                            ReadClip(attr.GetAttribute(nd, attribute.Value), -1, 3);
                            break;
                        case 372:
                            ReadLineStyle(attr.GetAttribute(nd, attribute.Value), -1, 3);
                            break;
                        case 379:
                            ReadSize(attr.GetAttribute(nd, attribute.Value), -1, 3);
                            break;
                        case 367:
                            ReadDisplay(attr.GetAttribute(nd, attribute.Value), 3);
                            break;
                        case 365:
                            ReadAll(attr.GetAttribute(nd, attribute.Value), -1, 1);
                            break;
                    }
                }
                // When several slots exist, each per-slot property below is spread cyclically. It
                // finds the last slot i with a nonzero priority for that property and fills every
                // later slot j from slot j % (i + 1). For example, with count 4 and images set
                // only in slots 0 and 1, slot 2 gets slot 0's image and slot 3 gets slot 1's.
                if (count > 1)
                {
                    for (int i = count - 1; i >= 0; i--)
                    {
                        // Reading this[i] goes through the builder indexer, which installs
                        // builders for these slots. Since i < count, count does not grow.
                        if (this[i].ImagePriority != 0)
                        {
                            for (int j = i + 1; j < count; j++)
                            {
                                this[j].SetImage(this[j % (i + 1)].Image, this[j % (i + 1)].ImagePriority);
                            }
                            break;
                        }
                    }
                    for (int i = count - 1; i >= 0; i--)
                    {
                        if (this[i].SizeXPriority != 0)
                        {
                            for (int j = i + 1; j < count; j++)
                            {
                                this[j].SetSizeX(this[j % (i + 1)].SizeX, this[j % (i + 1)].SizeXPriority);
                            }
                            break;
                        }
                    }
                    for (int i = count - 1; i >= 0; i--)
                    {
                        if (this[i].SizeYPriority != 0)
                        {
                            for (int j = i + 1; j < count; j++)
                            {
                                this[j].SetSizeY(this[j % (i + 1)].SizeY, this[j % (i + 1)].SizeYPriority);
                            }
                            break;
                        }
                    }
                    for (int i = count - 1; i >= 0; i--)
                    {
                        if (this[i].RepeatXPriority != 0)
                        {
                            for (int j = i + 1; j < count; j++)
                            {
                                this[j].SetRepeatX(this[j % (i + 1)].RepeatX, this[j % (i + 1)].RepeatXPriority);
                            }
                            break;
                        }
                    }
                    for (int i = count - 1; i >= 0; i--)
                    {
                        if (this[i].RepeatYPriority != 0)
                        {
                            for (int j = i + 1; j < count; j++)
                            {
                                this[j].SetRepeatY(this[j % (i + 1)].RepeatY, this[j % (i + 1)].RepeatYPriority);
                            }
                            break;
                        }
                    }
                    for (int i = count - 1; i >= 0; i--)
                    {
                        if (this[i].PositionXPriority != 0)
                        {
                            for (int j = i + 1; j < count; j++)
                            {
                                this[j].SetPositionX(this[j % (i + 1)].PositionX, this[j % (i + 1)].PositionXPriority);
                            }
                            break;
                        }
                    }
                    for (int i = count - 1; i >= 0; i--)
                    {
                        if (this[i].PositionYPriority != 0)
                        {
                            for (int j = i + 1; j < count; j++)
                            {
                                this[j].SetPositionY(this[j % (i + 1)].PositionY, this[j % (i + 1)].PositionYPriority);
                            }
                            break;
                        }
                    }
                    for (int i = count - 1; i >= 0; i--)
                    {
                        if (this[i].BorderStylePriority != 0)
                        {
                            for (int j = i + 1; j < count; j++)
                            {
                                this[j].SetBorderStyle(this[j % (i + 1)].BorderStyle, this[j % (i + 1)].BorderStylePriority);
                            }
                            break;
                        }
                    }
                    for (int i = count - 1; i >= 0; i--)
                    {
                        if (this[i].ClipPriority != 0)
                        {
                            for (int j = i + 1; j < count; j++)
                            {
                                this[j].SetClip(this[j % (i + 1)].Clip, this[j % (i + 1)].ClipPriority);
                            }
                            break;
                        }
                    }
                    for (int i = count - 1; i >= 0; i--)
                    {
                        if (this[i].LineStylePriority != 0)
                        {
                            for (int j = i + 1; j < count; j++)
                            {
                                this[j].SetLineStyle(this[j % (i + 1)].LineStyle, this[j % (i + 1)].LineStylePriority);
                            }
                            break;
                        }
                    }
                }
                return true;
            }

            /// <summary>
            /// Does nothing when no handler is attached. It reports the node and attribute stored
            /// by ApplyAttributes, so it is only meaningful during that call.
            /// </summary>
            private void OnHandleBadAttribute(IAttributeValue attrValue)
            {
                if (handleBadAttribute != null)
                {
                    handleBadAttribute(node, attr, attrValue);
                }
            }

            /// <summary>
            /// Subscribers receive the values the readers could not interpret, together with the
            /// node and attribute definition.
            /// </summary>
            public event AttributeWriter AttributeRead
            {
                add
                {
                    AttributeWriter d = handleBadAttribute;
                    // Lock-free add: it retries CompareExchange until no other thread has changed
                    // the delegate between the read and the swap.
                    AttributeWriter d2; do { d2 = d; d = System.Threading.Interlocked.CompareExchange(ref handleBadAttribute, (AttributeWriter)Delegate.Combine(d2, value), d); } while (d != d2);
                }
                remove
                {
                    AttributeWriter d = handleBadAttribute;
                    AttributeWriter d2;
                    do
                    {
                        d2 = d;
                        // Same retry loop as add, using Delegate.Remove.
                        d = System.Threading.Interlocked.CompareExchange(ref handleBadAttribute, (AttributeWriter)Delegate.Remove(d2, value), d);
                    }
                    while (d != d2);
                }
            }

            private void ReadColor(IAttributeValue attrValue, int priority)
            {
                if (attrValue != null)
                {
                    // Only a type -4 value is read as a ColorAttribute. Any other non-null value
                    // is reported as bad and leaves the color untouched.
                    if (attrValue.Type == -4)
                    {
                        SetColor(((ColorAttribute)attrValue).Color, priority);
                        return;
                    }
                    OnHandleBadAttribute(attrValue);
                    return;
                }
                else
                {
                    // A null value clears the color, subject to the usual priority check.
                    SetColor(null, priority);
                }
            }

            private void ReadImage(IAttributeValue attrValue, int index, int priority)
            {
                if (attrValue != null)
                {
                    switch (attrValue.Type)
                    {
                        case -7:
                            PrimitiveAttribute primitive = (PrimitiveAttribute)attrValue;
                            // A type -7 primitive is resolved against its Source location, and the
                            // resolved URI's OriginalString is stored.
                            string uri = InputSource.ResolveUri(primitive.Value, primitive.Source).OriginalString;
                            this[index].SetImage(uri, priority);
                            return;
                        case -5:
                            // A type -5 list is only split into slots at the top level, with child
                            // i going to slot i. A nested one has index != -1, falls through the
                            // switch and is reported as bad.
                            if (index == -1)
                            {
                                MultipleAttribute values = (MultipleAttribute)attrValue;
                                for (int i = 0; i < values.Children.Count; i++)
                                {
                                    ReadImage(values.Children[i], i, priority);
                                }
                                return;
                            }
                            break;
                        case -2:
                            // A type -2 value is stored through ToString; type 1 and a null value
                            // both clear the image.
                            this[index].SetImage(attrValue.ToString(), priority);
                            return;
                        case 1:
                            this[index].SetImage(null, priority);
                            return;
                    }
                    OnHandleBadAttribute(attrValue);
                    return;
                }
                else
                {
                    this[index].SetImage(null, priority);
                }
            }

            private void ReadRepeat(IAttributeValue attrValue, int index, int priority)
            {
                if (attrValue != null)
                {
                    switch (attrValue.Type)
                    {
                        // Single values of type 1, 6, 5 and 2 set both axes at once: both repeat,
                        // only X repeats, only Y repeats, or neither repeats.
                        case 1:
                            this[index].SetRepeat(FillStyle.Repeat, FillStyle.Repeat, priority);
                            return;
                        case 6:
                            this[index].SetRepeat(FillStyle.Repeat, FillStyle.NoRepeat, priority);
                            return;
                        case 5:
                            this[index].SetRepeat(FillStyle.NoRepeat, FillStyle.Repeat, priority);
                            return;
                        case 2:
                            this[index].SetRepeat(FillStyle.NoRepeat, FillStyle.NoRepeat, priority);
                            return;
                        case -6:
                            ListAttribute list = (ListAttribute)attrValue;
                            // A two-value form must have exactly two children; the first sets X
                            // and the second sets Y.
                            if (list.Children.Count != 2)
                            {
                                OnHandleBadAttribute(attrValue);
                                return;
                            }
                            // Child types other than 1, 2 and 3 are skipped for that axis without
                            // a bad-value report.
                            switch (list.Children[0].Type)
                            {
                                case 1:
                                    this[index].SetRepeatX(FillStyle.Repeat, priority);
                                    break;
                                case 2:
                                    this[index].SetRepeatX(FillStyle.NoRepeat, priority);
                                    break;
                                case 3:
                                    this[index].SetRepeatX(FillStyle.Round, priority);
                                    break;
                            }
                            switch (list.Children[1].Type)
                            {
                                case 1:
                                    this[index].SetRepeatY(FillStyle.Repeat, priority);
                                    break;
                                case 2:
                                    this[index].SetRepeatY(FillStyle.NoRepeat, priority);
                                    break;
                                case 3:
                                    this[index].SetRepeatY(FillStyle.Round, priority);
                                    break;
                            }
                            return;
                        case -5:
                            // Per-slot lists are only accepted at the top level; inside a slot
                            // they are reported as bad.
                            if (index != -1)
                            {
                                OnHandleBadAttribute(attrValue);
                                return;
                            }
                            MultipleAttribute values = (MultipleAttribute)attrValue;
                            for (int i = 0; i < values.Children.Count; i++)
                            {
                                ReadRepeat(values.Children[i], i, priority);
                            }
                            return;
                        default:
                            OnHandleBadAttribute(attrValue);
                            return;
                    }
                }
                else
                {
                    // A null value turns off repeating on both axes.
                    this[index].SetRepeat(FillStyle.NoRepeat, FillStyle.NoRepeat, priority);
                }
            }

            private void ReadBorderStyle(IAttributeValue attrValue, int index, int priority)
            {
                if (attrValue != null)
                {
                    // A top-level type -5 value is spread over slots, with child i going to slot
                    // i.
                    if (attrValue.Type == -5 && index == -1)
                    {
                        MultipleAttribute values = (MultipleAttribute)attrValue;
                        for (int i = 0; i < values.Children.Count; i++)
                        {
                            ReadBorderStyle(values.Children[i], i, priority);
                        }
                        return;
                    }
                    // Any positive type code is cast directly to BorderStyle, so the type codes
                    // here follow that enum's values; zero or negative codes are reported as bad.
                    if (attrValue.Type > 0)
                    {
                        this[index].SetBorderStyle((BorderStyle)attrValue.Type, priority);
                        return;
                    }
                    OnHandleBadAttribute(attrValue);
                    return;
                }
                else
                {
                    // A null value sets BorderStyle.None for the slot.
                    this[index].SetBorderStyle(BorderStyle.None, priority);
                }
            }

            private void ReadPosition(IAttributeValue attrValue, int index, int priority)
            {
                if (attrValue != null)
                {
                    switch (attrValue.Type)
                    {
                        case -6:
                            ListAttribute list = (ListAttribute)attrValue;
                            // Only a list of exactly two children is accepted: X from the first,
                            // then Y from the second. Each uses the same slot and priority.
                            if (list.Children.Count == 2)
                            {
                                ReadPositionX(list.Children[0], index, priority);
                                ReadPositionY(list.Children[1], index, priority);
                                return;
                            }
                            break;
                        case -5:
                            if (index == -1)
                            {
                                MultipleAttribute values = (MultipleAttribute)attrValue;
                                for (int i = 0; i < values.Children.Count; i++)
                                {
                                    ReadPosition(values.Children[i], i, priority);
                                }
                                return;
                            }
                            break;
                    }
                    OnHandleBadAttribute(attrValue);
                    return;
                }
                else
                {
                    // A null value clears both coordinates of the slot.
                    this[index].SetPositionX(null, priority);
                    this[index].SetPositionY(null, priority);
                }
            }

            private void ReadPositionX(IAttributeValue attrValue, int index, int priority)
            {
                if (attrValue != null)
                {
                    switch (attrValue.Type)
                    {
                        // Type codes 1, 2 and 3 become fixed percentages of 0, 50 and 100; type -1
                        // is used as a LengthAttribute; anything else is reported as bad.
                        case 1:
                            this[index].SetPositionX(new NumberAttribute(0d, AttributeKind.Percent2), priority);
                            return;
                        case 2:
                            this[index].SetPositionX(new NumberAttribute(50d, AttributeKind.Percent2), priority);
                            return;
                        case 3:
                            this[index].SetPositionX(new NumberAttribute(100d, AttributeKind.Percent2), priority);
                            return;
                        case -1:
                            this[index].SetPositionX((LengthAttribute)attrValue, priority);
                            return;
                        default:
                            OnHandleBadAttribute(attrValue);
                            return;
                    }
                }
                else
                {
                    this[index].SetPositionX(null, priority);
                }
            }

            private void ReadPositionY(IAttributeValue attrValue, int index, int priority)
            {
                if (attrValue != null)
                {
                    switch (attrValue.Type)
                    {
                        // Same mapping as ReadPositionX, applied to the vertical coordinate.
                        case 1:
                            this[index].SetPositionY(new NumberAttribute(0d, AttributeKind.Percent2), priority);
                            return;
                        case 2:
                            this[index].SetPositionY(new NumberAttribute(50d, AttributeKind.Percent2), priority);
                            return;
                        case 3:
                            this[index].SetPositionY(new NumberAttribute(100d, AttributeKind.Percent2), priority);
                            return;
                        case -1:
                            this[index].SetPositionY((LengthAttribute)attrValue, priority);
                            return;
                        default:
                            OnHandleBadAttribute(attrValue);
                            return;
                    }
                }
                else
                {
                    this[index].SetPositionY(null, priority);
                }
            }

            private void ReadClip(IAttributeValue attrValue, int index, int priority)
            {
                if (attrValue != null)
                {
                    // Same slot spreading and positive-code cast as ReadBorderStyle, here into
                    // BorderMode.
                    if (attrValue.Type == -5 && index == -1)
                    {
                        MultipleAttribute values = (MultipleAttribute)attrValue;
                        for (int i = 0; i < values.Children.Count; i++)
                        {
                            ReadClip(values.Children[i], i, priority);
                        }
                        return;
                    }
                    if (attrValue.Type > 0)
                    {
                        this[index].SetClip((BorderMode)attrValue.Type, priority);
                        return;
                    }
                    OnHandleBadAttribute(attrValue);
                    return;
                }
                else
                {
                    // A null value sets BorderMode.Border.
                    this[index].SetClip(BorderMode.Border, priority);
                }
            }

            private void ReadLineStyle(IAttributeValue attrValue, int index, int priority)
            {
                if (attrValue != null)
                {
                    // Same slot spreading and positive-code cast as ReadBorderStyle, here into
                    // LineStyle.
                    if (attrValue.Type == -5 && index == -1)
                    {
                        MultipleAttribute values = (MultipleAttribute)attrValue;
                        for (int i = 0; i < values.Children.Count; i++)
                        {
                            ReadLineStyle(values.Children[i], i, priority);
                        }
                        return;
                    }
                    if (attrValue.Type > 0)
                    {
                        this[index].SetLineStyle((LineStyle)attrValue.Type, priority);
                        return;
                    }
                    OnHandleBadAttribute(attrValue);
                    return;
                }
                else
                {
                    // A null value sets LineStyle.Border.
                    this[index].SetLineStyle(LineStyle.Border, priority);
                }
            }

            private void ReadSize(IAttributeValue attrValue, int index, int priority)
            {
                if (attrValue != null)
                {
                    switch (attrValue.Type)
                    {
                        case -6:
                            ListAttribute list = (ListAttribute)attrValue;
                            // Only a three-child list is accepted: width, height, then keep-ratio.
                            // A null child takes its value from emptyRule rather than being
                            // reported.
                            if (list.Children.Count == 3)
                            {
                                if (list.Children[0] != null)
                                {
                                    switch (list.Children[0].Type)
                                    {
                                        // Type 1 stores a null width and type -1 stores the
                                        // length. Any other type reports the whole list as bad but
                                        // goes on to read height and keep-ratio.
                                        case 1:
                                            this[index].SetSizeX(null, priority);
                                            break;
                                        case -1:
                                            this[index].SetSizeX((LengthAttribute)list.Children[0], priority);
                                            break;
                                        default:
                                            OnHandleBadAttribute(attrValue);
                                            break;
                                    }
                                }
                                else
                                {
                                    this[index].SetSizeX(emptyRule.SizeX, priority);
                                }
                                if (list.Children[1] != null)
                                {
                                    switch (list.Children[1].Type)
                                    {
                                        case 1:
                                            this[index].SetSizeY(null, priority);
                                            break;
                                        case -1:
                                            this[index].SetSizeY((LengthAttribute)list.Children[1], priority);
                                            break;
                                        default:
                                            OnHandleBadAttribute(attrValue);
                                            break;
                                    }
                                }
                                else
                                {
                                    this[index].SetSizeY(emptyRule.SizeY, priority);
                                }
                                if (list.Children[2] != null)
                                {
                                    // Keep-ratio is true only for type 2; every other non-null
                                    // child gives false.
                                    if (list.Children[2].Type == 2)
                                    {
                                        this[index].SetKeepRatio(true, priority);
                                    }
                                    else
                                    {
                                        this[index].SetKeepRatio(false, priority);
                                    }
                                }
                                else
                                {
                                    this[index].SetKeepRatio(emptyRule.KeepRatio, priority);
                                }
                                return;
                            }
                            break;
                        case -5:
                            if (index == -1)
                            {
                                MultipleAttribute values = (MultipleAttribute)attrValue;
                                for (int i = 0; i < values.Children.Count; i++)
                                {
                                    ReadSize(values.Children[i], i, priority);
                                }
                                return;
                            }
                            break;
                    }
                    OnHandleBadAttribute(attrValue);
                    return;
                }
                else
                {
                    // A null value resets width, height and keep-ratio to emptyRule's values.
                    this[index].SetSizeX(emptyRule.SizeX, priority);
                    this[index].SetSizeY(emptyRule.SizeY, priority);
                    this[index].SetKeepRatio(emptyRule.KeepRatio, priority);
                }
            }

            private void ReadDisplay(IAttributeValue attrValue, int priority)
            {
                if (attrValue != null)
                {
                    // A positive type code is cast to Alignment2; other codes are reported as bad.
                    if (attrValue.Type > 0)
                    {
                        SetDisplay((Alignment2)attrValue.Type, priority);
                        return;
                    }
                    OnHandleBadAttribute(attrValue);
                    return;
                }
                else
                {
                    // A null value copies the display value of source, which after SetParent is
                    // the parent's value.
                    SetDisplay(source.display, priority);
                }
            }

            private void ReadAll(IAttributeValue attrValue, int index, int priority)
            {
                if (attrValue != null)
                {
                    switch (attrValue.Type)
                    {
                        case -6:
                            ListAttribute list = (ListAttribute)attrValue;
                            // Only an eight-child list is accepted, and it feeds each reader in a
                            // fixed order at the same slot and priority. A top-level per-slot list
                            // calls ReadColor once per slot, so with equal priorities the last
                            // slot's color is kept.
                            if (list.Children.Count == 8)
                            {
                                ReadColor(list.Children[0], priority);
                                ReadImage(list.Children[1], index, priority);
                                ReadRepeat(list.Children[2], index, priority);
                                ReadPosition(list.Children[3], index, priority);
                                ReadSize(list.Children[4], index, priority);
                                ReadBorderStyle(list.Children[5], index, priority);
                                ReadClip(list.Children[6], index, priority);
                                ReadLineStyle(list.Children[7], index, priority);
                                return;
                            }
                            break;
                        case -5:
                            // Nested per-slot lists are reported as bad. A null value for this
                            // attribute changes nothing.
                            if (index == -1)
                            {
                                MultipleAttribute values = (MultipleAttribute)attrValue;
                                for (int i = 0; i < values.Children.Count; i++)
                                {
                                    ReadAll(values.Children[i], i, priority);
                                }
                                return;
                            }
                            break;
                    }
                    OnHandleBadAttribute(attrValue);
                }
            }
        }
    }
}
