using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.Logging.Exceptions;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.ProvisionSettings;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting.Setting;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Exceptions;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic
{
	/// <summary>
	/// Service layer to give access to the report layout settings.
	/// </summary>
	public class ReportLayoutManager
	{
		#region members
		private static readonly ILogger Logger = LogManager.GetLogger(typeof(ReportLayoutManager));
		private static readonly Lazy<ReportLayoutManager> LazyInstance = new Lazy<ReportLayoutManager>(() => new ReportLayoutManager(), System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);
		#endregion

		#region properties
		/// <summary>
		/// Gets the instance.
		/// </summary>
		public static ReportLayoutManager Instance
		{
			get { return LazyInstance.Value; }
		}
		#endregion

		#region constructors
		private ReportLayoutManager()
		{
		}
		#endregion

		#region methods
		/// <summary>
		/// Gets the report layouts.
		/// </summary>
		/// <param name="predefinedLayouts">if set to <c>true</c> [include predefined layouts].</param>
		/// <param name="ownLayouts">if set to <c>true</c> [include own layouts].</param>
		/// <param name="sharedSettingLayouts">if set to <c>true</c> [include shared setting layouts].</param>
		/// <returns>list with all report layouts</returns>
		public IList<ReportLayoutItem> GetReportLayouts(bool predefinedLayouts, bool ownLayouts, bool sharedSettingLayouts)
		{
			// Order matters to callers taking the first item as fallback default: predefined, then
			// shared, then own layouts.
			var layouts = new List<ReportLayoutItem>();

			if (predefinedLayouts)
			{
				layouts.AddRange(ProvisionSettingsHandler.Instance.SystemReportLayouts.LayoutItems);
			}
			if (sharedSettingLayouts)
			{
				layouts.AddRange(ProvisionSettingsHandler.Instance.SharedReportLayouts.LayoutItems);
			}
			if (ownLayouts)
			{
				layouts.AddRange(ProvisionSettingsHandler.Instance.UserDefinedReportLayouts.LayoutItems);
			}
			return layouts;
		}

		/// <summary>
		/// Gets the report layouts.
		/// </summary>
		/// <returns>list with all report layouts</returns>
		public IList<ReportLayoutItem> GetReportLayouts()
		{
			// When the configuration allows only shared layouts, predefined and user layouts are
			// left out; shared layouts are always included.
			return GetReportLayouts(!ProvisionSettingsHandler.Instance.HasOnlySharedSettingReportLayouts, !ProvisionSettingsHandler.Instance.HasOnlySharedSettingReportLayouts, true);
		}

		/// <summary>
		/// Gets the default report layout.
		/// </summary>
		/// <returns>the default report layout or null if not found</returns>
		public ReportLayoutItem GetDefaultReportLayout()
		{
			var reportLayouts = GetReportLayouts();
			if (CanChangeDefaultLayout())
			{
				// When the default may be changed, the user's choice wins over the shared one; an
				// id that matches no listed layout falls through to the next candidate, and
				// finally to the first layout in the list.
				return reportLayouts.FirstOrDefault(intro => intro.Id.Equals(ProvisionSettingsHandler.Instance.UserDefinedDefaultReportLayoutId)) ??
						reportLayouts.FirstOrDefault(intro => intro.Id.Equals(ProvisionSettingsHandler.Instance.SharedDefaultReportLayoutId)) ??
						reportLayouts.FirstOrDefault();
			}

			// With the default locked, the shared default wins and a stored user choice is only a
			// fallback; an empty list yields null.
			return reportLayouts.FirstOrDefault(intro => intro.Id.Equals(ProvisionSettingsHandler.Instance.SharedDefaultReportLayoutId)) ??
						reportLayouts.FirstOrDefault(intro => intro.Id.Equals(ProvisionSettingsHandler.Instance.UserDefinedDefaultReportLayoutId)) ??
						reportLayouts.FirstOrDefault();
		}

		/// <summary>
		/// Can set default report layout regarding configuration file.
		/// </summary>
		/// <returns>The availability</returns>
		public bool CanChangeDefaultLayout()
		{
			// Only the lock flag decides this; the configuration that supplies it is shared.
			return ProvisionSettingsHandler.Instance.LockDefaultReportLayout == false;
		}

		/// <summary>
		/// Saves the report layout identifier as default report layout.
		/// </summary>
		/// <param name="layoutId">The layout identifier.</param>
		/// <exception cref="SaveDefaultReportSettingException">Default Report Layout with given id <paramref name="layoutId"/> couldn't be found.</exception>
		/// <exception cref="InvalidConfigurationParameterException">LockDefaultReportLayout configuration parameter is set to true.</exception>
		public void SaveDefaultReportLayout(Guid layoutId)
		{
			if (CanChangeDefaultLayout() == false)
			{
				throw new InvalidConfigurationParameterException(Properties.Resources.ExceptionInvalidSaveDefaultReportLayout);
			}

			// Guid.Empty skips the existence check, so it can be saved to clear the user default.
			// SingleOrDefault throws if two listed layouts share the id.
			if (!layoutId.Equals(Guid.Empty) && GetReportLayouts().SingleOrDefault(l => l.Id == layoutId) == null)
			{
				if (Logger.IsDebugEnabled)
				{
					Logger.DebugFormat("Default Report Layout with Id {0} couldn't be saved. It wasn't found.", layoutId);
				}

				throw new SaveDefaultReportSettingException(string.Format(Properties.Resources.ExceptionSaveReportLayout, layoutId));
			}

			// The id is written to the handler before Save, so it stays in memory even if Save
			// throws.
			ProvisionSettingsHandler.Instance.UserDefinedDefaultReportLayoutId = layoutId;
			ProvisionSettingsHandler.Instance.Save();
		}

		/// <summary>
		/// Can save user defined report layouts and remove existing regarding configuration file.
		/// </summary>
		/// <returns>The availability</returns>
		public bool CanSaveUserDefinedReportLayouts()
		{
			return ProvisionSettingsHandler.Instance.HasOnlySharedSettingReportLayouts == false;
		}

		/// <summary>
		/// Saves user defined report layouts and removes existing, if not defined report.
		/// </summary>
		/// <param name="reportLayouts">A list with all report layouts, which should be stored in user defined settings.</param>
		/// <remarks>Should be protected by <see cref="CanSaveUserDefinedReportLayouts"/>.</remarks>
		/// <exception cref="System.ArgumentNullException">reportLayouts is null.</exception>
		/// <exception cref="InvalidConfigurationParameterException">HasOnlySharedSettingReportLayouts configuration parameter is set to true.</exception>
		public void SaveUserDefinedReportLayoutsAndRemoveExisting(ICollection<ReportLayoutItem> reportLayouts)
		{
			if (CanSaveUserDefinedReportLayouts() == false)
			{
				throw new InvalidConfigurationParameterException(Properties.Resources.ExceptionInvalidSaveReportLayout);
			}

			if (reportLayouts == null)
			{
				throw new ArgumentNullException("reportLayouts");
			}

			if (Logger.IsDebugEnabled)
			{
				// LanguageHelper is only called while debug logging is on; the joined text keeps a
				// trailing ", ".
				Logger.DebugFormat("Add/save report layouts {0}", string.Concat(reportLayouts.Select(p => LanguageHelper.GetText(p.LocalizedName) + ", ")));
			}

			// The whole user list is replaced, not merged: any user layout missing from
			// reportLayouts is removed. An empty collection clears all user layouts.
			ProvisionSettingsHandler.Instance.UserDefinedReportLayouts.LayoutItems.Clear();
			ProvisionSettingsHandler.Instance.UserDefinedReportLayouts.LayoutItems.AddRange(reportLayouts);
			ProvisionSettingsHandler.Instance.Save();
		}
		#endregion
	}
}
