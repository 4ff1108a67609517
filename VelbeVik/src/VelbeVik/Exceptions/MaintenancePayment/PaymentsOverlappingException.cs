/*
 * Argument-free exception that stores no message or data, so only its type tells a catch block
 * what failed.
 */
using System;

namespace VelbeVik.Exceptions.MaintenancePayment
{
    [Serializable]
    public class PaymentsOverlappingException : VelbeVikException
    {
        public PaymentsOverlappingException() : base()
        {

        }
    }
}
