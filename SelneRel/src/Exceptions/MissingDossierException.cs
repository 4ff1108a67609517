/*
 * Exception for a missing dossier, with message, inner-exception and deserialization constructors.
 */
using System;
using System.Runtime.Serialization;

namespace LorroTia.SelneRel.Exceptions
{
    [Serializable]
    public class MissingDossierException : SelneRelException
    {
        /// <summary>
        /// Without arguments the message comes from localized resource text rather than a base
        /// default.
        /// </summary>
        public MissingDossierException()
            : base(Properties.Resources.NoDossierText)
        {
        }

        public MissingDossierException(string message)
            : base(message)
        {
        }

        public MissingDossierException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected MissingDossierException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
