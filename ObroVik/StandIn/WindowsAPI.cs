// Stand-in for the add-in framework's internal runtime: its Win32 declarations (structures, constants,
// user32/kernel32/gdi32/ole32 functions) and small helpers around them, as the fragment calls them.
// Compile only: the functions exist on Windows alone.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Windows.Forms;

namespace ObroVik.Extensions
{
    internal static class WindowsAPI
    {
        /// <summary>
        /// Both names refer to the same index, -4, which selects the window procedure.
        /// </summary>
        public const int GWL_WNDPROC = -4;
        public const int GWLP_WNDPROC = -4;
        public const int GWL_ID = -12;
        public const int GWL_STYLE = -16;
        public const int WS_VISIBLE = 0x10000000;
        public const int SWP_SHOWWINDOW = 0x0040;
        public const int SRCCOPY = 0x00CC0020;
        public const int MK_LBUTTON = 0x0001;
        public const int WM_WINDOWPOSCHANGING = 0x0046;
        public const int WM_SETFOCUS = 0x0007;
        public const int WM_KILLFOCUS = 0x0008;
        public const int WM_SETREDRAW = 0x000B;
        public const int WM_LBUTTONDOWN = 0x0201;
        public const int WM_CAPTURECHANGED = 0x0215;

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left, Top, Right, Bottom;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct MSG
        {
            public IntPtr hwnd;
            public int message;
            public IntPtr wParam;
            public IntPtr lParam;
            public int time;
            public Point pt;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct CWPSTRUCT
        {
            public IntPtr lParam;
            public IntPtr wParam;
            public int message;
            public IntPtr hWnd;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct CWPRETSTRUCT
        {
            public int result;
            public IntPtr lParam;
            public IntPtr wParam;
            public int message;
            public IntPtr hWnd;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WINDOWPOS
        {
            public IntPtr hwnd;
            public IntPtr hwndInsertAfter;
            public int x, y, cx, cy;
            public int flags;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WINDOWINFO
        {
            public int cbSize;
            public RECT rcWindow;
            public RECT rcClient;
            public int dwStyle;
            public int dwExStyle;
            public int dwWindowStatus;
            public int cxWindowBorders;
            public int cyWindowBorders;
            public short atomWindowType;
            public short wCreatorVersion;
        }

        public enum NCFont { ncCaptionFont, ncSmCaptionFont, ncMenuFont, ncStatusFont, ncMessageFont }

        [Flags]
        public enum LogFontStyles { FW_NORMAL = 400, FW_BOLD = 700 }

        public delegate IntPtr CustomWindowProc(IntPtr hwnd, int uMsg, IntPtr wParam, IntPtr lParam, ref bool handled);

        /// <summary>Subclasses a window (by handle) and hands its messages to OnCallRetWndProc.</summary>
        public class CustomSubclass : NativeWindow, IDisposable
        {
            public event CustomWindowProc OnCallRetWndProc;

            public new IntPtr Handle
            {
                get => base.Handle;
                // AssignHandle subclasses the window. NativeWindow throws
                // InvalidOperationException if a handle is already assigned, so release the old
                // one first.
                set => AssignHandle(value);
            }

            protected override void WndProc(ref Message m)
            {
                // The window processes the message first, so handlers run afterwards and cannot
                // stop or change that processing.
                base.WndProc(ref m);
                var handled = false;
                OnCallRetWndProc?.Invoke(m.HWnd, m.Msg, m.WParam, m.LParam, ref handled);
            }

            /// <summary>
            /// ReleaseHandle puts the window's previous procedure back.
            /// </summary>
            public void Dispose() => ReleaseHandle();
        }

        [DllImport("user32.dll")] public static extern bool IsChild(IntPtr hWndParent, IntPtr hWnd);
        [DllImport("user32.dll")] public static extern bool IsWindow(IntPtr hWnd);
        [DllImport("user32.dll")] public static extern bool IsWindowVisible(IntPtr hWnd);
        [DllImport("user32.dll")] public static extern IntPtr GetDesktopWindow();
        [DllImport("user32.dll")] public static extern IntPtr GetParent(IntPtr hWnd);
        [DllImport("user32.dll")] public static extern IntPtr GetWindow(IntPtr hWnd, int uCmd);
        [DllImport("user32.dll")] public static extern IntPtr SetFocus(IntPtr hWnd);
        [DllImport("user32.dll")] public static extern short GetKeyState(int nVirtKey);
        [DllImport("user32.dll", EntryPoint = "LockWindowUpdate")] public static extern bool APILockWindowUpdate(IntPtr hWndLock);
        [DllImport("user32.dll")] public static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);
        [DllImport("user32.dll")] public static extern bool GetWindowInfo(IntPtr hwnd, out WINDOWINFO pwi);
        [DllImport("user32.dll")] public static extern bool OffsetRect(ref RECT lprc, int dx, int dy);
        [DllImport("user32.dll")] public static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);
        [DllImport("user32.dll")] public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll")] public static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll")] public static extern IntPtr CallWindowProc(IntPtr lpPrevWndFunc, IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll")] public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
        [DllImport("user32.dll", CharSet = CharSet.Auto)] private static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);
        [DllImport("user32.dll", CharSet = CharSet.Auto)] private static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);
        [DllImport("user32.dll", CharSet = CharSet.Auto)] private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        [DllImport("user32.dll")] private static extern bool IsWindowUnicode(IntPtr hWnd);
        [DllImport("user32.dll", EntryPoint = "GetWindowLongW")] private static extern IntPtr GetWindowLongW(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll", EntryPoint = "GetWindowLongA")] private static extern IntPtr GetWindowLongA(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll")] private static extern bool PeekMessage(out MSG lpMsg, IntPtr hWnd, int wMsgFilterMin, int wMsgFilterMax, int wRemoveMsg);
        [DllImport("user32.dll")] private static extern bool TranslateMessage(ref MSG lpMsg);
        [DllImport("user32.dll")] private static extern IntPtr DispatchMessage(ref MSG lpMsg);
        [DllImport("kernel32.dll")] public static extern uint GetCurrentProcessId();
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)] public static extern IntPtr LoadLibrary(string lpFileName);
        [DllImport("kernel32.dll")] public static extern bool FreeLibrary(IntPtr hModule);
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)] public static extern IntPtr GetModuleHandle(string lpModuleName);
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)] private static extern int GetModuleFileName(IntPtr hModule, StringBuilder lpFilename, int nSize);
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)] public static extern ushort FindAtom(string lpString);
        [DllImport("kernel32.dll")] public static extern ushort DeleteAtom(ushort nAtom);
        [DllImport("gdi32.dll")] public static extern bool BitBlt(IntPtr hdc, int x, int y, int cx, int cy, IntPtr hdcSrc, int x1, int y1, int rop);
        [DllImport("gdi32.dll")] public static extern IntPtr CreateCompatibleDC(IntPtr hdc);
        [DllImport("gdi32.dll")] public static extern IntPtr CreateCompatibleBitmap(IntPtr hdc, int cx, int cy);
        [DllImport("gdi32.dll")] public static extern IntPtr SelectObject(IntPtr hdc, IntPtr h);
        [DllImport("gdi32.dll")] public static extern bool DeleteObject(IntPtr ho);
        [DllImport("gdi32.dll")] public static extern bool DeleteDC(IntPtr hdc);
        [DllImport("ole32.dll")] public static extern int CreateBindCtx(int reserved, out IBindCtx ppbc);
        [DllImport("ole32.dll")] public static extern int GetRunningObjectTable(int reserved, out IRunningObjectTable pprot);
        [DllImport("ole32.dll", CharSet = CharSet.Unicode)] public static extern int CreateItemMoniker(string lpszDelim, string lpszItem, out IMoniker ppmk);

        public static string GetClassName(IntPtr hWnd)
        {
            // Names longer than 255 characters are cut off; an invalid handle gives an empty
            // string.
            var name = new StringBuilder(256);
            GetClassName(hWnd, name, name.Capacity);
            return name.ToString();
        }

        public static string GetWindowText(IntPtr hWnd)
        {
            // Window text is cut off at 255 characters in the same way.
            var text = new StringBuilder(256);
            GetWindowText(hWnd, text, text.Capacity);
            return text.ToString();
        }

        public static string GetModuleFileName(IntPtr hModule)
        {
            // 260 is MAX_PATH; longer paths are cut off.
            var name = new StringBuilder(260);
            GetModuleFileName(hModule, name, name.Capacity);
            return name.ToString();
        }

        public static string GetTempPath() => System.IO.Path.GetTempPath();

        /// <summary>The top window of the given class (the host's main window).</summary>
        public static IntPtr GetActiveWindow(string className) => FindWindow(className, null);

        /// <summary>The top-level window a window belongs to.</summary>
        public static IntPtr GetMainHandle(IntPtr hWnd)
        {
            // Climbs parents until none is left. GetParent also returns the owner of an owned
            // top-level window, so the walk can continue to that owner. A zero handle returns
            // zero.
            var parent = GetParent(hWnd);
            return parent == IntPtr.Zero ? hWnd : GetMainHandle(parent);
        }

        /// <summary>
        /// Picks the W or A function by the window's character set, so a window procedure read with
        /// GWL_WNDPROC matches that set.
        /// </summary>
        public static IntPtr GetWindowLongCheckUnicode(IntPtr hWnd, int nIndex)
            => IsWindowUnicode(hWnd) ? GetWindowLongW(hWnd, nIndex) : GetWindowLongA(hWnd, nIndex);

        /// <summary>
        /// The high bit of GetKeyState means the key is down. It reflects the state when the
        /// current message was queued, not the physical key.
        /// </summary>
        public static bool IsKeyPressed(Keys key) => (GetKeyState((int)key) & 0x8000) != 0;

        /// <summary>Dispatches the window's waiting messages of the given range; true when there were any.</summary>
        public static bool PreProcessMessages(IntPtr hWnd, int msgFilterMin, int msgFilterMax)
        {
            var any = false;
            // A wRemoveMsg of 1 is PM_REMOVE, so each message leaves the queue before it is
            // dispatched. A range of 0 to 0 takes every message. Dispatching runs window
            // procedures inside this call, and they may call back into the caller.
            while (PeekMessage(out var msg, hWnd, msgFilterMin, msgFilterMax, 1))
            {
                any = true;
                TranslateMessage(ref msg);
                DispatchMessage(ref msg);
            }

            return any;
        }

        public static Font GetSystemFont(NCFont font, LogFontStyles styles)
        {
            var baseFont = font == NCFont.ncMenuFont ? SystemFonts.MenuFont : font == NCFont.ncCaptionFont ? SystemFonts.CaptionFont : SystemFonts.MessageBoxFont;
            // Weights of 700 and above give bold; anything lower gives regular. The new Font
            // belongs to the caller, who must dispose it.
            return new Font(baseFont, styles >= LogFontStyles.FW_BOLD ? FontStyle.Bold : FontStyle.Regular);
        }
    }
}
