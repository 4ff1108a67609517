/*
 * Builds the category controls for the tax grid: an expand button for a category row and an
 * optional indicator element, both loaded from the TaxGrid's template properties for the row's
 * nesting level. CreateDefaultToggleButton gets its button from CrateCategoryExpander, binds the
 * expanded state, and sets text styled from TaxGridSettings for that level. Templates are loaded
 * on every call, so each returned element is a new instance.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using ExpandButton = LorroTia.EvriVia.WpfControls.CustomControls.ExpandButton;

namespace LorroTia.EvriVia.WpfControls.CustomControls.TaxGrid.Logic.Controller
{
    internal class ControlFactory : IControlFactory
    {
        public ButtonBase CreateDefaultToggleButton(string content, Style style, Binding isExpandedBinding, int categoryLevel, TaxGrid taxGrid, TaxGridSettings settings = null)
        {
            // The button comes from the level's template or falls back to a new ExpandButton, so
            // it is never null here.
            ButtonBase button = this.CrateCategoryExpander(taxGrid, categoryLevel);

            // The binding is applied only to an ExpandButton; a template that yields any other
            // ButtonBase gets no binding.
            if (isExpandedBinding != null)
            {
                ExpandButton expandButton = button as ExpandButton;
                if (expandButton != null)
                {
                    expandButton.SetBinding(ExpandButton.IsExpandedProperty, isExpandedBinding);
                }
            }

            if (settings != null)
            {
                Brush foreColor = Brushes.Black;
                FontWeight fontWeight = FontWeights.Normal;
                // Levels 0 to 6 pick their own brush and weight; any other level keeps black and
                // Normal. A null brush in the settings also falls back to black, while the weight
                // is taken as set.
                switch (categoryLevel)
                {
                    case 0:
                        foreColor = settings.ForeColorLevelZero ?? foreColor;
                        fontWeight = settings.FontWeightLevelZero;
                        break;
                    case 1:
                        foreColor = settings.ForeColorLevelOne ?? foreColor;
                        fontWeight = settings.FontWeightLevelOne;
                        break;
                    case 2:
                        foreColor = settings.ForeColorLevelTwo ?? foreColor;
                        fontWeight = settings.FontWeightLevelTwo;
                        break;
                    case 3:
                        foreColor = settings.ForeColorLevelThree ?? foreColor;
                        fontWeight = settings.FontWeightLevelThree;
                        break;
                    case 4:
                        foreColor = settings.ForeColorLevelFour ?? foreColor;
                        fontWeight = settings.FontWeightLevelFour;
                        break;
                    case 5:
                        foreColor = settings.ForeColorLevelFive ?? foreColor;
                        fontWeight = settings.FontWeightLevelFive;
                        break;
                    case 6:
                        foreColor = settings.ForeColorLevelSix ?? foreColor;
                        fontWeight = settings.FontWeightLevelSix;
                        break;
                }

                TextBlock textBlock = new TextBlock { Text = content, Foreground = foreColor, FontWeight = fontWeight };
                button.Content = textBlock;
            }
            else
            {
                // Without settings the raw string is the content, so the button's own template and
                // style decide how it looks.
                button.Content = content;
            }

            // These are local values, which in WPF take precedence over setters of the Style
            // assigned below, so that style can't change alignment or border thickness.
            button.VerticalAlignment = VerticalAlignment.Stretch;
            button.VerticalContentAlignment = VerticalAlignment.Center;
            button.HorizontalContentAlignment = HorizontalAlignment.Stretch;
            button.HorizontalAlignment = HorizontalAlignment.Stretch;
            button.BorderThickness = new Thickness(0);

            if (style != null)
            {
                button.Style = style;
            }

            return button;
        }

        public UIElement CrateCategoryIndicator(TaxGrid taxGrid, int categoryLevel)
        {
            // Level 0 has no indicator; levels 1 to 5 use their matching template, and every other
            // value, 6 and negatives included, uses the level-six one. A missing template, or
            // content that isn't a UIElement, gives null.
            switch (categoryLevel)
            {
                case 0:
                    return null;
                case 1:
                    return taxGrid.CategoryLevelOneIndicatorTemplate?.LoadContent() as UIElement;
                case 2:
                    return taxGrid.CategoryLevelTwoIndicatorTemplate?.LoadContent() as UIElement;
                case 3:
                    return taxGrid.CategoryLevelThreeIndicatorTemplate?.LoadContent() as UIElement;
                case 4:
                    return taxGrid.CategoryLevelFourIndicatorTemplate?.LoadContent() as UIElement;
                case 5:
                    return taxGrid.CategoryLevelFiveIndicatorTemplate?.LoadContent() as UIElement;
                default:
                    return taxGrid.CategoryLevelSixIndicatorTemplate?.LoadContent() as UIElement;
            }
        }

        public ButtonBase CrateCategoryExpander(TaxGrid taxGrid, int categoryLevel)
        {
            ButtonBase button = null;
            // Levels are shifted by one against the indicator: level 0 loads the level-one button
            // template and level 5 the level-six one.
            switch (categoryLevel)
            {
                case 0:
                    button = taxGrid.CategoryLevelOneExpandButtonTemplate?.LoadContent() as ButtonBase;
                    break;
                case 1:
                    button = taxGrid.CategoryLevelTwoExpandButtonTemplate?.LoadContent() as ButtonBase;
                    break;
                case 2:
                    button = taxGrid.CategoryLevelThreeExpandButtonTemplate?.LoadContent() as ButtonBase;
                    break;
                case 3:
                    button = taxGrid.CategoryLevelFourExpandButtonTemplate?.LoadContent() as ButtonBase;
                    break;
                case 4:
                    button = taxGrid.CategoryLevelFiveExpandButtonTemplate?.LoadContent() as ButtonBase;
                    break;
                case 5:
                    button = taxGrid.CategoryLevelSixExpandButtonTemplate?.LoadContent() as ButtonBase;
                    break;
            }

            // Any other level, a missing template, or content that isn't a ButtonBase ends here
            // with a default ExpandButton.
            if (button == null)
            {
                button = new ExpandButton();
            }

            return button;
        }
    }
}
