/*
 * Wraps an ApplicationSettingsBase; construction may route user settings to TaxSettingsProvider
 * and applies a pending upgrade.
 */
namespace LorroTia.SelneRel.Config
{
	using System.Configuration;

	public abstract class SettingsWrapperBase
	{
		/// <summary>
		/// Abstract members run here before the derived constructor body, so overrides must not
		/// depend on its instance fields.
		/// </summary>
		protected SettingsWrapperBase() { Initialize(); }

		protected abstract ApplicationSettingsBase Settings { get; }

		protected abstract bool UpgradeRequired { get; set; }

		public virtual void Save() { this.Settings.Save(); }

		private void Initialize()
		{
			this.Settings.RegisterTaxSettingsProviderIfRequired();

			if (this.UpgradeRequired)
			{
				this.Settings.Upgrade();
				this.UpgradeRequired = false;
				this.Settings.Save();
			}
		}
	}
}
