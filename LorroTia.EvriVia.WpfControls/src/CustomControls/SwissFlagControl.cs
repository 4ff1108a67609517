/*
 * Shows one flag element inside a templated control, picked by the two-letter code in the Canton
 * dependency property, which defaults to "CH". Two paths run SetFlag: the property-changed
 * callback on every Canton change, and OnApplyTemplate once the template's Viewbox part exists.
 * Before the template is applied the Viewbox field is null, so changes made then are ignored, and
 * OnApplyTemplate later renders whatever value is current. Codes are compared in upper case, and a
 * null, empty or unmatched code falls through to the CH element.
 */
using System;
using System.Globalization;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using LorroTia.EvriVia.UtilitiesStandard;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.UserControls.SwissCantons;

namespace LorroTia.EvriVia.WpfControls.CustomControls
{
    /// <summary>
    /// The template must supply a Viewbox named PART_FlagContent; if the part is missing or is
    /// another type, the field stays null and no flag is ever shown.
    /// </summary>
    [TemplatePart(Name = "PART_FlagContent", Type = typeof(Viewbox))]
    public class SwissFlagControl : Control
    {
        /// <summary>
        /// Null until OnApplyTemplate finds the template part; SetFlag uses null as its "not ready
        /// yet" signal.
        /// </summary>
        private Viewbox content;

        /// <summary>
        /// Default value of Canton; "CH" has no case of its own in SetFlag and is served by the
        /// default branch.
        /// </summary>
        private const string FEDERAL_AS_DEFAULT_CANTON = "CH";

        // Using a DependencyProperty as the backing store for Canton.
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CantonProperty = DependencyProperty.Register(PropertyHelper<SwissFlagControl>.GetPropertyName(p => p.Canton), typeof(string), typeof(SwissFlagControl), new PropertyMetadata(FEDERAL_AS_DEFAULT_CANTON, CantonValueChanged));

        static SwissFlagControl()
        {
            // This OverrideMetadata call tells the system that this element wants to provide a style that is different than its base class.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SwissFlagControl), new FrameworkPropertyMetadata(typeof(SwissFlagControl)));
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The as-cast yields null rather than throwing when the part is absent or of the wrong
            // type.
            content = GetTemplateChild("PART_FlagContent") as Viewbox;

            // Renders the current Canton, because any value set before the template existed was
            // ignored by SetFlag.
            SetFlag();
        }

        /// <summary>
        /// Gets or sets the canton.
        /// </summary>
        public string Canton
        {
            get { return (string)GetValue(CantonProperty); }
            set { SetValue(CantonProperty, value); }
        }

        /// <summary>
        /// Runs on every Canton change; the cast holds because the property is registered only for
        /// this type.
        /// </summary>
        private static void CantonValueChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var sender = (SwissFlagControl)dependencyObject;
            // Before the template is applied this call returns early, and OnApplyTemplate catches
            // up later.
            sender.SetFlag();
        }

        private void SetFlag()
        {
            // No Viewbox yet means there is nowhere to put the flag, so the change is dropped and
            // left for OnApplyTemplate.
            if (content == null)
            {
                return;
            }

            // A null Canton stays empty here and therefore lands in the default branch.
            var canton = string.Empty;

            if (Canton != null)
            {
                // Invariant upper-casing makes the match case-insensitive in every culture, e.g.
                // "zh" becomes "ZH".
                canton = Canton.ToUpper(CultureInfo.InvariantCulture);
            }

            switch (canton)
            {
                case "AG":
                    // Each case builds a new element and replaces the Viewbox's previous child, so
                    // even setting the same code again creates a fresh instance.
                    content.Child = new AG();
                    break;
                case "AI":
                    content.Child = new AI();
                    break;
                case "AR":
                    content.Child = new AR();
                    break;
                case "BE":
                    content.Child = new BE();
                    break;
                case "BL":
                    content.Child = new BL();
                    break;
                case "BS":
                    content.Child = new BS();
                    break;
                case "FR":
                    content.Child = new FR();
                    break;
                case "GE":
                    content.Child = new GE();
                    break;
                case "GL":
                    content.Child = new GL();
                    break;
                case "GR":
                    content.Child = new GR();
                    break;
                case "JU":
                    content.Child = new JU();
                    break;
                case "LU":
                    content.Child = new LU();
                    break;
                case "NE":
                    content.Child = new NE();
                    break;
                case "NW":
                    content.Child = new NW();
                    break;
                case "OW":
                    content.Child = new OW();
                    break;
                case "SG":
                    content.Child = new SG();
                    break;
                case "SH":
                    content.Child = new SH();
                    break;
                case "SO":
                    content.Child = new SO();
                    break;
                case "SZ":
                    content.Child = new SZ();
                    break;
                case "TG":
                    content.Child = new TG();
                    break;
                case "TI":
                    content.Child = new TI();
                    break;
                case "UR":
                    content.Child = new UR();
                    break;
                case "VD":
                    content.Child = new VD();
                    break;
                case "VS":
                    content.Child = new VS();
                    break;
                case "ZG":
                    content.Child = new ZG();
                    break;
                case "ZH":
                    content.Child = new ZH();
                    break;
                default:
                    // Catches "CH", the empty string from a null Canton, and every unknown code
                    // such as "XX".
                    content.Child = new CH();
                    break;
            }
        }
    }
}
