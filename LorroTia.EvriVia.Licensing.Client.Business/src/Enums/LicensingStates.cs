namespace LorroTia.EvriVia.Licensing.Client.Business.Enums
{
    /// <summary>
    /// Whether a licensee's key is stored (in the user profile or the application directory).
    /// </summary>
    public enum KeyState
    {
        NoKey,
        ValidKey
    }

    /// <summary>
    /// The state of the stored licence: none, unreadable or not signed by the licence server,
    /// issued for another key, or valid.
    /// </summary>
    public enum LicenseState
    {
        NoLicense,
        InvalidLicense,
        WrongKey,
        Valid
    }

    /// <summary>
    /// The outcome of asking the licence server for a new licence.
    /// </summary>
    public enum UpdateState
    {
        Updated,
        NoKey,
        NoConnection,
        Refused
    }

    /// <summary>
    /// Whether the client talks to the live or to a test licence server.
    /// </summary>
    public enum LicenseMode
    {
        Live,
        Test
    }
}
