/*
 * An internal serializable exception derived from SelneRelException that can be built only from a
 * message or through serialization.
 */
using System;
using System.Runtime.Serialization;
using LorroTia.SelneRel.Exceptions;

namespace LorroTia.SelneRel.TaxCalculation.Calculations.Exceptions
{
    [Serializable]
    class InvalidDataException : SelneRelException
    {
        public InvalidDataException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// The deserialization constructor that the serialization machinery calls.
        /// </summary>
        protected InvalidDataException(SerializationInfo serializationInfo, StreamingContext streamingContext)
                          : base(serializationInfo, streamingContext)
        {
        }
    }
}
