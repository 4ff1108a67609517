namespace LorroTia.EvriVia.UtilitiesStandard.Localization
{
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// A Collection subclass; Add and Remove keep the insertion order.
    /// </summary>
    [Serializable]
    public class LocalizableStringList : Collection<LocalizedString>
    {
    }
}
