/*
 * An internal serializable exception derived from SelneRelException that can be created only with
 * a message or rebuilt from serialized data.
 */
using System;
using System.Runtime.Serialization;
using LorroTia.SelneRel.Exceptions;

namespace LorroTia.SelneRel.TaxCalculation.Calculations.Exceptions
{
    [Serializable]
    class MultipleDomicilesPerYearException : SelneRelException
    {
        public MultipleDomicilesPerYearException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Used when deserializing, and passes the data on to the base type.
        /// </summary>
        protected MultipleDomicilesPerYearException(SerializationInfo serializationInfo, StreamingContext streamingContext)
                          : base(serializationInfo, streamingContext)
        {
        }
    }
}
