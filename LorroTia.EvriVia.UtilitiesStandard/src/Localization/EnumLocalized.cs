namespace LorroTia.EvriVia.UtilitiesStandard.Localization
{
    /// <summary>
    /// A value together with its text for display, for example in a combo box.
    /// </summary>
    public class EnumLocalized<T>
    {
        public EnumLocalized(T value, string description)
        {
            this.Value = value;
            this.Description = description;
        }

        public T Value { get; }

        public string Description { get; }

        public override string ToString()
        {
            return this.Description;
        }
    }
}
