/*
 * Exception raised by the barcode import when scanned content cannot be read, for example a
 * version block with fewer than nine values. It adds no members of its own and only passes its
 * constructors through to SelneRelException.
 */
using System;
using System.Runtime.Serialization;
using LorroTia.SelneRel.Exceptions;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Exceptions
{
    [Serializable]
    public class TaxBarcodeImportException : SelneRelException
    {
        public TaxBarcodeImportException()
        {
        }

        public TaxBarcodeImportException(string message) : base(message)
        {
        }

        public TaxBarcodeImportException(string message, Exception inner) : base(message, inner)
        {
        }

        protected TaxBarcodeImportException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
