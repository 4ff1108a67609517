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
    class InvalidRepartitionDataException : SelneRelException
    {
        public InvalidRepartitionDataException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Used when deserializing, and passes the data on to the base type.
        /// </summary>
        protected InvalidRepartitionDataException(SerializationInfo serializationInfo, StreamingContext streamingContext)
                          : base(serializationInfo, streamingContext)
        {
        }
    }
}
