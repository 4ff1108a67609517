namespace LorroTia.SelneRel.Config
{
	#region Using

	using System;
	using System.IO;
	using LorroTia.EvriVia.Logging;

	#endregion Using

	/// <summary>
	/// A singleton implementation of the <see cref="CommonPaths"/> class.
	/// </summary>
	public class CommonPaths
	{
		#region Private fields

		/// <summary>
		/// Lines are written to the Logger from the LocalApplicationDataPath getter when the
		/// directory is missing or cannot be created.
		/// </summary>
		private static readonly ILogger Logger = LogManager.GetLogger(typeof(CommonPaths));

		private static CommonPaths instance;

		private string commonUserApplicationDataPath;

		#endregion Private fields

		#region Private constructors

		// Singleton pattern: Private constructors so that only the instance creation function can access it
		private CommonPaths()
		{
		}

		#endregion Private constructors

		#region Public properties

		/// <summary>
		/// Gets the Singleton instance property.
		/// </summary>
		public static CommonPaths Instance
		{
			get
			{
				// This check and the assignment below take no lock, so two threads that arrive
				// together may each create an instance.
				if (instance == null)
				{
					instance = new CommonPaths();
				}

				return instance;
			}
		}

		/// <summary>
		/// Local application data path.
		/// </summary>
		public string LocalApplicationDataPath
		{
			get
			{
				// The path is computed once and cached. A failed CreateDirectory still caches the
				// path, so later calls return it without trying again.
				if (this.commonUserApplicationDataPath == null)
				{
					this.commonUserApplicationDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

					// The folder is the user's local application data folder combined with the
					// CommonApplicationDataPath setting.
					this.commonUserApplicationDataPath = Path.Combine(this.commonUserApplicationDataPath, Config.Properties.Settings.Default.CommonApplicationDataPath);

					if (!Directory.Exists(this.commonUserApplicationDataPath))
					{
						Logger.DebugFormat("Path '{0}' for local application data files does not exists. It will be created.", this.commonUserApplicationDataPath);

						try
						{
							Directory.CreateDirectory(this.commonUserApplicationDataPath);
						}
						catch (Exception ex)
						{
							// Creation failures are logged and not rethrown. Callers get a path
							// that may not exist and will fail later when they open a file there.
							Logger.Error("Cannot create subdirectory for local application data files", ex);
						}
					}
				}

				return this.commonUserApplicationDataPath;
			}
		}

		#endregion Public properties
	}
}
