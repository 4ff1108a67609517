/*
 * Hosts a COM-visible component that is shared through the Running Object Table under a fixed item
 * moniker. It forwards region and command calls either to a native helper library or to managed
 * fallbacks. Unless a start atom or registry setting selects managed-only mode, the constructor
 * finds or extracts that library, loads it and binds its exports. Register and Unregister
 * reference-count clients; the last Unregister disposes the object, which revokes the ROT entry,
 * frees the library and disposes the interceptors. GetInstance finds a registered instance, and
 * LoadAssembly creates one in a separate AppDomain.
 */
using System;
using Microsoft.Win32;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Lifetime;
using System.IO;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Runtime.InteropServices.ComTypes;
using System.Globalization;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters;
using System.Security;
using System.Security.Policy;
using System.Security.Permissions;
using System.Runtime.Serialization.Formatters.Binary;

namespace ObroVik.Extensions
{
    [ToolboxItem(false)]
    [ComVisible(true)]
    public class OBDELIXIntResource : Component, ISponsor
    {
        #region runtimes/ADXCLRService/OBDELIXIntResource.cs

        /// <summary>
        /// These delegates are bound to the native library's exports by the constructor and stay
        /// null when the library is not loaded or an export is absent. DoAdvancedCommand and
        /// DoUpdateOLExplorerParam test their delegate to choose between the native path and the
        /// managed path.
        /// </summary>
        internal IntUpdateOLExplorerParamProc IntUpdateExplorerParam = null;
        internal IntAddCTPProc IntAddCTP = null;
        internal IntUpdateCTPProc IntUpdateCTP = null;
        internal IntDeleteCTPProc IntDeleteCTP = null;
        internal IntAdvancedCommandProc IntAdvancedCommand = null;

        /// <summary>
        /// The same item name is used to register in the ROT and to find the entry again in
        /// GetInstance, which does a case-insensitive suffix match on it.
        /// </summary>
        const string monikerName = "ipc://OBDELIXIterceptRemoteClass";

        /// <summary>
        /// This flag is passed to IRunningObjectTable.Register so that the table keeps a strong
        /// reference to this object while it is registered.
        /// </summary>
        const int ROTFLAGS_REGISTRATIONKEEPSALIVE = 0x1;
        /// <summary>
        /// Lease renewal period in seconds, which Renewal returns while the object is not disposed.
        /// </summary>
        internal const int LifeTimeSecound = 300; //5 min

        /// <summary>
        /// Set once LoadLibrary has been attempted; Dispose frees the module only when this flag is
        /// set and the handle is non-zero.
        /// </summary>
        bool needFree = false;
        /// <summary>
        /// Number of Register calls not yet matched by an Unregister call.
        /// </summary>
        int counter = 0;
        /// <summary>
        /// ROT registration cookie; zero means the object is not registered, so Register registers
        /// at most once and Dispose revokes only when it is set.
        /// </summary>
        int objectId = 0;
        string moduleName = string.Empty;
        IntPtr IntModule = IntPtr.Zero;
        OBDELIXIntOlIntercept olIntercept = null;

        /// <summary>
        /// Created lazily by DoAdvancedCommand for Excel hosts and disposed with this object.
        /// </summary>
        OBDELIXMainLoopIntercept mainLoopIntercept = null;

        /// <summary>
        /// Each import binds GetProcAddress with a different delegate return type, so the
        /// marshaller turns the export address directly into that delegate, or into null when the
        /// export is missing.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, ExactSpelling = true)]
        [return: MarshalAs(UnmanagedType.FunctionPtr)]
        internal static extern IntUpdateOLExplorerParamProc GetUpdateProcAddress(IntPtr hModule, string procName);

        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, ExactSpelling = true)]
        [return: MarshalAs(UnmanagedType.FunctionPtr)]
        internal static extern IntAddCTPProc GetAddCTPAddress(IntPtr hModule, string procName);

        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, ExactSpelling = true)]
        [return: MarshalAs(UnmanagedType.FunctionPtr)]
        internal static extern IntDeleteCTPProc GetDeleteCTPAddress(IntPtr hModule, string procName);

        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, ExactSpelling = true)]
        [return: MarshalAs(UnmanagedType.FunctionPtr)]
        internal static extern IntAdvancedCommandProc GetAdvancedCommandAddress(IntPtr hModule, string procName);

        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, ExactSpelling = true)]
        [return: MarshalAs(UnmanagedType.FunctionPtr)]
        internal static extern IntUpdateCTPProc GetUpdateCTPAddress(IntPtr hModule, string procName);

        public OBDELIXIntResource()
        {
            // A global atom, if present, switches RegistrySettings.StartIntResourceNET on, and
            // deleting the atom consumes the signal so that later constructions do not see it.
            ushort atom = WindowsAPI.FindAtom(Utils.StartIntResourceNETAtomName);
            if (atom > 0)
            {
                RegistrySettings.StartIntResourceNET = true;
                WindowsAPI.DeleteAtom(atom);
            }
            // In managed-only mode nothing is loaded, every delegate stays null, and the Do*
            // methods take their managed branches.
            if (!RegistrySettings.StartIntResourceNET)
            {
                needFree = false;
                Assembly assembly = Assembly.GetExecutingAssembly();
                // The library path is looked up in this order: the file of an already loaded
                // module, the assembly's own directory, then the temp folder.
                IntPtr moduleHandle = WindowsAPI.GetModuleHandle(Utils.ObdelixResourceLib);
                if (moduleHandle != IntPtr.Zero)
                    moduleName = WindowsAPI.GetModuleFileName(moduleHandle);
                else
                {
                    Uri uri = new Uri(assembly.CodeBase);
                    moduleName = Path.GetDirectoryName(uri.LocalPath) + Path.DirectorySeparatorChar + Utils.ObdelixResourceLib;
                }
                // When the library is not found there, any existing temp copy is deleted and the
                // library is extracted again from the manifest resource. If the delete fails, for
                // example because another process has the file open, the existing temp copy is
                // loaded instead.
                if (!File.Exists(moduleName))
                {
                    moduleName = WindowsAPI.GetTempPath() + Utils.ObdelixResourceLib;
                    if (File.Exists(moduleName))
                    {
                        try
                        {
                            File.Delete(moduleName);
                        }
                        catch { }
                    }
                    if (!File.Exists(moduleName))
                    {
                        Stream inS = assembly.GetManifestResourceStream(Utils.GetResourcePath() + "." + Utils.ObdelixResourceLib);
                        // If the resource is absent, nothing is written and LoadLibrary below
                        // receives a path that may not exist, which leaves IntModule zero.
                        if (inS != null)
                        {
                            FileStream outS = File.Open(moduleName, FileMode.Create);
                            byte[] buffer = new byte[1024];
                            int len = 0;
                            inS.Seek(0, SeekOrigin.Begin);
                            // Each pass reads at most 10 bytes into the buffer and writes exactly
                            // len bytes, so a short final read is copied correctly.
                            while (inS.Position < inS.Length)
                            {
                                len = inS.Read(buffer, 0, 10);
                                outS.Write(buffer, 0, len);
                            }
                            outS.Close();
                            inS.Close();
                        }
                    }
                }
                IntModule = WindowsAPI.LoadLibrary(moduleName);
                // needFree is set even when LoadLibrary fails, and Dispose still checks the handle
                // before freeing it.
                needFree = true;
                if (IntModule != IntPtr.Zero)
                {
                    // The five delegates are bound by name, and any export the library lacks
                    // leaves its delegate null.
                    IntUpdateExplorerParam = GetUpdateProcAddress(IntModule, "UpdateOLExplorerParam");
                    IntAddCTP = GetAddCTPAddress(IntModule, "AddCTP");
                    IntDeleteCTP = GetDeleteCTPAddress(IntModule, "DeleteCTP");
                    IntUpdateCTP = GetUpdateCTPAddress(IntModule, "UpdateCTP");
                    IntAdvancedCommand = GetAdvancedCommandAddress(IntModule, "AdvancedCommand");
                }
            }
        }

        void RegisterCTPControl()
        {
            Type type = typeof(ADXCTPControl);
            RegistryKey HKCUSoftwareMicrosoft = Registry.CurrentUser.CreateSubKey(Utils.ServiceCTPPath, RegistryKeyPermissionCheck.ReadWriteSubTree);
            if (HKCUSoftwareMicrosoft != null)
            {
                RegistryKey CLSID = HKCUSoftwareMicrosoft.CreateSubKey("{" + type.GUID.ToString().ToUpper() + "}", RegistryKeyPermissionCheck.ReadWriteSubTree);
                if (CLSID != null)
                {
                    RegistryKey InprocServer32 = CLSID.CreateSubKey("InprocServer32");
                    if (InprocServer32 != null)
                    {
                        Assembly asm = Assembly.GetExecutingAssembly();
                        InprocServer32.SetValue(string.Empty, "mscoree.dll", RegistryValueKind.String);
                        InprocServer32.SetValue("Assembly", asm.ToString(), RegistryValueKind.String);
                        InprocServer32.SetValue("Class", type.FullName, RegistryValueKind.String);
                        InprocServer32.SetValue("CodeBase", asm.CodeBase, RegistryValueKind.String);
                        InprocServer32.SetValue("RuntimeVersion", asm.ImageRuntimeVersion, RegistryValueKind.String);
                        InprocServer32.SetValue("ThreadingModel", "Both", RegistryValueKind.String);

                        RegistryKey CurVer = InprocServer32.CreateSubKey("1.0.0.0");
                        if (CurVer != null)
                        {
                            CurVer.SetValue("Assembly", asm.ToString(), RegistryValueKind.String);
                            CurVer.SetValue("Class", type.FullName, RegistryValueKind.String);
                            CurVer.SetValue("CodeBase", asm.CodeBase, RegistryValueKind.String);
                            CurVer.SetValue("RuntimeVersion", asm.ImageRuntimeVersion, RegistryValueKind.String);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the whole ServiceCTPPath subtree, including every class registered beneath it.
        /// </summary>
        void UnRegisterCTPControl()
        {
            Registry.CurrentUser.DeleteSubKeyTree(Utils.ServiceCTPPath);
        }

        bool disposed = false;

        /// <summary>
        /// The disposed flag makes the cleanup run only once, and later calls only reach
        /// base.Dispose. The cleanup revokes the ROT entry, frees the library and deletes its temp
        /// copy, then disposes both interceptors.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                disposed = true;
                if (objectId != 0)
                {
                    IRunningObjectTable unregistroRot = null;
                    if (WindowsAPI.GetRunningObjectTable(0, out unregistroRot) == Utils.S_OK)
                        unregistroRot.Revoke(objectId);
                }

                if (needFree && (long)IntModule != 0)
                {
                    WindowsAPI.FreeLibrary(IntModule);
                    IntModule = IntPtr.Zero;
                    // The temp-folder copy is deleted whichever path the module was loaded from,
                    // and any failure to delete it is ignored.
                    string tempModuleName = WindowsAPI.GetTempPath() + Utils.ObdelixResourceLib;
                    if (File.Exists(tempModuleName))
                    {
                        try
                        {
                            File.Delete(tempModuleName);
                        }
                        catch { }
                    }
                }
                if (olIntercept != null)
                {
                    olIntercept.Dispose();
                    olIntercept = null;
                }

                if (mainLoopIntercept != null)
                {
                    mainLoopIntercept.Dispose();
                    mainLoopIntercept = null;
                }
            }
            base.Dispose(disposing);
        }

        #region ISponsor Members
        /// <summary>
        /// Renews the remoting lease in 300-second steps until the object is disposed; after that
        /// it returns zero so the lease can expire.
        /// </summary>
        public TimeSpan Renewal(ILease lease)
        {
            if (!disposed)
            {
                return TimeSpan.FromSeconds(LifeTimeSecound);
            }
            return TimeSpan.Zero;
        }
        #endregion

        /// <summary>
        /// Walks every ROT entry and returns the first one whose display name ends with
        /// monikerName, cast to this type. It returns null when no entry matches or when the
        /// matching object is not an instance of this class.
        /// </summary>
        public static OBDELIXIntResource GetInstance()
        {
            OBDELIXIntResource instance = null;
            IntPtr eltd = IntPtr.Zero;
            IBindCtx ctx = null;
            IEnumMoniker rotEnum = null;
            IRunningObjectTable runningObjectTable = null;
            IMoniker[] monikers = new IMoniker[1];

            WindowsAPI.GetRunningObjectTable(0, out runningObjectTable);
            runningObjectTable.EnumRunning(out rotEnum);
            rotEnum.Reset();
            while (rotEnum.Next(1, monikers, eltd) == 0)
            {
                // A fresh bind context is created for each moniker, and a moniker whose display
                // name cannot be read is skipped.
                WindowsAPI.CreateBindCtx(0, out ctx);
                string displayName;
                try
                {
                    monikers[0].GetDisplayName(ctx, null, out displayName);
                }
                catch
                {
                    continue; // non connected moniker
                }
                // The match is a case-insensitive suffix test, so the "!" item prefix added by
                // Register and any prefix the ROT puts in front of it do not prevent a match.
                if (displayName.EndsWith(monikerName, true, CultureInfo.InvariantCulture))
                {
                    object obj;
                    runningObjectTable.GetObject(monikers[0], out obj);
                    instance = obj as OBDELIXIntResource;
                    break;
                }
            }
            return instance;
        }

        /// <summary>
        /// Every call increments counter, including calls that then fail. Failures come back as a
        /// wrapping exception rather than being thrown.
        /// </summary>
        public Exception Register()
        {
            try
            {
                counter++;

                // Only the first successful registration stores a cookie. If creating the moniker
                // or getting the ROT fails, objectId stays zero and the next call tries again.
                if (objectId == 0)
                {
                    IMoniker moniker = null;
                    IRunningObjectTable runningObjectTable = null;

                    if (WindowsAPI.CreateItemMoniker("!", monikerName, out moniker) == Utils.S_OK)
                    {
                        if (WindowsAPI.GetRunningObjectTable(0, out runningObjectTable) == Utils.S_OK)
                        {
                            objectId = runningObjectTable.Register(ROTFLAGS_REGISTRATIONKEEPSALIVE, this, moniker);
                        }
                    }
                }
            }
            catch (Exception E)
            {
                return new Exception(E.Message, E);
            }
            return null;
        }

        /// <summary>
        /// Pairs with Register: the object disposes itself only when the count becomes exactly
        /// zero, so two Register calls need two Unregister calls.
        /// </summary>
        public void Unregister()
        {
            if ((counter = counter - 1) == 0)
                this.Dispose();
        }

        #region Helper stuff
        /// <summary>
        /// Creates an AppDomain with an unrestricted permission set, rooted at this assembly's
        /// directory, and instantiates this class inside it, returning the unwrapped proxy through
        /// the out parameter's domain. Either creation step returning null raises an
        /// ApplicationException.
        /// </summary>
        public static OBDELIXIntResource LoadAssembly(out AppDomain newDomain)
        {
            OBDELIXIntResource proxy = null;
            AppDomain currentDomain = null;
            string appDomainName = "OBDELIXExtentions";
            try
            {
                Assembly assembly = Assembly.GetAssembly(typeof(OBDELIXIntResource));
                AppDomainSetup setup = new AppDomainSetup();
                setup.ApplicationBase = Path.GetDirectoryName(assembly.Location);
                currentDomain = AppDomain.CurrentDomain;
                // The resolve handler is attached to the current domain only while the domain and
                // proxy are created, and the finally block removes it even when creation throws.
                currentDomain.AssemblyResolve += new ResolveEventHandler(AssemblyResolveEventHandler);
                PermissionSet permissionSet = new PermissionSet(PermissionState.Unrestricted);
                newDomain = AppDomain.CreateDomain(appDomainName, null, setup, permissionSet, null);
                if (newDomain == null)
                    throw new ApplicationException("Unable to create AppDomain for the RemoteClass Output.");
                proxy = newDomain.CreateInstanceFromAndUnwrap(assembly.Location, typeof(OBDELIXIntResource).FullName) as OBDELIXIntResource;
                if (proxy == null)
                    throw new ApplicationException("Unable to create proxy for the RemoteClass class.");
            }
            finally
            {
                if (currentDomain != null)
                    currentDomain.AssemblyResolve -= new ResolveEventHandler(AssemblyResolveEventHandler);
            }

            return proxy;
        }

        /// <summary>
        /// Answers every resolve request with this assembly, whatever name was asked for.
        /// </summary>
        public static Assembly AssemblyResolveEventHandler(object sender, ResolveEventArgs args)
        {
            return typeof(OBDELIXIntResource).Assembly;
        }
        #endregion

        #endregion

        #region runtimes/OBDELIXFriends/OBDELIXIntResource.cs

        /// <summary>
        /// Returns 1 regardless of its arguments, as do DoAddCTP and DoUpdateCTP.
        /// </summary>
        internal int DoDeleteCTP(int position, object CTPParentWindow)
        {
            return 1;
        }

        internal int DoAddCTP(object CTPFactory, object CTPParentWindow, IntPtr pCTPParam)
        {
            return 1;
        }

        internal int DoUpdateCTP(object CTPParentWindow, IntPtr pCTPParam)
        {
            return 1;
        }

        /// <summary>
        /// Uses the native export when it was loaded. Otherwise pcParam must point to a
        /// OBDELIXPeekMessageHandlerParam, and S_OK is returned for every command.
        /// </summary>
        internal int DoAdvancedCommand(OBDELIXAdvCommand cfunc, IntPtr pcParam)
        {
            // The command is passed to the native export as an unsigned code, and the export's
            // result is returned unchanged.
            if (IntAdvancedCommand != null)
                return IntAdvancedCommand((uint)cfunc, pcParam);
            else
            {
                // The managed path reads the parameter block as an OBDELIXPeekMessageHandlerParam
                // for both commands, so pcParam must point to one.
                OBDELIXPeekMessageHandlerParam helpPcParam = (OBDELIXPeekMessageHandlerParam)Marshal.PtrToStructure(pcParam, typeof(OBDELIXPeekMessageHandlerParam));
                switch (cfunc)
                {
                    case OBDELIXAdvCommand.RegisterMainLoopHandler:
                        {
                            // One interceptor is created per object; while it exists, later
                            // register commands are ignored, even if their parameters differ.
                            if (mainLoopIntercept == null)
                            {
                                // Only an Excel host gets an interceptor, built for the given host
                                // version. Outlook and any other host type leave it null, so no
                                // handler is registered.
                                switch ((OBDELIXHostType)helpPcParam.hostType)
                                {
                                    case OBDELIXHostType.Excel:
                                        mainLoopIntercept = new OBDELIXMainLoopIntercept(helpPcParam.hostVersion);
                                        break;
                                    case OBDELIXHostType.Outlook:
                                        break;
                                }

                                if (mainLoopIntercept != null)
                                    mainLoopIntercept.RegisterMessageHandler(helpPcParam);
                            }
                            break;
                        }
                    // Unregistering keeps the interceptor; it is disposed only when this object is
                    // disposed.
                    case OBDELIXAdvCommand.UnregisterMainLoopHandler:
                        if (mainLoopIntercept != null)
                            mainLoopIntercept.UnegisterMessageHandler(helpPcParam);
                        break;
                }
                // Any other command value is accepted without action and also returns S_OK.
                return Utils.S_OK;
            }
        }

        /// <summary>
        /// Receives a child window and a pointer to its WINDOWPOS. When the native export is
        /// present, the pair is forwarded unchanged. Otherwise the window is classified by its
        /// window path and control ID and passed, together with its top-level ancestor, to the
        /// managed Outlook interceptor.
        /// </summary>
        internal void DoUpdateOLExplorerParam(IntPtr ARegionHandle, IntPtr ARegionPosPtr)
        {
            WindowsAPI.WINDOWPOS ARegionPos = (WindowsAPI.WINDOWPOS)Marshal.PtrToStructure(ARegionPosPtr, typeof(WindowsAPI.WINDOWPOS));
            IntPtr currentRegionHandle = ARegionHandle;
            int style = 0;

            if (IntUpdateExplorerParam != null)
            {
                IntUpdateExplorerParam(currentRegionHandle, ARegionPos);
            }
            else
            {
                #region old code
                OBDELIXIntRegionType regionType = OBDELIXIntRegionType.Unknown;
                string wndPath = Utils.GetWindowPath(IntPtr.Zero, currentRegionHandle);
                //rctrl_renwnd32\SUPERGRID
                if (wndPath == @"rctrl_renwnd32\SUPERGRID")
                {
                    style = (int)WindowsAPI.GetWindowLongCheckUnicode(currentRegionHandle, WindowsAPI.GWL_ID);
                    if (style == 4704)
                        regionType = OBDELIXIntRegionType.Supergrid;
                    else if (style == 4709)
                        regionType = OBDELIXIntRegionType.TodoBar;
                }
                else if (wndPath == @"rctrl_renwnd32\NetUINativeHWNDHost")
                {
                    if ((int)WindowsAPI.GetWindowLongCheckUnicode(currentRegionHandle, WindowsAPI.GWL_ID) == 0x67)
                        regionType = OBDELIXIntRegionType.NavigationPane;
                }
                else if (wndPath == @"rctrl_renwnd32\rctrl_renwnd32")
                {
                    if ((int)WindowsAPI.GetWindowLongCheckUnicode(currentRegionHandle, WindowsAPI.GWL_ID) == 0x6D)
                        regionType = OBDELIXIntRegionType.TaskView;
                }
                else if (wndPath == @"rctrl_renwnd32\rctrl_renwnd32\AfxWndW")
                {
                    regionType = OBDELIXIntRegionType.ReadingPane;
                }
                else if (wndPath == @"rctrl_renwnd32\AfxWndW")
                {
                    if ((int)WindowsAPI.GetWindowLongCheckUnicode(currentRegionHandle, WindowsAPI.GWL_ID) == 0x6D)
                    {
                        if (Utils.FindAnyChildWindow(currentRegionHandle, "", "AfxWndW", false) != IntPtr.Zero)
                            regionType = OBDELIXIntRegionType.TodoBar;
                        else if (Utils.FindAnyChildWindow(currentRegionHandle, "", "SysListView32", false) != IntPtr.Zero)
                            regionType = OBDELIXIntRegionType.Notes;
                        else if (Utils.FindAnyChildWindow(currentRegionHandle, "", "NUIScrollbar", false) != IntPtr.Zero)
                            regionType = OBDELIXIntRegionType.Journal;
                    }
                }
                else if (wndPath == @"rctrl_renwnd32\Shell Embedding")
                {
                    regionType = OBDELIXIntRegionType.WebView;
                }

                // The interceptor is created on the first call even when the window is not
                // classified.
                if (olIntercept == null)
                    olIntercept = new OBDELIXIntOlIntercept();

                if (regionType != OBDELIXIntRegionType.Unknown)
                {
                    IntPtr explorerHandle = IntPtr.Zero;
                    IntPtr parentHandle = WindowsAPI.GetParent(currentRegionHandle);
                    // Climbs the parent chain until it reaches the desktop or a null parent,
                    // leaving explorerHandle at the last window below the desktop. A window with
                    // no parent leaves explorerHandle zero, and the update is dropped.
                    while ((parentHandle != WindowsAPI.GetDesktopWindow()) && ((long)parentHandle != 0))
                    {
                        explorerHandle = parentHandle;
                        parentHandle = WindowsAPI.GetParent(explorerHandle);
                    }
                    if ((long)explorerHandle != 0) // oh, that was a child window of Outlook or Explorer without desktop as parent
                        olIntercept.UpdateParam(explorerHandle, regionType, ARegionPos, currentRegionHandle);
                }

                #endregion
            }
        }

        #endregion
    }
}
