/*
 * Creates, finds and removes ActiveX combo boxes held as OLE objects on the worksheets of the
 * active workbook, and reads the cell a named object is linked to. Lookups walk each worksheet's
 * OLE object collection from GetActiveXObjects and unwrap the embedded control through the
 * late-bound "Object" property in GetComboBox(COMObject). Lookup, removal and linked-cell reads
 * log failures and return null or do nothing rather than throw. Name matching differs: GetComboBox
 * ignores case ordinally, while RemoveComboBox and GetLinkedCell compare case-sensitively with the
 * current culture.
 */
namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Excel
{
using LorroTia.EvriVia.Logging;

using Microsoft.Vbe.Interop.Forms;

using NetOffice;
using NetOffice.ExcelApi;
using NetOffice.ExcelApi.Enums;

using System;
using System.Collections.Generic;
using System.Linq;

internal static class ActiveXLogic
{
    /// <summary>
    /// Used by the catch blocks, which log the failure together with the control name.
    /// </summary>
    private static readonly ILogger Logger = LogManager.GetLogger(typeof(ActiveXLogic));

    /// <summary>
    /// Places the combo box on the active sheet only and returns null when that sheet is not a
    /// Worksheet. The OLE wrapper is disposed when the using block ends, so callers get only the
    /// inner MSForms control.
    /// </summary>
    public static ComboBox CreateComboBox(
        string name,
        string linkedCellName,
        double left,
        double top,
        double width,
        double height,
        IList<string> displayStringList)
    {
        using (var oleObjectSheet = ExcelHandler.Instance.ActiveWorkbook.ActiveSheet as Worksheet)
        {
            if (oleObjectSheet == null)
            {
                return null;
            }

            using (var oleObjects = oleObjectSheet.OLEObjects() as OLEObjects)
            {
                if (oleObjects == null)
                {
                    return null;
                }

                // "Forms.ComboBox.1" is the MSForms combo box class; null and the two false
                // arguments add it without a source file, without linking and not as an icon.
                using (var oleObject = oleObjects.Add("Forms.ComboBox.1", null, false, false))
                {
                    oleObject.Name = name;
                    // xlMove lets the control move with the cells beneath it without being resized
                    // by them.
                    oleObject.Placement = XlPlacement.xlMove;
                    oleObject.PrintObject = false;
                    // Binds the control to this cell, so the chosen entry and the cell value stay
                    // in step.
                    oleObject.LinkedCell = linkedCellName;
                    oleObject.Left = left;
                    oleObject.Top = top;
                    oleObject.Width = width;
                    oleObject.Height = height;

                    // Items and fonts are set on the embedded control, not on the OLE wrapper, so
                    // it is unwrapped first.
                    var comboBox = GetComboBox(oleObject);
                    if (displayStringList != null)
                    {
                        foreach (var displayString in displayStringList)
                        {
                            comboBox.AddItem(displayString, Type.Missing);
                        }

                        // Preselects the first entry, e.g. ["A", "B"] shows "A"; an empty list
                        // leaves the text untouched.
                        if (displayStringList.Any())
                        {
                            comboBox.Text = displayStringList[0];
                        }
                    }

                    comboBox.FontName = "Verdana";
                    comboBox.FontSize = 8m;

                    return comboBox;
                }
            }
        }
    }

    /// <summary>
    /// Sheets are searched in workbook order and the first match wins. Returns null when nothing
    /// matches or when an exception is logged.
    /// </summary>
    public static ComboBox GetComboBox(string name)
    {
        try
        {
            foreach (Worksheet worksheet in ExcelHandler.Instance.ActiveWorkbook.Worksheets)
            {
                var comboBox = GetComboBox(GetActiveXObjects(worksheet), name);

                if (comboBox != null)
                {
                    return comboBox;
                }

                worksheet.Dispose();
            }
        }
        catch (Exception e)
        {
            Logger.Error(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Get ActiveX ComboBox failed: {0}", name), e);
        }

        return null;
    }

    /// <summary>
    /// Deletes every object with this exact name on every worksheet, not just the first hit.
    /// </summary>
    public static void RemoveComboBox(string name)
    {
        try
        {
            foreach (Worksheet worksheet in ExcelHandler.Instance.ActiveWorkbook.Worksheets)
            {
                foreach (OLEObject oleObject in GetActiveXObjects(worksheet))
                {
                    // Unnamed objects are skipped before the case-sensitive comparison.
                    if (!string.IsNullOrEmpty(oleObject.Name) && oleObject.Name.Equals(name, StringComparison.CurrentCulture))
                    {
                        oleObject.Delete();
                    }

                    oleObject?.Dispose();
                }

                worksheet.Dispose();
            }
        }
        catch (Exception e)
        {
            Logger.Error(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Remove ActiveX ComboBox failed: {0}", name), e);
        }
    }

    /// <summary>
    /// Returns null when the embedded control is not a ComboBox.
    /// </summary>
    public static ComboBox GetComboBox(COMObject oleObject)
    {
        return Invoker.Default.PropertyGet(oleObject, "Object") as ComboBox;
    }

    /// <summary>
    /// Gets the linked cell.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="worksheet">The worksheet.</param>
    /// <returns>The linked cell.</returns>
    public static string GetLinkedCell(string name, Worksheet worksheet)
    {
        // Stays null when no object has this name or when reading fails.
        string linkedCell = null;

        try
        {
            // The worksheet passed in is disposed here, so callers should not use it afterwards.
            using (worksheet)
            {
                using var oleObjects = GetActiveXObjects(worksheet);

                foreach (OLEObject oleObject in oleObjects)
                {
                    using (oleObject)
                    {
                        if (string.IsNullOrEmpty(oleObject.Name) || !oleObject.Name.Equals(name, StringComparison.CurrentCulture))
                        {
                            continue;
                        }

                        linkedCell = oleObject.LinkedCell;
                        // Only the first object with a matching name is read.
                        break;
                    }
                }
            }

            worksheet.Dispose();
        }
        catch (Exception e)
        {
            worksheet.Dispose();
            Logger.Error(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Get linked cell failed: {0}", name), e);
        }

        return linkedCell;
    }

    /// <summary>
    /// Gets the active x objects.
    /// </summary>
    /// <param name="worksheet">The worksheet.</param>
    /// <returns>The object.</returns>
    private static OLEObjects GetActiveXObjects(Worksheet worksheet)
    {
        // Passing Missing.Value returns the whole collection instead of a single object.
        return worksheet.OLEObjects(System.Reflection.Missing.Value) as OLEObjects;
    }

    /// <summary>
    /// Returns the unwrapped control of the first case-insensitive name match; non-matching
    /// wrappers are disposed as the loop passes them.
    /// </summary>
    private static ComboBox GetComboBox(OLEObjects objects, string name)
    {
        foreach (OLEObject oleObject in objects)
        {
            if (string.Equals(oleObject.Name, name, StringComparison.OrdinalIgnoreCase))
            {
                return GetComboBox(oleObject);
            }

            oleObject.Dispose();
        }

        return null;
    }
}
}
