/*
 * Reads the options XML file that sits in this assembly's directory and keeps its text in memory,
 * so later calls return the cached string without touching the disk. SettingsHelper uses this text
 * as the source of default options.
 */
using System.IO;
using System.Reflection;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;

namespace LorroTia.SelneRel.Config.ThirdPillarSettings
{
  internal class OptionsHelper
  {
    #region Read-Only Fields

    private const string XML_NAME = "Options.xml";

    private static readonly ILogger Logger = LogManager.GetLogger(typeof(OptionsHelper));

    #endregion

    #region Static Fields

    private static OptionsHelper instance;

    #endregion

    #region Fields

    private string returnValue = string.Empty;

    #endregion
    #region Properties

    public static OptionsHelper Instance => instance ?? (instance = new OptionsHelper());

    #endregion

    #region Public Methods and Operators

    public string GetXmlData()
    {
      // Empty content is not cached, so an empty file is read again on every call.
      if (!string.IsNullOrEmpty(this.returnValue))
      {
        return this.returnValue;
      }

      string assemblyLocationPath = AssemblyHelper.GetAssemblyPath(this.GetType().Assembly);

      Logger.DebugFormat("Reading options from xml in file '{0}'", assemblyLocationPath);
      this.returnValue = File.ReadAllText(Path.Combine(assemblyLocationPath, XML_NAME));

      Logger.Debug("Get all text from options xml");
      return this.returnValue;
    }

    #endregion
  }
}
