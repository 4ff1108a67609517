/*
 * Exception that carries only a message, thrown by page box lookup.
 */
using System;

namespace Dalronia.PDF.Input
{
    class PDFInputException:Exception
    {
        public PDFInputException(string message):base(message)
        {
        }
    }
}
