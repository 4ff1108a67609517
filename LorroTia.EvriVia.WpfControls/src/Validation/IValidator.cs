namespace LorroTia.EvriVia.WpfControls.Validation
{
    /// <summary>
    /// Checks one property value for ViewModelBase. A failed check returns false and the message to
    /// show for the property.
    /// </summary>
    public interface IValidator
    {
        bool Validate(object value, out string message);
    }
}
