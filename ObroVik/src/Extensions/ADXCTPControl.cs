/*
 * Declares an empty control class that carries a fixed GUID and ProgId for COM and is hidden from
 * the designer toolbox, and RegisterCTPControl reads that GUID.
 */
using System;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;

namespace ObroVik.Extensions
{
    [ToolboxItem(false)]
    [ProgId("ADXXServicePane.ProgID")]
    [Guid("21CA4241-B50A-47df-88AF-A20D07B404BE")]
    public class ADXCTPControl : System.Windows.Forms.Control
    {
    }
}
