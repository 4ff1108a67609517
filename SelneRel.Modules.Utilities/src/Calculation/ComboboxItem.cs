namespace SelneRel.Modules.Utilities.Calculation
{
    /// <summary>
    /// A value offered in a combo box with the text shown for it.
    /// </summary>
    public class ComboboxItem<T>
    {
        public ComboboxItem(T value, string text)
        {
            Value = value;
            Text = text;
        }

        public T Value { get; }

        public string Text { get; }

        public override string ToString()
        {
            return Text;
        }
    }
}
