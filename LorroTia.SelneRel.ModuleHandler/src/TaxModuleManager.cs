/*
 * Central registry that discovers, registers and switches between tax modules. Callers must call
 * Initialize with a type locator and a UI handler first, then LoadModules, which creates each
 * located class, keeps licensed ones in registeredModules and every instance in allModules.
 * InitializeModules then starts the registered modules in LoadPriority order. ActivateModule
 * switches ActiveModule through a deactivate/activate sequence whose Before events let subscribers
 * cancel, and Clear returns the manager to the uninitialized state. All of this state lives in one
 * lazily created shared instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.ModuleHandler.Events;
using LorroTia.SelneRel.ModuleHandler.Exceptions;
using LorroTia.SelneRel.ModuleHandler.ModuleLoading;

namespace LorroTia.SelneRel.ModuleHandler
{
	public class TaxModuleManager
	{
		#region fields

		/// <summary>
		/// Licensed modules that can be activated; ActivateModule checks membership here, and each
		/// reload resets the set.
		/// </summary>
		private readonly HashSet<ITaxModule> registeredModules = new HashSet<ITaxModule>();

		/// <summary>
		/// Every created module, licensed or not, in load order; exposed read-only through
		/// AllModules.
		/// </summary>
		private readonly List<ITaxModule> allModules = new List<ITaxModule>();

		private IUserInterfaceInteractionHandler menuHandler;

		private ITypeLocator typeLocator;

		private bool isInitialized;

		private static readonly ILogger Logger = LogManager.GetLogger(typeof(TaxModuleManager));

		private static TaxModuleManager instance;
		/// <summary>
		/// Created on first access; Clear resets its state but keeps the same instance.
		/// </summary>
		public static TaxModuleManager Instance => instance ?? (instance = new TaxModuleManager());

		#endregion

		#region property

		/// <summary>
		/// aktuell aktiv Taxmodul
		/// </summary>
		public ITaxModule ActiveModule { get; private set; }

		public ReadOnlyCollection<ITaxModule> AllModules => allModules.AsReadOnly();

		#endregion
	
		#region events

		/// <summary>
		/// Erfolgt vor der Aktivierung eines Taxmodules.
		/// Über den Cancel Parameter kann die Aktivierung verhindert werden.
		/// </summary>
		public event EventHandler<TaxModuleCancelEventArgs> BeforeActivateModule;

		/// <summary>
		/// Erfolgt nach der Aktivierung eines Taxmodules.
		/// </summary>
		public event EventHandler<TaxModuleEventArgs> AfterActivateModule;

		/// <summary>
		/// Erfolgt, wenn das bereits aktive Modul erneut aktiviert wird.
		/// </summary>
		public event EventHandler<TaxModuleEventArgs> BeforeModuleViewChange;

		/// <summary>
		/// Erfolgt vor dem Deaktivieren eines Taxmodules
		/// Wenn das Event Cancel auf true gesetzt wird dann wird das Deaktivieren unterbunden.
		/// </summary>
		public event EventHandler<TaxModuleCancelEventArgs> BeforeDeactivateModule;

		/// <summary>
		/// Erfolgt nach dem Deaktivieren eines Taxmodules
		/// </summary>
		public event EventHandler<TaxModuleEventArgs> AfterDeactivateModule;

		#endregion

		#region load methods

		public void Initialize(ITypeLocator locator, IUserInterfaceInteractionHandler uiHandler)
		{
			// A second call fails even with identical arguments; Clear is the only way to reset
			// isInitialized.
			if (isInitialized)
			{
				Logger.Error("ModuleHandler has already been initialized");
				throw new ModuleHandlerInitializationException(Properties.Resources.ExceptionTextModuleHanderAlreadyInitalized);
			}

			if (locator == null)
			{
				Logger.Error("Cannot initailize TaxModulManager, locator is not specified.");
				throw new ArgumentNullException(nameof(locator));
			}

			if (uiHandler == null)
			{
				Logger.Error("Cannot initailize TaxModulManager, uiHandler is not specified.");
				throw new ArgumentNullException(nameof(uiHandler));
			}

			isInitialized = true;

			typeLocator = locator;
			menuHandler = uiHandler;
		}

		public void InitializeModules()
		{
			Logger.Debug("Initialize modules");
			// There is no isInitialized check here: before LoadModules the registered set is
			// empty, so the call does nothing.
			DoInitializeModules();
		}

		public void LoadModules()
		{
			Logger.Debug("Loading modules");
			if (isInitialized == false)
			{
				Logger.Error("Cannot load modules, ModuleManager has not been initialized.");
				throw new ModuleHandlerInitializationException(Properties.Resources.ExceptionTextModuleHanderNotInitialized);
			}

			// On reload the active module is force-deactivated, so a subscriber setting Cancel
			// cannot stop it, and the old registrations are dropped before new types are located.
			if (registeredModules.Count > 0)
			{
				Logger.Debug("Unregister loaded modules");
				//	all modules must be unregistered before loading new modules
				DoDeactivateModule(true);
				registeredModules.Clear();
			}

			IEnumerable<Type> types = typeLocator.LocateTypes(typeof(ITaxModule));
			DoLoadModules(types);
		}

		private void DoInitializeModules()
		{
			// Lower LoadPriority starts first; e.g. priorities 2, 0, 1 initialize in the order 0,
			// 1, 2. The first failure stops the loop, so later modules stay uninitialized.
			foreach (ITaxModule module in registeredModules.OrderBy(p => p.LoadPriority))
			{
				try
				{
					Logger.DebugFormat("Initialize module '{0}'", module.GetType().FullName);
					module.InitializeStartup(this, menuHandler);
				}
				catch (Exception ex)
				{
					if (Logger.IsErrorEnabled)
					{
						string message = string.Format(CultureInfo.InvariantCulture, "Module '{0}' could not be initialized", module.GetType());
						Logger.Error(message, ex);
					}

					// The wrapped exception carries the module's Title in its message and the
					// original error as the inner exception.
					throw new ModuleLoadException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextModuleInitializationFail, module.Title), ex);
				}
			}
		}

		private void DoLoadModules(IEnumerable<Type> taxModuleTypes)
		{
			if (taxModuleTypes == null) throw new ArgumentNullException(nameof(taxModuleTypes));

			foreach (Type type in taxModuleTypes)
			{
				Logger.DebugFormat("Loading module '{0}'", type.FullName);
				// Each type is checked again here because the manager accepts any ITypeLocator,
				// whose types need not have passed a key check.
				if (SecurityVerifier.Instance.CanTrustType(type) == false)
				{
					Logger.InfoFormat("Cannot load module '{0}', its not signed", type);
					continue;
				}

				ITaxModule module;
				try
				{
					// This needs a public parameterless constructor; a type that does not
					// implement ITaxModule fails the cast and lands in the catch.
					module = (ITaxModule)Activator.CreateInstance(type);
				}
				catch (Exception ex)
				{
					Logger.ErrorFormat("Loading of module '{0}' failed", type.FullName);

					// One bad type drops every module registered so far in this call, and then the
					// load is aborted.
					registeredModules.Clear();
					throw new ModuleLoadException(Properties.Resources.ExceptionTextModuleTypeInvalid, ex);
				}

				// Unlicensed modules are created and listed in AllModules but never registered, so
				// ActivateModule rejects them.
				if (module.IsModuleLicensed == false)
				{
					Logger.InfoFormat("Module '{0}' not licensed, not loaded.", module.Title);
				}
				else
				{
					registeredModules.Add(module);
					Logger.InfoFormat("Module '{0}' loaded", module.Title);
				}

				allModules.Add(module);
			}
		}
		
		#endregion

		#region public methods
		/// <summary>
		/// Aktiviert das übergebene Module.
		/// </summary>
		/// <returns>true, wenn das Modul erfolgreich aktiviert werden konnte.</returns>
		public bool ActivateModule(ITaxModule module, bool applicationIsStarting = false)
		{
			if (module == null)
				throw new ArgumentNullException(nameof(module));

			Logger.DebugFormat("Activating module '{0}'", module.Title);
			// The lookup uses the HashSet's equality comparison on the passed instance.
			if (registeredModules.Contains(module) == false)
			{
				Logger.ErrorFormat("Tried to activate module '{0}' which has not been registered.", module.GetType());
				throw new ModuleNotRegisteredException(module, Properties.Resources.ExceptionTextModuleMustBeRegisteredForActivation);
			}
			
			// Re-activating the current module only raises BeforeModuleViewChange and reports
			// success; no deactivate or activate events fire.
			if (ActiveModule == module)
			{
				OnBeforeModuleViewChange(module);
				return true;
			}
			// A cancelled deactivation leaves the current module active and returns false without
			// raising any activation events.
			if (DoDeactivateModule(false) == false)
				return false;

			// If BeforeActivateModule is cancelled here, the previous module has already been
			// deactivated, so ActiveModule stays null.
			return DoActivateModule(module, applicationIsStarting);
		}
		
		/// <summary>
		/// Gibt alle registrierten Module zurück.
		/// </summary>
		public IEnumerable<ITaxModule> GetRegisteredModules()
		{
			return new List<ITaxModule>(registeredModules); //  gets a copy so the internal list will not be changed
		}

		public TModule GetRegisteredModule<TModule>() where TModule : class, ITaxModule
		{
			// This matches the exact runtime type, so subclasses of TModule are not found;
			// SingleOrDefault returns null when nothing matches and throws
			// InvalidOperationException if two registered modules share the type.
			return registeredModules.SingleOrDefault(p => p.GetType() == typeof(TModule)) as TModule;
		}

		public ITaxModule GetRegisteredModule(Guid id)
		{
			// The same rule applies by Id: null when absent, InvalidOperationException on
			// duplicate Ids.
			return registeredModules.SingleOrDefault(p => p.Id == id);
		}

		public void Clear()
		{
			registeredModules.Clear();
			allModules.Clear();
			isInitialized = false;
			typeLocator = null;
			menuHandler = null;
			// This runs after the collections are emptied, so deactivation events still fire for
			// the module that was active before Clear, with Cancel ignored.
			DoDeactivateModule(true);
		}
		#endregion

		#region activate/deactivate methods
		private bool DoActivateModule(ITaxModule module, bool applicationIsStarting = false)
		{
			if (OnBeforeActivateModule(module))
				return false;	//canceld

			// ActiveModule is set before InitializeBeforeActivate and AfterActivateModule, so both
			// already see the new module as active.
			ActiveModule = module;
			module.InitializeBeforeActivate();
			OnAfterActivateModule(module, applicationIsStarting);

			return true;
		}

		private bool DoDeactivateModule(bool force)
		{
			if (ActiveModule != null)
			{
				// With force set, the Before event is still raised, but its Cancel result is
				// ignored.
				if ((OnBeforeDeactivateModule(ActiveModule) && force == false))
					return false;   //canceld

				ITaxModule module = ActiveModule;
				// ActiveModule is cleared before AfterDeactivateModule, so handlers see no active
				// module while the deactivated one arrives in the event args.
				ActiveModule = null;
				OnAfterDeactivateModule(module);
			}

			// The result is also true when no module was active.
			return true;
		}
		#endregion

		#region event support methods
		private bool OnBeforeActivateModule(ITaxModule module)
		{
			if (module == null) throw new ArgumentNullException(nameof(module));
			TaxModuleCancelEventArgs eventArgs = new TaxModuleCancelEventArgs(module);
			// Every subscriber shares one args object, so whichever handler sets Cancel last
			// decides the result.
			BeforeActivateModule?.Invoke(this, eventArgs);

			return eventArgs.Cancel;
		}

		private void OnAfterActivateModule(ITaxModule module, bool applicationIsStarting = false)
		{
			if (module == null) throw new ArgumentNullException(nameof(module));
			// Only this event passes applicationIsStarting through; the other events always report
			// false.
			TaxModuleEventArgs eventArgs = new TaxModuleEventArgs(module, applicationIsStarting);
			AfterActivateModule?.Invoke(this, eventArgs);
		}

		private void OnBeforeModuleViewChange(ITaxModule module)
		{
			if (module == null) throw new ArgumentNullException(nameof(module));
			TaxModuleEventArgs eventArgs = new TaxModuleEventArgs(module);
			BeforeModuleViewChange?.Invoke(this, eventArgs);
		}

		private bool OnBeforeDeactivateModule(ITaxModule module)
		{
			if (module == null) throw new ArgumentNullException(nameof(module));
			TaxModuleCancelEventArgs eventArgs = new TaxModuleCancelEventArgs(module);
			BeforeDeactivateModule?.Invoke(this, eventArgs);

			return eventArgs.Cancel;
		}

		private void OnAfterDeactivateModule(ITaxModule module)
		{
			if (module == null) throw new ArgumentNullException(nameof(module));
			TaxModuleEventArgs eventArgs = new TaxModuleEventArgs(module);
			AfterDeactivateModule?.Invoke(this, eventArgs);
		}
		#endregion
	}
}
