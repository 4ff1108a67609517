/*
 * Serializable exception type derived from SelneRelException adding no members; each constructor
 * simply delegates to the base class with the same arguments.
 */
using System;
using System.Runtime.Serialization;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Exceptions
{
    [Serializable]
    public class SaveDefaultReportSettingException : SelneRel.Exceptions.SelneRelException
    {
        public SaveDefaultReportSettingException()
        {
        }

        public SaveDefaultReportSettingException(string message)
        : base(message)
        {
        }

        public SaveDefaultReportSettingException(string message, Exception inner)
        : base(message, inner)
        {
        }

        /// <summary>
        /// Deserialization constructor that rebuilds the exception from SerializationInfo through
        /// the base implementation.
        /// </summary>
        protected SaveDefaultReportSettingException(SerializationInfo info, StreamingContext context)
        : base(info, context)
        {
        }
    }
}
