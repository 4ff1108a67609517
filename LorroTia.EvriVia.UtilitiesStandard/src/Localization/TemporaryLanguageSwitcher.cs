namespace LorroTia.EvriVia.UtilitiesStandard.Localization
{
    using System;
    using System.Globalization;
    using System.Threading;

    /// <summary>
    /// Sets the UI culture of the current thread until disposed, then restores the previous one.
    /// A null culture leaves the language unchanged.
    /// </summary>
    public sealed class TemporaryLanguageSwitcher : IDisposable
    {
        private readonly CultureInfo previousCulture;

        public TemporaryLanguageSwitcher(CultureInfo culture)
        {
            this.previousCulture = Thread.CurrentThread.CurrentUICulture;
            if (culture != null)
            {
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentUICulture = this.previousCulture;
        }
    }
}
