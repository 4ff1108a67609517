/*
 * Finds concrete module classes in one directory of assemblies. The constructor checks the
 * directory once and keeps it; LocateTypes then scans the matching DLL files. For each file it
 * loads the assembly, keeps it only when its public key equals this library's key, and returns the
 * public non-abstract classes that have a parameterless constructor and are assignable to the
 * requested type. Load failures are logged in detail and rethrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.ModuleHandler.Exceptions;

namespace LorroTia.SelneRel.ModuleHandler.ModuleLoading
{
	public class PathTypeLocator : ITypeLocator
	{
		private const string ASSEMBLY_FILE_FILTER1 = "*.dll";
		private const string ASSEMBLY_FILE_FILTER2 = "*.exe";

		private readonly DirectoryInfo directory;

		private static readonly ILogger Logger = LogManager.GetLogger(typeof(PathTypeLocator));
		public PathTypeLocator(string path)
		{	
			// Null, empty and whitespace paths are all rejected as ArgumentNullException before
			// the filesystem is touched.
			if (string.IsNullOrWhiteSpace(path))
			{
				Logger.Error("Initialization fail, path has not been defined.");
				throw new ArgumentNullException(nameof(path));
			}

			directory = new DirectoryInfo(path);
			// Existence is checked once, at construction; LocateTypes relies on it.
			if (directory.Exists == false)
			{
				Logger.ErrorFormat("Initialization fail, path '{0}' does not exist", directory.FullName);
				throw new ModuleLocationException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTexModuleLocationNotFound, path));
			}
		}

		/// <summary>
		/// Only files matching *.dll whose name starts with "SelneRel.Modules" are scanned; the
		/// *.exe filter is not used here.
		/// </summary>
		public IEnumerable<Type> LocateTypes(Type assignableType)
		{
			if (assignableType == null)
				throw new ArgumentNullException(nameof(assignableType));

			Logger.InfoFormat("Locating types of type '{0}' in directory '{1}'", assignableType.Name, directory.FullName);
			List<Type> types = new List<Type>();
			//get all SelneRel modules 'SelneRel.Modules*'
			FileInfo[] files = directory.GetFiles(ASSEMBLY_FILE_FILTER1).Where(f => f.Name.StartsWith("SelneRel.Modules")).ToArray();

			foreach (FileInfo file in files)
			{
				// Types from every matching file are concatenated; an exception from one file
				// stops the whole scan.
				types.AddRange(GetInstanceableTypes(file, assignableType));
			}
			return types;
		}

		private List<Type> GetInstanceableTypes(FileInfo fi, Type assignableType)
		{
			// IsAssignableFrom keeps classes implementing or deriving from assignableType, e.g.
			// any class implementing ITaxModule when that interface is passed.
			return GetInstanceableTypes(fi)
					.Where(assignableType.IsAssignableFrom)
					.ToList();
		}

		private IEnumerable<Type> GetInstanceableTypes(FileInfo fi)
		{
			// A missing file yields an empty list rather than an exception, so one vanished file
			// does not abort the scan.
			if (fi == null || fi.Exists == false)
			{
				Logger.WarnFormat("Instanceable types of file '{0}' could not be loaded, file does not exist", fi == null ? string.Empty : fi.FullName);
				return new List<Type>();
			}

			Logger.InfoFormat("Loading instanceable types of file '{0}'", fi.FullName);
			try
			{
				Assembly asm = Assembly.LoadFrom(fi.FullName);
				// The key comparison needs the loaded assembly's name; an assembly that fails it
				// contributes no types.
				if(SecurityVerifier.Instance.CanTrustType(asm.GetName()) == false)
				{
					Logger.InfoFormat("Cannot load assembly '{0}', its not signed", asm.FullName);
					return new List<Type>();
				}

				return asm.GetExportedTypes()
					.Where(type => type.IsClass && !type.IsAbstract && !type.IsInterface && type.IsPublic && type.GetConstructor(Type.EmptyTypes) != null);
			}
			catch (ReflectionTypeLoadException rtlex)
			{
				// LoaderExceptions holds the per-type causes of the failure; null entries are
				// skipped.
				if (Logger.IsErrorEnabled)
				{
					string message = string.Format(CultureInfo.InvariantCulture, "Instanciable types of assembly '{0}' could not be loaded", fi.FullName);
					Logger.Error(message, rtlex);
					foreach (Exception exception in rtlex.LoaderExceptions)
					{
						if (exception != null)
						{
							Logger.Error("More detailed exception: LoaderException", exception);
						}
					}
				}
				// The original exception is rethrown with its stack trace intact after logging.
				throw;
			}
			catch (BadImageFormatException bifex)
			{
				if (Logger.IsErrorEnabled)
				{
					string message = string.Format(CultureInfo.InvariantCulture, "Instanciable types of assembly '{0}' could not be loaded", fi.FullName);
					Logger.Error(message, bifex);
				}
				throw;
			}
		}
	}
}
