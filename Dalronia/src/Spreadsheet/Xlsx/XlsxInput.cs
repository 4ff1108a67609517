/*
 * Reads an .xlsx package into a workbook document. Process opens the package from the source
 * stream and hands it to ReadPackage. ReadPackage picks the main workbook part, builds a
 * WorkbookFormatter over it, calls Finish and then Run, and returns the formatter as the input
 * document. Malformed data and I/O errors yield null instead of an exception.
 */
using System;
using System.IO;
using Dalronia.IO;
using Dalronia.Packaging;
using Dalronia.Layout.Formatting;
using Dalronia.Publisher;
using Dalronia.Publisher.Input;
using Dalronia.Publisher.Output;
using Toolkit.Support.IO2;
using Dalronia.Publishing;

namespace Dalronia.Spreadsheet.Xlsx
{
    internal class XlsxInput : IStreamSource, IInputNode
    {
        #region Fields

        private readonly CoreSchemaLoader schemaLoader;
        private readonly InputFormatRegistry registry;
        /// <summary>
        /// SupportedTypes exposes this file extension, and Children exposes the content type below.
        /// </summary>
        private readonly string[] supportedTypes = new[] { ".xlsx" };
        private readonly string[] contentTypes = new[] { "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" };

        #endregion Fields

        #region Constructors

        public XlsxInput(InputFormatRegistry registry, CoreSchemaLoader schemaLoader)
        {
            this.registry = registry;
            this.schemaLoader = schemaLoader;
        }

        #endregion Constructors

        #region Properties

        public string[] SupportedTypes
        {
            get
            {
                return supportedTypes;
            }
        }

        public string[] Children
        {
            get
            {
                return contentTypes;
            }
        }

        public InputDocument Process(InputSource source, IOutputContext output, Log log, BoundingRect bounds)
        {
            // Only MalformedDataException and IOException are turned into null; any other
            // exception propagates to the caller.
            try
            {
                return this.ReadPackage(Package.Open(source.GetStream(), false, schemaLoader, registry.ItemTable, source.Owner, registry, schemaLoader.InlineTypes), source, output, log, bounds);
            }
            catch (MalformedDataException)
            {
                return null;
            }
            catch (IOException)
            {
                return null;
            }
        }

        public InputDocument ReadPackage(Package package, InputSource source, IOutputContext output, Log log, BoundingRect bounds)
        {
            PackagePart from = null;
            // The shared ImportState flag is set to false before any part is read.
            ImportState.IsActive = false;
            // The first part whose content type is the spreadsheet main type is taken, in the
            // package's enumeration order. A package without such a part returns null.
            foreach (System.Collections.DictionaryEntry entry in package)
            {
                ContentType type = ((PackagePart)entry.Value).Type;

                // Определим головной файл документа
                if (type == ContentType.SpreadsheetContentTypes.SpreadsheetSheetMain)
                {
                    from = (PackagePart)entry.Value;
                    break;
                }
            }
            if (from == null)
            {
                return null;
            }

            WorkbookFormatter document = new WorkbookFormatter(source, package.Context, output, from, bounds) { Context3 = schemaLoader };
            // Finish is called before Run on the new formatter, and the formatter itself is the
            // returned document.
            document.Finish();
            document.Run();

            return document;
        }

        public string Name
        {
            get
            {
                // Name and IsVisible return fixed values.
                return "ExcelXlsX";
            }
        }

        public bool IsVisible
        {
            get
            {
                return false;
            }
        }

        #endregion Properties
    }
}
