/*
 * Builds the add-in's XLL module: its constructor runs resolver, configuration and thread-language
 * setup before designer initialization and help-file assignment, and logs any failure.
 */
using System;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Help;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin
{
	public partial class XLLModule : ObroVik.MSO.ADXXLLModule
	{
		public XLLModule()
			:base()
		{
			try
			{
				AssemblyResolver.Instance.Initialize();
				ConfigurationHandler.Instance.Configure();
				Logger.Debug("XLLModule Constructor called.");

				LanguageHandler.Instance.ApplyCreatorLanguageToThread();

				this.InitializeComponent();

				string helpFilePath = HelpfileHelper.GetHelpfilePath();
				this.HelpFile = helpFilePath;

				Logger.Debug("XLLModule Constructor finished.");
			}
			catch (Exception ex)
			{
				Logger.Error("XLLModule Constructor", ex);
				// A bare throw keeps the original stack trace, so construction still fails for the
				// caller after the error is logged.
				throw;
			}
		}
	}
}
