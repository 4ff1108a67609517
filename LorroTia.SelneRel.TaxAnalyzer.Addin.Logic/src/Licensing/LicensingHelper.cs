/*
 * Decides whether the tax analyzer may run. The module with a fixed GUID must be licensed through
 * Controller, and the active workbook's template must pass its own check. Template results are
 * cached per workbook GUID in a static dictionary guarded by a lock. That makes the check and the
 * cache update one step for each caller. Having no active workbook counts as licensed. So does a
 * template that carries no license data.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using NetOffice.ExcelApi;
using LorroTia.EvriVia.Licensing.Client.FlowControl;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.SelneRel.ExcelLicensing;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Licensing
{
    public static class LicensingHelper
    {
        private static readonly Guid ModuleguidTaxanalyzer = new Guid("BFBC0961-BCCD-4B1B-B45C-26083580D433");

        private static readonly ILogger Logger = LogManager.GetLogger(typeof(LicensingHelper));

        /// <summary>
        /// Stores templates with their corresponding license information.
        /// Key = workbook property (Guid)
        /// Value = license state of the template
        /// true = license available
        /// false = license not available
        /// </summary>
        private static readonly Dictionary<Guid, bool> LicensedTemplates = new Dictionary<Guid, bool>();

        private static readonly object LicensedTemplatesLock = new object();

        /// <summary>
        /// Calls Controller.CheckLicense with the assembly's product version before any module
        /// query. Passing cache as false makes the template check run again.
        /// </summary>
        public static bool IsTaxAnalyzerLicensed(bool cache = true)
        {
            Logger.DebugFormat("Checking if taxanalyzer is licensed (Guid = {0})", ModuleguidTaxanalyzer);

            // Neet in order to initialize the licensing.
            Controller.CheckLicense(typeof(LicensingHelper).Assembly.GetProductVersion().ToString());

            var isTaxAnalyzerLicensed = IsFunctionLicensed(cache);

            Logger.DebugFormat("IsFunctionLicensed finished with result {0}", isTaxAnalyzerLicensed);
            return isTaxAnalyzerLicensed;
        }

        public static bool IsFunctionLicensed(bool cache = true)
        {
            // The && short-circuits, so the template is only examined, and its result cached, when
            // the module itself is licensed.
            return Controller.IsModuleLicensed(ModuleguidTaxanalyzer) && IsTemplateLicensed(cache);
        }

        public static bool IsTemplateLicensed(bool cache = true)
        {
            var result = false;

            lock (LicensedTemplatesLock)
            {
                Logger.Debug("Locked the LicensedTemplates Dictionary");

                // No open workbook counts as licensed and nothing is cached. Returning inside the
                // lock block releases the lock.
                if (ExcelHandler.Instance.ActiveWorkbook == null)
                {
                    return true;
                }

                // With cache true a stored result is returned without validating again. With cache
                // false a stored entry is neither read nor replaced.
                if (cache && LicensedTemplates.ContainsKey(ExcelHandler.Instance.ActiveWorkbookGuid))
                {
                    return LicensedTemplates[ExcelHandler.Instance.ActiveWorkbookGuid];
                }

                // A template without license data is treated as an ordinary workbook and allowed.
                if (!TemplatePropertyHelper.IsLicenseAvailable(ExcelHandler.Instance.ActiveWorkbook))
                {
                    Logger.Debug("No license found in template => Not a Contoso-template");
                    result = true;
                }

                try
                {
                    if (!result)
                    {
                        Logger.Debug("Try to validate the Document Properties");
                        // A licensed template passes only if two checks succeed. Its document
                        // properties must validate against the embedded public key, and the module
                        // GUID stored in the workbook must be licensed. Any exception here is
                        // logged and leaves result false.
                        if (TemplatePropertyHelper.ValidateProperties(Resources.PublicKey,
                                ExcelHandler.Instance.ActiveWorkbook))
                        {
                            Logger.Debug("Document Properties validated");
                            if (Controller.IsModuleLicensed(
                                    TemplatePropertyHelper.GetModuleGuid(ExcelHandler.Instance.ActiveWorkbook)))
                            {
                                Logger.Debug("Module is licensed");
                                result = true;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Error("TemplateProperties could not be validated.", e);
                }

                // Reached only when no entry exists for this GUID, because cache hits returned
                // earlier, so Add never meets a duplicate key. A false result is cached too and is
                // returned to every later cached call.
                if (cache)
                {
                    LicensedTemplates.Add(ExcelHandler.Instance.ActiveWorkbookGuid, result);
                }
            }

            // The early returns above skip this log line.
            Logger.Debug("Unlocked the LicensedTemplates Dictionary");

            return result;
        }
    }
}
