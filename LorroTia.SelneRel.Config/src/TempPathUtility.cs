using System;
using System.IO;
using System.Reflection;

using LorroTia.EvriVia.Logging;

namespace LorroTia.SelneRel.Config
{
  /// <summary>
  /// Helper class for using temporary directories.<br />
  /// For the creation and deletion of temporary directories a unique SelneRel name convention is provided.
  /// </summary>
  public static class TempPathUtility
  {
    #region Private Constants, Readonly Fields

    /// <summary>
    /// Prefix that is used for all temporary SelneRel directories.
    /// </summary>
    private const string TEMP_TAX_PREFIX = "SelneRel_";

    /// <summary>
    /// The logger for writing to the trace.
    /// </summary>
    private static readonly ILogger Logger = LorroTia.EvriVia.Logging.LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

    #endregion
    #region Public Methods

    /// <summary>
    /// Creates a temporary directory in the current user's temporary directory.<br />
    /// The directory name is created using Guid values, if not specified.
    /// </summary>
    /// <param name="prefix">Prefix to indicate the purpose of the directory.</param>
    /// <param name="name">Directory name, if <c>null</c> a Guid string will be used.</param>
    /// <returns>The name of the temporary path.</returns>
    /// <seealso cref="CreateTempPathName"/>
    public static string CreateTempPath(string prefix = null, string name = null)
    {
      string tempPath = CreateTempPathName(prefix, name);
      Logger.DebugFormat("Creating temporary path '{0}'", tempPath);

      // Directory.CreateDirectory does nothing if the directory already exists, so a fixed name
      // reuses an existing directory and any files still in it.
      Directory.CreateDirectory(tempPath);
      return tempPath;
    }

    /// <summary>
    /// Creates a temporary directory name based on the current user's temporary directory.<br />
    /// The directory name is created using Guid values, if not specified.
    /// </summary>
    /// <param name="prefix">Prefix to indicate the purpose of the directory.</param>
    /// <param name="name">Directory name, if <c>null</c> a Guid string will be used.</param>
    /// <returns>The name of the temporary path.</returns>
    /// <seealso cref="CreateTempPath"/>
    public static string CreateTempPathName(string prefix = null, string name = null)
    {
      string tempPath = Path.GetTempPath();
      // Parts are joined without a separator. For example, prefix "Export" and name "A" give
      // "<temp>\SelneRel_ExportA".
      string pathName = TEMP_TAX_PREFIX;

      if (!String.IsNullOrEmpty(prefix))
      {
        pathName += prefix;
      }

      // An empty name is treated like null, so it also gets a Guid.
      if (!String.IsNullOrEmpty(name))
      {
        pathName += name;
      }
      else
      {
        // A new Guid per call keeps names from colliding between callers that pass no name.
        pathName += Guid.NewGuid().ToString();
      }

      string tempTaxPath = Path.Combine(tempPath, pathName);
      Logger.DebugFormat("Created temporary path name '{0}'", tempTaxPath);

      return tempTaxPath;
    }

    #endregion
  }
}
