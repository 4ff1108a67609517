/*
 * Runs a document-conversion engine. Construction builds a URI resolver, an optional font cache
 * and an input registry. Load and Unload then move a locked state machine tied to a license host,
 * and once loaded the engine hands out source, destination and configuration objects. Members that
 * need a loaded engine either wait on the pending load's CompletionWaiter or, if there is none,
 * call CheckState. Static tables filled in the static constructor map formats to display names,
 * extensions, dialog filters and descriptions; DetectSourceFormat uses them, or the root element
 * of an .xml file, to guess an input format.
 */
using System;
using System.IO;

using System.Xml;



using System.Collections.Generic;

using System.Runtime.InteropServices;

using Dalronia.IO;

using Dalronia.Xml;

using Dalronia.Fonts;
using Dalronia.Fonts.Layout;

using Dalronia.Drawing.Text;

using Dalronia.Publisher.Exceptions;
using System.Threading;
using System.Security;
using System.Configuration;
namespace Dalronia.Publisher
{
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("54C0D56B-CF1A-423e-9E34-62F595461588")]

	public sealed class APEngine : IDisposable
	{
		/// <summary>
		/// Set only after a font folder is added successfully, so a failed call or an empty path
		/// leaves LoadUserFonts free to be tried again.
		/// </summary>
		private bool fontsLoaded = false;

		private bool ideographConfigLoaded = false;

		/// <summary>
		/// Stays null until LoadIdeographConfig succeeds with a non-empty path.
		/// </summary>
		internal IGlyphFilter ideographConfig;

		/// <summary>
		/// When true, Load and Unload hold lockObj around their state checks and transitions; when
		/// false no lock is taken.
		/// </summary>
		internal readonly bool synchronized;

		/// <summary>
		/// Builds its own resolver with no file-system hooks and passes a null font cache to the
		/// registry.
		/// </summary>
		public APEngine(bool synchronized)
		{
			this.synchronized = synchronized;
			resourceLoader = new UriResolver(synchronized);
			state = EngineState.NotLoaded;
			renderContext = new InputFormatRegistry(synchronized, resourceLoader, null);
		}

		public APEngine() : this(true)
		{
		}

		public APEngine(bool synchronized, string[] fontFolders) : this(synchronized, fontFolders, null)
		{
		}

		/// <summary>
		/// Lets internal callers share an existing resolver and font cache instead of building new
		/// ones.
		/// </summary>
		internal APEngine(bool synchronized, UriResolver resourceLoader, FontCache fontCache)
		{

			this.synchronized = synchronized;
			this.resourceLoader = resourceLoader;
			state = EngineState.NotLoaded;
			renderContext = new InputFormatRegistry(synchronized, resourceLoader, fontCache);
		}

		public APEngine(bool synchronized, string[] fontFolders, APFileSystem fileSystem)
		{

			this.synchronized = synchronized;
            
			resourceLoader = new UriResolver(synchronized);
			state = EngineState.NotLoaded;
			this.fileSystem = fileSystem;
			// The callbacks are attached before the resolver is passed to the font folders below,
			// so those folders receive a resolver that already carries the hooks.
			if (fileSystem != null)
			{
				resourceLoader.OnGetDirFiles += fileSystem.OnGetDirFiles;
				resourceLoader.OnGetUriStream += fileSystem.OnGetUriStream;
			}

			FontCache fontCache = null;
			// A null or empty array leaves fontCache null, which is the same result as the
			// single-argument constructor.
			if (fontFolders != null && fontFolders.Length > 0)
			{
				fontCache = new FontCache();
				foreach (string fontFolder in fontFolders)
				{
					// The tokens must match exactly, case included; any other entry is treated as
					// a folder path. For example, {"%SystemFonts%", "fonts"} adds the system
					// folder and then a folder created from "fonts".
					if (string.Equals(fontFolder, "%SystemFonts%"))
					{
						fontCache.AddFolder(FontFolder.CreateSystemFolder(resourceLoader, fontCache));
					}
					else if (string.Equals(fontFolder, "%StdPDFType1Fonts%"))
					{
						fontCache.AddFolder(FontFolder.GetStandardFonts(fontCache));
					}
					else
					{
						fontCache.AddFolder(FontFolder.Create(fontFolder, resourceLoader, fontCache));
					}
				}
			}
			renderContext = new InputFormatRegistry(synchronized, resourceLoader, fontCache);
		}


		/// <summary>
		/// Returns true without reloading once a folder has been added. A null or empty path also
		/// returns true but changes nothing. Any exception from creating or adding the folder is
		/// turned into false, and fontsLoaded stays false.
		/// </summary>
		public bool LoadUserFonts(string path)
		{
			if (fontsLoaded)
				return true;
			if (!string.IsNullOrEmpty(path))
			{
				try
				{
					renderContext.Fonts.AddFolder(FontFolder.Create(path, resourceLoader, renderContext.Fonts));
					fontsLoaded = true;
				}
				catch (Exception)
				{
					return false;
				}

			}
			return true;
		}

		/// <summary>
		/// Follows the same rules as LoadUserFonts. If the IdeographSet constructor throws, the
		/// method returns false and the assignment never runs, so ideographConfig keeps its earlier
		/// value.
		/// </summary>
		public bool LoadIdeographConfig(string path)
		{
			if (ideographConfigLoaded)
				return true;
			if (!string.IsNullOrEmpty(path))
			{
				try
				{
					ideographConfig = new IdeographSet(path);
					ideographConfigLoaded = true;
				}
				catch (Exception)
				{
					return false;
				}

			}
			return true;
		}


		/// <summary>
		/// Creates one shared synchronized engine on first access, using double-checked locking on
		/// the type object. The instance is not loaded, so callers still have to call Load on it.
		/// </summary>
		public static APEngine Engine
		{
			get
			{
				if (defaultEngine == null)
					lock (typeof(APEngine))
					{
						if (defaultEngine == null)
						{
							defaultEngine = new APEngine(true);
						}
					}

				return defaultEngine;
			}
		}
		/// <summary>
		/// Validates the arguments and opens a log stage, then resolves the serial key and moves
		/// the engine from NotLoaded to Loading2 under the lock. It initializes licensed features
		/// outside the lock, and finally marks the engine Ready and releases any waiters.
		/// </summary>
		public void Load(string serialKey, APLog log, double weight)
		{
			// Each call creates a fresh waiter, and getters that run during the load block on it
			// until MarkComplete at the end.
			loadTask = new CompletionWaiter();
			ArgumentValidator.ValidateLog(log);
			ArgumentValidator.ValidateWeight(weight);
			int stageID = log.StartStage("APEngine loading", weight);
			// Load() passes "", so it takes this branch and uses the license host's own key.
			if (string.IsNullOrEmpty(serialKey))
			{
				serialKey = license.serialKey;
				log.Message("Serial key is not specified - loading evaluation mode.");
			}
			license.Load(serialKey);
			if (synchronized)
				Monitor.Enter(lockObj);
			try
			{
				// The key is checked after license.Load. The ArgumentException thrown here is not
				// an InvalidOperationException, so it reaches the caller without log.Failed being
				// called.
				if (!CommonUtilities.IsValidSerialKey(serialKey))
				{
					throw new ArgumentException("Serial key format is invalid.");
				}
				// Only NotLoaded can start a load; every other listed state throws.
				switch (state)
				{
					case EngineState.Disposed:
						throw new ObjectDisposedException("APEngine");
					case EngineState.Initialized:
					case EngineState.Ready:
						throw new InvalidOperationException("Can not load APEngine - it's already loaded.");
					case EngineState.Loading2:
						throw new InvalidOperationException("Can not load APEngine - it's already loading.");
					case EngineState.Unloading:
						throw new InvalidOperationException("Can not load APEngine - it's unloading.");
					case EngineState.NotLoaded:
						state = EngineState.Loading2;
						break;
				}
			}
			catch (InvalidOperationException ex)
			{
				// ObjectDisposedException derives from InvalidOperationException, so a disposed
				// engine is also recorded as a failed stage here.
				log.Failed(ex, stageID);
				throw;
			}
			finally
			{
				if (synchronized)
					Monitor.Exit(lockObj);
			}

			// This runs outside the lock. The state is already Loading2, so a concurrent Load or
			// Unload throws while it runs.
			InitializeFeatures(LicenseHost.GetProductFeatureMask(license.ActiveProductName), this);

			state = EngineState.Ready;
			log.EndStage(stageID);
			// Waiters are released only after state becomes Ready, so a caller that returns from
			// WaitForCompletion sees a loaded engine.
			loadTask.MarkComplete();
		}


		/// <summary>
		/// Hands the feature mask and this engine to the license host's Invoke and discards the
		/// result.
		/// </summary>
		private void InitializeFeatures(uint[] features, object parentEngine)
		{
			license.Invoke("c", new object[] { features, parentEngine });
		}
		public APLog Load(string serialKey)
		{
			APLog log = new APLog();
			Load(serialKey, log, 1.0);
			return log;
		}
		public APLog Load()
		{
			APLog log = new APLog();
			Load("", log, 1.0);
			return log;
		}
		/// <summary>
		/// First waits for any pending load, then under the lock moves Initialized or Ready to
		/// Unloading, and then to NotLoaded.
		/// </summary>
		public void Unload(APLog log, double weight)
		{
			// Waiting first lets an Unload that overlaps a Load run after it instead of failing on
			// Loading2. Clearing loadTask makes later getters fall back to CheckState, which
			// rejects NotLoaded.
			if (loadTask != null)
			{
				loadTask.WaitForCompletion();
				loadTask = null;
			}
			ArgumentValidator.ValidateLog(log);
			ArgumentValidator.ValidateWeight(weight);
			int stageID = log.StartStage("APEngine unloading", 1);
			if (synchronized)
				Monitor.Enter(lockObj);
			try
			{
				switch (state)
				{
					case EngineState.Disposed:
						throw new ObjectDisposedException("APEngine");
					case EngineState.Initialized:
					case EngineState.Ready:
						state = EngineState.Unloading;
						break;
					case EngineState.Loading2:
						throw new InvalidOperationException("Can not unload APEngine - it's loading.");
					case EngineState.Unloading:
						throw new InvalidOperationException("Can not unload APEngine - it's already unloading.");
					case EngineState.NotLoaded:
						throw new InvalidOperationException("Can not unload APEngine - it's not loaded yet.");

				}
			}
			catch (InvalidOperationException ex)
			{
				log.Failed(ex, stageID);
				throw;
			}
			finally
			{
				if (synchronized)
					Monitor.Exit(lockObj);
			}
			// This assignment runs after the lock is released. Unloading covers only the gap
			// between the two writes, so a Load that arrives in that gap throws.
			state = EngineState.NotLoaded;
			log.EndStage(stageID);
		}
		public APLog Unload()
		{
			APLog log = new APLog();
			Unload(log, 1.0);
			return log;
		}
		/// <summary>
		/// Also true for Loading2 and Unloading, so it does not mean the engine is usable;
		/// CheckState is the stricter test.
		/// </summary>
		public bool IsLoaded
		{
			get
			{
				return state != EngineState.NotLoaded;
			}
		}
		/// <summary>
		/// Initialized and Ready are not listed, so they fall through the switch; every listed
		/// state throws.
		/// </summary>
		internal void CheckState()
		{
			switch (state)
			{
				case EngineState.NotLoaded:
					throw new InvalidOperationException("APEngine is not loaded.");
				case EngineState.Unloading:
					throw new InvalidOperationException("APEngine is unloading.");
				case EngineState.Disposed:
					throw new ObjectDisposedException("APEngine");
				case EngineState.Loading2:
					throw new InvalidOperationException("APEngine is not loading.");
			}
		}
		/// <summary>
		/// If a loadTask exists, this waits for it and skips CheckState. CreateOutputStream and
		/// both checked CreateDestination overloads follow the same pattern.
		/// </summary>
		public string ProductEdition
		{
			get
			{
				if (loadTask != null)
					loadTask.WaitForCompletion();
				else
					CheckState();
				return GetProductEdition();
			}
		}
		private string GetProductEdition()
		{
			return (string)license.Invoke("a", new object[] { });
		}
		private string GetProductEditionDescription()
		{
			return "Professional";
		}
		public DateTime Expires
		{
			get
			{
				if (loadTask != null)
					loadTask.WaitForCompletion();
				else
					CheckState();
				// The feature mask is looked up again from the active product name on every
				// access.
				return GetExpires(LicenseHost.GetProductFeatureMask(license.ActiveProductName));
			}
		}
		private DateTime GetExpires(uint[] productFeatures)
		{
			return (DateTime)license.Invoke("b", new object[] { productFeatures });
		}
		private DateTime GetExpiresOld(uint[] productFeatures)
		{
			return DateTime.MaxValue;
		}
		internal bool IsFeatureAvailable(uint[] productFeatures, int featureIndex)
		{
			return (bool)license.Invoke("g", new object[] { productFeatures, featureIndex });
		}

		/// <summary>
		/// Four exception types are wrapped in an APSourceException that names the URI; all other
		/// exceptions propagate unchanged.
		/// </summary>
		internal InputSource OpenSource(string uri)
		{
			try
			{
				return resourceLoader.CreateSource(uri, null, null);
			}
			catch (FileNotFoundException ex)
			{
				throw new APSourceException(string.Format("Source '{0}' can not be opened.", uri), ex);
			}
			catch (SecurityException ex)
			{
				throw new APSourceException(string.Format("Source '{0}' can not be opened.", uri), ex);
			}
			catch (UnauthorizedAccessException ex)
			{
				throw new APSourceException(string.Format("Source '{0}' can not be opened.", uri), ex);
			}
			catch (NotSupportedException ex)
			{
				throw new APSourceException(string.Format("Source '{0}' can not be opened.", uri), ex);
			}
		}


		/// <summary>
		/// Passes the stream, its base URI and the ownership flag to InputSource.Create, together
		/// with the engine's resolver.
		/// </summary>
		internal InputSource OpenSourceStream(Stream stream, string baseURI, bool takesOwnership)
		{
			return InputSource.Create(stream, baseURI, string.Empty, null, null, takesOwnership,
				   resourceLoader);
		}


		/// <summary>
		/// Checks each format group against one feature index of the active product's mask. For
		/// example, both MHT and XHTML use index 3 and share the HTML message.
		/// </summary>
		internal void EnsureSourceFormatAvailable(APSourceFormat format)
		{
			switch (format)
			{
				case APSourceFormat.FO:
					if (IsFeatureAvailable(LicenseHost.GetProductFeatureMask(license.ActiveProductName), 1))
						break;
					throw new InvalidOperationException("FO input is not available for the current product edition.");
				case APSourceFormat.ALT:
					if (IsFeatureAvailable(LicenseHost.GetProductFeatureMask(license.ActiveProductName), 14))
						break;
					throw new InvalidOperationException("ALT input is not available for the current product edition.");
				case APSourceFormat.SVG:
				case APSourceFormat.SVGZ:
					if (IsFeatureAvailable(LicenseHost.GetProductFeatureMask(license.ActiveProductName), 2))
						break;
					throw new InvalidOperationException("SVG input is not available for the current product edition.");
				case APSourceFormat.MHT:
				case APSourceFormat.XHTML:
					if (IsFeatureAvailable(LicenseHost.GetProductFeatureMask(license.ActiveProductName), 3))
						break;
					throw new InvalidOperationException("HTML input is not available for the current product edition.");
				case APSourceFormat.WordDoc:
					if (IsFeatureAvailable(LicenseHost.GetProductFeatureMask(license.ActiveProductName), 12))
						break;
					throw new InvalidOperationException("Doc input is not available for the current product edition.");
				case APSourceFormat.WordXml:
				case APSourceFormat.WordDocX:
				case APSourceFormat.ExcelXlsX:
				case APSourceFormat.PowerPointPptX:
				case APSourceFormat.Word2003Xml:
					if (IsFeatureAvailable(LicenseHost.GetProductFeatureMask(license.ActiveProductName), 4))
						break;
					throw new InvalidOperationException("Word input is not available for the current product edition.");
				case APSourceFormat.XSLT:
				// XSLT and Unknown pass with no license check. A value outside the enum's listed
				// members falls to default and throws ArgumentException.
				case APSourceFormat.Unknown:
					break;
				default:
					throw new ArgumentException("format is invalid.", "format");
			}
		}

		public APSource CreateSource(string uri)
		{
			return CreateSource(uri, APSourceFormat.Unknown);
		}

		public APSource CreateSource(string uri, APSourceFormat format)
		{
			// A bad URI fails here, before any open is attempted. Neither the engine state nor
			// EnsureSourceFormatAvailable is checked before the APSource is built.
			ArgumentValidator.ValidateUri(uri);
			return new APSource(this, OpenSource(uri), format);
		}

		public APSource CreateSource(Stream stream, string baseURI, APSourceFormat format, bool takesOwnership)
		{
			ArgumentValidator.ValidateStream(stream);
			ArgumentValidator.ValidateBaseUri(baseURI);
			return new APSource(this, OpenSourceStream(stream, baseURI, takesOwnership), format);
		}

		/// <summary>
		/// Relative references in the stream are resolved against the application's base directory.
		/// </summary>
		public APSource CreateSource(Stream stream, bool takesOwnership)
		{
			return CreateSource(stream, AppDomain.CurrentDomain.BaseDirectory, APSourceFormat.Unknown, takesOwnership);
		}

		/// <summary>
		/// The format-specific overloads differ only in the APSourceFormat they pass on; validation
		/// and opening are the same as in CreateSource.
		/// </summary>
		public APSource CreateSourceFO(string uri)
		{
			return CreateSource(uri, APSourceFormat.FO);
		}

		public APSource CreateSourceFO(Stream stream, string baseURI, bool takesOwnership)
		{
			return CreateSource(stream, baseURI, APSourceFormat.FO, takesOwnership);
		}

		public APSource CreateSourceSVG(string uri)
		{
			return CreateSource(uri, APSourceFormat.SVG);
		}

		public APSource CreateSourceSVG(Stream stream, string baseURI, bool takesOwnership)
		{
			return CreateSource(stream, baseURI, APSourceFormat.SVG, takesOwnership);
		}

		public APSource CreateSourceSVGZ(string uri)
		{
			return CreateSource(uri, APSourceFormat.SVGZ);
		}

		public APSource CreateSourceSVGZ(Stream stream, string baseURI, bool takesOwnership)
		{
			return CreateSource(stream, baseURI, APSourceFormat.SVGZ, takesOwnership);
		}

		public APSource CreateSourceXHTML(string uri)
		{
			return CreateSource(uri, APSourceFormat.XHTML);
		}

		public APSource CreateSourceXHTML(Stream stream, string baseURI, bool takesOwnership)
		{
			return CreateSource(stream, baseURI, APSourceFormat.XHTML, takesOwnership);
		}

		public APSource CreateSourceWord2003Xml(string uri)
		{
			return CreateSource(uri, APSourceFormat.Word2003Xml);
		}

		public APSource CreateSourceWord2003Xml(Stream stream, string baseURI, bool takesOwnership)
		{
			return CreateSource(stream, baseURI, APSourceFormat.Word2003Xml, takesOwnership);
		}

		public APSource CreateSourceWordXml(string uri)
		{
			return CreateSource(uri, APSourceFormat.WordXml);
		}

		public APSource CreateSourceWordXml(Stream stream, string baseURI, bool takesOwnership)
		{
			return CreateSource(stream, baseURI, APSourceFormat.WordXml, takesOwnership);
		}

		public APSource CreateSourceWordDocX(string uri)
		{
			return CreateSource(uri, APSourceFormat.WordDocX);
		}

		public APSource CreateSourceWordDocX(Stream stream, string baseURI, bool takesOwnership)
		{
			return CreateSource(stream, baseURI, APSourceFormat.WordDocX, takesOwnership);
		}

		public APSource CreateSourceWordDoc(string uri)
		{
			return CreateSource(uri, APSourceFormat.WordDoc);
		}

		public APSource CreateSourceWordDoc(Stream stream, string baseURI, bool takesOwnership)
		{
			return CreateSource(stream, baseURI, APSourceFormat.WordDoc, takesOwnership);
		}

		/// <summary>
		/// FileMode.Create truncates an existing file at path. Five exception types are wrapped in
		/// APDestinationException; others propagate.
		/// </summary>
		internal FileStream CreateOutputStream(string path)
		{
			if (loadTask != null)
				loadTask.WaitForCompletion();
			else
				CheckState();
			try
			{
				return new FileStream(path, FileMode.Create, FileAccess.Write);
			}
			catch (ArgumentException ex)
			{
				throw new APDestinationException(string.Format("Can not create '{0}' destination.", path), ex);
			}
			catch (NotSupportedException ex)
			{
				throw new APDestinationException(string.Format("Can not create '{0}' destination.", path), ex);
			}
			catch (IOException ex)
			{
				throw new APDestinationException(string.Format("Can not create '{0}' destination.", path), ex);
			}
			catch (SecurityException ex)
			{
				throw new APDestinationException(string.Format("Can not create '{0}' destination.", path), ex);
			}
			catch (UnauthorizedAccessException ex)
			{
				throw new APDestinationException(string.Format("Can not create '{0}' destination.", path), ex);
			}
		}
		/// <summary>
		/// Only these five formats pass. PNG, for example, is registered in the static tables but
		/// still throws here.
		/// </summary>
		internal void EnsureDestinationFormatSupported(APDestinationFormat format)
		{
			switch (format)
			{
				case APDestinationFormat.PDF:
				case APDestinationFormat.XPS:
				case APDestinationFormat.PS:
				case APDestinationFormat.GDIPlus:
				case APDestinationFormat.TIFF:
					return;
			}
			throw new ArgumentException("Format is invalid.", "format");
		}
		/// <summary>
		/// No format is given here, so no format check runs.
		/// </summary>
		public APDestination CreateDestination(APConfig config)
		{
			if (loadTask != null)
				loadTask.WaitForCompletion();
			else
				CheckState();
			ArgumentValidator.ValidateConfig(config);
			return new APDestination(this, config);
		}
		public APDestination CreateDestination(APConfig config, APDestinationFormat format)
		{
			if (loadTask != null)
				loadTask.WaitForCompletion();
			else
				CheckState();
			ArgumentValidator.ValidateConfig(config);
			ArgumentValidator.ValidateDestinationFormatAvailable(format, this);
			return new APDestination(this, config, format);
		}
		public APDestination CreateDestination()
		{
			return CreateDestination(CreateConfig());
		}
		public APDestination CreateDestination(APDestinationFormat format)
		{
			return CreateDestination(CreateConfig(), format);
		}

		/// <summary>
		/// Waits on the current load and goes straight to APDestination, with no CheckState, no
		/// config validation and no format check.
		/// </summary>
		public APDestination CreateFastDestination(APDestinationFormat format, Stream stream, bool closeStream, APLog log, APConfig config)
		{
			loadTask.WaitForCompletion();
			return new APDestination(this, format, stream, closeStream, log, config);
		}

		public APDestination CreateFastDestination(APDestinationFormat format, string outputPath, APLog log, APConfig config)
		{
			loadTask.WaitForCompletion();
			// File.Create creates or truncates outputPath, and the method passes true as
			// closeStream for the stream it opened itself.
			return new APDestination(this, format, File.Create(outputPath), true, log, config);
		}

		/// <summary>
		/// isDisposed ensures only the first call unloads. The method is an explicit interface
		/// implementation, so it is reached through IDisposable, as a using block does.
		/// </summary>
		void IDisposable.Dispose()
		{
			if (!isDisposed)
			{
				Unload();
				isDisposed = true;
			}
		}

		/// <summary>
		/// Replaces appConfig with the named section of the executable's configuration, or with an
		/// empty APConfig if the section is missing. A ConfigurationException is ignored and leaves
		/// appConfig as it was, while a section of another type throws InvalidCastException at the
		/// cast.
		/// </summary>
		public void LoadAppDefaults(string configSectionName)
		{
			try
			{
				System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
				appConfig = (APConfig)config.GetSection(configSectionName);
				if (appConfig == null)
					appConfig = new APConfig();
			}
			catch (ConfigurationException)
			{
			}
		}


		/// <summary>
		/// Every CreateConfig overload builds from appConfig, so the application defaults are the
		/// base that the XML loaded afterwards builds on.
		/// </summary>
		public APConfig CreateConfig()
		{
			return new APConfig(appConfig);
		}
		public APConfig CreateConfig(string path)
		{
			ArgumentValidator.ValidatePath(path);
			APConfig config = new APConfig(appConfig);
			// With XmlResolver set to null, external entities and DTDs named in the file are not
			// fetched.
			using (XmlReader xml = new XmlTextReader(path) { XmlResolver = null })
				config.LoadXml(xml);
			return config;
		}
		public APConfig CreateConfig(Stream stream)
		{
			ArgumentValidator.ValidateStream(stream);
			APConfig config = new APConfig(appConfig);
			// This reader is not closed here, so the caller's stream stays open.
			XmlReader xml = new XmlTextReader(stream) { XmlResolver = null };
			config.LoadXml(xml);
			return config;
		}
		public APConfig CreateConfig(XmlReader xml)
		{
			// The caller's reader is used as it is, with whatever resolver settings it already
			// has.
			ArgumentValidator.ValidateXmlReader(xml);
			APConfig config = new APConfig(appConfig);
			config.LoadXml(xml);
			return config;
		}

		/// <summary>
		/// Static field initializers run before this body, so all the maps exist when registration
		/// starts. Duplicate names or formats in the three-argument calls would throw from
		/// Dictionary.Add during type initialization.
		/// </summary>
		static APEngine()
		{
			// Unknown gets a display name but no extension, so it has no filter or extension
			// entry, and GetSourceFilter returns null for it.
			RegisterSourceInput(APSourceFormat.Unknown, "Unknown Format", null);

			RegisterSourceInput(APSourceFormat.FO, "FO", null);
			RegisterSourceInput(APSourceFormat.FO, "fo");

			RegisterSourceInput(APSourceFormat.ALT, "ALT", null);
			RegisterSourceInput(APSourceFormat.ALT, "alt");

			RegisterSourceInput(APSourceFormat.SVG, "SVG", null);
			RegisterSourceInput(APSourceFormat.SVG, "svg");

			RegisterSourceInput(APSourceFormat.SVGZ, "SVGZ", null);
			RegisterSourceInput(APSourceFormat.SVGZ, "svgz");

			RegisterSourceInput(APSourceFormat.MHT, "MHT", null);
			RegisterSourceInput(APSourceFormat.MHT, "mht");

			// After these calls the XHTML filter is "*.xhtml;*.html;*.htm".
			// GetSourceExtension(XHTML) returns "htm" because the last call overwrites the earlier
			// ones.
			RegisterSourceInput(APSourceFormat.XHTML, "XHTML/HTML", null);
			RegisterSourceInput(APSourceFormat.XHTML, "XHTML");
			RegisterSourceInput(APSourceFormat.XHTML, "HTML");
			RegisterSourceInput(APSourceFormat.XHTML, "HTM");

			RegisterSourceInput(APSourceFormat.Word2003Xml, "Word 2003 XML", null);
			// ".xml" maps to both Word2003Xml and WordXml in registration order.
			// DetectSourceFormat reads .xml content and does not use that list.
			RegisterSourceInput(APSourceFormat.Word2003Xml, "xml");

			RegisterSourceInput(APSourceFormat.WordDoc, "Word Doc", null);
			RegisterSourceInput(APSourceFormat.WordDoc, "doc");

			RegisterSourceInput(APSourceFormat.WordXml, "Word XML", null);
			RegisterSourceInput(APSourceFormat.WordXml, "xml");

			RegisterSourceInput(APSourceFormat.WordDocX, "Word DocX", null);
			RegisterSourceInput(APSourceFormat.WordDocX, "docx");

			RegisterSourceInput(APSourceFormat.ExcelXlsX, "Excel XlsX", null);
			RegisterSourceInput(APSourceFormat.ExcelXlsX, "xlsx");

			RegisterSourceInput(APSourceFormat.PowerPointPptX, "PowerPoint PptX", null);
			RegisterSourceInput(APSourceFormat.PowerPointPptX, "pptx");


			RegisterDestinationFormat(APDestinationFormat.ALT, "ALT", "Dalronia File Format");
			RegisterDestinationFormat(APDestinationFormat.PDF, "PDF", "Portable Document Format");
			RegisterDestinationFormat(APDestinationFormat.SVG, "SVG", "W3C Scalable Vector Graphics");
			RegisterDestinationFormat(APDestinationFormat.XAML, "XAML", "eXtensible Application Markup Language");
			RegisterDestinationFormat(APDestinationFormat.XPS, "XPS", "XML Paper Specification");
			RegisterDestinationFormat(APDestinationFormat.BMP, "BMP", "Bitmap Image Format");
			RegisterDestinationFormat(APDestinationFormat.EMF, "EMF", "Enhanced Windows Metafile");
			RegisterDestinationFormat(APDestinationFormat.GIF, "GIF", "Graphics Interchange Format");
			RegisterDestinationFormat(APDestinationFormat.JPEG, "JPEG", "Joint Photographic Experts Group");
			// This overwrites JPEG's extension with "jpg" and extends its filter to
			// "*.jpeg;*.jpg"; the display name stays "JPEG".
			RegisterDestinationFormat(APDestinationFormat.JPEG, "JPG");
			RegisterDestinationFormat(APDestinationFormat.PNG, "PNG", "W3C Portable Network Graphics");
			RegisterDestinationFormat(APDestinationFormat.TIFF, "TIFF", "Tag Image File Format");
			RegisterDestinationFormat(APDestinationFormat.PS, "PS", "PostScript File Format");
		}

		/// <summary>
		/// Overwrites the format's extension with the lowercased value and adds a "*.ext" pattern
		/// to its filter, separated by ";".
		/// </summary>
		private static void RegisterDestinationFormat(APDestinationFormat format, string extension)
		{
			destinationExtensionMap[format] = extension.ToLower();
			extension = "*." + extension.ToLower();
			string oldtext;
			if (dialogFilterDestination.TryGetValue(format, out oldtext))
				oldtext = oldtext + ";" + extension;
			else
				oldtext = extension;
			dialogFilterDestination[format] = oldtext;
		}

		/// <summary>
		/// Lowercases the extension and stores it under the format, replacing any earlier one. It
		/// appends the format to the list kept under the dotted key, such as ".svg", and grows the
		/// format's dialog filter.
		/// </summary>
		private static void RegisterSourceInput(APSourceFormat format, string extension)
		{
			string outext = "." + extension.ToLower();
			sourceExtensionMap[format] = extension.ToLower();

			List<APSourceFormat> outl;
			if (sourceInputMap.TryGetValue(outext, out outl))
				outl.Add(format);
			else
				sourceInputMap[outext] = new List<APSourceFormat>() { format };

			extension = "*." + extension.ToLower();
			string oldtext;
			if (dialogFilterSource.TryGetValue(format, out oldtext))
				oldtext = oldtext + ";" + extension;
			else
				oldtext = extension;
			dialogFilterSource[format] = oldtext;
		}

		/// <summary>
		/// Uses Add for the name maps, so a second name for the same format, or the same name
		/// twice, throws. A null or empty extension only registers the name.
		/// </summary>
		private static void RegisterSourceInput(APSourceFormat format, string name, string extension)
		{
			sourceNameMap.Add(format, name);
			sourceNameRevMap.Add(name, format);
			if (!string.IsNullOrEmpty(extension))
			{
				RegisterSourceInput(format, extension);
			}
		}
		private static void RegisterSourceInputByName(APSourceFormat format, string name)
		{
			RegisterSourceInput(format, name, name);
		}

		/// <summary>
		/// Registers the extension and filter first, then the description and the one-to-one name
		/// maps.
		/// </summary>
		private static void RegisterDestinationFormat(APDestinationFormat format, string name, string description)
		{
			RegisterDestinationFormat(format, name);
			destinationDescriptionMap[format] = description;
			destinationNameMap.Add(format, name);
			destinationNameRevMap.Add(name, format);
		}

		private APFileSystem fileSystem = null;

		private bool isDisposed = false;

		private static APEngine defaultEngine = null;

		/// <summary>
		/// The base for every CreateConfig call; it is an empty APConfig until LoadAppDefaults
		/// replaces it.
		/// </summary>
		private APConfig appConfig = new APConfig();
		internal readonly LicenseHost license = new LicenseHost();

		private static readonly Dictionary<APSourceFormat, string> sourceNameMap = new Dictionary<APSourceFormat, string>();
		private static readonly Dictionary<APDestinationFormat, string> destinationNameMap = new Dictionary<APDestinationFormat, string>();

		private static readonly Dictionary<string, APSourceFormat> sourceNameRevMap = new Dictionary<string, APSourceFormat>();
		private static readonly Dictionary<string, APDestinationFormat> destinationNameRevMap = new Dictionary<string, APDestinationFormat>();

		private static readonly Dictionary<APDestinationFormat, string> dialogFilterDestination = new Dictionary<APDestinationFormat, string>();
		private static readonly Dictionary<APSourceFormat, string> dialogFilterSource = new Dictionary<APSourceFormat, string>();
		/// <summary>
		/// Keys are lowercase extensions with a leading dot. Lists keep registration order, and
		/// DetectSourceFormat takes the first entry.
		/// </summary>
		private static readonly Dictionary<string, List<APSourceFormat>> sourceInputMap = new Dictionary<string, List<APSourceFormat>>();

		private static readonly Dictionary<APSourceFormat, string> sourceExtensionMap = new Dictionary<APSourceFormat, string>();
		private static readonly Dictionary<APDestinationFormat, string> destinationExtensionMap = new Dictionary<APDestinationFormat, string>();

		private static readonly Dictionary<APDestinationFormat, string> destinationDescriptionMap = new Dictionary<APDestinationFormat, string>();

		/// <summary>
		/// An .xml file is classified by the local name of its first element; any other path is
		/// classified by its lowercased extension. A read failure, an empty document or an unknown
		/// root returns Unknown.
		/// </summary>
		internal static APSourceFormat DetectSourceFormat(string path)
		{
			if (Path.GetExtension(path).ToLower() == ".xml")
			{
				XmlReaderSettings settings = new XmlReaderSettings();
				// DTDs are allowed to parse, and any external lookup goes through
				// DtdBlockingXmlResolver.
				settings.XmlResolver = new DtdBlockingXmlResolver();
				settings.ProhibitDtd = false;
				NameTable nameTable = new NameTable();
				XmlNamespaceManager mgr = new XmlNamespaceManager(nameTable);
				// Predefining the svg and xlink prefixes lets fragments that use those prefixes
				// without declaring them parse instead of failing.
				mgr.AddNamespace("svg", "http://www.w3.org/2000/svg");
				mgr.AddNamespace("xlink", "http://www.w3.org/1999/xlink");
				XmlParserContext ctx = new XmlParserContext(nameTable, mgr, "", XmlSpace.None);
				XmlReader reader = null;
				ctx.BaseURI = path;
				try
				{
					reader = XmlReader.Create(path, settings, ctx);
					// Skips the declaration, comments and whitespace until the first element.
					// Reaching the end of the input first means there is no root.
					while (reader.NodeType != XmlNodeType.Element)
					{
						if (!reader.Read())
						{
							reader.Close();
							return APSourceFormat.Unknown;
						}
					}
				}
				catch
				{
					if (reader != null)
						reader.Close();
					return APSourceFormat.Unknown;
				}
				string localName = reader.LocalName;
				reader.Close();
				// Only the local name is compared, so a root like fo:root matches "root" whatever
				// its namespace.
				switch (localName)
				{
					case "package":
						return APSourceFormat.WordXml;
					case "wordDocument":
						return APSourceFormat.Word2003Xml;
					case "root":
						return APSourceFormat.FO;
					case "svg":
						return APSourceFormat.SVG;
					default:
						return APSourceFormat.Unknown;
				}

			}
			else
			{
				List<APSourceFormat> l;
				// For example, "a.HTM" becomes ".htm" and returns XHTML. A path with no extension
				// gives "", which is not a key, so the result is Unknown.
				if (sourceInputMap.TryGetValue(Path.GetExtension(path).ToLower(), out l))
					return l[0];
				else
					return APSourceFormat.Unknown;
			}
		}

		/// <summary>
		/// Indexer lookups like this throw KeyNotFoundException for an unregistered format, such as
		/// GDIPlus.
		/// </summary>
		internal static string GetDestinationDescription(APDestinationFormat format)
		{
			return destinationDescriptionMap[format];
		}

		/// <summary>
		/// Returns null rather than throwing when the format has no registered extension.
		/// </summary>
		internal static string GetSourceFilter(APSourceFormat format)
		{
			string filter;
			if (!dialogFilterSource.TryGetValue(format, out filter))
				return null;
			else
				return filter;
		}

		/// <summary>
		/// Null before the first Load and after Unload; otherwise it holds the waiter of the most
		/// recent Load.
		/// </summary>
		private CompletionWaiter loadTask = null;

		internal static List<APSourceFormat> GetSourceFormats()
		{
			List<APSourceFormat> list = new List<APSourceFormat>(sourceNameMap.Count);
			foreach (APSourceFormat format in sourceNameMap.Keys)
				list.Add(format);
			return list;
		}

		internal static string GetSourceExtension(APSourceFormat format)
		{
			return sourceExtensionMap[format];
		}

		internal static string GetDestinationExtension(APDestinationFormat format)
		{
			return destinationExtensionMap[format];
		}

		/// <summary>
		/// Returns the live static dictionary, so any change a caller makes alters the shared
		/// filters.
		/// </summary>
		internal static Dictionary<APDestinationFormat, string> GetDestinationFilters()
		{
			return dialogFilterDestination;
		}

		internal static Dictionary<APSourceFormat, string> GetSourceFilters()
		{
			return dialogFilterSource;
		}

		internal static string GetDestinationFormatName(APDestinationFormat format)
		{
			return destinationNameMap[format];
		}
		internal static string GetSourceFormatName(APSourceFormat format)
		{
			return sourceNameMap[format];
		}
		/// <summary>
		/// The match is exact and case-sensitive against display names: "PDF" parses, while "pdf"
		/// throws KeyNotFoundException.
		/// </summary>
		internal static APDestinationFormat ParseDestinationFormat(string format)
		{
			return destinationNameRevMap[format];
		}
		/// <summary>
		/// For example, "XHTML/HTML" parses to XHTML, but the extension "html" throws because only
		/// display names are keys here.
		/// </summary>
		internal static APSourceFormat ParseSourceFormat(string format)
		{
			return sourceNameRevMap[format];
		}
		internal static List<APDestinationFormat> GetDestinationFormats()
		{
			List<APDestinationFormat> list = new List<APDestinationFormat>();
			foreach (APDestinationFormat format in destinationNameMap.Keys)
				list.Add(format);
			return list;
		}
		/// <summary>
		/// Volatile so that lock-free reads in CheckState and IsLoaded see writes that Load and
		/// Unload make on other threads.
		/// </summary>
		private volatile EngineState state;

		private readonly object lockObj = new object();

		/// <summary>
		/// The same resolver is given to the input registry, the font folders and every source
		/// opened by this engine.
		/// </summary>
		internal readonly UriResolver resourceLoader;

		internal readonly InputFormatRegistry renderContext;

		internal bool HasValidLicense()
		{
			return (bool)license.Invoke("d", new object[] { });
		}
		internal bool ReservedFlagOne()
		{
			return false;
		}

		internal bool ReservedFlagTwo()
		{
			return false;
		}

		internal bool ReservedFlagThree()
		{
			return false;
		}
		internal bool ReservedFlagFour()
		{
			return false;
		}

		/// <summary>
		/// A one-shot completion signal. The flag records completion without any lock, and a
		/// ManualResetEvent is created only when a thread actually has to wait. The last waiter to
		/// wake closes that event.
		/// </summary>
		private class CompletionWaiter
		{
			private const int WaitPending = 0;
			private const int WaitCompleted = 1;

			private ManualResetEvent token;

			private int waitCompletionAttemptsCount;

			private readonly object waitLock = new object();

			/// <summary>
			/// Counts threads that hold the current event, so that only the last one to wake closes
			/// it.
			/// </summary>
			private int waiterCount;

			/// <summary>
			/// The flag is set before the lock. A waiter that creates the event afterwards starts
			/// it signaled, and one that created it earlier is woken by Set here.
			/// </summary>
			public void MarkComplete()
			{
				Interlocked.Exchange(ref waitCompletionAttemptsCount, WaitCompleted);
				lock (waitLock)
				{
					if (token != null)
					{
						token.Set();
					}
				}
			}

			/// <summary>
			/// Returns at once if completion is already recorded. Otherwise it registers as a
			/// waiter under waitLock, blocks outside the lock, and the last waiter to leave closes
			/// the event and clears token so no closed handle is reused.
			/// </summary>
			public void WaitForCompletion()
			{
				if (!IsCompleted)
				{
					WaitHandle handle;
					lock (waitLock)
					{
						handle = AsyncWaitHandle;
						waiterCount++;
					}
					handle.WaitOne();
					lock (waitLock)
					{
						if (--waiterCount == 0)
						{
							handle.Close();
							token = null;
						}
					}
				}
			}

			private bool IsCompleted
			{
				get
				{
					return Thread.VolatileRead(ref waitCompletionAttemptsCount) != WaitPending;
				}
			}

			/// <summary>
			/// Creates the event lazily and initializes it with the current completion state. If
			/// completion lands between that read and the publish, the second check signals the new
			/// event so a waiter cannot block forever. WaitForCompletion calls this under waitLock,
			/// and MarkComplete signals under the same lock.
			/// </summary>
			private WaitHandle AsyncWaitHandle
			{
				get
				{
					if (token == null)
					{
						var isCompleted = IsCompleted;
						var handle = new ManualResetEvent(isCompleted);
						if (Interlocked.CompareExchange(ref token, handle, null) != null)
						{
							// another thread has already created the event; discard this one
							handle.Close();
						}
						else if (!isCompleted && IsCompleted)
						{
							// completion happened after the first check, so make sure the event is signaled
							token.Set();
						}
					}
					return token;
				}
			}
		}
	}

}
