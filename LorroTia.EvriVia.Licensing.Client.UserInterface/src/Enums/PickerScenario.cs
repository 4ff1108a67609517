namespace LorroTia.EvriVia.Licensing.Client.UserInterface.Enums
{
    /// <summary>
    /// Why the licence dialog asks for a key or licence: no key yet, no valid licence for the
    /// stored key, or a valid licence whose key may be changed.
    /// </summary>
    public enum PickerScenario
    {
        NoKey,
        NoValidLicense,
        ChangeKey
    }
}
