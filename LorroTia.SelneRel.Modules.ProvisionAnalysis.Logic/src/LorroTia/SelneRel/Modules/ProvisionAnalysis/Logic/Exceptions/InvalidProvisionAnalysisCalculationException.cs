/*
 * Serializable exception type derived from SelneRelException with empty constructor bodies, so the
 * message, inner exception and serialization handling all come from the base class.
 */
using System;
using System.Runtime.Serialization;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Exceptions
{
    [Serializable]
    public class InvalidProvisionAnalysisCalculationException : SelneRel.Exceptions.SelneRelException
    {
        public InvalidProvisionAnalysisCalculationException()
        {
        }

        public InvalidProvisionAnalysisCalculationException(string message)
        : base(message)
        {
        }

        public InvalidProvisionAnalysisCalculationException(string message, Exception inner)
        : base(message, inner)
        {
        }

        /// <summary>
        /// Needed for deserialization of a Serializable exception; the base constructor reads the
        /// stored message and inner exception back.
        /// </summary>
        protected InvalidProvisionAnalysisCalculationException(SerializationInfo info, StreamingContext context)
        : base(info, context)
        {
        }
    }
}
