/*
 * Shows a decimal EditValue in the template's TextBox as formatted text and turns each edit back
 * into a decimal. A text change is parsed in the current culture after its group separators are
 * removed, written through SetValue (and so through CoerceEditValue), and then the text is rebuilt
 * from the stored value by SetText, with the caret moved by the number of group separators gained
 * or lost. Preview key and text handlers step the caret over separators, replace a lone formatted
 * zero with a typed digit and turn the negative sign into a sign flip, with isNegativeZero keeping
 * a sign on zero. The text and value handlers share one ValueUpdateController: each returns early
 * while IsUpdating is set and otherwise does its work inside a BeginUpdate scope, so their own
 * writes to Text or EditValue are not processed a second time.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.CustomControls.Helper;

namespace LorroTia.EvriVia.WpfControls.CustomControls
{
    [TemplatePart(Name = TEMPLATE_PART_TEXTBOX, Type = typeof(Viewbox))]
    public class NumericTextBox : Control
    {
        #region Fields

        /// <summary>
        /// OnApplyTemplate looks up the template child by this name and uses it only if it is a
        /// TextBox; otherwise no handler is attached and SetText has nothing to write to.
        /// </summary>
        private const string TEMPLATE_PART_TEXTBOX = "PART_TextBox";
        /// <summary>
        /// Standard numeric format for decimal.ToString: "N" adds group separators and the
        /// culture's default number of decimals, e.g. 1234.5 shows as 1,234.50 under en-US.
        /// </summary>
        private const string DEFAULT_DISPLAY_FORMAT = "N";

        private readonly ValueUpdateController updateController = new ValueUpdateController();

        private TextBox? textBox;
        /// <summary>
        /// Set by any mouse press on the text box and cleared only on lost focus; while it is set,
        /// OnGotFocus skips select-all so a click can place the caret.
        /// </summary>
        private bool isMouseDown;
        /// <summary>
        /// Zero formatted with DisplayFormat in the current culture, built on first use in
        /// HandleSingleCharWithValueZero and reset to null when DisplayFormat changes.
        /// </summary>
        private string? zeroDisplayValue;
        /// <summary>
        /// Set when the user types the negative sign on a zero value. SetText prepends the sign
        /// from this flag rather than from the decimal, SetValue clears it for any non-zero value
        /// and HandleNegativeSign toggles it.
        /// </summary>
        private bool isNegativeZero;

        #endregion

        #region DependencyProperties

        /// <summary>
        /// Bounds used by CoerceEditValue, null meaning no bound on that side; no change callback
        /// re-coerces the current EditValue, so a new bound affects only later writes.
        /// </summary>
        public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register(PropertyHelper<NumericTextBox>.GetPropertyName(p => p.MinValue), typeof(int?), typeof(NumericTextBox), new PropertyMetadata(null));
        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register(PropertyHelper<NumericTextBox>.GetPropertyName(p => p.MaxValue), typeof(int?), typeof(NumericTextBox), new PropertyMetadata(null));
        /// <summary>
        /// Default is a boxed 0m. It binds two-way, pushes to the source on lost focus or on
        /// Return, and every write passes CoerceEditValue before OnEditValueChanged, so the text
        /// shows the clamped value.
        /// </summary>
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(PropertyHelper<NumericTextBox>.GetPropertyName(p => p.EditValue), typeof(object), typeof(NumericTextBox), new FrameworkPropertyMetadata(0m, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnEditValueChanged, CoerceEditValue, false, UpdateSourceTrigger.LostFocus));
        public static readonly DependencyProperty AllowNullInputProperty = DependencyProperty.Register(PropertyHelper<NumericTextBox>.GetPropertyName(p => p.AllowNullInput), typeof(bool), typeof(NumericTextBox), new PropertyMetadata(false));
        /// <summary>
        /// Any decimal.ToString format string; a change clears the cached zero text and reformats.
        /// </summary>
        public static readonly DependencyProperty DisplayFormatProperty = DependencyProperty.Register(PropertyHelper<NumericTextBox>.GetPropertyName(p => p.DisplayFormat), typeof(string), typeof(NumericTextBox), new FrameworkPropertyMetadata(DEFAULT_DISPLAY_FORMAT, OnDisplayFormatChanged) { BindsTwoWayByDefault = false });
        public static readonly DependencyProperty TextAlignmentProperty = DependencyProperty.Register(PropertyHelper<NumericTextBox>.GetPropertyName(p => p.TextAlignment), typeof(TextAlignment), typeof(NumericTextBox), new PropertyMetadata(TextAlignment.Left));
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(PropertyHelper<NumericTextBox>.GetPropertyName(p => p.IsReadOnly), typeof(bool), typeof(NumericTextBox), new PropertyMetadata(false));

        #endregion

        #region Con-/Destruction

        static NumericTextBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NumericTextBox), new FrameworkPropertyMetadata(typeof(NumericTextBox)));
        }

        #endregion

        #region Properties

        public int? MinValue
        {
            get { return (int?)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        public int? MaxValue
        {
            get { return (int?)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        public object EditValue
        {
            get { return GetValue(EditValueProperty); }
            set { SetValue(EditValueProperty, value); }
        }

        public bool AllowNullInput
        {
            get { return (bool)GetValue(AllowNullInputProperty); }
            set { SetValue(AllowNullInputProperty, value); }
        }

        public string DisplayFormat
        {
            get { return (string)GetValue(DisplayFormatProperty); }
            set { SetValue(DisplayFormatProperty, value); }
        }

        public TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Attaches all handlers to the template's text box, then runs OnEditValueChanged once so
        /// the text shows an EditValue that may have been set before the template existed.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            textBox = GetTemplateChild(TEMPLATE_PART_TEXTBOX) as TextBox;
            if (textBox != null)
            {
                textBox.Height = 20;
                textBox.PreviewTextInput += OnPreviewTextInput;
                textBox.TextChanged += OnTextChanged;
                textBox.PreviewKeyDown += OnPreviewKeyDown;
                textBox.KeyDown += TextBoxOnKeyDown;
                textBox.GotFocus += OnGotFocus;
                textBox.PreviewMouseDown += OnPreviewMouseDown;
                textBox.LostFocus += OnLostFocus;
                textBox.MouseDoubleClick += OnMouseDoubleClick;

                OnEditValueChanged();
            }
        }

        /// <summary>
        /// Return commits the value to the binding source at once instead of waiting for lost
        /// focus; without a binding the null-conditional call does nothing.
        /// </summary>
        private void TextBoxOnKeyDown(object sender, KeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.Key == Key.Return)
            {
                GetBindingExpression(EditValueProperty)?.UpdateSource();
            }
        }

        /// <summary>
        /// Focus from the keyboard, e.g. Tab, selects all text; focus gained through a mouse press
        /// keeps the clicked caret position.
        /// </summary>
        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            if (isMouseDown)
            {
                return;
            }

            textBox.SelectionStart = 0;
            textBox.SelectionLength = textBox.Text.Length;
        }

        /// <summary>
        /// Selects the whole text, separators and sign included, rather than one word.
        /// </summary>
        private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            textBox.SelectionStart = 0;
            textBox.SelectionLength = textBox.Text.Length;
        }

        private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            isMouseDown = true;
        }

        /// <summary>
        /// Resetting the flag lets the next keyboard focus select all again.
        /// </summary>
        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            isMouseDown = false;
            textBox.SelectionLength = 0;
        }

        private void OnTextChanged(object sender, TextChangedEventArgs textChangedEventArgs)
        {
            if (updateController.IsUpdating)
            {
                return;
            }

            using (updateController.BeginUpdate())
            {
                // Cleared text becomes null or 0m depending on AllowNullInput, and SetText shows
                // that as empty text or formatted zero.
                if (string.IsNullOrEmpty(textBox.Text))
                {
                    SetValue(null);
                    SetText();
                    return;
                }

                // Separators are stripped first because typing between them breaks the grouping;
                // e.g. 1,2345.00 under en-US parses as 12345.00.
                if (decimal.TryParse(textBox.Text.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator, string.Empty), NumberStyles.Number, CultureInfo.CurrentCulture, out var newValue))
                {
                    SetValue(newValue);
                    var selectionIndex = textBox.SelectionStart;
                    // The caret moves by the change in group separators left of it. E.g. 123.00
                    // with the caret at 3, typing 4 gives 1234.00 with the caret at 4 and no
                    // separator before it; the new text 1,234.00 has one separator in its first 4
                    // characters, so the difference is -1 and the caret goes to 5, just after the
                    // 4.
                    var oldNumberOfGroupSeparatorBeforeSelectionIndex = this.GetNumberOfGroupSeparatorsBeforeIndex(selectionIndex);

                    SetText();

                    // Formatting can shorten the text, so the index is capped at the new length
                    // before counting.
                    var selectionIndexForSetText = Math.Min(selectionIndex, textBox.Text.Length);
                    var newNumberOfGroupSeparatorBeforeSelectionIndex = this.GetNumberOfGroupSeparatorsBeforeIndex(selectionIndexForSetText);
                    var decimalDifferenceOfGroupSeparators = oldNumberOfGroupSeparatorBeforeSelectionIndex - newNumberOfGroupSeparatorBeforeSelectionIndex;

                    TrySetCursorIndex(selectionIndex - decimalDifferenceOfGroupSeparators);
                    return;
                }

                // Unparsable text, such as a typed letter, is replaced by the formatted current
                // value, and the caret is put one place left of where it stood after the edit.
                var selectionIndexWithoutNotValidInput = textBox.SelectionStart - 1;
                SetText();

                TrySetCursorIndex(selectionIndexWithoutNotValidInput);
                textChangedEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// Backspace or Delete next to a decimal or group separator only moves the caret over it,
        /// so the separator is not removed. E.g. in 1,234.50 with the caret after the '.',
        /// Backspace moves it before the '.' and the next Backspace removes the 4. A caret at index
        /// 0, or a separator that is the last character, is left to the TextBox.
        /// </summary>
        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (IsReadOnly)
            {
                return;
            }

            if (e.Key == Key.Back)
            {
                var decimalSeparatorLength = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.Length;
                var newIndex = textBox.SelectionStart - decimalSeparatorLength;
                if (newIndex > 0 && textBox.Text.Length > (newIndex + decimalSeparatorLength))
                {
                    var oneCharBeforeCursor = textBox.Text.Substring(newIndex, decimalSeparatorLength);
                    if ((string.Equals(oneCharBeforeCursor, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)) || (string.Equals(oneCharBeforeCursor, CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator)))
                    {
                        textBox.SelectionStart -= 1;
                        e.Handled = true;
                    }
                }
            }
            else if (e.Key == Key.Delete)
            {
                var decimalSeparatorLength = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.Length;
                var selectionIndex = textBox.SelectionStart;
                if (selectionIndex > 0 && textBox.Text.Length > (selectionIndex + decimalSeparatorLength))
                {
                    var charBehindCursor = textBox.Text.Substring(selectionIndex, decimalSeparatorLength);
                    if ((string.Equals(charBehindCursor, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)) || (string.Equals(charBehindCursor, CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator)))
                    {
                        textBox.SelectionStart += 1;
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Runs the three input rules in order: separator step, lone-zero replacement, sign flip.
        /// Each acts only on its own kind of input and may set Handled. The open update scope makes
        /// OnTextChanged and OnEditValueChanged skip the writes these rules make.
        /// </summary>
        private void OnPreviewTextInput(object sender, TextCompositionEventArgs textCompositionEventArgs)
        {
            if (updateController.IsUpdating)
            {
                return;
            }

            using (updateController.BeginUpdate())
            {
                if (!IsReadOnly)
                {
                    HandleNumberDecimalSeparator(textCompositionEventArgs);
                    HandleSingleCharWithValueZero(textCompositionEventArgs);
                    HandleNegativeSign(textCompositionEventArgs);
                }
            }
        }

        private static void OnEditValueChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            ((NumericTextBox)dependencyObject).OnEditValueChanged();
        }

        private static void OnDisplayFormatChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            ((NumericTextBox)dependencyObject).OnDisplayFormatChanged();
        }

        /// <summary>
        /// Counts by comparing the text left of the index before and after the separators are
        /// removed; an index outside 0..Length counts as zero, and with a multi-character separator
        /// the result is a character count.
        /// </summary>
        private int GetNumberOfGroupSeparatorsBeforeIndex(int selectionIndex)
        {
            var selectedText = string.Empty;
            if (selectionIndex >= 0 && selectionIndex <= textBox.Text.Length)
            {
                selectedText = textBox.Text.Substring(0, selectionIndex);
            }

            var newNumberOfGroupSeparatorBeforeSelectionIndex = selectedText.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator, string.Empty);
            return selectedText.Length - newNumberOfGroupSeparatorBeforeSelectionIndex.Length;
        }

        /// <summary>
        /// A negative index or one beyond Length + 1 sends the caret to the start.
        /// </summary>
        private void TrySetCursorIndex(int selectecionIndex)
        {
            if (selectecionIndex < 0 || selectecionIndex > (textBox.Text.Length + 1))
            {
                selectecionIndex = 0;
            }

            textBox.SelectionStart = selectecionIndex;
        }

        /// <summary>
        /// The typed negative sign is never inserted; it is always marked handled and, unless
        /// MinValue is at least 0, negates the current value.
        /// </summary>
        private void HandleNegativeSign(TextCompositionEventArgs textCompositionEventArgs)
        {
            if (textCompositionEventArgs.Text == CultureInfo.CurrentCulture.NumberFormat.NegativeSign)
            {
                if (!((MinValue is { } minVal) && (minVal >= 0))) // always skip input if MinValue >= 0
                {
                    // With all text selected the value is taken as zero, so typing the sign over a
                    // selection leads to a shown -0.
                    var currentValue = GetCurrentValue();
                    // special case if everything is selected
                    if (textBox.SelectionLength == textBox.Text.Length)
                        currentValue = 0m;

                    if (currentValue != null)
                    {
                        currentValue = decimal.Negate(currentValue.Value);

                        // Negating zero gives zero, so the sign is kept in isNegativeZero instead;
                        // a second sign on -0 turns it back to 0.
                        if (currentValue == 0)
                        {
                            isNegativeZero = !isNegativeZero;
                        }
                    }

                    var previousSelectionIndex = textBox.SelectionStart;
                    // Empty text keeps the value null so SetValue applies the AllowNullInput rule.
                    if (string.IsNullOrEmpty(textBox.Text))
                    {
                        currentValue = null;
                    }

                    SetValue(currentValue);
                    SetText();
                    // Negative zero puts the caret at the end. Otherwise the caret moves right by
                    // the sign length when the value turns negative and left when it turns
                    // non-negative, e.g. 1,234.00 with the caret at 2 becomes -1,234.00 with the
                    // caret at 3.
                    if (isNegativeZero)
                    {
                        textBox.SelectionStart = textBox.Text.Length;
                    }
                    else if (previousSelectionIndex > 0)
                    {
                        textBox.SelectionStart = !(currentValue >= 0m) ? textBox.SelectionStart = Math.Min(textBox.Text.Length, previousSelectionIndex + CultureInfo.CurrentCulture.NumberFormat.NegativeSign.Length) : Math.Max(0, previousSelectionIndex - CultureInfo.CurrentCulture.NumberFormat.NegativeSign.Length);
                    }
                }

                textCompositionEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// When the text is exactly the formatted zero and the caret is at the start, a typed digit
        /// replaces the zero instead of being put before it, and the caret goes to the decimal
        /// separator. E.g. with "N" under en-US, 0.00 and typing 7 gives 7.00 with the caret at 1.
        /// </summary>
        private void HandleSingleCharWithValueZero(TextCompositionEventArgs textCompositionEventArgs)
        {
            if (textCompositionEventArgs.Text.Length == 1)
            {
                if (zeroDisplayValue == null)
                {
                    zeroDisplayValue = decimal.Zero.ToString(DisplayFormat);
                }

                // The text comparison ignores case.
                if (string.Equals(textBox.Text, zeroDisplayValue, StringComparison.OrdinalIgnoreCase) && (textBox.SelectionStart == 0) && char.IsDigit(textCompositionEventArgs.Text[0]) && decimal.TryParse(textCompositionEventArgs.Text, out var newValue))
                {
                    SetValue(newValue);
                    SetText();

                    var indexOfNumberDecimalSeparator = textBox.Text.IndexOf(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, StringComparison.Ordinal);
                    // For a format without a decimal separator, the caret goes to the end.
                    if (indexOfNumberDecimalSeparator < 0 && textBox.Text.Length > 0)
                    {
                        indexOfNumberDecimalSeparator = textBox.Text.Length;
                    }

                    textBox.SelectionStart = indexOfNumberDecimalSeparator;

                    textCompositionEventArgs.Handled = true;
                }
            }
        }

        /// <summary>
        /// Typing the decimal separator just before the existing one steps over it instead of
        /// inserting a second, e.g. 12|.50 becomes 12.|50. At index 0, or when the separator is
        /// last, the input is left to the TextBox and OnTextChanged parsing.
        /// </summary>
        private void HandleNumberDecimalSeparator(TextCompositionEventArgs textCompositionEventArgs)
        {
            if (!string.IsNullOrEmpty(textCompositionEventArgs.Text) && string.Equals(textCompositionEventArgs.Text, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator))
            {
                var decimalSeparatorLength = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.Length;
                var selectionIndex = textBox.SelectionStart;
                if (selectionIndex > 0 && textBox.Text.Length > (selectionIndex + decimalSeparatorLength))
                {
                    var charBehindCursor = textBox.Text.Substring(selectionIndex, decimalSeparatorLength);
                    if (string.Equals(charBehindCursor, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator))
                    {
                        textBox.SelectionStart += 1;
                        textCompositionEventArgs.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the text only from EditValue, never from what was typed. Null shows empty text,
        /// and zero with isNegativeZero gets the culture's negative sign in front.
        /// </summary>
        private void SetText()
        {
            if (textBox != null)
            {
                var currentValue = GetCurrentValue();
                if (currentValue is not { } cVal)
                {
                    textBox.Text = string.Empty;
                }
                else
                {
                    textBox.Text = cVal.ToString(DisplayFormat);
                    if (cVal == 0 && isNegativeZero)
                    {
                        textBox.Text = CultureInfo.CurrentCulture.NumberFormat.NegativeSign + textBox.Text;
                    }
                }
            }
        }

        /// <summary>
        /// Reformats after a write to EditValue from outside; writes made inside the text handlers
        /// are skipped here.
        /// </summary>
        private void OnEditValueChanged()
        {
            if (updateController.IsUpdating)
            {
                return;
            }

            using (updateController.BeginUpdate())
            {
                SetText();
            }
        }

        /// <summary>
        /// The cached zero text depends on the format, so it is dropped before reformatting.
        /// </summary>
        private void OnDisplayFormatChanged()
        {
            if (updateController.IsUpdating)
            {
                return;
            }

            using (updateController.BeginUpdate())
            {
                zeroDisplayValue = null;
                SetText();
            }
        }

        /// <summary>
        /// EditValue must hold a boxed decimal or null; any other boxed type, such as an int, makes
        /// the cast throw InvalidCastException.
        /// </summary>
        private decimal? GetCurrentValue()
        {
            decimal? currentValue = null;
            if (EditValue != null)
            {
                currentValue = (decimal)EditValue;
            }

            return currentValue;
        }

        /// <summary>
        /// Null becomes null only when AllowNullInput is set, otherwise 0m. Any non-zero value
        /// clears isNegativeZero, while zero keeps it, so a -0 keeps its sign through reformatting.
        /// Each write passes CoerceEditValue, so EditValue may end up clamped.
        /// </summary>
        private void SetValue(decimal? value)
        {
            if (value != null)
            {
                EditValue = value.Value;
                if (value.Value != 0)
                {
                    this.isNegativeZero = false;
                }
            }
            else
            {
                if (AllowNullInput)
                {
                    EditValue = null;
                }
                else
                {
                    EditValue = decimal.Zero;
                }
            }
        }

        /// <summary>
        /// Method used to limit value to min and max.
        /// </summary>
        /// <param name="dependencyObject">The control whose value is limited.</param>
        /// <param name="baseValue">The value that will be limited.</param>
        private static object? CoerceEditValue(DependencyObject dependencyObject, object? baseValue)
        {
            // Clamps the min bound first, then the max bound, so with MinValue above MaxValue the
            // result is MaxValue. E.g. with Min 0 and Max 100, -5 becomes 0 and 250 becomes 100;
            // null passes through unchanged.
            var numericTextBox = (NumericTextBox)dependencyObject;
            if (baseValue != null)
            {
                var newValue = (decimal)baseValue;
                if (numericTextBox.MinValue.HasValue)
                {
                    if (newValue <= numericTextBox.MinValue.Value)
                    {
                        newValue = numericTextBox.MinValue.Value;
                    }
                }

                if (numericTextBox.MaxValue.HasValue)
                {
                    if (newValue >= numericTextBox.MaxValue.Value)
                    {
                        newValue = numericTextBox.MaxValue.Value;
                    }
                }

                // ReSharper disable once RedundantCast
                return (decimal)newValue;
            }

            return null;
        }

        #endregion
    }
}
